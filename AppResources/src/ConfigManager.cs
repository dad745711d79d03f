/*
 * Holds process-wide app settings in one shared instance: an exit flag, a lazily derived data
 * folder beside the entry executable, a cached operating-system version check, and read/write
 * access to a per-user registry key. Both registry methods go through GetAppRegistryKey, which
 * opens or creates that key on each call.
 */
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System;
using System.Security.Permissions;

namespace AppResources {

    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class ConfigManager
    {

        public const string APP_DATA_FOLDER = @"Evvezo\TextBooks";
        public const string REGISTRY_AUTORUN_PATH = @"Software\Microsoft\Windows\CurrentVersion\Run";
        public const string REGISTRY_APP_PATH = @"Software\Evvezo\TextBooks";
        public const string REGISTRY_KEY_INSTALLDIR = "installDir";
        public const string REGISTRY_KEY_OOBE_STATUS = "oobeStatus";

        public static readonly ConfigManager Instance = new ConfigManager();

        private bool _exitApp = false;

        public bool ExitApp
        {
            get { return _exitApp; }
            set { _exitApp = value; }
        }

        private string _appInstalledPath = null;

        public string AppInstalledPath
        {
            get
            {
                if (string.IsNullOrEmpty(_appInstalledPath))
                {
                    _appInstalledPath = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().GetName().CodeBase.Replace("file:///", "")), APP_DATA_FOLDER)).FullName;
                }
                return _appInstalledPath;
            }
            set { _appInstalledPath = value; }
        }

        private string _isWin7 = null;

        public bool IsWin7
        {
            get
            {
                // The result is cached as text, so null means not yet checked.
                if (string.IsNullOrEmpty(_isWin7))
                {
                    System.OperatingSystem os = System.Environment.OSVersion;
                    Version v = os.Version;
                    // True needs NT with major version 6 or above and a nonzero minor version: 6.1
                    // gives true, while 6.0 and 10.0 give false.
                    if (os.Platform == System.PlatformID.Win32NT && (v.Major >= 6) && v.Minor != 0)
                    {
                        _isWin7 = bool.TrueString;
                    }
                    else
                    {
                        _isWin7 = bool.FalseString;
                    }
                }
                return Convert.ToBoolean(_isWin7);
            }
        }

        /// <summary>
        /// Opens the key writable under HKEY_CURRENT_USER and creates it if absent; on any
        /// exception it traces the stack and returns null.
        /// </summary>
        private RegistryKey GetAppRegistryKey() {
            RegistryKey rk = null;
            try {
                rk = Registry.CurrentUser.OpenSubKey(REGISTRY_APP_PATH, true);
                if (rk == null)
                {
                    rk = Registry.CurrentUser.CreateSubKey(REGISTRY_APP_PATH, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
            } catch (Exception ex) {
                Trace.WriteLine(ex.StackTrace);
            }

            return rk;
        }

        public bool SetRegistryValue(string key, Object value, RegistryValueKind valueType) {
            RegistryKey rk = GetAppRegistryKey();
            if (rk != null){
                rk.SetValue(key, value, valueType);
            }
            // Returns true in both branches, even when no key was obtained and nothing was
            // written.
            return true;
         }

        public Object GetRegistryValue(string key, Object defaultValue) {
            Object val = null;
            RegistryKey rk = GetAppRegistryKey();
            if (rk != null){
                val = rk.GetValue(key, defaultValue, RegistryValueOptions.None);
            }
            // Gives null when the key cannot be obtained, and gives defaultValue only when the key
            // exists but lacks the name.
            return val;
        }
    }

    
}
