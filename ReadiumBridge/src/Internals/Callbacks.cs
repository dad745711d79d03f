/*
 * Declares the callback interfaces that JavaScript code calls on .NET objects, grouped by package
 * opening, reader pagination and loading, and annotation, selection, media and link events.
 */
using Newtonsoft.Json;

namespace ReadiumBridge.Internals
{
    public interface IReadiumCallbacks
    {
        /// <summary>
        /// The script in Readium.OpenPackageDocument passes true when the package's page
        /// progression direction is "rtl".
        /// </summary>
        void OpenPackageDocumentCallback(bool rtl);
        /// <summary>
        /// That script registers this with a once-listener, so it fires on the first pagination
        /// change after opening.
        /// </summary>
        void OpenPackageDocumentPaginationCallback();
    }


    public interface IReaderCallbacks
    {
        void PaginationChanged(string location);
        void ContentDocumentLoadStart();
        void ContentDocumentLoaded();
        void ViewResized();        
    }

   

    public interface IAnnotationsCallbacks
    {
        void AnnotationEvent(string id, string type, string idref, string cfi1, int posX, int posY, string eventType);
        void EmbeddedAudioVideoEvent(string idref, string cfi1, string json, string eventType);
        void SelectionEvent(string type, int startx, int startY, int endX, int endY, string highlightInfo);
        void InternalLinkClicked(string idref, string elementId);
        void ExternalLinkClicked(string href);
        void AnnotationEdited(string highlightInfo, int coordX, int coordY);
    }
}
