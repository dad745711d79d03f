/*
 * Wraps an int notification code. The static properties give codes 0 to 3: none, first, middle and
 * second. Any int is accepted.
 */
using System;
namespace NativeReader
{
	public sealed class ExpiryNotification
	{
		private int m_type;
		public ExpiryNotification (int type)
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
		public static int NOTIFICATION_NONE
		{
			get
			{
				return 0;
			}
		}
		public static int NOTIFICATION_FIRST
		{
			get
			{
				return 1;
			}
		}
		public static int NOTIFICATION_MIDDLE
		{
			get
			{
				return 2;
			}
		}
		public static int NOTIFICATION_SECOND
		{
			get
			{
				return 3;
			}
		}
	}
}
