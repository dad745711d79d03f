using System;

namespace Evvezo.DataAccess.BookReader
{
	/// <summary>
	/// Flashcards rating data access object. Used to store flashcards ratings.
	/// </summary>
    public class FlashcardsRatingDAO
    {
        private long _id;
        private string _rating_name;
        private long _rating_value;
        private long _created_ts;

        public FlashcardsRatingDAO()
        {
        }

		/// <summary>
		/// Reads fields by name at run time, so a row missing a member fails on that line. Null id,
		/// rating_value and created_ts become zero; rating_name stays null.
		/// </summary>
		public FlashcardsRatingDAO(dynamic o)
        {
            this._id = o.id ?? 0;
            this._rating_name = o.rating_name;
            this._rating_value = o.rating_value ?? 0;
            this._created_ts = o.created_ts ?? 0;
        }

		/// <summary>
		/// Flashcard Rating ID. Auto generated
		/// </summary>
		/// <value>The identifier.</value>
        public int Id
		{
			// Convert.ToInt32 throws OverflowException when the stored long lies outside the int
			// range, rather than wrapping.
			get{ return Convert.ToInt32(this._id); }
			set{ this._id = value; }
		}

		/// <summary>
		/// Name of rating
		/// </summary>
		/// <value>The name of the rating.</value>
		public string Rating_name
		{
			get{ return this._rating_name; }
			set{ this._rating_name = value; }
		}

		/// <summary>
		/// Value of rating
		/// </summary>
		/// <value>The value of the rating.</value>
		public int Rating_value
		{
			// Like Id, this throws on out-of-range values. The int setter keeps values set through
			// it within range.
			get{ return Convert.ToInt32(this._rating_value); }
			set{ this._rating_value = value; }
		}

		/// <summary>
		/// Flashcards rating creation timestamp
		/// </summary>
		/// <value>Flashcards rating creation timestamp.</value>
        public long Created_ts
		{
			get{ return this._created_ts; }
			set{ this._created_ts = value; }
		}
    }
}
