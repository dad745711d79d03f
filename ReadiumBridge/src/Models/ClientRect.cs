using System.Diagnostics;

namespace ReadiumBridge.Models
{
    /// <summary>
    /// Not a Model, so it has no ToJson helpers, but Util.ToJson still serializes its public fields
    /// under these names.
    /// </summary>
    [DebuggerDisplay("top = {top} left = {left} top = {height} left = {width}")]
    public class ClientRect
    {
        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>The top.</value>
        public double top;
        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>The left.</value>
        public double left;
        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public double height;
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public double width;
    }
}
