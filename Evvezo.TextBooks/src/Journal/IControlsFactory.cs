namespace Evvezo.TextBooks.Journal
{
    /// <summary>
    ///     The share popup as the controls factory hands it out.
    /// </summary>
    public interface IPubSubPopup
    {
    }

    /// <summary>
    ///     Produces the application controls the journal shows.
    /// </summary>
    public interface IControlsFactory
    {
        IPubSubPopup CreatePubSubPopup(string bookName, string productId);
    }
}
