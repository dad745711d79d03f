// Stand-in for the back-end services (see StandInServer.cs): the endpoints, with the request and reply formats
// the program's client code sends and parses (ContentDelivery Registration, Oath, ToDo, Download, Sync; BackUpAndRestore uploads;
// the program's update check). Base paths as in EnvResources: /perso /auth/ /todo /cds /content /ugc /appsvc /logs /oobe /web.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvvezoServer
{
    public sealed partial class StandInServer
    {
        private const int AcceptedClockSkewSec = 300;

        private void Route(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(Uri.UnescapeDataString).ToArray();
            var first = path.Length > 0 ? path[0].ToLowerInvariant() : "";
            switch (first)
            {
                case "perso": Perso(context, path); return;
                case "auth": Auth(context, path); return;
                case "todo": ToDo(context, path); return;
                case "cds":
                case "content": ServeFile(context, path.Skip(1).ToArray()); return;
                case "oobe": ServeFile(context, path); return;
                case "web":
                case "assessment": WebPage(context, path); return;
                case "ugc": Ugc(context, path); return;
                case "appsvc": AppService(context, path); return;
                case "logs": Logs(context, path); return;
                case "admin": Admin(context, path); return;
            }
            Reply(context, 404, "text/plain", "not found");
        }

        // ---- Pre-registration: POST {PersoBaseURL}/preregister?deviceType=..., POST {PersoBaseURL}/appInit ----

        private void Perso(HttpListenerContext context, string[] path)
        {
            var method = context.Request.HttpMethod;
            if (method == "POST" && Is(path, 1, "preregister"))
            {
                JObject device;
                try { device = JObject.Parse(ReadBody(context)); }
                catch (JsonException) { Reply(context, 400, "text/plain", "JSON body expected"); return; }
                var deviceType = context.Request.QueryString["deviceType"] ?? (string)device["deviceType"] ?? "Device";
                string deviceName;
                var credentials = new JObject();
                lock (_lock)
                {
                    deviceName = deviceType + "-" + Guid.NewGuid().ToString("N").Substring(0, 12);
                    foreach (var kind in new[] { "Log", "Backup", "Restore" })
                    {
                        var username = kind.ToLowerInvariant() + "-" + deviceName;
                        var password = NewSecret();
                        _credentials[username] = password;
                        credentials[kind] = new JObject { ["username"] = username, ["password"] = password };
                    }
                }
                var reply = new JObject
                {
                    ["deviceName"] = deviceName,
                    ["registrationTicket"] = Guid.NewGuid().ToString(),
                    ["da"] = NewSecret(),
                    ["credentials"] = credentials
                };
                ReplyJson(context, 200, reply);
                return;
            }
            if (method == "POST" && Is(path, 1, "appinit"))
            {
                ReplyJson(context, 200, new JObject { ["response"] = "OK" });
                return;
            }
            // The payload's persoUri (offline personality data): personalization is refused.
            Reply(context, 403, "application/json", "{\"error\":\"personalization refused\"}");
        }

        // ---- OAuth request token, user sign-in (OAuth 1 signed), user registration ----

        private void Auth(HttpListenerContext context, string[] path)
        {
            var request = context.Request;
            var query = request.QueryString;
            if (Is(path, 1, "register") && request.HttpMethod == "POST")
            {
                var form = HttpUtility.ParseQueryString(ReadBody(context));
                var email = form["email"];
                var password = form["password"];
                if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
                {
                    ReplyJson(context, 200, new JObject { ["success"] = 0, ["error"] = "email and password are required" });
                    return;
                }
                lock (_lock)
                {
                    if (_users.ContainsKey(email))
                    {
                        ReplyJson(context, 200, new JObject { ["success"] = 0, ["error"] = "user exists" });
                        return;
                    }
                }
                AddUser(email, password);
                ReplyJson(context, 200, new JObject { ["success"] = 1 });
                return;
            }
            if (!Is(path, 1, "oauth-provider"))
            {
                Reply(context, 404, "text/plain", "not found");
                return;
            }
            if (!CheckOAuthHeader(context))
                return;

            if (Is(path, 2, "request_token") && request.HttpMethod == "GET")
            {
                if (string.IsNullOrEmpty(query["deviceName"]) || string.IsNullOrEmpty(query["registrationTicket"]))
                {
                    UnauthorizedOAuth(context, "parameter_absent");
                    return;
                }
                Reply(context, 200, "text/plain", string.Format("oauth_token={0}&oauth_token_secret={1}&current_time={2}",
                    NewSecret(), NewSecret(), DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
                return;
            }
            if (Is(path, 2, "userDevice_token") && request.HttpMethod == "POST")
            {
                User user;
                lock (_lock)
                {
                    var userId = query["userId"];
                    if (userId == null || !_users.TryGetValue(userId, out user) || user.Password != query["password"])
                        user = null;
                    else if (int.TryParse(query["deviceId"], out var deviceId))
                        _deviceUsers[deviceId] = user.Email;
                }
                if (user == null)
                {
                    UnauthorizedOAuth(context, "permission_denied");
                    return;
                }
                context.Response.AddHeader("X-UserId", user.Id.ToString());
                Reply(context, 200, "text/plain", string.Format("user_id={0}&distributor_id=1", user.Id));
                return;
            }
            Reply(context, 404, "text/plain", "not found");
        }

        /// <summary>
        /// Checks the shape of an OAuth 1 Authorization header (the signature itself is not verified):
        /// "OAuth" with oauth_consumer_key, oauth_nonce, oauth_signature_method=HMAC-SHA1, oauth_timestamp within
        /// 300 s of the server's clock, and oauth_signature (base64 of an HMAC-SHA1, 20 bytes).
        /// </summary>
        private bool CheckOAuthHeader(HttpListenerContext context)
        {
            var header = context.Request.Headers["Authorization"] ?? "";
            if (!header.StartsWith("OAuth ", StringComparison.OrdinalIgnoreCase))
            {
                UnauthorizedOAuth(context, "parameter_absent");
                return false;
            }
            var fields = new Dictionary<string, string>();
            foreach (var part in header.Substring(6).Split(new[] { ',', '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = part.Split(new[] { '=' }, 2);
                if (pair.Length == 2)
                    fields[pair[0].Trim()] = Uri.UnescapeDataString(pair[1].Trim().Trim('"'));
            }
            string Field(string name) => fields.TryGetValue(name, out var v) ? v : null;

            if (string.IsNullOrEmpty(Field("oauth_consumer_key")) || string.IsNullOrEmpty(Field("oauth_nonce")))
            {
                UnauthorizedOAuth(context, "parameter_absent");
                return false;
            }
            if (Field("oauth_signature_method") != "HMAC-SHA1")
            {
                UnauthorizedOAuth(context, "signature_method_rejected");
                return false;
            }
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (!long.TryParse(Field("oauth_timestamp"), out var timestamp) || Math.Abs(timestamp - now) > AcceptedClockSkewSec)
            {
                context.Response.AddHeader("WWW-Authenticate", string.Format(
                    "OAuth oauth_problem=\"timestamp_refused\", oauth_acceptable_timestamps=\"{0}-{1}\"",
                    now - AcceptedClockSkewSec, now + AcceptedClockSkewSec));
                Reply(context, 401, "text/plain", "oauth_problem=timestamp_refused");
                return false;
            }
            byte[] signature = null;
            try { signature = Convert.FromBase64String(Field("oauth_signature") ?? ""); }
            catch (FormatException) { }
            if (signature == null || signature.Length != 20)
            {
                UnauthorizedOAuth(context, "signature_invalid");
                return false;
            }
            return true;
        }

        private static void UnauthorizedOAuth(HttpListenerContext context, string problem)
        {
            context.Response.AddHeader("WWW-Authenticate", "OAuth oauth_problem=\"" + problem + "\"");
            Reply(context, 401, "text/plain", "oauth_problem=" + problem);
        }

        // ---- To-do server: {ToDoBaseURL}/todo-manager/api/devices[/{id}/actions]?request_token=T ----

        private void ToDo(HttpListenerContext context, string[] path)
        {
            var request = context.Request;
            if (!Is(path, 1, "todo-manager") || !Is(path, 2, "api") || !Is(path, 3, "devices"))
            {
                Reply(context, 404, "text/plain", "not found");
                return;
            }
            if (string.IsNullOrEmpty(request.QueryString["request_token"]))
            {
                Reply(context, 403, "text/plain", "request_token required");
                return;
            }
            if (path.Length == 4 && request.HttpMethod == "PUT")
            {
                RegisterDevice(context);
                return;
            }
            if (path.Length != 6 || !int.TryParse(path[4], out var deviceId) || !Is(path, 5, "actions"))
            {
                Reply(context, 404, "text/plain", "not found");
                return;
            }
            if (request.HttpMethod == "GET")
            {
                var clientActions = request.QueryString["actionType"] == ClientType.ToString();
                List<ServerAction> actions;
                lock (_lock)
                {
                    // Without actionType: the server's actions the device has not acknowledged yet. With
                    // actionType=2: the device's own actions whose answer it has not confirmed yet.
                    actions = (clientActions ? _clientActions.Where(a => a.DeviceId == deviceId && !a.Confirmed)
                            : _actions.Where(a => a.DeviceId == deviceId && a.Status != ACKNOWLEDGED && a.Status != FAILED_AND_ACKNOWLEDGED))
                        .Select(a => a.Copy()).ToList();
                }
                var root = new XElement("deviceActions", actions.Select(ActionXml));
                Reply(context, 200, "application/xml",
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + root.ToString(SaveOptions.DisableFormatting));
                return;
            }
            if (request.HttpMethod == "POST" || request.HttpMethod == "PUT")
            {
                XDocument document;
                try { document = XDocument.Parse(ReadBody(context)); }
                catch (System.Xml.XmlException) { Reply(context, 400, "text/plain", "XML body expected"); return; }
                ServerAction answered = null;
                foreach (var element in document.Descendants("deviceAction"))
                {
                    var action = ReceiveAction(deviceId, element, request.HttpMethod == "POST");
                    answered = answered ?? action;
                }
                if (answered == null)
                {
                    Reply(context, 200, "application/json", "null");
                    return;
                }
                ReplyJson(context, 200, new JObject
                {
                    ["deviceAction"] = new JObject { ["id"] = answered.Id, ["status"] = answered.Status }
                });
                return;
            }
            Reply(context, 405, "text/plain", "method not allowed");
        }

        private void RegisterDevice(HttpListenerContext context)
        {
            XDocument body;
            try { body = XDocument.Parse(ReadBody(context)); }
            catch (System.Xml.XmlException) { Reply(context, 400, "text/plain", "XML body expected"); return; }
            var deviceName = (string)body.Root?.Element("deviceName");
            var ticket = (string)body.Root?.Element("registrationTicket");
            if (string.IsNullOrEmpty(deviceName) || string.IsNullOrEmpty(ticket))
            {
                Reply(context, 400, "text/plain", "deviceName and registrationTicket are required");
                return;
            }
            int deviceId;
            lock (_lock)
            {
                if (!_devicesByName.TryGetValue(deviceName, out deviceId))
                {
                    deviceId = _nextDeviceId++;
                    _devicesByName[deviceName] = deviceId;
                }
            }
            context.Response.AddHeader("Location", BaseUrl + "/todo/todo-manager/api/devices/" + deviceId);
            Reply(context, 201, "text/plain", "");
        }

        /// <summary>
        /// A device's upload of one action. POST: a new action of the device (or a retry of one it sent before),
        /// answered at once (PROCESSED, or ERROR with ClientActionErrorCode). PUT: a status update of a known action
        /// (the device's acknowledgement of a server action, or its confirmation of the answer to its own).
        /// The device's own actions are kept apart from the server's and go by the id the device numbered them
        /// with: the answer gives that id back, the device keeps it, and finds the action by it in its answers.
        /// </summary>
        private ServerAction ReceiveAction(int deviceId, XElement element, bool isNew)
        {
            long.TryParse((string)element.Element("id"), out var id);
            int.TryParse((string)element.Element("status"), out var status);
            int.TryParse((string)element.Element("actionType"), out var actionType);
            int.TryParse((string)element.Element("priority"), out var priority);
            var errorCode = (string)element.Element("errorCode");
            lock (_lock)
            {
                var ofDevice = isNew || actionType == ClientType;
                var action = ofDevice ? _clientActions.FirstOrDefault(a => a.Id == id && a.DeviceId == deviceId && !a.Confirmed)
                    : _actions.FirstOrDefault(a => a.Id == id && a.DeviceId == deviceId);
                if (!isNew)
                {
                    if (action == null)
                        return null;
                    action.Status = status;
                    if (!string.IsNullOrEmpty(errorCode))
                        action.ErrorCode = errorCode;
                    action.Confirmed = ofDevice;
                    return action.Copy();
                }
                if (action == null)
                {
                    action = new ServerAction
                    {
                        Id = id, DeviceId = deviceId, Service = (string)element.Element("service"),
                        PayloadJson = (string)element.Element("payload"), ActionType = ClientType,
                        Priority = priority, TransactionType = (string)element.Element("transactionType") ?? "ContentDownload"
                    };
                    action.TransactionId = (int)action.Id;
                    _clientActions.Add(action);
                }
                action.Status = ClientActionErrorCode == null ? PROCESSED : ERROR;
                action.ErrorCode = ClientActionErrorCode;
                return action.Copy();
            }
        }

        private static XElement ActionXml(ServerAction action)
        {
            var element = new XElement("deviceAction",
                new XElement("id", action.Id),
                new XElement("deviceId", action.DeviceId),
                new XElement("payload", action.PayloadJson ?? ""),
                new XElement("service", action.Service ?? ""),
                new XElement("status", action.Status),
                new XElement("actionType", action.ActionType),
                new XElement("priority", action.Priority),
                new XElement("transactionType", action.TransactionType ?? ""),
                new XElement("transactionId", action.TransactionId));
            if (!string.IsNullOrEmpty(action.ErrorCode))
                element.Add(new XElement("errorCode", action.ErrorCode));
            return element;
        }

        // ---- Package files: {CdsBaseURL}/{token}/dists/{dist}/{section}/binary-armel/{file}, {CdsBaseURL}{downloadUrl},
        // {ContentRootURL}{iconPath}, the OOBE package list. Looked up by their path in PackagesFolder, then by file name.

        private void ServeFile(HttpListenerContext context, string[] relative)
        {
            var method = context.Request.HttpMethod;
            if (method != "GET" && method != "HEAD")
            {
                Reply(context, 405, "text/plain", "method not allowed");
                return;
            }
            var file = FindPackageFile(relative);
            if (file == null && relative.Length > 0 && relative[0] == "oobe")
            {
                // No out-of-box package list in the folder: an empty list, so the program's out-of-box step completes.
                Reply(context, 200, "application/json", "{\"packages\":[]}");
                return;
            }
            if (file == null)
            {
                Reply(context, 404, "text/plain", "no such file");
                return;
            }
            SendFile(context, file);
        }

        private string FindPackageFile(string[] relative)
        {
            if (relative.Length == 0)
                return null;
            foreach (var candidate in new[] { Path.Combine(relative), relative[relative.Length - 1] })
            {
                var full = Path.GetFullPath(Path.Combine(PackagesFolder, candidate));
                if (full.StartsWith(PackagesFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal)
                    && File.Exists(full))
                    return full;
            }
            return null;
        }

        private static void SendFile(HttpListenerContext context, string file)
        {
            var response = context.Response;
            response.StatusCode = 200;
            response.ContentType = ContentTypeOf(file);
            using (var stream = File.OpenRead(file))
            {
                response.ContentLength64 = stream.Length;
                if (context.Request.HttpMethod != "HEAD")
                    stream.CopyTo(response.OutputStream);
            }
        }

        private static string ContentTypeOf(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".json": return "application/json";
                case ".html": case ".htm": return "text/html; charset=utf-8";
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".pdf": return "application/pdf";
                case ".zip": return "application/zip";
                case ".deb": return "application/vnd.debian.binary-package";
                default: return "application/octet-stream";
            }
        }

        /// <summary>The web pages the program shows (store, groups, forgot password, ...): a file under
        /// PackagesFolder/web when there is one, else a plain page.</summary>
        private void WebPage(HttpListenerContext context, string[] path)
        {
            var file = path.Length > 1 ? FindPackageFile(path) : null;
            if (file != null)
            {
                SendFile(context, file);
                return;
            }
            Reply(context, 200, "text/html; charset=utf-8", "<!DOCTYPE html><html><head><title>Evvezo</title></head><body><p>"
                + WebUtility.HtmlEncode(context.Request.Url.AbsolutePath) + "</p></body></html>");
        }

        // ---- UGC sync: {UgcURL}/reader/api/v1/bulkugc/{pid}/1[/syncToken|/bookmarks|/highlights|/stickies|/smartlinks],
        // {UgcURL}/reader/api/v1/initialization/deviceId/{id} ----

        private static readonly Dictionary<string, string> UgcKinds = new Dictionary<string, string>
        {
            { "bookmarks", "bookmark" }, { "highlights", "highlight" }, { "stickies", "sticky" }, { "smartlinks", "smartlink" }
        };

        private void Ugc(HttpListenerContext context, string[] path)
        {
            var method = context.Request.HttpMethod;
            if (!Is(path, 1, "reader") || !Is(path, 2, "api") || !Is(path, 3, "v1"))
            {
                Reply(context, 404, "text/plain", "not found");
                return;
            }
            if (Is(path, 4, "initialization") && method == "POST")
            {
                ReplyJson(context, 200, new JObject { ["response"] = "OK" });
                return;
            }
            if (!Is(path, 4, "bulkugc") || path.Length < 7)
            {
                Reply(context, 404, "text/plain", "not found");
                return;
            }
            var productId = path[5];
            if (path.Length == 7 && method == "GET")
            {
                ReplyJson(context, 200, PullReply(productId));
                return;
            }
            if (path.Length == 8 && method == "POST" && Is(path, 7, "syncToken"))
            {
                var body = ReadBody(context);
                lock (_lock) _ugcAcks.Add(body);
                ReplyJson(context, 200, new JObject { ["response"] = "OK" });
                return;
            }
            if (path.Length == 8 && method == "POST" && UgcKinds.TryGetValue(path[7].ToLowerInvariant(), out var kind))
            {
                JArray items;
                try { items = JArray.Parse(ReadBody(context)); }
                catch (JsonException) { Reply(context, 400, "text/plain", "JSON array expected"); return; }
                var results = new JArray(items.Select(item => Push(productId, kind, item, context.Request.Headers["EmailAddress"])));
                ReplyJson(context, 200, results);
                return;
            }
            Reply(context, 404, "text/plain", "not found");
        }

        /// <summary>Everything kept for the book, each entity in the form the pull handlers read.</summary>
        private JObject PullReply(string productId)
        {
            var entities = GetUgc(productId).Select(r => new JObject
            {
                ["entityGuid"] = r.EntityGuid,
                ["entityType"] = r.EntityType,
                ["entity"] = JObject.Parse(r.Entity),
                ["version"] = r.Version,
                ["userId"] = r.UserId,
                ["deviceId"] = r.DeviceId,
                ["productId"] = r.ProductId,
                ["createdTimestamp"] = r.Created,
                ["modifiedTimestamp"] = r.Modified
            });
            return new JObject
            {
                ["syncToken"] = Guid.NewGuid().ToString(),
                ["syncEntities"] = new JArray(entities),
                ["batchEntities"] = new JArray()
            };
        }

        /// <summary>
        /// Keeps one pushed entity (a JSON string, as the client sends it) under its entityGuid, with the next version,
        /// and answers {entityGuid, version, error}. The pushed form is turned into the pulled form: "UgcContentMarkup"
        /// becomes "contentMarkup"; a smartlink's anchor-term fields take the names the smartlink pull reads.
        /// </summary>
        private JObject Push(string productId, string kind, JToken item, string email)
        {
            JObject entity;
            try { entity = item.Type == JTokenType.String ? JObject.Parse((string)item) : (JObject)item; }
            catch (Exception) { return new JObject { ["entityGuid"] = null, ["version"] = 0, ["error"] = 1 }; }
            Rename(entity, "UgcContentMarkup", "contentMarkup");
            if (kind == "smartlink")
                ToSmartlinkPullForm(entity);
            var markup = entity["contentMarkup"] as JObject;
            var versioned = markup ?? entity;
            var guid = (string)entity["entityGuid"] ?? (string)markup?["entityGuid"];
            if (string.IsNullOrEmpty(guid))
                return new JObject { ["entityGuid"] = null, ["version"] = 0, ["error"] = 1 };

            var now = DateTime.UtcNow.ToString("yyyy-MM-dd");
            lock (_lock)
            {
                if (!_ugc.TryGetValue(productId, out var list))
                    _ugc[productId] = list = new List<UgcRecord>();
                var record = list.FirstOrDefault(r => r.EntityGuid == guid);
                if (record == null)
                {
                    record = new UgcRecord { EntityGuid = guid, ProductId = productId, Created = now };
                    list.Add(record);
                }
                record.EntityType = kind;
                record.Version++;
                record.Modified = now;
                versioned["version"] = record.Version;
                long.TryParse((string)versioned["userId"], out var userId);
                if (userId == 0 && email != null && _users.TryGetValue(email, out var user))
                    userId = user.Id;
                long.TryParse((string)versioned["deviceId"], out var deviceId);
                record.UserId = userId != 0 ? userId : record.UserId;
                record.DeviceId = deviceId;
                record.Entity = entity.ToString(Formatting.None);
                return new JObject { ["entityGuid"] = guid, ["version"] = record.Version, ["error"] = 0 };
            }
        }

        private static void ToSmartlinkPullForm(JObject entity)
        {
            Rename(entity, "termName", "name");
            Rename(entity, "sectionName", "section");
            Rename(entity, "attributes", "mediaLinkList");
            foreach (var name in new[] { "name", "definition", "section", "region", "pronounciationUrl", "termType",
                         "pageLabelRange", "comments", "smartTermRating" })
                if (entity[name] == null)
                    entity[name] = JValue.CreateNull();
            if (entity["pages"] == null || entity["pages"].Type != JTokenType.Array)
                entity["pages"] = new JArray();
            if (entity["mediaLinkList"] == null || entity["mediaLinkList"].Type != JTokenType.Array)
                entity["mediaLinkList"] = new JArray();
            foreach (var link in entity["mediaLinkList"].OfType<JObject>())
            {
                if (link["properties"] is JObject properties)
                    link["properties"] = properties.ToString(Formatting.None);
                foreach (var name in new[] { "properties", "target", "assetType", "title" })
                    if (link[name] == null)
                        link[name] = JValue.CreateNull();
                if (link["termId"] == null || link["termId"].Type == JTokenType.Null)
                    link["termId"] = 0;
                if (link["id"] == null || link["id"].Type == JTokenType.Null)
                    link["id"] = 0;
            }
        }

        private static void Rename(JObject entity, string from, string to)
        {
            var property = entity.Property(from);
            if (property != null && entity[to] == null)
            {
                property.Remove();
                entity[to] = property.Value;
            }
        }

        // ---- App version: GET {AppSVCBaseURL}/appversion/remote?..., POST {AppSVCBaseURL}/appversion/local (Basic) ----

        private void AppService(HttpListenerContext context, string[] path)
        {
            if (!Is(path, 1, "appversion"))
            {
                Reply(context, 404, "text/plain", "not found");
                return;
            }
            if (!CheckBasicAuth(context))
                return;
            if (Is(path, 2, "remote") && context.Request.HttpMethod == "GET")
            {
                var features = new JObject();
                lock (_lock)
                    foreach (var feature in Features)
                        features[feature.Key] = feature.Value;
                // The client reads appVersion, features, and UpgradeURL from the last property.
                ReplyJson(context, 200, new JObject
                {
                    ["appVersion"] = RemoteAppVersion,
                    ["features"] = features,
                    ["upgrade"] = new JObject { ["UpgradeURL"] = UpgradeUrl ?? BaseUrl + "/web/update/EvvezoUpdater.zip" }
                });
                return;
            }
            if (Is(path, 2, "local") && context.Request.HttpMethod == "POST")
            {
                ReadBody(context);
                ReplyJson(context, 200, new JObject { ["response"] = "OK" });
                return;
            }
            Reply(context, 404, "text/plain", "not found");
        }

        // ---- Log and backup upload: PUT {LogURL}/put.php?device=&file= (Basic), GET {LogURL}/get.php?device=&file= ----

        private void Logs(HttpListenerContext context, string[] path)
        {
            var request = context.Request;
            if (!CheckBasicAuth(context))
                return;
            var device = request.QueryString["device"];
            var file = request.QueryString["file"];
            if (string.IsNullOrEmpty(device) || string.IsNullOrEmpty(file) || string.IsNullOrEmpty(Path.GetFileName(file)))
            {
                Reply(context, 400, "application/json", "{\"response\":\"device and file are required\"}");
                return;
            }
            var target = UploadPath(device, file);
            if (Is(path, 1, "put.php") && request.HttpMethod == "PUT")
            {
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                using (var output = File.Create(target))
                    request.InputStream.CopyTo(output);
                ReplyJson(context, 200, new JObject { ["response"] = "OK" });
                return;
            }
            if (Is(path, 1, "get.php") && request.HttpMethod == "GET")
            {
                if (File.Exists(target))
                    SendFile(context, target);
                else
                    Reply(context, 404, "application/json", "{\"response\":\"no such file\"}");
                return;
            }
            Reply(context, 404, "text/plain", "not found");
        }

        private bool CheckBasicAuth(HttpListenerContext context)
        {
            var header = context.Request.Headers["Authorization"] ?? "";
            string user = null, password = null;
            if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())).Split(new[] { ':' }, 2);
                    if (pair.Length == 2)
                    {
                        user = pair[0];
                        password = pair[1];
                    }
                }
                catch (FormatException) { }
            }
            lock (_lock)
            {
                if (user != null && _credentials.TryGetValue(user, out var known) && known == password)
                    return true;
            }
            context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"evvezo\"");
            Reply(context, 401, "text/plain", "unauthorized");
            return false;
        }

        // ---- For trying it by hand while it runs on its own ----
        // POST /admin/devices/{id}/actions?service=com.evvezo.UpdateContent[&priority=&transactionType=&transactionId=]
        //      with the payload JSON as body: queues an action; GET /admin/devices/{id}/actions: the device's actions;
        // POST /admin/users?email=&password=: adds a user.

        private void Admin(HttpListenerContext context, string[] path)
        {
            var query = context.Request.QueryString;
            var method = context.Request.HttpMethod;
            if (Is(path, 1, "users") && method == "POST" && !string.IsNullOrEmpty(query["email"]))
            {
                AddUser(query["email"], query["password"] ?? "");
                ReplyJson(context, 200, new JObject { ["success"] = 1 });
                return;
            }
            if (Is(path, 1, "devices") && path.Length == 4 && int.TryParse(path[2], out var deviceId) && Is(path, 3, "actions"))
            {
                if (method == "POST" && !string.IsNullOrEmpty(query["service"]))
                {
                    int.TryParse(query["priority"], out var priority);
                    int.TryParse(query["transactionId"], out var transactionId);
                    var id = QueueDeviceAction(deviceId, query["service"], ReadBody(context), priority,
                        query["transactionType"] ?? "ContentDownload", transactionId);
                    ReplyJson(context, 200, new JObject { ["id"] = id });
                    return;
                }
                if (method == "GET")
                {
                    Reply(context, 200, "application/json", JsonConvert.SerializeObject(GetActions(deviceId)));
                    return;
                }
            }
            Reply(context, 404, "text/plain", "not found");
        }

        // ---- Helpers ----

        private static bool Is(string[] path, int index, string segment)
        {
            return path.Length > index && string.Equals(path[index], segment, StringComparison.OrdinalIgnoreCase);
        }

        private static string ReadBody(HttpListenerContext context)
        {
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private static string NewSecret()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        private static void ReplyJson(HttpListenerContext context, int status, JToken body)
        {
            Reply(context, status, "application/json; charset=utf-8", body.ToString(Formatting.None));
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body ?? "");
            var response = context.Response;
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
