/*
 * Holds one link between two content markup entries, named by parent and child entity GUID
 * strings, plus creation and modification timestamps, as a plain settable data object.
 */
using System;

namespace Evvezo.DataAccess.BookReader
{
    public class ContentMarkupLinkDAO
    {
        #region Private variables
                private Int64 _id;
                /// <summary>
                /// Parent and child are referenced by GUID string rather than numeric id, and
                /// nothing here checks that either is set or that they differ.
                /// </summary>
                private string _parent_entity_guid;
                private string _child_entity_guid;
                private Int64 _created_ts;
                private Int64 _modified_ts;
#endregion 

        #region Constructor
                 /// <summary>
                 /// Only an empty constructor exists, so the strings stay null and the numbers 0
                 /// until set.
                 /// </summary>
                 public ContentMarkupLinkDAO() { }
        #endregion 

        #region Public variables
                public int Id 
                {
                    // Uses the same narrowing cast as the markup record: an Int64 id above int
                    // range reads back truncated.
                    get { return (int)_id; }
                    set { _id = value; }
                }
                public string Parent_entity_guid 
                {
                    get { return _parent_entity_guid; }
                    set { _parent_entity_guid = value; }
                }
                public string Child_entity_guid 
                {
                    get { return _child_entity_guid; }
                    set { _child_entity_guid = value; }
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
