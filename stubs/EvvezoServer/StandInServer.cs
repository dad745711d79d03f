// Stand-in for the back-end services the program talks to and that can't be had here: device pre-registration
// ("perso"), the OAuth request token, user sign-in and registration, the to-do server that hands the device its
// actions, content delivery of book packages (CDS), UGC sync, the app-version service and the log/backup upload.
// One HttpListener on the address that EnvResources names (http://127.0.0.1:18080/). It keeps what those services
// store (device actions and their status, pushed UGC, uploaded files, users) in memory and serves package files
// from a folder it is given. It grants no licence: business tokens and personalization stay refused.
// This file: start/stop, the calls tests use, and the state. StandInServer.Services.cs: the endpoints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace EvvezoServer
{
    public sealed partial class StandInServer : IDisposable
    {
        public const string DefaultPrefix = "http://127.0.0.1:18080/";

        // StatusEnum of the client (Misc.Enumerations.StatusEnum): its integers go over the wire.
        public const int NOT_PROCESSED = 0, PENDING = 1, FAILED = 2, PROCESSED = 3, ACKNOWLEDGED = 4,
            FAILED_AND_ACKNOWLEDGED = 5, ERROR = 6;
        public const int ServerType = 1, ClientType = 2;

        private readonly object _lock = new object();
        private HttpListener _listener;
        private Task _loop;

        private readonly Dictionary<string, User> _users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _credentials = new Dictionary<string, string>();
        private readonly Dictionary<string, int> _devicesByName = new Dictionary<string, int>();
        private readonly Dictionary<int, string> _deviceUsers = new Dictionary<int, string>();
        private readonly List<ServerAction> _actions = new List<ServerAction>();
        private readonly List<ServerAction> _clientActions = new List<ServerAction>();
        private readonly Dictionary<string, List<UgcRecord>> _ugc = new Dictionary<string, List<UgcRecord>>();
        private readonly List<string> _ugcAcks = new List<string>();
        private int _nextDeviceId = 1001;
        private long _nextActionId = 1;
        private int _nextUserId = 1;

        /// <summary>
        /// packagesFolder: the files served under /cds/, /content/, /oobe/ and /web/ (created if missing);
        /// uploadsFolder: where uploaded files are kept. Either may be null: a new folder under the temp folder is used.
        /// </summary>
        public StandInServer(string packagesFolder = null, string uploadsFolder = null, string prefix = DefaultPrefix)
        {
            Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            var temp = Path.Combine(Path.GetTempPath(), "EvvezoServer-" + Guid.NewGuid().ToString("N"));
            PackagesFolder = Path.GetFullPath(packagesFolder ?? Path.Combine(temp, "packages"));
            UploadsFolder = Path.GetFullPath(uploadsFolder ?? Path.Combine(temp, "uploads"));
            Directory.CreateDirectory(PackagesFolder);
            Directory.CreateDirectory(UploadsFolder);
            Features = new Dictionary<string, string>
            {
                { "shopButton", "true" }, { "signInButton", "true" }, { "sampleBooks", "true" }, { "EvvezoMe", "true" }
            };
        }

        public string Prefix { get; private set; }
        public string BaseUrl { get { return Prefix.TrimEnd('/'); } }
        public string PackagesFolder { get; private set; }
        public string UploadsFolder { get; private set; }

        /// <summary>The version number the app-version service answers (compared with AppVersionNumber, 1000).</summary>
        public string RemoteAppVersion { get; set; } = "1000";
        /// <summary>The feature flags the app-version service answers.</summary>
        public Dictionary<string, string> Features { get; private set; }
        /// <summary>The UpgradeURL the app-version service answers; null: {BaseUrl}/web/update/EvvezoUpdater.zip.</summary>
        public string UpgradeUrl { get; set; }
        /// <summary>When set, every client action the device uploads is answered with status ERROR and this error code
        /// (e.g. "412": no licence left for a tapped book); otherwise with PROCESSED.</summary>
        public string ClientActionErrorCode { get; set; }

        public void Start()
        {
            lock (_lock)
            {
                if (_listener != null)
                    return;
                _listener = new HttpListener();
                _listener.Prefixes.Add(Prefix);
                _listener.Start();
                var listener = _listener;
                _loop = Task.Run(() => Listen(listener));
            }
        }

        public void Stop()
        {
            HttpListener listener;
            Task loop;
            lock (_lock)
            {
                listener = _listener;
                loop = _loop;
                _listener = null;
                _loop = null;
            }
            if (listener == null)
                return;
            listener.Close();
            try { loop.Wait(TimeSpan.FromSeconds(5)); } catch (AggregateException) { }
        }

        public void Dispose()
        {
            Stop();
        }

        private async Task Listen(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                Route(context);
            }
            catch (Exception e)
            {
                try { Reply(context, 500, "text/plain", e.Message); } catch (Exception) { }
            }
            finally
            {
                try { context.Response.Close(); } catch (Exception) { }
            }
        }

        // ---- Users and devices ----

        public void AddUser(string email, string password)
        {
            lock (_lock)
            {
                _users[email] = new User { Id = _nextUserId++, Email = email, Password = password };
            }
        }

        /// <summary>Basic-auth user name and password the log/backup upload and the app-version service accept
        /// (pre-registration issues such pairs itself).</summary>
        public void AddCredentials(string username, string password)
        {
            lock (_lock) _credentials[username] = password;
        }

        /// <summary>Device id by device name, for every device registered at the to-do server.</summary>
        public IReadOnlyDictionary<string, int> Devices
        {
            get { lock (_lock) return new Dictionary<string, int>(_devicesByName); }
        }

        /// <summary>E-mail of the user signed in on the device, or null.</summary>
        public string GetUserOfDevice(int deviceId)
        {
            lock (_lock) return _deviceUsers.TryGetValue(deviceId, out var email) ? email : null;
        }

        // ---- Device actions ----

        /// <summary>
        /// Queues a server action for the device; the device gets it on its next GET of its actions, until it
        /// acknowledges it. service is the client's id of the service, e.g. "com.evvezo.UpdateContent",
        /// "com.evvezo.BookCleanup". transactionId 0 takes the action id. Returns the action id.
        /// </summary>
        public long QueueDeviceAction(int deviceId, string service, string payloadJson, int priority = 0,
            string transactionType = "ContentDownload", int transactionId = 0)
        {
            lock (_lock)
            {
                var action = new ServerAction
                {
                    Id = _nextActionId++, DeviceId = deviceId, Service = service, PayloadJson = payloadJson,
                    Status = NOT_PROCESSED, ActionType = ServerType, Priority = priority, TransactionType = transactionType
                };
                action.TransactionId = transactionId > 0 ? transactionId : (int)action.Id;
                _actions.Add(action);
                return action.Id;
            }
        }

        /// <summary>The status of an action the server queued as last set (StatusEnum integer), or -1 for an unknown id.</summary>
        public int GetActionStatus(long actionId)
        {
            lock (_lock)
            {
                var action = _actions.FirstOrDefault(a => a.Id == actionId);
                return action == null ? -1 : action.Status;
            }
        }

        /// <summary>Every action of the device: those queued by the server, then those uploaded by the device, each oldest first.</summary>
        public IReadOnlyList<ServerAction> GetActions(int deviceId)
        {
            lock (_lock) return _actions.Concat(_clientActions).Where(a => a.DeviceId == deviceId).Select(a => a.Copy()).ToList();
        }

        // ---- Uploads, UGC ----

        /// <summary>Full path of the file uploaded as ?device=..&amp;file=..., or null when there is none.</summary>
        public string GetUploadedFilePath(string device, string file)
        {
            var path = UploadPath(device, file);
            return File.Exists(path) ? path : null;
        }

        private string UploadPath(string device, string file)
        {
            return Path.Combine(UploadsFolder, Path.GetFileName(device ?? ""), Path.GetFileName(file ?? ""));
        }

        /// <summary>The UGC kept for the book, in the order it was first pushed.</summary>
        public IReadOnlyList<UgcRecord> GetUgc(string productId)
        {
            lock (_lock)
                return _ugc.TryGetValue(productId, out var list) ? list.Select(r => r.Copy()).ToList() : new List<UgcRecord>();
        }

        /// <summary>Bodies of the pull acknowledgements received ({syncToken, failedEntities}).</summary>
        public IReadOnlyList<string> UgcAcknowledgements
        {
            get { lock (_lock) return _ugcAcks.ToList(); }
        }

        private class User
        {
            public int Id;
            public string Email;
            public string Password;
        }
    }

    /// <summary>One device action as the to-do server keeps it.</summary>
    public sealed class ServerAction
    {
        /// <summary>For a device's action: the id the device gave it.</summary>
        public long Id { get; set; }
        public int DeviceId { get; set; }
        public string Service { get; set; }
        public string PayloadJson { get; set; }
        public int Status { get; set; }
        /// <summary>1: queued by the server; 2: uploaded by the device.</summary>
        public int ActionType { get; set; }
        public int Priority { get; set; }
        public string ErrorCode { get; set; }
        public string TransactionType { get; set; }
        public int TransactionId { get; set; }
        /// <summary>For a device's action: the device has confirmed the server's answer.</summary>
        public bool Confirmed { get; set; }

        internal ServerAction Copy()
        {
            return (ServerAction)MemberwiseClone();
        }
    }

    /// <summary>One pushed UGC entity as the sync server keeps it; Entity is JSON in the form a pull gives back.</summary>
    public sealed class UgcRecord
    {
        public string EntityGuid { get; set; }
        /// <summary>bookmark, highlight, sticky or smartlink.</summary>
        public string EntityType { get; set; }
        public string ProductId { get; set; }
        public int Version { get; set; }
        public long UserId { get; set; }
        public long DeviceId { get; set; }
        public string Entity { get; set; }
        public string Created { get; set; }
        public string Modified { get; set; }

        internal UgcRecord Copy()
        {
            return (UgcRecord)MemberwiseClone();
        }
    }
}
