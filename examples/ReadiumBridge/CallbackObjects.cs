using System;
using System.Collections.Generic;
using ReadiumBridge;
using ReadiumBridge.Internals;

namespace ReadiumBridgeExample
{
    /// <summary>
    /// The objects JintBrowser binds as _rjsb_rmc, _rjsb_rrc and _rjsb_asc: each hands the calls
    /// of the scripts to the callbacks of Readium, ReaderApi or AnnotationsApi.
    /// </summary>
    public static class CallbackObjects
    {
        public static BindableJavascriptObjectFactory CreateFactory()
        {
            return new BindableJavascriptObjectFactory(new Dictionary<ReadiumBindableType, Type>
            {
                { ReadiumBindableType.ReadiumCallbacks, typeof(ReadiumCallbacksObject) },
                { ReadiumBindableType.ReaderCallbacks, typeof(ReaderCallbacksObject) },
                { ReadiumBindableType.AnnotationsCallbacks, typeof(AnnotationsCallbacksObject) }
            });
        }
    }

    public class ReadiumCallbacksObject : IBindableJavascriptObject
    {
        private IReadiumCallbacks _callbacks;

        public void Init(object callbacks) { _callbacks = (IReadiumCallbacks)callbacks; }

        public void OpenPackageDocumentCallback(bool rtl) { _callbacks.OpenPackageDocumentCallback(rtl); }
        public void OpenPackageDocumentPaginationCallback() { _callbacks.OpenPackageDocumentPaginationCallback(); }
    }

    public class ReaderCallbacksObject : IBindableJavascriptObject
    {
        private IReaderCallbacks _callbacks;

        public void Init(object callbacks) { _callbacks = (IReaderCallbacks)callbacks; }

        public void PaginationChanged(string location) { _callbacks.PaginationChanged(location); }
        public void ContentDocumentLoadStart() { _callbacks.ContentDocumentLoadStart(); }
        public void ContentDocumentLoaded() { _callbacks.ContentDocumentLoaded(); }
        public void ViewResized() { _callbacks.ViewResized(); }
    }

    public class AnnotationsCallbacksObject : IBindableJavascriptObject
    {
        private IAnnotationsCallbacks _callbacks;

        public void Init(object callbacks) { _callbacks = (IAnnotationsCallbacks)callbacks; }

        public void AnnotationEvent(string id, string type, string idref, string cfi, int posX, int posY, string eventType) { _callbacks.AnnotationEvent(id, type, idref, cfi, posX, posY, eventType); }
        public void EmbeddedAudioVideoEvent(string idref, string cfi, string json, string eventType) { _callbacks.EmbeddedAudioVideoEvent(idref, cfi, json, eventType); }
        public void SelectionEvent(string type, int startX, int startY, int endX, int endY, string highlightInfo) { _callbacks.SelectionEvent(type, startX, startY, endX, endY, highlightInfo); }
        public void InternalLinkClicked(string idref, string elementId) { _callbacks.InternalLinkClicked(idref, elementId); }
        public void ExternalLinkClicked(string href) { _callbacks.ExternalLinkClicked(href); }
        public void AnnotationEdited(string highlightInfo, int coordX, int coordY) { _callbacks.AnnotationEdited(highlightInfo, coordX, coordY); }
    }
}
