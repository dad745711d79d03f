namespace ReadiumBridge
{
    /// <summary>
    /// Result of one script evaluation. When Success is false, Message becomes the exception text
    /// in GetJsResult.
    /// </summary>
    public class JsResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ReadiumBridge.JsResponse"/> was successful.
        /// </summary>
        /// <value><c>true</c> if success; otherwise, <c>false</c>.</value>
        public bool Success { get; set; }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public object Result { get; set; }
    }
}
