/*
 * Holds one device action record as plain fields, filled from a dynamic source object and read or
 * changed through typed properties. The constructor copies each source member. Numeric members are
 * stored as long but exposed as int, except the three timestamps, which stay long.
 */
#pragma warning disable 1591

namespace Evvezo.DataAccess.TodoClient
{
    using System.Linq.Expressions;
	
	
	public class DeviceActionDAO
	{
	
        /// <summary>
        /// Each member is looked up on the dynamic argument at run time, and its value is converted
        /// to the field's type at run time too.
        /// </summary>
        public DeviceActionDAO(dynamic x)
        {
            // The null-coalescing default turns a null numeric member into 0, so a missing value
            // cannot be told apart from a stored zero.
            this._id = x.id ?? 0;
            this._action_id = x.action_id ?? 0;
            // Service and payload take no default, so they can stay null.
            this._service = x.service;
            this._payload = x.payload;
            this._status = x.status ?? 0;
            this._action_type = x.action_type ?? 0;
            this._device_id = x.device_id ?? 0;
            this._is_sent = x.is_sent ?? 0;
            this._priority = x.priority ?? 0;
            this.Created_ts = x.created_ts ?? 0;
            this.Deferred_ts = x.deferred_ts ?? 0;
            this.Modified_ts = x.modified_ts ?? 0;
        }
        private long _id;
		
		private long _action_id;
		
		private string _service;
		
		private string _payload;
		
		private long _status;
		
		private long _action_type;
		
		private long _device_id;
		
		private long _is_sent;

        public long Deferred_ts { get; set; }
		
		private long _priority;
		
		public int Id
		{
			get
			{
				// The getter narrows the long field to int. In an unchecked context, a stored
				// 3000000000 reads back as -1294967296.
				return (int)this._id;
			}
			set
			{
				{
					this._id = value;
				}
			}
		}
		
		public int Action_id
		{
			get
			{
				return (int)this._action_id;
			}
			set
			{
				// The setter assigns only when the value differs; either way the field ends equal
				// to the value.
				if ((this._action_id != value))
				{
					this._action_id = value;
				}
			}
		}
		
		public string Service
		{
			get
			{
				return this._service;
			}
			set
			{
				if ((this._service != value))
				{
					this._service = value;
				}
			}
		}
		
		public string Payload
		{
			get
			{
				return this._payload;
			}
			set
			{
				if ((this._payload != value))
				{
					this._payload = value;
				}
			}
		}
		
		public int Status
		{
			get
			{
				return (int)this._status;
			}
			set
			{
				if ((this._status != value))
				{
					this._status = value;
				}
			}
		}
		
		public int Action_type
		{
			get
			{
				return (int)this._action_type;
			}
			set
			{
				if ((this._action_type != value))
				{
					this._action_type = value;
				}
			}
		}
		
		public int Device_id
		{
			get
			{
				return (int)this._device_id;
			}
			set
			{
				if ((this._device_id != value))
				{
					this._device_id = value;
				}
			}
		}
		
		public int Is_sent
		{
			get
			{
				return (int)this._is_sent;
			}
			set
			{
				if ((this._is_sent != value))
				{
					this._is_sent = value;
				}
			}
		}

        /// <summary>
        /// Unlike most setters here, this one assigns without comparing first.
        /// </summary>
        public int Priority
        {
            get { return (int) _priority; }
            set { _priority = value; }
        }

        /// <summary>
        /// Timestamps are kept as long with no narrowing, unlike the int-typed properties above.
        /// </summary>
        public long Created_ts { get; set; }
        public long Modified_ts { get; set; }
	}
}
#pragma warning restore 1591
