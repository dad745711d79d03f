/*
 * Holds one sticky note's data. It is filled either through the setters or from a dynamic record
 * whose snake_case members are copied into long and string fields. The long fields are exposed as
 * int properties.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class StickyNoteDAOView
    {
        string entityGUID;
        long contentMarkupId;
        long createdTimestamp;
        string text;
        long pageIndex;

        public StickyNoteDAOView() { }

        /// <summary>
        /// Members are read by name at run time. Only content_markup_id and absolute_page_number
        /// fall back to 0 when null, so a null absolute_page_number gives PageIndex 0.
        /// </summary>
        public StickyNoteDAOView(dynamic o)
        {
            entityGUID = o.entity_guid;
            contentMarkupId = o.content_markup_id ?? 0;
            createdTimestamp = o.created_ts;
            text = o.text;
            pageIndex = o.absolute_page_number ?? 0;

        }

        /// <summary>
        /// The long field is narrowed by a cast to int, so a page index outside int range does not
        /// come back unchanged.
        /// </summary>
        public int PageIndex
        {
            get { return (int)pageIndex; }
            set { pageIndex = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public int ContentMarkupId
        {
            get { return (int)contentMarkupId; }
            set { contentMarkupId = value; }
        }


        public int CreatedTimestamp
        {
            get { return (int)createdTimestamp; }
            set { createdTimestamp = value; }
        }

        public string EntityGUID
        {
            get { return entityGUID; }
            set { entityGUID = value; }
        }
    };
}
