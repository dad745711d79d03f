/*
 * Event data that carries the active linked region for adding a smart link.
 */
namespace Evvezo.TextBooks.Reader.SmartLinks
{
	public class AddSmartLinkEventArgs : System.EventArgs
	{
        public ActiveLinkedRegionInfo ActiveLinkInfo { get; set; }
	}
}
