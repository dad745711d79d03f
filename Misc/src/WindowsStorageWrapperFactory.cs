namespace Misc
{
    public class WindowsStorageWrapperFactory
    {
        /// <summary>
        /// One instance is shared by every caller of GetWrapper.
        /// </summary>
        private static readonly IWindowsStorageWrapper StorageWrapper = new Windows7StorageWrapper();
        public static IWindowsStorageWrapper GetWrapper()
        {
            return StorageWrapper;
        }
    }
}
