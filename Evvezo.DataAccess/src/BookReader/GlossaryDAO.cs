namespace Evvezo.DataAccess.BookReader
{
	/// <summary>
	/// Glossary data access object. Used to store glossary terms. 
	/// </summary>
    public class GlossaryDAO
    {
        private long _id;
		private string _term;
		private long _created_ts;
		private long _modified_ts;
		private string _product_id;
		private long _product_version;
		private long _display_location;
		private long _user_defined;
		private string _pronunciation_url;

        public GlossaryDAO(){}

		/// <summary>
		/// Members are bound at run time. Null id, product_version, display_location and
		/// user_defined default to zero; text fields may stay null.
		/// </summary>
		public GlossaryDAO(dynamic x)
        {
            this._id = x.id ?? 0; 
            this._term = x.term; 
            // This has no zero default, so created_ts and modified_ts must be present and
            // non-null. A null cannot be converted to long and fails at run time.
            this._created_ts = x.created_ts; 
            this._modified_ts = x.modified_ts; 
            this._product_id = x.product_id; 
            this._product_version = x.product_version ?? 0; 
            this._display_location = x.display_location ?? 0; 
            this._user_defined = x.user_defined ?? 0; 
            this._pronunciation_url = x.pronunciation_url; 
        }

		/// <summary>
		/// Term id. Auto generated. 
		/// </summary>
		/// <value>The identifier.</value>
        public int Id
		{
			// An explicit cast, unlike Convert.ToInt32 elsewhere. Outside a checked context, a
			// long beyond the int range keeps its low 32 bits, so 4294967297 reads back as 1.
			get{ return (int)this._id; }
			set{ this._id = value; }
		}

		/// <summary>
		/// Term 
		/// </summary>
		/// <value>The term.</value>
		public string Term
		{ 
			get{ return this._term; }
			set{ this._term = value; }
		}

		/// <summary>
		/// Term creation timestamp
		/// </summary>
		/// <value>Term creation timestamp.</value>
		public long Created_ts
		{
			get{ return this._created_ts; }
			set{ this._created_ts = value; }
		}

		/// <summary>
		/// Term edit timestamp
		/// </summary>
		/// <value>Term last edit timestamp.</value>
		public long Modified_ts
		{
			get{ return this._modified_ts; }
			set{ this._modified_ts = value; }
		}

		/// <summary>
		/// Product ID 
		/// </summary>
		/// <value>The product identifier</value>
		public string Product_id
		{
			get{ return this._product_id; }
			set{ this._product_id = value; }
		}

		/// <summary>
		/// Product version 
		/// </summary>
		/// <value>The product version</value>
		public int Product_version
        {
			// This truncates the same way as Id. Values set through the int setter always fit.
			get{ return (int)this._product_version; }
			set{ this._product_version = value; }
        }

		/// <summary>
		/// Term display location at reader screen
		/// </summary>
		/// <value>The display location.</value>
        public int Display_location
        {
			get{ return (int)this._display_location; } 
			set{ this._display_location = value; } 
        }

		/// <summary>
		/// Flag that defines if the term was defined by user or defined when loading a book. 
		/// </summary>
		/// <value>The user defined.</value>
		public int User_defined
		{
			get{ return (int)this._user_defined; } 
			set{ this._user_defined = value; } 
		}

		/// <summary>
		/// Pronunciation URL 
		/// </summary>
		/// <value>The pronunciation URL</value>
		public string Pronunciation_url
		{
			get{ return this._pronunciation_url; }
			set{ this._pronunciation_url = value; }
		}
    }
}
