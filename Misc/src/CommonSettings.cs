using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Misc
{
    /// <summary>
    /// Application settings in a temporary and a permanent store, both kept in
    /// Settings\settings.json under WorkingFolders.DataRootFolder and written on every change.
    /// The file is read again whenever the data folder changes. A missing key reads as "".
    /// DeviceUtils keeps its values in the permanent store.
    /// </summary>
    public class CommonSettings : IApplicationSettings
    {
        private const string SettingsFolderName = "Settings";
        private const string SettingsFileName = "settings.json";
        private const string DbUpgradeScriptDoneKey = "DbUpgradeScriptDone";

        private static readonly CommonSettings _instance = new CommonSettings();
        public static CommonSettings Instance
        {
            get { return _instance; }
        }

        private class Stores
        {
            public Dictionary<string, object> Temporary = new Dictionary<string, object>();
            public Dictionary<string, object> Permanent = new Dictionary<string, object>();
        }

        private readonly object _locker = new object();
        private Stores _stores;
        private string _loadedFrom;

        /// <summary>
        /// Databases from before the first run that keeps these settings are upgraded once.
        /// </summary>
        private CommonSettings()
        {
            lock (_locker)
            {
                var stores = Current();
                var currentDatabases = Path.Combine(WorkingFolders.Instance.DataRootFolder.FullName, "Databases", WorkingFolders.CURRENT_DATABASES);
                IsDbUpgradeScriptNeeded = !stores.Permanent.ContainsKey(DbUpgradeScriptDoneKey)
                                          && Directory.Exists(currentDatabases)
                                          && Directory.EnumerateFiles(currentDatabases).Any();
                stores.Permanent[DbUpgradeScriptDoneKey] = true;
                Save();
            }
        }

        public bool IsDbUpgradeScriptNeeded { get; private set; }

        public void SetAppDataSettingsValue(string key, object value)
        {
            SetAppDataSettingsValue(key, value, false);
        }

        public void SetAppDataSettingsValue(string key, object value, bool isPermanent)
        {
            lock (_locker)
            {
                Store(isPermanent)[key] = value;
                Save();
            }
        }

        public object GetAppDataSettingsValue(string key)
        {
            return GetAppDataSettingsValue(key, false);
        }

        public object GetAppDataSettingsValue(string key, bool isPermanent)
        {
            lock (_locker)
            {
                object value;
                return Store(isPermanent).TryGetValue(key, out value) && value != null ? value : string.Empty;
            }
        }

        public void RemoveAppSettingsValue(string key, bool isPermanent)
        {
            lock (_locker)
            {
                if (Store(isPermanent).Remove(key))
                {
                    Save();
                }
            }
        }

        public void RemoveAllTempAppSettingsContaining(string key)
        {
            lock (_locker)
            {
                var temporary = Store(false);
                foreach (var name in temporary.Keys.Where(k => k.Contains(key)).ToList())
                {
                    temporary.Remove(name);
                }
                Save();
            }
        }

        /// <summary>
        /// Empties both stores (device reset). The data left after a reset is this version's, so
        /// the upgrade marker stays.
        /// </summary>
        public void Clear()
        {
            lock (_locker)
            {
                var stores = Current();
                stores.Temporary.Clear();
                stores.Permanent.Clear();
                stores.Permanent[DbUpgradeScriptDoneKey] = true;
                Save();
            }
        }

        private Dictionary<string, object> Store(bool isPermanent)
        {
            var stores = Current();
            return isPermanent ? stores.Permanent : stores.Temporary;
        }

        private static string SettingsPath()
        {
            return Path.Combine(WorkingFolders.Instance.DataRootFolder.FullName, SettingsFolderName, SettingsFileName);
        }

        private Stores Current()
        {
            var path = SettingsPath();
            if (_stores == null || path != _loadedFrom)
            {
                _stores = new Stores();
                _loadedFrom = path;
                try
                {
                    if (File.Exists(path))
                    {
                        _stores = JsonConvert.DeserializeObject<Stores>(File.ReadAllText(path)) ?? new Stores();
                    }
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogError("Settings file unreadable, starting empty: " + ex.Message);
                }
            }
            return _stores;
        }

        private void Save()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_loadedFrom));
                File.WriteAllText(_loadedFrom, JsonConvert.SerializeObject(_stores, Formatting.Indented));
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("Failed to save settings: " + ex.Message);
            }
        }
    }
}
