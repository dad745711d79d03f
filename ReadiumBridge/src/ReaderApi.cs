/*
 * Drives a JavaScript reader object inside a browser view from C#, by building call strings and
 * evaluating them through the Readium instance. Calls run in one of four ways: fire-and-forget,
 * awaited, with a direct result, or by serializing the JS result to JSON on the page and
 * deserializing it here. The constructor binds this instance to the page as a callback object, so
 * page-side pagination, document-load and resize notifications arrive through the explicit
 * IReaderCallbacks methods and are re-raised as C# events. Initialize must run before the reader
 * calls: it evaluates the bundled rjsb_reader.js and then starts loading the publisher default
 * settings in the background.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ReadiumBridge.Internals;
using ReadiumBridge.Models;

namespace ReadiumBridge
{
    public class ReaderApi : IReaderCallbacks
    {
        /// <summary>
        /// Prefixed to every call string, so "openPageRight()" is evaluated as
        /// "window._rjsb.reader.openPageRight();".
        /// </summary>
        internal const String JsInstanceSymbol = "window._rjsb.reader.";

        readonly Readium _readium;
        /// <summary>
        /// Stays null until the continuation started by InitPublisherDefaultSettings finishes.
        /// Nothing awaits that continuation, so early readers can see null.
        /// </summary>
        ReadiumSettings _publisherDefaultSettings;

        /// <summary>
        /// The empty delegates mean raising these events with no subscribers cannot throw a
        /// NullReferenceException.
        /// </summary>
        public event EventHandler OnDocumentLoadStart = delegate { };
        public event EventHandler OnDocumentLoadEnd = delegate { };
        public event Action<String> OnPageChange = delegate { };
        public event Action ViewResized = delegate { };

        internal ReaderApi(Readium readium, IBrowser browser)
        {
            _readium = readium;

            // The bindable object is created from this instance and exposed to the page as
            // "_rjsb_rrc". The IReaderCallbacks methods at the end of the class are the members it
            // wraps.
            IBindableJavascriptObject callbacks = readium.BindableObjectFactory.Create(ReadiumBindableType.ReaderCallbacks, this);
            browser.BindJsObject("_rjsb_rrc", callbacks);
        }

        void InitPublisherDefaultSettings()
        {
            // The continuation is not awaited. If CurrentSettings faults, reading t.Result throws
            // inside the continuation and _publisherDefaultSettings stays null.
            CurrentSettings().ContinueWith((t) =>
            {
                _publisherDefaultSettings = new ReadiumSettings(t.Result);
                return _publisherDefaultSettings;
            });
        }

        internal void Initialize()
        {
            String javascript = Util.ReadResource("rjsb_reader.js");
            // Waits for the script to finish, so the viewerSettings() call made next runs only
            // after rjsb_reader.js has been fully evaluated.
            _readium.EvaluateAndWait(javascript);

            InitPublisherDefaultSettings();
        }

        internal void Invoke(String functionCall)
        {
            // Evaluates without waiting for or returning a result. Use InvokeAsync or
            // InvokeWithResult when ordering or a value matters.
            _readium.Evaluate(JsInstanceSymbol + functionCall + ";");
        }

        internal async Task InvokeAsync(String functionCall)
        {
            await _readium.EvaluateAsync(JsInstanceSymbol + functionCall + ";");
        }

        internal async Task<T> InvokeWithResult<T>(String functionCall)
        {
            // The typed conversion of the JS return value is done by Readium.EvaluateWithResult.
            // The nullable bool results of the page-turn calls come from here.
            return await _readium.EvaluateWithResult<T>(JsInstanceSymbol + functionCall + ";");
        }

        /// <summary>
        /// The JS object is wrapped in window._rjsb.stringify, so only a string crosses the bridge,
        /// and it is parsed here into T. For example, "viewerSettings()" is evaluated as
        /// "window._rjsb.stringify(window._rjsb.reader.viewerSettings());".
        /// </summary>
        internal async Task<T> InvokeFromObjectResponse<T>(String functionCall, String[] blacklist = null)
        {
            // Convert JS object to string directly on JS layer.
            String mjs = "window._rjsb.stringify(" + JsInstanceSymbol + functionCall + ");";
            String safeObject = await _readium.EvaluateWithResult<String>(mjs);

            // Conver serialized JSON into object.
            return await Util.FromJsonAsync<T>(safeObject);
        }

        /// <summary>
        /// The getter names and blacklist are serialized to JSON and spliced into the stringify
        /// call as its second and third arguments. GetPackage, for example, passes
        /// ["isFixedLayout"] as getters and ["spine","media_overlay"] as the blacklist.
        /// </summary>
        internal async Task<T> InvokeFromObjectResponseAndFlattenGetters<T>(String functionCall, String[] getters, String[] blacklist = null)
        {
            String gettersToJson = await Util.ToJsonAsync(getters);
            String gettersStr = gettersToJson;
            String blacklistToJson = await Util.ToJsonAsync(blacklist);
            String blacklistStr = blacklistToJson;

            // Convert JS object to string directly on JS layer using JSON.stringify(obj, getters, blacklist).
            // Getters are necessary to represent data from JS objects.
            // Blacklist is fixing convertion issue for Android.
            String safeObject = await _readium.EvaluateWithResult<String>(
                "window._rjsb.stringify(" +
                JsInstanceSymbol + functionCall + ", " +
                gettersStr + ", " +
                blacklistStr + ");");

            // Conver serialized JSON into object.
            return await Util.FromJsonAsync<T>(safeObject);
        }

        /// <summary>
        /// Builds the same script as InvokeFromObjectResponseAndFlattenGetters. Here T is expected
        /// to be an array type, because the JS call returns an array.
        /// </summary>
        internal async Task<T> InvokeFromArrayResponseAndFlattenGetters<T>(String functionCall, String[] getters, String[] blacklist = null)
        {
            String gettersToJson = await Util.ToJsonAsync(getters);
            String gettersStr = gettersToJson;
            String blacklistToJson = await Util.ToJsonAsync(blacklist);
            String blacklistStr = blacklistToJson;

            // Convert JS array of objects to string directly on JS layer using JSON.stringify(obj, getters, blacklist).
            // Getters are necessary to represent data from JS objects.
            // Blacklist is fixing convertion issue for Android.
            String safeArray = await _readium.EvaluateWithResult<String>(
                "window._rjsb.stringify(" +
                JsInstanceSymbol + functionCall + ", " +
                gettersStr + ", " +
                blacklistStr + ");");

            // Conver serialized JSON into (an array of) objects.
            return await Util.FromJsonAsync<T>(safeArray);
        }

        /// <summary>
        /// The JS function here already returns JSON text, so no stringify wrapper is added and the
        /// returned string is parsed straight into T.
        /// </summary>
        internal async Task<T> InvokeFromStringResponse<T>(String functionCall)
        {
            String content = await _readium.EvaluateWithResult<String>(JsInstanceSymbol + functionCall + ";");
            return await Util.FromJsonAsync<T>(content);
        }

        public void OpenLocation(CfiLocation location)
        {
            // Takes only idref and contentCFI from the location.
            this.OpenSpineItemElementCfi(location.idref, location.contentCFI);
        }

        public void OpenPageRight()
        {
            Invoke("openPageRight()");
        }

        public async Task<bool?> OpenPageRightWithSuccess()
        {
            return await InvokeWithResult<bool?>("openPageRight()");
        }

        public void OpenPageLeft()
        {
            Invoke("openPageLeft()");
        }

        public async Task<bool?> OpenPageLeftWithSuccess()
        {
            return await InvokeWithResult<bool?>("openPageLeft()");
        }

        public async Task<CfiLocation> BookmarkCurrentPage() {
            return await InvokeFromStringResponse<CfiLocation>("bookmarkCurrentPage()");
        }

        public void OpenSpineItemElementCfi(String idref, String cfi)
        {
            // JsonConvert.ToString turns each value into a quoted, escaped JS string literal, so
            // quotes in a CFI cannot break the script. A null value is sent as "".
            String functionCall = String.Format("openSpineItemElementCfi({0}, {1})", JsonConvert.ToString(idref ?? ""), JsonConvert.ToString(cfi ?? ""));
            Invoke(functionCall);
        }

        public async Task<SpineItem[]> GetLoadedSpineItems()
        {
            // These getter names are flattened into the serialized spine items. The spine property
            // of each item is excluded from serialization.
            String[] flattenObjects = new String[] { "isCenterPage", "isFixedLayout", "isFlowScrolledContinuous", "isFlowScrolledDoc", "isLeftPage", "isReflowable", "isRenditionSpreadAllowed", "isRightPage" };
            return await InvokeFromArrayResponseAndFlattenGetters<SpineItem[]>("getLoadedSpineItems()", flattenObjects, new String[] { "spine" });
        }

        public async Task<Spine> GetSpine()
        {
            return await InvokeFromObjectResponse<Spine>("spine()");
        }

        public async Task<Package> GetPackage()
        {
            String[] flattenObjects = new String[] { "isFixedLayout" };
            return await InvokeFromObjectResponseAndFlattenGetters<Package>("package()", flattenObjects, new String[] { "spine", "media_overlay" });
        }

        /**
         * Update default readium settings.
         */
        public void UpdateSelectionSettings(Boolean isSelectionEnabled = true)
        {
            // Braces are doubled to emit literal braces. For false, the call becomes
            // updateSettings({ "isSelectionEnabled" : false }).
            String json = String.Format("{{ \"isSelectionEnabled\" : {0} }}", isSelectionEnabled ? "true" : "false");
            Invoke(String.Format("updateSettings({0})", json));
        }
        public void UpdateFontSettings(int fontSizePts)
        {
            // The number is inserted unquoted. For 18, the call becomes updateSettings({
            // "fontSize" : 18 }).
            String json = String.Format("{{ \"fontSize\" : {0} }}", fontSizePts);
            Invoke(String.Format("updateSettings({0})", json));
        }
        public void SetWhiteBookBackground()
        {
            // setBookStyles receives an array of selector/declarations rules. This one sets the
            // body background to white.
            String json = "[{ \"selector\" : \"body\", \"declarations\" : {\"backgroundColor\" : \"white\"} }]";

            Invoke(String.Format("setBookStyles({0})", json));
        }
        public void UpdateColumnGapSettings(int columnGap)
        {
            String json = String.Format("{{ \"columnGap\" : {0} }}", columnGap);
            Invoke(String.Format("updateSettings({0})", json));
        }
        public void UpdateSyntheticSpreadSettings(SyntheticSpreadType type)
        {
            String alignment = type.ToJsString();
            // The string from ToJsString is wrapped in quotes inside the settings object.
            String json = String.Format("{{ \"syntheticSpread\" : \"{0}\" }}", alignment);
            Invoke(String.Format("updateSettings({0})", json));
        }
        public void UpdatePageTransitionSettings(PageTransitionType type)
        {
            // The enum's numeric value is sent as a quoted string. A value of 2, for example,
            // becomes "pageTransition" : "2".
            String json = String.Format("{{ \"pageTransition\" : \"{0}\" }}", (int)type);
            Invoke(String.Format("updateSettings({0})", json));
        }

        public void UpdateScrollTypeSettings(ScrollType type)
        {
            String scrollTypeString = type.ToJsString();
            String json = String.Format("{{ \"scroll\" : \"{0}\" }}", scrollTypeString);
            Invoke(String.Format("updateSettings({0})", json));
        }

        public async Task<bool> IsCurrentViewFixedLayout()
        {
            return await InvokeWithResult<bool>("isCurrentViewFixedLayout()");
        }

        // Retrieves current readium settings.
        public async Task<Dictionary<string, object>> CurrentSettings()
        {
            // Called during Initialize to capture the publisher defaults, and on demand for the
            // current settings.
            return await InvokeFromObjectResponse<Dictionary<string, object>>("viewerSettings()");
        }

        public void UpdateSettings(Dictionary<string, object> settingsDict)
        {
            // The JSON object produced by Json.NET is also a valid JS object literal, so it is
            // passed directly as the updateSettings argument.
            String json = JsonConvert.SerializeObject(settingsDict);

            String str = String.Format("updateSettings({0})", json);
            Invoke(str);
        }

        /// <summary>
        /// Returns null until the settings loaded in the background by Initialize have arrived.
        /// </summary>
        public ReadiumSettings PublisherDefaultSettings { get { return _publisherDefaultSettings; } }

        // Retrieves the css attributes of #epubReadingSystem>p in pcDoc.
        public async Task<Dictionary<string, object>> ReadiumContainerStyleAttributes()
        {
            return await InvokeFromObjectResponse<Dictionary<string, object>>("readiumContainerStyleAttributes()");
        }

        /**
         * Visibility API
         */
        public async Task<CfiLocation> GetFirstVisibleCfi()
        {
            return await InvokeFromObjectResponse<CfiLocation>("getFirstVisibleCfi()");
        }

        public async Task<CfiLocation> GetLastVisibleCfi()
        {
            return await InvokeFromObjectResponse<CfiLocation>("getLastVisibleCfi()");
        }

        // Returns <span> cfi.
        public async Task<CfiLocation> GetVisibleCfiFromPoint(int x, int y, String idref, Boolean fixedPosition = true)
        {
            // The JS function receives fixedPosition before idref, which is the reverse of this
            // method's parameter order.
            return await InvokeFromObjectResponse<CfiLocation>(
                Util.BuildFunctionCall("getVisibleCfiFromPoint", x, y, fixedPosition, idref)
            );
        }

        public async Task<CfiLocation> GetRangeCfiFromPoints(int startX, int startY, int endX, int endY, String idref)
        {
            return await InvokeFromObjectResponse<CfiLocation>(
                Util.BuildFunctionCall("getRangeCfiFromPoints", startX, startY, endX, endY, idref)
            );
        }

        public async Task<ImageData> GetImageDataFromPoint(int x, int y, String idref = null)
        {
            return await InvokeFromObjectResponse<ImageData>(
                Util.BuildFunctionCall("getImageDataFromPoint", x, y, idref)
            );
        }

        public async Task<LinkData[]> GetLinksFromRangeCfi(CfiLocation startCfi, CfiLocation endCfi = null)
        {
            // Both CfiLocation objects are handed to Util.BuildFunctionCall. endCfi may be null.
            return await InvokeFromObjectResponse<LinkData[]>(
                Util.BuildFunctionCall("getLinksFromRangeCfi", startCfi, endCfi)
            );
        }

        /**
         * Media Overlay
         */
        public void PlayMediaOverlay()
        {
            // The media overlay controls are fire-and-forget. Use IsPlayingMediaOverlay to read
            // the resulting state.
            Invoke("playMediaOverlay()");
        }

        public void ToggleMediaOverlay()
        {
            Invoke("toggleMediaOverlay()");
        }

        public void NextMediaOverlay()
        {
            Invoke("nextMediaOverlay()");
        }

        public void PreviousMediaOverlay()
        {
            Invoke("previousMediaOverlay()");
        }

        public void PauseMediaOverlay()
        {
            Invoke("pauseMediaOverlay()");
        }

        public async Task<Boolean> IsPlayingMediaOverlay()
        {
            return await InvokeWithResult<bool>("isPlayingMediaOverlay()");
        }

        public async Task<bool> IsMediaOverlayAvailable()
        {
            return await InvokeWithResult<bool>("isMediaOverlayAvailable()");
        }

        /*
         * Rendering Control
         */
        public void SetRenderingRestriction(CfiLocation location)
        {
            // Unlike OpenSpineItemElementCfi, the arguments are formatted by
            // Util.BuildFunctionCall.
            Invoke(Util.BuildFunctionCall("setRenderingRestriction", location.idref, location.contentCFI));
        }

        public void ClearRenderingRestriction()
        {
            Invoke("clearRenderingRestriction()");
        }

        void IReaderCallbacks.PaginationChanged(String cfi)
        {
            // Invoked from the page through the bound callback object. The CFI string is passed to
            // subscribers unchanged.
            OnPageChange(cfi);
        }

        void IReaderCallbacks.ContentDocumentLoadStart()
        {
            // Raised with this reader as sender and no event data.
            OnDocumentLoadStart(this, EventArgs.Empty);
        }

        void IReaderCallbacks.ContentDocumentLoaded()
        {
            OnDocumentLoadEnd(this, EventArgs.Empty);
        }

        void IReaderCallbacks.ViewResized()
        {
            // Forwards the page's resize notification to the ViewResized event. It has no
            // arguments.
            ViewResized();
        }
    }
}
