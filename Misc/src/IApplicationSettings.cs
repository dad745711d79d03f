/*
 * Declares reading, writing and removing app settings by string key, with overloads taking an
 * isPermanent flag and a bulk removal for temporary keys containing given text.
 */
namespace Misc
{
    public interface IApplicationSettings
    {
        void SetAppDataSettingsValue(string key, object value);
        void SetAppDataSettingsValue(string key, object value, bool isPermanent);

        object GetAppDataSettingsValue(string key);
        object GetAppDataSettingsValue(string key, bool isPermanent);

        void RemoveAppSettingsValue(string key, bool isPermanent);
        void RemoveAllTempAppSettingsContaining(string key);
    }
}
