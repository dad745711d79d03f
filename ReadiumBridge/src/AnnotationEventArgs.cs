/*
 * Carries an annotation event's details: the annotation id and type, its CFI location, a screen
 * position and optional highlight data.
 */
using ReadiumBridge.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ReadiumBridge
{
    public class AnnotationEventArgs : ReadiumEventArgs
    {
        
        public string AnnotationId { get; internal set; }
            
        public string AnnotationType { get; internal set; }

        public int PositionX { get; internal set; }

        public int PositionY { get; internal set; }

        public HighlightInfo HighlightInfo { get; internal set; }

        public AnnotationEventArgs(ReadiumEventType eventType, string annotationId, string annotationType, CfiLocation annotationCfi, int positionX, int positionY, HighlightInfo highlightInfo = null)
        {
            this.EventType = eventType;
            this.AnnotationId = annotationId;
            this.AnnotationType = annotationType;
            // The annotation's CFI is stored in the base class's EventLocation, not in a property
            // of its own.
            this.EventLocation = annotationCfi;
            this.PositionX = positionX;
            this.PositionY = positionY;
            this.HighlightInfo = highlightInfo;
        }
    }
}
