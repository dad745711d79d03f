/*
 * Bridges annotation features between .NET and the Readium JavaScript running in a browser
 * control. The constructor binds this object into the browser so script can call the
 * IAnnotationsCallbacks members, and Initialize evaluates an embedded script resource. Outgoing
 * calls build JavaScript call text and run it through the shared reader; query methods deserialize
 * the returned object into model types. Incoming callbacks are converted into CfiLocation and
 * event-argument objects and raised through the public events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ReadiumBridge.Internals;
using ReadiumBridge.Models;

namespace ReadiumBridge
{
    public class AnnotationsApi : IAnnotationsCallbacks
    {
        /// <summary>
        /// Shared Readium instance that supplies the bindable-object factory, script evaluation,
        /// and the Reader through which every outgoing call is made.
        /// </summary>
        readonly Readium _readium;


        internal AnnotationsApi(Readium readium, IBrowser browser)
        {
            _readium = readium;

            // Wraps this instance as the AnnotationsCallbacks bindable type, so script calls reach
            // the explicit interface methods in the Events region.
            var bindableAPI = _readium.BindableObjectFactory.Create(ReadiumBindableType.AnnotationsCallbacks, this);
            // "_rjsb_asc" is the global name the JavaScript side must use to reach the bound
            // callbacks.
            browser.BindJsObject("_rjsb_asc", bindableAPI);
        }


        internal void Initialize()
        {
            // The script is read from an embedded resource and evaluated with a blocking wait, so
            // Initialize returns only after evaluation finishes.
            var jsCode = Util.ReadResource("rjsb_annotations.js");
            _readium.EvaluateAndWait(jsCode);
        }

        #region JS Callbacks

        public async Task AddHighlight(string spineIdRef, string cfi, string id, string type, Dictionary<string, string> styles)
        {
            // BuildFunctionCall turns the function name and arguments, including the styles
            // dictionary, into the call text that the reader invokes.
            await _readium.Reader.InvokeAsync(Util.BuildFunctionCall("addHighlight", spineIdRef, cfi, id, type, styles));
        }


        public async Task ClearSelection()
        {
            await _readium.Reader.InvokeAsync("clearSelection()");
        }


        public async Task EditAnnotation(string highlightId, bool changeStartPosition)
        {
            await _readium.Reader.InvokeAsync(Util.BuildFunctionCall("editAnnotation", highlightId, changeStartPosition));
        }

        /// <summary>
        /// Unlike AddHighlight, the highlights and styles are passed through as strings rather than
        /// as a dictionary.
        /// </summary>
        public async Task AddHighlights(string spineIdRef, string highlights, string styles)
        {
            await _readium.Reader.InvokeAsync(Util.BuildFunctionCall("addHighlights", spineIdRef, highlights, styles));
        }


        public async Task<HighlightInfo> AddSelectionHighlight(string id, string type, bool clearSelection, Dictionary<string, string> styles)
        {
            // InvokeFromObjectResponse deserializes the object returned by the script into a
            // HighlightInfo.
            var highlightInfo = await _readium.Reader.InvokeFromObjectResponse<HighlightInfo>(Util.BuildFunctionCall("addSelectionHighlight", id, type, clearSelection, styles));
            return highlightInfo;
        }

        public async Task<CfiLocation[]> AddHighlightsForText(string text, string spineIdRef, string type, Dictionary<string, string> styles = null)
        {
            // The single-text overload wraps its text in a one-element array, for example "foo"
            // becomes ["foo"], so both overloads share one script call.
            var highlightInfo = await AddHighlightsForText(new string[] {text}, spineIdRef, type, styles);
            return highlightInfo;
        }
        public async Task<CfiLocation[]> AddHighlightsForText(string[] textArray, string spineIdRef, string type, Dictionary<string, string> styles = null)
        {
            var locations = await _readium.Reader.InvokeFromObjectResponse<CfiLocation[]>(Util.BuildFunctionCall("addHighlightsForText", textArray, spineIdRef, type, styles));
            return locations;
        }

        public async Task<CfiLocation> GetCurrentSelectionCfi()
        {
            var location = await _readium.Reader.InvokeFromObjectResponse<CfiLocation>("getCurrentSelectionCfi()");
            return location;
        }

        public async Task<HighlightInfo> GetHighlight(string id)
        {
            // The id is encoded by JsStringEncodeObject and concatenated by hand instead of going
            // through BuildFunctionCall; RemoveHighlight and RemoveHighlightsByType build their
            // calls the same way.
            var highlightInfo = await _readium.Reader.InvokeFromObjectResponse<HighlightInfo>("getHighlight(" + Util.JsStringEncodeObject(id) + ")");
            return highlightInfo;
        }

        public async Task<HighlightInfo> GetHighlightByPosition(int viewRelativeXCoord, int viewRelativeYCoord)
        {
            var highlightInfo = await _readium.Reader.InvokeFromObjectResponse<HighlightInfo>(Util.BuildFunctionCall("getHighlightByPosition", viewRelativeXCoord, viewRelativeYCoord));
            return highlightInfo;
        }

        public async Task UpdateAnnotation(string id, string type, Dictionary<string, string> styles)
        {
            await _readium.Reader.InvokeAsync(Util.BuildFunctionCall("updateAnnotation", id, type, styles));
        }

        public async Task ReplaceAnnotation(string id, CfiLocation cfi, string type, Dictionary<string, string> styles)
        {
            // Only cfi.contentCFI is sent; the location's idref is not passed, unlike
            // AddPlaceholder.
            await _readium.Reader.InvokeAsync(Util.BuildFunctionCall("replaceAnnotation", id, cfi.contentCFI, type, styles));
        }

        public async Task ReplaceAnnotation(string id, string contentCfi, string type, Dictionary<string, string> styles)
        {
            await _readium.Reader.InvokeAsync(Util.BuildFunctionCall("replaceAnnotation", id, contentCfi, type, styles));
        }

        public async Task RedrawAnnotations()
        {
            await _readium.Reader.InvokeAsync("redrawAnnotations()");
        }


        public async Task<CfiLocation> GetVisibleCfiFromPoint(int x, int y, string idref, bool fixedPosition = true)
        {
            // The script argument order differs from the C# signature: fixedPosition comes before
            // idref.
            var location = await _readium.Reader.InvokeFromObjectResponse<CfiLocation>(Util.BuildFunctionCall("getVisibleCfiFromPoint", x, y, fixedPosition, idref));
            return location;
        }

        public async Task<CfiLocation> GetRangeCfiFromPoints(int startX, int startY, int endX, int endY, string idref)
        {
            var location = await _readium.Reader.InvokeFromObjectResponse<CfiLocation>(Util.BuildFunctionCall("getRangeCfiFromPoints", startX, startY, endX, endY, idref));
            return location;
        }

        public async Task RemoveHighlight(string id)
        {
            await _readium.Reader.InvokeAsync("removeHighlight(" + Util.JsStringEncodeObject(id) + ")");
        }

        public async Task RemoveHighlightsByType(string type)
        {
            await _readium.Reader.InvokeAsync("removeHighlightsByType(" + Util.JsStringEncodeObject(type) + ")");
        }

        public async Task<CfiLocation> AddPlaceholder(string id, CfiLocation cfi, string type, Dictionary<string, string> styles)
        {
            // The spine idref and content CFI are taken from cfi and placed ahead of id in the
            // call; the location returned by the script is deserialized and handed back.
            var newLocation = await _readium.Reader.InvokeFromObjectResponse<CfiLocation>(Util.BuildFunctionCall("addPlaceholder", cfi.idref, cfi.contentCFI, id, type, styles));
            return newLocation;
        }

        #endregion

        #region Events

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not need
        /// a null check.
        /// </summary>
        public event EventHandler<AnnotationEventArgs> OnAnnotationEvent = (o, e) => { };


        void IAnnotationsCallbacks.AnnotationEvent(string id, string type, string idref, string cfi, int posX, int posY, string eventType)
        {
            CfiLocation location = new CfiLocation
            {
                idref = idref,
                contentCFI = cfi 
            };
            // Enum.Parse ignores case, so "editend" maps to EditEnd; a name that matches no
            // ReadiumEventType member throws ArgumentException out of this callback.
            var eType = (ReadiumEventType)Enum.Parse(typeof(ReadiumEventType), eventType, true);

            // This event carries no HighlightInfo, so the last argument is null.
            OnAnnotationEvent(this, new AnnotationEventArgs(eType, id, type, location, posX, posY, null));
        }


        public event EventHandler<AnnotationEventArgs> OnAnnotationEdited = (o, e) => { };

        void IAnnotationsCallbacks.AnnotationEdited(string highlightInfoJsonString, int coordX, int coordY)
        {
            // The edited highlight arrives as JSON; its CFI and idref form the location, and the
            // event type is always EditEnd regardless of the payload.
            var highlightInfo = Util.FromJson<HighlightInfo>(highlightInfoJsonString);
            CfiLocation location = new CfiLocation
            {
                contentCFI = highlightInfo.CFI, idref = highlightInfo.idref
            };

            OnAnnotationEdited(this, new AnnotationEventArgs(ReadiumEventType.EditEnd, highlightInfo.id, highlightInfo.type, location, coordX, coordY, highlightInfo));
        }

        public event EventHandler<EmbeddedAudioVideoEventArgs> OnEmbeddedAudioVideoEvent = (o, e) => { };

        void IAnnotationsCallbacks.EmbeddedAudioVideoEvent(string idref, string cfi, string json, string eventType)
        {
            // The parser extracts the media type, position and sources from the JSON payload.
            var mae = new EmbeddedMediaEventArgParser(json);
            var location = new CfiLocation
            {
                idref = idref,
                contentCFI = cfi
            };
            // Parsed the same way as in AnnotationEvent, with the same exception on an unknown
            // name.
            var eType = (ReadiumEventType)Enum.Parse(typeof(ReadiumEventType), eventType, true);

            OnEmbeddedAudioVideoEvent(this, new EmbeddedAudioVideoEventArgs(location, eType, mae.MediaType, mae.Position, mae.Sources));
        }


        public event EventHandler<TextSelectionEventArgs> OnTextSelectionEvent = (o, e) => { };

        void IAnnotationsCallbacks.SelectionEvent(string type, int startx, int startY, int endX, int endY, string highlightInfoJsonString)
        {
            var highlightInfo = Util.FromJson<HighlightInfo>(highlightInfoJsonString);

            // The selection type is forwarded as a raw string, unlike the other callbacks, which
            // parse their event type into ReadiumEventType.
            OnTextSelectionEvent(this, new TextSelectionEventArgs(type, startx, startY, endX, endY, highlightInfo));
        }


        public event EventHandler<InternalLinkEventArgs> OnInternalLinkClickEvent = (o, e) => { };

        void IAnnotationsCallbacks.InternalLinkClicked(string idref, string elementId)
        {
            // The idref and element id are forwarded unchanged.
            OnInternalLinkClickEvent(this, new InternalLinkEventArgs(idref, elementId));
        }

        public event EventHandler<ExternalLinkEventArgs> OnExternalLinkClickEvent = (o, e) => { };

        void IAnnotationsCallbacks.ExternalLinkClicked(string href)
        {
            // The href is forwarded unchanged, without parsing or validation.
            OnExternalLinkClickEvent(this, new ExternalLinkEventArgs(href));
        }

        #endregion
    }
}
