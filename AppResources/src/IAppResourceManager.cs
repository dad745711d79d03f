/*
 * Declares the resource categories and the lookup contract for localized and per-category strings.
 */
namespace AppResources
{
    public enum ResourcesType
    {
        Common = 1,
        /// <summary>
        /// Implicitly 2, one after Common; Settings is 0 despite being listed last.
        /// </summary>
        LocalizedStrings,
        Settings = 0,
    }
    public interface IAppResourceManager
    {
        string GetLocalizedString(string resourceName);

        string GetResourceString(ResourcesType resourceType, string resourceName);
    }
}
