/*
 * Holds one record of ids, guid strings, version, page and ordering numbers, plus two timestamps,
 * filled either through the setters or in one step from a dynamic source object. Whole-number
 * values are stored as long but read and written through int properties, while timestamps are kept
 * as double.
 */
namespace Evvezo.DataAccess.Journal {
	public class JournalAssetMarkupDAO {
		#region Private Fields
		private long _id;
		private string _product_id;
		private long _product_version;
		private long _ugc_type;
		private long _status;
		private string _entity_guid;
		private long _device_id;
		private long _version;
		private long _absolute_page_number;
		private string _referenced_entity_guid;
		private long _content_block_order;
		private double _created_ts;
		private double _modified_ts;
		#endregion

		#region Constructors

		/// <summary>
		/// Leaves strings null and numbers zero, for callers that fill the record through the
		/// setters.
		/// </summary>
		public JournalAssetMarkupDAO() {}

		/// <summary>
		/// Resolves each member by name at run time; numeric members that are null fall back to 0,
		/// strings are copied as given, and the two timestamps take the source value with no
		/// default.
		/// </summary>
		public JournalAssetMarkupDAO(dynamic o) {
			_id = o.id ?? 0;
			_product_id = o.product_id;
			_product_version = o.product_version ?? 0;
			_ugc_type = o.ugc_type ?? 0;
			_status = o.status ?? 0;
			_entity_guid = o.entity_guid;
			_device_id = o.device_id ?? 0;
			_version = o.version ?? 0;
			_absolute_page_number = o.absolute_page_number ?? 0;
			_referenced_entity_guid = o.referenced_entity_guid;
			_content_block_order = o.content_block_order ?? 0;
			_created_ts = o.created_ts;
			_modified_ts = o.modified_ts;
		}

		#endregion

		#region Public Properties
		public int Id {
			// The cast narrows the stored long to int; in an unchecked context 4294967297 reads
			// back as 1, and every int property below behaves the same way.
			get { return (int) _id; }
			// An int widens implicitly to long, so setting loses nothing.
			set { _id = value; }
		}

		public string Product_id {
			get { return _product_id; }
			set { _product_id = value; }
		}

		public int Product_version {
			get { return (int) _product_version; }
			set { _product_version = value; }
		}

		public int Ugc_type {
			get { return (int) _ugc_type; }
			set { _ugc_type = value; }
		}

		public int Status {
			get { return (int) _status; }
			set { _status = value; }
		}

		public string Entity_guid {
			get { return _entity_guid; }
			set { _entity_guid = value; }
		}

		public int Device_id {
			get { return (int) _device_id; }
			set { _device_id = value; }
		}

		public int Version {
			get { return (int) _version; }
			set { _version = value; }
		}

		public int Absolute_page_number {
			get { return (int) _absolute_page_number; }
			set { _absolute_page_number = value; }
		}

		public string Referenced_entity_guid {
			get { return _referenced_entity_guid; }
			set { _referenced_entity_guid = value; }
		}

		public int Content_block_order {
			get { return (int) _content_block_order; }
			set { _content_block_order = value; }
		}

		/// <summary>
		/// Timestamps stay double with no conversion, so fractional values survive a round trip.
		/// </summary>
		public double Created_ts {
			get { return _created_ts; }
			set { _created_ts = value; }
		}

		public double Modified_ts {
			get { return _modified_ts; }
			set { _modified_ts = value; }
		}
		#endregion
	}
}
