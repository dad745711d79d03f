/*
 * Wraps an int license code. The static properties give codes 0 to 3: none, buy, rent and n-day
 * trial. The constructor accepts values outside that range.
 */
using System;
namespace NativeReader
{
	public sealed class LicenseType
	{
		private int m_type;
		public LicenseType (int type)
		{
			m_type = type;
		}
		public int Type
		{
			get
			{
				return m_type;
			}
		}
		public static int LICENSE_NONE
		{
			get
			{
				return 0;
			}
		}
		public static int LICENSE_BUY
		{
			get
			{
				return 1;
			}
		}
		public static int LICENSE_RENT
		{
			get
			{
				return 2;
			}
		}
		public static int LICENSE_NDAY_TRIAL
		{
			get
			{
				return 3;
			}
		}
	}
}
