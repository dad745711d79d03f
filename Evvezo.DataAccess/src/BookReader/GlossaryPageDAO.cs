using System;

namespace Evvezo.DataAccess.BookReader
{
	/// <summary>
	/// Glossary page data access object. Used to store pages where specific glossary term belongs to. 
	/// </summary>
    public class GlossaryPageDAO
    {
        private long _id;
        private long _term_id;
        private long _page_nr;

        /// <summary>
        /// With no row constructor, records are filled through the setters, so stored values always
        /// start as ints.
        /// </summary>
        public GlossaryPageDAO(){}

		/// <summary>
		/// Glossary page id. Auto generated. 
		/// </summary>
		/// <value>The identifier.</value>
        public int Id
		{
			// Convert.ToInt32 throws OverflowException outside the int range. Values written
			// through the int setters never reach that.
			get{ return Convert.ToInt32(this._id); }
			set{ this._id = value; }
		}

		/// <summary>
		/// Term ID 
		/// </summary>
		/// <value>The term identifier</value>
		public int Term_id
		{
			get{ return Convert.ToInt32(this._term_id); }
			set{ this._term_id = value; }
		}

		/// <summary>
		/// Page number
		/// </summary>
		/// <value>The page number</value>
		public int Page_nr
		{
			get{ return Convert.ToInt32(this._page_nr); }
			set{ this._page_nr = value; }
		}
    }
}
