namespace Evvezo.TextBooks.Journal
{
    using Controls;

    /// <summary>
    ///     A factory that produces the usual TextBooks application controls.
    /// </summary>
    public class DefaultControlsFactory : IControlsFactory
    {
        /// <summary>
        ///     Method that creates a pub sub popup object that will displayed on the inline
        ///     video element.
        /// </summary>
        /// <returns> A pub sub popup object </returns>
        public IPubSubPopup CreatePubSubPopup(string bookName,
                                                string productId)
        {
            // Each call returns a new popup, and the book name and product id are passed through
            // unchanged.
            return new Controls.PubSubPopup(bookName,
                                             productId);
        }
    }
}
