/*
 * Holds one journal image record. The dynamic constructor copies a source record's values by their
 * source names, and each numeric value is kept in a long field but read and written through an int
 * property.
 */
namespace Evvezo.DataAccess.Journal 
{
    public class ImagesDAOView
    {
        public ImagesDAOView() { }
     
        /// <summary>
        /// Numeric keys fall back to 0 when the record holds null. The string keys get no fallback,
        /// so a null stays null. Source names differ from the property names: for example,
        /// annotationId feeds JournalAssetId.
        /// </summary>
        public ImagesDAOView(dynamic o)
        {
            journalAssetMarkupId = o.markupId ?? 0;
            journalAssetId = o.annotationId ?? 0;
            pageIndex = o.page_index ?? 0;
            filePath = o.file_path;
            entityGUID = o.GUID;
            uniqueId = o.unique_id;
            width = o.width ?? 0;
            height = o.height ?? 0;

        }

        #region Member declarations

        long journalAssetMarkupId;
        public int JournalAssetMarkupId
        {
            // The getter narrows the stored long to int, and the setter widens any int back
            // without loss.
            get { return (int)journalAssetMarkupId; }
            set { journalAssetMarkupId = value; }
        }

        long journalAssetId;
        public int JournalAssetId
        {
            get { return (int)journalAssetId; }
            set { journalAssetId = value; }
        }

        long pageIndex;
        public int PageIndex
        {
            get { return (int)pageIndex; }
            set { pageIndex = value; }
        }

        string filePath;
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        string entityGUID;
        public string EntityGUID
        {
            get { return entityGUID; }
            set { entityGUID = value; }
        }

        string uniqueId;
        public string UniqueId
        {
            get { return uniqueId; }
            set { uniqueId = value; }
        }

        long width;
        public int Width
        {
            get { return (int)width; }
            set { width = value; }
        }

        long height;
        public int Height
        {
            get { return (int)height; }
            set { height = value; }
        }
        #endregion
            
     

        
    }



}
