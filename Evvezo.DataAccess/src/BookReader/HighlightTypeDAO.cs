/*
 * Holds one highlight type row: the constructor copies the id, color and color_json columns from a
 * dynamic record, and Id reads the long id back as int.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class HighlightTypeDAO
    {

        private long _id;
        private string _color;
        private string _color_json;

        /// <summary>
        /// x.id has no ?? default, so a null id cannot convert to long and the constructor throws;
        /// the color strings are copied as they are and may be null.
        /// </summary>
        public HighlightTypeDAO(dynamic x)
        {
            _id = x.id;
            Color = x.color;
            Color_json = x.color_json;
        }

        public int Id
        {
            get
            {
                return (int)_id;
            }
            set
            {
                _id = value;
            }
        }


        public string Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }


        public string Color_json
        {
            get
            {
                return _color_json;
            }
            set
            {
                _color_json = value;
            }
        }
    }
}
