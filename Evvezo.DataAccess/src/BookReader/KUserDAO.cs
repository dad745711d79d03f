/*
 * Holds one user record as plain data: a dynamic row fills long and string backing fields, and
 * properties expose them, with the numeric ones as int.
 */
using System;

namespace Evvezo.DataAccess.BookReader
{
    public class KUserDAO
    {
        private long _id = 0;
        private long _userId = 0;
        private string _label = null;
        private string _email = null;
        private long _default_user = 0;
        private string _product_id = null;
        private long _product_version = 0;

        public KUserDAO()
        {
        }

        /// <summary>
        /// Numeric columns that are null fall back to 0 through ??, while absent string columns
        /// stay null; each value is converted at runtime to its field's type.
        /// </summary>
        public KUserDAO(dynamic o)
        {
            _id = o.id ?? 0;
            _userId = o.user_id ?? 0;
            _label = o.label;
            _email = o.email;
            _default_user = o.default_user ?? 0;
            _product_id = o.product_id;
            _product_version = o.product_version ?? 0;
        }

        /// <summary>
        /// The numeric fields are long, but each Int32 getter casts down, so only values within
        /// Int32 range come back unchanged; setters widen int to long.
        /// </summary>
        public Int32 Id
        {
            get { return (Int32)_id; }
            set { _id = value; }
        }

        public Int32 UserId
        {
            get { return (Int32)_userId; }
            set { _userId = value; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public Int32 DefaultUser
        {
            get { return (Int32)_default_user; }
            set { _default_user = value; }
        }

        public string ProductId
        {
            get { return _product_id; }
            set { _product_id = value; }
        }

        public Int32 ProductVersion {
            get { return (Int32)_product_version; }
            set { _product_version = value; }
        }

    }
}
