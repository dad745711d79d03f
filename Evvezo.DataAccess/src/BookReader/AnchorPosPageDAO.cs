/*
 * Holds one record of id, term id and page number, built either empty or from a dynamic object.
 */
namespace Evvezo.DataAccess.BookReader
{
	public class AnchorPosPageDAO
	{
		public AnchorPosPageDAO() { }

		public AnchorPosPageDAO( dynamic o )
		{
			// Map object properties to private fields
			_id = o.id ?? 0;
			_page_number = o.page_number ?? 0;
			_term_id = o.term_id ?? 0;			
		}

		public int Id { get{ return ( int )_id; } set{ _id = value; } }
		public int TermId { get{ return ( int )_term_id; } set{ _term_id = value; } }
		public int PageNumber { get{ return ( int )_page_number; } set{ _page_number = value; } }

		private long _id;
		private long _page_number;
		private long _term_id;
	}
}
