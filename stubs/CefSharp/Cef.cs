// Stand-in for the CefSharp browser engine (CefSharp is not served): no Chromium runs here. It keeps the
// settings and the JavaScript objects the program registers, so the program's start-up and pages run.
using System.Collections.Generic;

namespace CefSharp
{
    public class Settings
    {
        public bool AutoDetectProxySettings { get; set; }
    }

    public static class CEF
    {
        internal static readonly Dictionary<string, object> JsObjects = new Dictionary<string, object>();

        public static bool Initialize(Settings settings)
        {
            return settings != null;
        }

        public static void Shutdown()
        {
            JsObjects.Clear();
        }

        public static void RegisterJsObject(string name, object objectToBind)
        {
            JsObjects[name] = objectToBind;
        }
    }
}
