/*
 * Carries one version record's id, version text, description and modified timestamp; the id is
 * stored as a long but read and written as int.
 */
using System;
namespace Evvezo.DataAccess.BookReader
{
	public class VersionDAO
	{
		long _id;
		string _version;
		string _description;
		string _modified_ts;

		public VersionDAO()
		{
		}

		public int Id
		{
			get
			{
				return (int)_id;
			}
			set
			{
				_id = value;
			}
		}

		public string Version
		{
			get
			{
				return _version;
			}
			set
			{
				_version = value;

			}
		}
		public string Description
		{
			get
			{
				return _description;

			}
			set
			{
				_description = value;
			}
		}
		/// <summary>
		/// The modified timestamp is kept as a string and is not parsed.
		/// </summary>
		public string Modified_ts
		{
			get
			{
				return _modified_ts;
			}
			set
			{
				_modified_ts = value;
			}
		}

	}
}
