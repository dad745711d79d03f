using System;
using System.Collections.Generic;
using System.Linq;
using DataViewModel.Model;
using Evvezo.DataAccess;
using Misc;

namespace DataViewModel
{
    /// <summary>
    /// State of the older journal page: its unhide popup, which content blocks of each page show,
    /// and the hidden flag of journal content. One instance is shared by the page's controls.
    /// </summary>
    public class OldJournalPageViewModel : ViewModelBase
    {
        private static readonly OldJournalPageViewModel _sharedVM = new OldJournalPageViewModel();

        // Journal content kept as journal assets, by the ugc type the journal controls pass: rich
        // text, picture and pen notes, and important images. Highlights, sticky notes and
        // bookmarks are book markups the journal refers to by their entity GUID.
        private static readonly int[] JournalAssetUgcTypes = { 1, 2, 5, 6 };

        private readonly UnhidePopup _unhidePopupObj = new UnhidePopup();
        private readonly ContentBlockOrders _contentBlockOrder = new ContentBlockOrders();

        public static OldJournalPageViewModel SharedVM()
        {
            return _sharedVM;
        }

        public UnhidePopup UnhidePopupObj
        {
            get { return _unhidePopupObj; }
        }

        /// <summary>
        /// Whether a block shows, by page index and then by its order on the page.
        /// </summary>
        public ContentBlockOrders ContentBlockOrder
        {
            get { return _contentBlockOrder; }
        }

        /// <summary>
        /// Stores the hidden flag (Common.CONTENT_HIDE "1" or Common.CONTENT_UNHIDDEN "0") of a
        /// journal asset, or of the journal's entry for a book markup, creating that entry the
        /// first time.
        /// </summary>
        public void HideUnhideContent(string annotationId, string isHidden, int pageIndex, int ugcType)
        {
            var hidden = isHidden == Common.CONTENT_HIDE ? 1 : 0;
            var journalStore = JournalStore.Instance;

            var asset = JournalAssetUgcTypes.Contains(ugcType)
                ? journalStore.LoadJournalAssetDAOs().FirstOrDefault(a => a.Id.ToString() == annotationId)
                : journalStore.LoadJournalAssetMarkupDAOs().Where(m => m.Referenced_entity_guid == annotationId)
                    .Join(journalStore.LoadJournalAssetDAOs(), m => m.Id, a => a.Journal_asset_markup_id, (m, a) => a).FirstOrDefault();

            var now = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
            if (asset != null)
            {
                journalStore.UpdateJournalAssetDAO(asset.Journal_asset_markup_id, hidden, asset.Standaloneentry, asset.Asset_file_path,
                    asset.Image_file_path, asset.Width, asset.Height, asset.Text, asset.Unique_id, asset.Htmltext, asset.Assetdatatype,
                    asset.Bookformatenabled, asset.Created_ts, now, asset.Id);
            }
            else if (!JournalAssetUgcTypes.Contains(ugcType))
            {
                var entityGuid = string.Format("{0}{1}{2}", DeviceUtils.DeviceId, Common.ENTITY_GUID, now);
                var markupId = journalStore.CreateJournalAssetMarkupDAO(BookBroker.Instance.CurrentOpenBookId, Common.PRODUCT_VERSION, ugcType,
                    Common.STATUS_LIVE, entityGuid, DeviceUtils.DeviceId, Common.VERSION, pageIndex, annotationId, Common.CONTENT_BLOCK_ORDER, now, now);
                journalStore.CreateJournalAssetDAO(markupId, hidden, Common.NOT_STAND_ALONE_ENTRY, null, null, Common.JOURNAL_ASSET_WIDTH,
                    Common.JOURNAL_ASSET_HEIGHT, null, null, null, null, Common.BOOK_FORMAT_ENABLED, now, now);
            }
        }

        /// <summary>
        /// Per page, which of its content blocks show; a page is added when first asked for.
        /// </summary>
        public class ContentBlockOrders
        {
            private readonly Dictionary<int, Dictionary<int, bool>> _pages = new Dictionary<int, Dictionary<int, bool>>();

            public Dictionary<int, bool> this[int pageIndex]
            {
                get
                {
                    Dictionary<int, bool> blocks;
                    if (!_pages.TryGetValue(pageIndex, out blocks))
                    {
                        blocks = new Dictionary<int, bool>();
                        _pages.Add(pageIndex, blocks);
                    }
                    return blocks;
                }
            }
        }
    }
}
