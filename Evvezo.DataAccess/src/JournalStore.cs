/*
 * Stores and reads journal entries (markup rows, their assets, web links and content types) in a
 * SQLite database through Massive DynamicModel tables. InitializeStore has to complete before any
 * other member is used, because it creates the four table models that every query goes through.
 * Adding an image picks a free ordering slot inside the page's number range, looks up the image
 * content type, then inserts a markup row and an asset row linked by the markup id, all inside one
 * transaction call. Reading images joins markup, asset and type rows, and removing one deletes
 * both rows together. The remaining methods map whole tables to DAO collections or insert, update
 * and delete single rows.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Evvezo.DataAccess.Journal;
using Massive.SQLite;
using System.Windows;

namespace Evvezo.DataAccess {
    public class JournalStore: DataStoreBase {
        public JournalStore(): base(DataStoreTypes.Journal) { }
        /// <summary>
        /// Shared instance; AddImage and RemoveImage make their data calls through it rather than
        /// through the receiving object.
        /// </summary>
        public static JournalStore Instance = new JournalStore();
        /// <summary>
        /// Static, so it is overwritten by every InitializeStore call on any instance.
        /// </summary>
        static string _connString;

        public IDataStore GetDataStore() {
            return _dataStore;
        }

        /// <summary>
        /// The base initialization runs first because the table models read the connection string
        /// and database from _dataStore.
        /// </summary>
        public override async Task<bool> InitializeStore() {
            bool retVal = await base.InitializeStore();
            _connString = _dataStore.ConnectionString;

            JournalAssetMarkupTable = new DynamicModel(_connString, _dataStore.Database, "journal_asset_markup", "id");
            JournalAssetTable = new DynamicModel(_connString, _dataStore.Database, "journal_asset", "id");
            JournalAssetWeblinkTable = new DynamicModel(_connString, _dataStore.Database, "journal_asset_weblink", "id");
            UcgTypeTable = new DynamicModel(_connString, _dataStore.Database, "ugc_type", "id");

            return retVal;
        }

        public DynamicModel JournalAssetMarkupTable { get; private set; }
        public DynamicModel JournalAssetTable { get; private set; }
        public DynamicModel JournalAssetWeblinkTable { get; private set; }
        public DynamicModel UcgTypeTable { get; private set; }

        /// <summary>
        /// Each page owns the order range page*1000 to (page+1)*1000. The search starts at the
        /// midpoint and, while that slot is taken, steps halfway back toward the seed. For page 2
        /// it probes 2500, 2250, 2125, 2063, 2032, 2016, 2008, 2004, 2002, and then gives -1. Only
        /// these slots at or below the midpoint are ever tried, and taken orders are read from rows
        /// of every product in the range.
        /// </summary>
        int GetNextContentBlockOrder(int aPageNr) {
            int seed = aPageNr * 1000;
            int max = (aPageNr + 1) * 1000;

            string sql = "SELECT content_block_order from journal_asset_markup where content_block_order >= @0 and content_block_order<=@1";
            var vals = JournalAssetMarkupTable.Query(sql, seed, max);

            // A null order counts as 0, which lies in the range only for page 0.
            List<long> existing = new List<long>(vals.Select(x => Convert.ToInt64(x.content_block_order ?? 0)).Cast<long>());

            Func<int, int> findOrderNr = null;
            findOrderNr = (param) => {
                // Reaching within one step of the seed means no slot was found; -1 is returned and
                // stored as the order without any further check.
                if (param - seed < 2) return -1;

                bool exists = existing.Any(x => x == param);
                if (exists) return findOrderNr(param - ((param - seed) / 2));
                return param;
            };

            return findOrderNr(seed + ((max - seed) / 2));
        }

        /// <summary>
        /// Returns the new ids under the keys "AssetMarkupId" and "AssetId". Both keys are added
        /// only after both inserts succeed, so an exception caught earlier leaves the dictionary
        /// empty, and the returned bool of the transaction is not passed on.
        /// </summary>
        public Dictionary<string, int> AddImage(string prodId, int pageNr, int deviceId, string thumbPath, string imgPath, Size imgSz, string eguid, string uid) {
            Dictionary<string, int> retDct = new Dictionary<string, int>();

            Instance.GetDataStore().ExecuteStatementInTransaction(() => {
                try {
                    int order = GetNextContentBlockOrder(pageNr);

                    var dct = Instance.LoadUgcTypeDAOs();
                    // First throws when no type name contains "image" in any case; the catch below
                    // logs it and returns false.
                    var ugcDAO = dct.First(dao => dao.Ugc_type_name.IndexOf("image", StringComparison.OrdinalIgnoreCase) != -1);
                    int typeImg = ugcDAO.Ugc_type_value;

                    int ts = Misc.DeviceUtils.EpochTimeSec;

                    // Markup row: product version 1, status 1 (the status GetImagesForPage filters
                    // on), version 0; created and modified share one epoch-seconds value.
                    int markupId = Instance.CreateJournalAssetMarkupDAO(prodId, 1, typeImg, 1, eguid, deviceId, 0, pageNr, order, ts, ts);
                    // Width and height are cast to int, dropping any fraction; text fields are
                    // empty and the type is fixed to image/png.
                    int id = Instance.CreateJournalAssetDAO(markupId, 0, 0, imgPath, thumbPath, (int)imgSz.Width, (int)imgSz.Height, "", uid, "", "image/png", 0, ts, ts);
                    retDct.Add("AssetMarkupId", markupId);
                    retDct.Add("AssetId", id);
                    return true;
                } catch (Exception ex) {
                    Misc.LoggerFactory.Logger.LogError(ex.StackTrace + ex.Message);
                    return false;
                }
            });

            return retDct;
        }

        /// <summary>
        /// Returns image assets of one product and page whose markup status is 1, whose type name
        /// equals "image" exactly and whose unique_id is set.
        /// </summary>
        public IEnumerable<ImagesDAOView> GetImagesForPage(int aPageNr, string prodId) {
            string sql = @"select ja.id as annotationId,jam.absolute_page_number as page_index, jam.entity_guid as GUID,
                ja.journal_asset_markup_id as markupId,ja.asset_file_path as file_path,ja.width,ja.height,ja.unique_id 
                from journal_asset_markup jam, journal_asset ja,ugc_type u 
                where jam.id=ja.journal_asset_markup_id and jam.ugc_type=u.ugc_type_value 
                and u.ugc_type_name=@0 and jam.status=@1 and jam.product_id=@2 and jam.absolute_page_number = @3
                and ja.unique_id is not null";

            var vals = JournalAssetMarkupTable.Query(sql, "image", 1, prodId, aPageNr);
            // The Select is deferred, so each ImagesDAOView is built only while the caller
            // enumerates.
            return vals.Select(x => new ImagesDAOView(x)).AsEnumerable();
        }

        /// <summary>
        /// Deletes the markup row first, then the asset row, within one transaction call whose
        /// result is ignored.
        /// </summary>
        public void RemoveImage(int assetMarkupId,int assetId) {
            Instance.GetDataStore().ExecuteStatementInTransaction(() => {
                var retVal = Instance.DeleteJournalAssetMarkupDAO(assetMarkupId);
                // The non-short-circuit &= runs the asset delete even when the markup delete
                // removed nothing; the result is true only if both removed a row.
                retVal &= Instance.DeleteJournalAssetDAO(assetId);
                return retVal;
            });
        }

        public ObservableCollection<JournalAssetMarkupDAO> LoadJournalAssetMarkupDAOs() {
            if (_dataStore == null) throw new DBException(DBException.DBError, "dataStore is null");

            // Empty where and order, limit 0 and "*" columns read every row of the table.
            var vals = JournalAssetMarkupTable.All("", "", 0, "*", new object[] { });
            var list = vals.Select(x => new JournalAssetMarkupDAO(x)).ToList();
            var retCol = new ObservableCollection<JournalAssetMarkupDAO>(list);
            return retCol;
        }

        /// <summary>
        /// This overload also stores referenced_entity_guid. The property names of the anonymous
        /// object are the column names.
        /// </summary>
        public int CreateJournalAssetMarkupDAO(string product_id, int product_version, int ugc_type, int status, string entity_guid,
            int device_id, int version, int absolute_page_number, string referenced_entity_guid, int content_block_order, long created_ts, long modified_ts) {
            if (_dataStore == null) throw new DBException(DBException.DBError, "dataStore is null");
            var o = new { product_id, product_version, ugc_type,
                status, entity_guid, device_id, version, absolute_page_number, referenced_entity_guid, content_block_order, created_ts, modified_ts };

            // Insert takes the anonymous object, so each property name must match a column of
            // journal_asset_markup.
            var retVal = JournalAssetMarkupTable.Insert(o);

            // Insert returns the new row id.
            return (int)(long)retVal;
        }
        /// <summary>
        /// Same as the overload above without referenced_entity_guid, so that column keeps whatever
        /// the table gives it.
        /// </summary>
        public int CreateJournalAssetMarkupDAO(string product_id, int product_version, int ugc_type, int status, string entity_guid,
            int device_id, int version, int absolute_page_number, int content_block_order, long created_ts, long modified_ts) {
            if (_dataStore == null) throw new DBException(DBException.DBError, "dataStore is null");
            var o = new { product_id, product_version, ugc_type,
                status, entity_guid, device_id, version, absolute_page_number, content_block_order, created_ts, modified_ts };

            var retVal = JournalAssetMarkupTable.Insert(o);

            // The unboxing cast needs the id boxed as a long, and values beyond int range wrap.
            return (int)(long)retVal;
        }

        public bool DeleteJournalAssetMarkupDAO(int id) {
            if (_dataStore == null) throw new DBException(DBException.DBError, "dataStore is null");

            // True only when at least one row with this id was deleted.
            var retVal = JournalAssetMarkupTable.Delete(null, "WHERE id=@0", id);
            return retVal > 0;
        }
        public ObservableCollection<JournalAssetDAO> LoadJournalAssetDAOs() {
            if (_dataStore == null) throw new DBException(DBException.DBError, "dataStore is null");

            var vals = JournalAssetTable.All("", "", 0, "*", new object[] { });
            var list = vals.Select(x => new JournalAssetDAO(x)).ToList();
            var retCol = new ObservableCollection<JournalAssetDAO>(list);
            return retCol;
        }

        public int CreateJournalAssetDAO(int journal_asset_markup_id, int hidden, int standaloneentry, string asset_file_path,
            string image_file_path, int width, int height, string text, string unique_id, string htmltext,
            string assetdatatype, int bookformatenabled, long created_ts, long modified_ts) {
            if (_dataStore == null) throw new DBException(DBException.DBError, "dataStore is null");

            var o = new {
                journal_asset_markup_id, hidden, standaloneentry, asset_file_path, image_file_path, width, height, text, unique_id, htmltext,
                    assetdatatype, bookformatenabled, created_ts, modified_ts };

            var retVal = JournalAssetTable.Insert(o);

            return (int)(long)retVal;
        }
        /// <summary>
        /// Overwrites every listed column of the row with primary key id and returns Update's
        /// result; timestamps are doubles here, unlike the long values used on insert.
        /// </summary>
        public int UpdateJournalAssetDAO(int journal_asset_markup_id, int hidden, int standaloneentry, string asset_file_path,
            string image_file_path, int width, int height, string text, string unique_id, string htmltext,
            string assetdatatype, int bookformatenabled, double created_ts, double modified_ts, int id) {
            var o = new { journal_asset_markup_id, hidden, standaloneentry, asset_file_path,
            image_file_path, width, height, text, unique_id, htmltext, assetdatatype, bookformatenabled, created_ts, modified_ts };

            var retVal = JournalAssetTable.Update(o, id);

            return retVal;
        }

        public bool DeleteJournalAssetDAO(int id) {
            if (_dataStore == null) throw new DBException(DBException.DBError, "dataStore is null");

            var retVal = JournalAssetTable.Delete(null, "WHERE id=@0", id);
            return retVal > 0;
        }
        public ObservableCollection<JournalAssetWeblinkDAO> LoadJournalAssetWeblinkDAOs() {
            if (_dataStore == null) throw new DBException(DBException.DBError, "dataStore is null");

            var vals = JournalAssetWeblinkTable.All("", "", 0, "*", new object[] { });
            var list = vals.Select(x => new JournalAssetWeblinkDAO(x)).ToList();
            var retCol = new ObservableCollection<JournalAssetWeblinkDAO>(list);
            return retCol;
        }

        /// <summary>
        /// Timestamps are taken as strings here and are inserted as given.
        /// </summary>
        public int CreateJournalAssetWeblinkDAO(int journal_asset_id, string annotation_type, int closed_by_user,
            string title, string description, string url, string image_path, string created_ts, string modified_ts) {
            if (_dataStore == null) throw new DBException(DBException.DBError, "dataStore is null");

            var o = new { journal_asset_id,
                annotation_type, closed_by_user, title, description, url, image_path, created_ts, modified_ts };
            var retVal = JournalAssetWeblinkTable.Insert(o);
            return (int)(long)retVal;
        }

        public int UpdateJournalAssetWeblinkDAO(int id, string fieldName, object fieldValue) {
            if (_dataStore == null) throw new DBException(DBException.DBError, "dataStore is null");
            // The column name is spliced into the SQL text, so only plain identifiers are allowed:
            // a letter or underscore, then letters, digits or underscores. "title" passes, while
            // "title = 1, url" or a null name throws.
            if (fieldName == null || !Regex.IsMatch(fieldName, "^[A-Za-z_][A-Za-z0-9_]*$"))
                throw new ArgumentException("Invalid field name", "fieldName");

            var sql = "update journal_asset_weblink set " + fieldName + " = @0 where id = @1";
            // The value and id go in as parameters @0 and @1; the result is the count Execute
            // returns for the update.
            int retVal = JournalAssetWeblinkTable.Execute(sql, fieldValue, id);
            return retVal;
        }

        /// <summary>
        /// Reads the ugc_type table; AddImage searches this list by name for the image type value.
        /// </summary>
        public ObservableCollection<UgcTypeDAO> LoadUgcTypeDAOs() {
            if (_dataStore == null) throw new DBException(DBException.DBError, "dataStore is null");

            var vals = UcgTypeTable.All("", "", 0, "*", new object[] { });
            var list = vals.Select(x => new UgcTypeDAO(x)).ToList();
            var retCol = new ObservableCollection<UgcTypeDAO>(list);
            return retCol;
        }
    }
}
