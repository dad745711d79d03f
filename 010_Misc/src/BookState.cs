namespace Misc
{
    /// <summary>
    /// Each state maps to a lowercase string through EnumStringValue, so changing a string breaks
    /// values already stored.
    /// </summary>
    public enum BookState
    {
        [EnumStringValue("new")]
        New,
        [EnumStringValue("installed")]
        Installed,
        [EnumStringValue("waiting")]
        Waiting,
        [EnumStringValue("drmDeviceInit")]
        DrmDeviceInit,
        [EnumStringValue("downloading")]
        Downloading,
        [EnumStringValue("paused")]
        Paused,
        [EnumStringValue("active")]
        Active
    }
}
