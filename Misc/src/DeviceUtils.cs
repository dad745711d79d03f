using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using AppResources;

namespace Misc
{
    /// <summary>
    /// Device identity, credentials and small values, kept in the permanent store of
    /// CommonSettings (GetValue gives "" for a missing key), and the trusted clock.
    /// The trusted clock starts from the last server time and counts forward by elapsed time
    /// (Stopwatch), not by the local clock. Between runs it adds the local time passed since that
    /// server time, never less than zero, so a clock set back cannot move it backwards.
    /// </summary>
    public static class DeviceUtils
    {
        private const string DeviceIdKey = "DeviceId";
        private const string DeviceNameKey = "DeviceName";
        private const string UserIdKey = "UserId";
        private const string DistributorIdKey = "DistributorId";
        private const string BackupUsernameKey = "BackupUsername";
        private const string BackupPasswordKey = "BackupPassword";
        private const string LogUsernameKey = "LogUsername";
        private const string LogPasswordKey = "LogPassword";
        private const string RestoreUsernameKey = "RestoreUsername";
        private const string RestorePasswordKey = "RestorePassword";
        private const string TrustedServerTimeKey = "LastTrustedServerTimeSec";
        private const string TrustedLocalTimeKey = "LastTrustedLocalTimeSec";
        private const string LastBackupSavedTimeKey = "LastBackupSavedTimeSec";
        private const string OAuthCallValidKey = "OAuthCallValid";
        private const string ResetDeviceRequiredKey = "ResetDeviceRequired";
        private const string PreregistrationStringDataKey = "PreregistrationStringData";
        private const string AppVersionDataKey = "AppVersionData";
        private const string BookExtendedStateKeyFormat = "BookExtendedState_{0}_{1}";

        /// <summary>
        /// Seconds the local clock may drift from the trusted clock before it counts as changed.
        /// </summary>
        private const long SystemTimeModifiedToleranceSec = 300;

        private static readonly object ClockLocker = new object();
        private static string _anchorSource;
        private static long _anchorTrustedTimeSec;
        private static Stopwatch _sinceAnchor;

        public static int DeviceId
        {
            get { return GetIntValue(DeviceIdKey); }
            set { SetValue(DeviceIdKey, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public static string DeviceName
        {
            get { return GetValue(DeviceNameKey); }
            set { SetValue(DeviceNameKey, value); }
        }

        public static int UserId
        {
            get { return GetIntValue(UserIdKey); }
            set { SetValue(UserIdKey, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public static string DistributorId
        {
            get { return GetValue(DistributorIdKey); }
            set { SetValue(DistributorIdKey, value); }
        }

        public static string BackupUsername
        {
            get { return GetValue(BackupUsernameKey); }
            set { SetValue(BackupUsernameKey, value); }
        }

        public static string BackupPassword
        {
            get { return GetValue(BackupPasswordKey); }
            set { SetValue(BackupPasswordKey, value); }
        }

        public static string LogUsername
        {
            get { return GetValue(LogUsernameKey); }
            set { SetValue(LogUsernameKey, value); }
        }

        public static string LogPassword
        {
            get { return GetValue(LogPasswordKey); }
            set { SetValue(LogPasswordKey, value); }
        }

        public static string RestoreUsername
        {
            get { return GetValue(RestoreUsernameKey); }
            set { SetValue(RestoreUsernameKey, value); }
        }

        public static string RestorePassword
        {
            get { return GetValue(RestorePasswordKey); }
            set { SetValue(RestorePasswordKey, value); }
        }

        public static long LastBackupSavedTimeSec
        {
            get { return GetLongValue(LastBackupSavedTimeKey); }
            set { SetValue(LastBackupSavedTimeKey, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public static bool OAuthCallValid
        {
            get { return GetBooleanValue(OAuthCallValidKey); }
            set { SetBooleanValue(OAuthCallValidKey, value); }
        }

        public static bool ResetDeviceRequired
        {
            get { return GetBooleanValue(ResetDeviceRequiredKey); }
            set { SetBooleanValue(ResetDeviceRequiredKey, value); }
        }

        public static string PreregistrationStringData
        {
            get { return GetValue(PreregistrationStringDataKey); }
            set { SetValue(PreregistrationStringDataKey, value); }
        }

        public static string AppVersionData
        {
            get { return GetValue(AppVersionDataKey); }
            set { SetValue(AppVersionDataKey, value); }
        }

        /// <summary>
        /// Local clock, milliseconds since 1970 UTC.
        /// </summary>
        public static long EpochTime
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
        }

        /// <summary>
        /// Local clock, seconds since 1970 UTC.
        /// </summary>
        public static int EpochTimeSec
        {
            get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        public static DateTime FromEpochSecTime(long epochSec)
        {
            return DateTimeOffset.FromUnixTimeSeconds(epochSec).LocalDateTime;
        }

        /// <summary>
        /// Folder of the native licence store; a reset deletes it with the other databases.
        /// </summary>
        public static string SushiDbLocation
        {
            get
            {
                var location = Path.Combine(WorkingFolders.Instance.DataRootFolder.FullName, "Databases", "sushi");
                WorkingFolders.Instance.CreateFolderIfNotExists(location);
                return location;
            }
        }

        /// <summary>
        /// The system proxy for the personalization server, or null when it is reached directly.
        /// </summary>
        public static Uri HttpProxyUri
        {
            get
            {
                var target = new Uri(AppResourceManager.Instance.PersoBaseURL);
                var proxy = HttpClient.DefaultProxy;
                if (proxy == null || proxy.IsBypassed(target))
                {
                    return null;
                }
                var proxyUri = proxy.GetProxy(target);
                return proxyUri == null || proxyUri == target ? null : proxyUri;
            }
        }

        public static string AssemblyName
        {
            get
            {
                var assembly = Assembly.GetEntryAssembly() ?? typeof(DeviceUtils).Assembly;
                return assembly.GetName().FullName;
            }
        }

        public static string GetValue(string key)
        {
            return Convert.ToString(CommonSettings.Instance.GetAppDataSettingsValue(key, true), CultureInfo.InvariantCulture);
        }

        public static void SetValue(string key, string value)
        {
            CommonSettings.Instance.SetAppDataSettingsValue(key, value, true);
        }

        public static void RemoveValue(string key)
        {
            CommonSettings.Instance.RemoveAppSettingsValue(key, true);
        }

        public static bool GetBooleanValue(string key)
        {
            bool value;
            return bool.TryParse(GetValue(key), out value) && value;
        }

        public static void SetBooleanValue(string key, bool value)
        {
            SetValue(key, value ? "true" : "false");
        }

        public static void SetBookExtendedState(string productId, string state, bool isSet)
        {
            SetBooleanValue(string.Format(BookExtendedStateKeyFormat, productId, state), isSet);
        }

        public static bool IsBookExtendedStateSet(string productId, string state)
        {
            return GetBooleanValue(string.Format(BookExtendedStateKeyFormat, productId, state));
        }

        /// <summary>
        /// Trusted time in seconds since 1970 (0 before any server time was received). Setting it
        /// stores the server time with the local time of that moment.
        /// </summary>
        public static long LastTrustedServerTimeSec
        {
            get
            {
                lock (ClockLocker)
                {
                    return AnchorClock() ? _anchorTrustedTimeSec + (long)_sinceAnchor.Elapsed.TotalSeconds : 0;
                }
            }
            set
            {
                lock (ClockLocker)
                {
                    SetValue(TrustedLocalTimeKey, EpochTimeSec.ToString(CultureInfo.InvariantCulture));
                    SetValue(TrustedServerTimeKey, value.ToString(CultureInfo.InvariantCulture));
                    AnchorClock();
                }
            }
        }

        /// <summary>
        /// Local clock minus trusted clock, in seconds; positive when the local clock is ahead.
        /// </summary>
        public static long GetLocalCloudTimeSecDifference()
        {
            return EpochTimeSec - LastTrustedServerTimeSec;
        }

        /// <summary>
        /// True when the local clock was set back or forward since the last server time: its
        /// distance to the trusted clock differs from the one at that moment by more than the
        /// tolerance.
        /// </summary>
        public static bool WasSystemTimeModified()
        {
            lock (ClockLocker)
            {
                if (!AnchorClock())
                {
                    return false;
                }
                long offsetAtServerTime = GetLongValue(TrustedLocalTimeKey) - GetLongValue(TrustedServerTimeKey);
                return Math.Abs(GetLocalCloudTimeSecDifference() - offsetAtServerTime) > SystemTimeModifiedToleranceSec;
            }
        }

        /// <summary>
        /// Starts the trusted clock from the stored server time when the store holds one it was
        /// not started from yet; false while there is no server time.
        /// </summary>
        private static bool AnchorClock()
        {
            var serverTime = GetValue(TrustedServerTimeKey);
            var localTime = GetValue(TrustedLocalTimeKey);
            if (serverTime.Length == 0)
            {
                _anchorSource = null;
                return false;
            }
            var source = serverTime + "@" + localTime;
            if (source != _anchorSource)
            {
                long sinceServerTime = Math.Max(0, EpochTimeSec - GetLongValue(TrustedLocalTimeKey));
                _anchorTrustedTimeSec = GetLongValue(TrustedServerTimeKey) + sinceServerTime;
                _sinceAnchor = Stopwatch.StartNew();
                _anchorSource = source;
            }
            return true;
        }

        /// <summary>
        /// Loads the stored values and starts the trusted clock.
        /// </summary>
        public static void Inititialize()
        {
            lock (ClockLocker)
            {
                AnchorClock();
            }
        }

        /// <summary>
        /// Stops the trusted clock; the next use starts it again from the stored server time.
        /// </summary>
        public static void Terminate()
        {
            lock (ClockLocker)
            {
                _anchorSource = null;
                _sinceAnchor = null;
            }
        }

        public static string GetMacAddress()
        {
            return GetMacAddress(nic => nic.NetworkInterfaceType != NetworkInterfaceType.Loopback
                                        && nic.OperationalStatus == OperationalStatus.Up);
        }

        public static string GetWifiMacAddress()
        {
            return GetMacAddress(nic => nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211);
        }

        public static string GetEthernetMacAddress()
        {
            return GetMacAddress(nic => nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet && !IsBluetooth(nic));
        }

        public static string GetBluetoothMacAddress()
        {
            return GetMacAddress(IsBluetooth);
        }

        /// <summary>
        /// Lower-case hex without separators, e.g. { 0x0A, 0xFF } gives "0aff".
        /// </summary>
        public static string ByteArrayToString(byte[] bytes)
        {
            var hex = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
            {
                hex.Append(b.ToString("x2", CultureInfo.InvariantCulture));
            }
            return hex.ToString();
        }

        private static bool IsBluetooth(NetworkInterface nic)
        {
            return nic.Description.IndexOf("Bluetooth", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Address of the first matching adapter that has one, "" when none has.
        /// </summary>
        private static string GetMacAddress(Func<NetworkInterface, bool> match)
        {
            try
            {
                var address = NetworkInterface.GetAllNetworkInterfaces()
                                              .Where(match)
                                              .Select(nic => nic.GetPhysicalAddress().GetAddressBytes())
                                              .FirstOrDefault(bytes => bytes.Length > 0);
                return address != null ? ByteArrayToString(address) : string.Empty;
            }
            catch (NetworkInformationException ex)
            {
                LoggerFactory.Logger.LogError(ex);
                return string.Empty;
            }
        }

        private static int GetIntValue(string key)
        {
            int value;
            return int.TryParse(GetValue(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static long GetLongValue(string key)
        {
            long value;
            return long.TryParse(GetValue(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
