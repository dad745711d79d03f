/*
 * A settable record for a smart link term that is visible only inside this assembly. It groups
 * identity, version, definition, location and nested media link data, and it has no logic of its
 * own.
 */
namespace Evvezo.ContentDelivery.Sync.Dto
{
    using System.Collections.Generic;

    internal class SmartlinkUgcEntity : IUgcEntity
    {
        public string Name { get; set; }

        public int Id { get; set; }

        public int Version { get; set; }

        public int DeviceId { get; set; }

        public string ProductId { get; set; }

        public string SmartTermRating { get; set; }

        public int ProductVersion { get; set; }

        public string EntityGuid { get; set; }

        public string Definition { get; set; }

        /// <summary>
        /// This is typed as object, so any shape can be stored here, and readers must cast it
        /// before use.
        /// </summary>
        public object MediaLinkMap { get; set; }

        /// <summary>
        /// The list is not created here, so it stays null until a caller assigns one.
        /// </summary>
        public List<int> Pages { get; set; }

        public object PageBoxes { get; set; }

        public string Section { get; set; }

        public string Region { get; set; }

        public string PronunciationUrl { get; set; }

        public int SourceType { get; set; }

        public string TermType { get; set; }

        public string PageLabelRange { get; set; }

        public string Comments { get; set; }

        /// <summary>
        /// These are nested media link records; like Pages, the list is null until it is assigned.
        /// </summary>
        public List<MediaLinkUgcEntity> MediaLinks { get; set; }

        public int ModifiedTs { get; set; }

        public int Status { get; set; }

        public int UserId { get; set; }
    }
}
