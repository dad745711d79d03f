/*
 * A plain settable record for a media link: its target, title, asset type, linked term id, own id
 * and a properties string.
 */
namespace Evvezo.ContentDelivery.Sync.Dto
{
    public class MediaLinkUgcEntity : IUgcEntity
    {
        public string Properties { get; set; }

        public string Target { get; set; }
        
        public int TermId { get; set; }
        
        public string AssetType { get; set; }

        public string Title { get; set; }

        public int Id { get; set; }
    }
}
