/*
 * Holds one named content markup type, with an id, a name and creation and modification
 * timestamps, as a plain settable data object.
 */
using System;

namespace Evvezo.DataAccess.BookReader
{
    public class ContentMarkupTypeDAO
    {
        #region Private variables
                private Int64 _id;
                private string _content_markup_type_name;
                private Int64 _created_ts;
                private Int64 _modified_ts;
#endregion 

        #region Constructor
                /// <summary>
                /// Only an empty constructor exists, so the name stays null and the numbers 0 until
                /// set.
                /// </summary>
                public ContentMarkupTypeDAO() { }
        #endregion 

        #region Public variables
                public int Id 
                {
                    // Id narrows the 64-bit field with a cast, while the timestamps below are
                    // returned at full width.
                    get { return (int)_id; }
                    set { _id = value; }
                }
                public string Content_markup_type_name 
                {
                    get { return _content_markup_type_name; }
                    set { _content_markup_type_name = value; }
                }
                public Int64 Created_ts 
                {
                    get { return _created_ts; }
                    set { _created_ts = value; }
                }
                public Int64 Modified_ts 
                {
                    get { return _modified_ts; }
                    set { _modified_ts = value; }
                }	
        #endregion 
    }
}
