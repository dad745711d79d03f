using System;
using System.Collections.Generic;
using System.Linq;

namespace Misc
{
    /// <summary>
    /// Shared enums and the text each value is stored, sent or read under.
    /// </summary>
    public static class Enumerations
    {
        /// <summary>
        /// Kinds of user content that are synced. Several parts name the same kind differently, so
        /// those names share a number: the pull side builds Bookmark/Highlight/Sticky/Smartlink and
        /// the handler factory switches on SimpleBookmark/TextHighlight/StickyNote/SmartLink; the
        /// push loop names the kinds Regular, ActivityAnswer, CourseRating and Bookmark.
        /// </summary>
        public enum UgcType
        {
            Undefined = 0,
            NOTE_WITH_QUOTE = 1,
            NOTE_WITHOUT_QUOTE = 2,
            HIGHLIGHTER = 3,
            ANCHOR_TERM = 4,
            All = 5,

            Sticky = NOTE_WITH_QUOTE,
            Note = NOTE_WITH_QUOTE,
            StickyNote = NOTE_WITH_QUOTE,
            ActivityAnswer = NOTE_WITH_QUOTE,

            Bookmark = NOTE_WITHOUT_QUOTE,
            SimpleBookmark = NOTE_WITHOUT_QUOTE,
            Notes = NOTE_WITHOUT_QUOTE,

            Highlight = HIGHLIGHTER,
            TextHighlight = HIGHLIGHTER,
            Regular = HIGHLIGHTER,

            Smartlink = ANCHOR_TERM,
            SmartLink = ANCHOR_TERM,
            Smartlinks = ANCHOR_TERM,
            ComprehensionAids = ANCHOR_TERM,
            CourseRating = ANCHOR_TERM
        }

        /// <summary>
        /// The entity type text of a sync row; the same names the sync service sends and reads.
        /// </summary>
        public static string GetUgcType(UgcType ugcType)
        {
            switch (ugcType)
            {
                case UgcType.Bookmark:
                    return "bookmark";
                case UgcType.Highlight:
                    return "highlight";
                case UgcType.Sticky:
                    return "sticky";
                case UgcType.Smartlink:
                    return "smartlink";
            }
            return "undefined";
        }

        /// <summary>
        /// Sync state of a row in sync_ugc_to_cloud; new rows are written with READY (1).
        /// </summary>
        public enum UGCToCloudSyncStatus
        {
            READY = 1,
            INITIATED = 2
        }

        /// <summary>
        /// sync_status given to a row queued while offline; it is picked up like a READY row.
        /// </summary>
        public enum OfflineUgcSyncIds
        {
            Generate = UGCToCloudSyncStatus.READY
        }

        /// <summary>
        /// Device action status; the numbers travel in the action XML, so the server uses them too.
        /// </summary>
        public enum StatusEnum
        {
            NOT_PROCESSED = 0,
            PENDING = 1,
            FAILED = 2,
            PROCESSED = 3,
            ACKNOWLEDGED = 4,
            FAILED_AND_ACKNOWLEDGED = 5,
            ERROR = 6
        }

        /// <summary>
        /// anchor_term.source_type of a link the user made (metafile links are 4).
        /// </summary>
        public enum SmartLinkSourceType
        {
            Ugc = SourceType.Owner
        }

        /// <summary>
        /// anchor_term.term_type of a user link: a region on the page.
        /// </summary>
        public enum AnchorTermType
        {
            Link = TermType.Geometric
        }

        /// <summary>
        /// anchor_term.status; queries treat 1 as shown.
        /// </summary>
        public enum AnchorTermStatus
        {
            Visible = 1,
            Deleted = 2
        }

        /// <summary>
        /// Keys of the enhanced-content JSON of a book; the media-link property names the reader
        /// looks up (permission, linkIndicatorPath, width, height, ...) are the same keys.
        /// </summary>
        public static readonly Dictionary<EnhancedFields, string> EnhancedFieldsDescription = new Dictionary<EnhancedFields, string>
        {
            { EnhancedFields.Coordinates, "coordinates" },
            { EnhancedFields.Definition, "definition" },
            { EnhancedFields.DisplayLocation, "displayLocation" },
            { EnhancedFields.Duration, "duration" },
            { EnhancedFields.LinkType, "linkType" },
            { EnhancedFields.PageNo, "pageNo" },
            { EnhancedFields.Permission, "permission" },
            { EnhancedFields.Section, "section" },
            { EnhancedFields.Term, "term" },
            { EnhancedFields.Title, "title" },
            { EnhancedFields.Uuid, "uuid" },
            { EnhancedFields.Link, "link" },
            { EnhancedFields.AssetPath, "assetPath" },
            { EnhancedFields.LinkIndicatorPath, "linkIndicatorPath" },
            { EnhancedFields.Video, "video" },
            { EnhancedFields.PageOnly, "pageOnly" },
            { EnhancedFields.Word, "word" },
            { EnhancedFields.LinksToPage, "linksToPage" },
            { EnhancedFields.UserCreated, "user created" },
            { EnhancedFields.ProductVersion, "productVersion" },
            { EnhancedFields.UserDefined, "userDefined" },
            { EnhancedFields.Pronunciation, "pronunciation" },
            { EnhancedFields.Width, "width" },
            { EnhancedFields.Height, "height" },
            { EnhancedFields.LinkIndicator, "linkIndicator" },
            { EnhancedFields.URL, "url" },
            { EnhancedFields.MetafileUniqueId, "metafileUniqueId" },
            { EnhancedFields.IndicatorPath, "linkIndicatorPath" },
            { EnhancedFields.IndicatorWidth, "width" },
            { EnhancedFields.IndicatorHeight, "height" }
        };

        /// <summary>
        /// Link type text of enhanced content; it is also the media link's asset type.
        /// </summary>
        public static readonly Dictionary<SmartLinkType, string> SmartLinkTypeDescription = new Dictionary<SmartLinkType, string>
        {
            { SmartLinkType.Undefined, "undefined" },
            { SmartLinkType.SmartLink, "search" },
            { SmartLinkType.Web, "web" },
            { SmartLinkType.Video, "video" },
            { SmartLinkType.IntraDocumentLink, "intraDocumentLink" },
            { SmartLinkType.Glossary, "glossary" },
            { SmartLinkType.Figure, "figure" },
            { SmartLinkType.ThreeDImage, "3D" },
            { SmartLinkType.Highlight, "highlight" },
            { SmartLinkType.Archive, "archive" },
            { SmartLinkType.Audio, "audio" },
            { SmartLinkType.Assessment, "assessment" },
            { SmartLinkType.Image, "image" },
            { SmartLinkType.AssetImage, "assetImage" }
        };

        /// <summary>
        /// Case-insensitive reverse of SmartLinkTypeDescription; unknown text gives Undefined.
        /// </summary>
        public static SmartLinkType SmartLinkTypeForValue(string value)
        {
            var match = SmartLinkTypeDescription.FirstOrDefault(x => string.Equals(x.Value, value, StringComparison.OrdinalIgnoreCase));
            return match.Value != null ? match.Key : SmartLinkType.Undefined;
        }

        /// <summary>
        /// content.kind text of each book kind.
        /// </summary>
        public static readonly Dictionary<BookKind, string> BookKindDescription = new Dictionary<BookKind, string>
        {
            { BookKind.DropboxPDF, "dropboxPdf" },
            { BookKind.UserPDF, "userPdf" },
            { BookKind.Book, "book" }
        };

        /// <summary>
        /// Reverse of BookKindDescription; a row without a known kind is a book.
        /// </summary>
        public static BookKind GetBookKindForValue(string value)
        {
            var match = BookKindDescription.FirstOrDefault(x => x.Value == value);
            return match.Value != null ? match.Key : BookKind.Book;
        }

        /// <summary>
        /// DownloadEvent text of a BookData; names that share a number share the text.
        /// </summary>
        public static readonly Dictionary<BookDownloadEventType, string> BookDownloadEventTypeDescription = new Dictionary<BookDownloadEventType, string>
        {
            { BookDownloadEventType.Undefined, "Undefined" },
            { BookDownloadEventType.ProgressChange, "ProgressChange" },
            { BookDownloadEventType.StatusChange, "StatusChange" },
            { BookDownloadEventType.SearchIndexChange, "SearchIndexChange" },
            { BookDownloadEventType.EnhancedContentChange, "EnhancedContentChange" }
        };

        /// <summary>
        /// termType text of a synced smart link.
        /// </summary>
        public static readonly Dictionary<TermType, string> TermTypeDescription = new Dictionary<TermType, string>
        {
            { TermType.Text, "text" },
            { TermType.Geometric, "geometric" },
            { TermType.Drawer, "drawer" }
        };

        /// <summary>
        /// Reverse of TermTypeDescription; unknown text gives Text.
        /// </summary>
        public static TermType GetTermTypeEnumByForText(string text)
        {
            var match = TermTypeDescription.FirstOrDefault(x => string.Equals(x.Value, text, StringComparison.OrdinalIgnoreCase));
            return match.Value != null ? match.Key : TermType.Text;
        }
    }
}
