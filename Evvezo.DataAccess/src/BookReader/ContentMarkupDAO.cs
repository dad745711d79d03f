/*
 * Holds one content markup record as a plain data object, built either empty or by copying named
 * members off a dynamic object. Numeric values are kept in 64-bit fields. Most properties return
 * them as int through a cast, while the two timestamps pass through at full width. No validation
 * or persistence happens here; callers read and write the properties directly.
 */
using System;

namespace Evvezo.DataAccess.BookReader
{
    public class ContentMarkupDAO
    {
        #region Private variables
                /// <summary>
                /// Storage is 64-bit even where the property is int, so a value loaded through the
                /// dynamic constructor can exceed what the property can return.
                /// </summary>
                private Int64 _id;
                private Int64 _content_markup_type_id;
                private Int64 _content_id;
                private Int64 _absolute_page_number;
                private Int64 _status;
                private Int64 _version;
                private string _entity_guid;
                private Int64 _device_id;
                private Int64 _created_ts;
                private Int64 _modified_ts;
                private string _product_id;
                private Int64 _product_version;
                private Int64 _user_id;
#endregion 

        #region Constructor
                /// <summary>
                /// Leaves every numeric field at 0 and both strings null.
                /// </summary>
                public ContentMarkupDAO() { }

                /// <summary>
                ///  This function will convert a dynamic object to a Dao Object 
                /// </summary>
                public ContentMarkupDAO(dynamic o)
                {
                    // A numeric member that is null on the source falls back to 0. A non-null
                    // value is converted to Int64 at runtime, so one with no such conversion, such
                    // as a non-numeric string, throws a binder exception here. A null o also fails
                    // on this first member access.
                    _id = o.id ?? 0;
                    _content_markup_type_id = o.content_markup_type_id ?? 0;
                    _content_id = o.content_id ?? 0;
                    _absolute_page_number = o.absolute_page_number ?? 0;
                                _status = o.status ?? 0;
                                _version = o.version ?? 0;
                                // The two string members have no fallback, so a null source value
                                // leaves Entity_guid and Product_id null.
                                _entity_guid = o.entity_guid;
                                _device_id = o.device_id ?? 0;
                                _created_ts = o.created_ts ?? 0;
                                _modified_ts = o.modified_ts ?? 0;
                                _product_id = o.product_id;
                                _product_version = o.product_version ?? 0;
                    _user_id = o.user_id ?? 0;
                }
        #endregion 

        #region Public variables
                public int Id 
                {
                    // In the default unchecked context the cast keeps only the low 32 bits, so a
                    // stored 4294967297 reads back as 1. The setter widens an int without loss, so
                    // values set through the property round-trip.
                    get { return (int)_id; }
                    set { _id = value; }
                }
                public int Content_markup_type_id 
                {
                    get { return (int)_content_markup_type_id; }
                    set { _content_markup_type_id = value; }
                }
                public int Content_id 
                {
                    get { return (int)_content_id; }
                    set { _content_id = value; }
                }
                public int Absolute_page_number 
                {
                    get { return (int)_absolute_page_number; }
                    set { _absolute_page_number = value; }
                }
                public int Status 
                {
                    get { return (int)_status; }
                    set { _status = value; }
                }
                public int Version 
                {
                    get { return (int)_version; }
                    set { _version = value; }
                }
                public string Entity_guid 
                {
                    get { return _entity_guid; }
                    set { _entity_guid = value; }
                }
                public int Device_id 
                {
                    get { return (int)_device_id; }
                    set { _device_id = value; }
                }
                /// <summary>
                /// Unlike the int properties, the timestamps are returned without a cast, so values
                /// above int range come back intact.
                /// </summary>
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
                public string Product_id 
                {
                    get { return _product_id; }
                    set { _product_id = value; }
                }
                public int Product_version 
                {
                    get { return (int)_product_version; }
                    set { _product_version = value; }
                }
                public int UserId
                {
                    get { return (int)_user_id; }
                    set { _user_id = value; }
                }	
        #endregion 
    }
}
