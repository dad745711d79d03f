using System.Collections.Generic;
using ReadiumBridge.Models;

namespace ReadiumBridge
{
    /// <summary>
    /// Contains information about an audio or video embed related event.
    /// </summary>
    public class EmbeddedAudioVideoEventArgs : ReadiumEventArgs
    {
        /// <summary>
        /// Gets the type of media.
        /// </summary>
        /// <value>
        /// The type of media.
        /// </value>
        public EmbeddedMediaType MediaType { get; internal set; }

        /// <summary>
        /// Gets the position of the embed in the current view.
        /// </summary>
        /// <value>
        /// The position of the embed in the current view.
        /// </value>
        public ClientRect Position { get; internal set; }

        private IList<string> _sources;
        /// <summary>
        /// Gets the sources for the embedded media.
        /// </summary>
        /// <value>
        /// The sources.
        /// </value>
        public IEnumerable<string> Sources => _sources;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadiumBridge.EmbeddedAudioVideoEventArgs"/> class.
        /// </summary>
        /// <param name="cfi">Cfi location.</param>
        /// <param name="eventType">Event type.</param>
        /// <param name="mediaType">Media type.</param>
        /// <param name="position">Position.</param>
        /// <param name="sources">Source urls for the media.</param>
        public EmbeddedAudioVideoEventArgs(CfiLocation cfi, ReadiumEventType eventType, EmbeddedMediaType mediaType, ClientRect position, List<string> sources)
        {
            EventLocation = cfi;
            EventType = eventType;
            Position = position;
            // Sources exposes the list only as IEnumerable<string>, but it is the same object, so
            // a cast back to IList still reaches it.
            _sources = sources;
            MediaType = mediaType;
        }
    }
}
