/*
 * Wraps an int code. The static properties give the known codes 0 to 3: unknown, allowed, disabled
 * and done. The constructor does not check the value.
 */
using System;
namespace NativeReader
{
	public sealed class AllowReturnType
	{
		private int m_type;
		public AllowReturnType (int type)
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
		public static int RETURN_UNKNOWN
		{
			get
			{
				return 0;
			}
		}
		public static int RETURN_ALLOWED
		{
			get
			{
				return 1;
			}
		}
		public static int RETURN_DISABLED
		{
			get
			{
				return 2;
			}
		}
		public static int RETURN_DONE
		{
			get
			{
				return 3;
			}
		}
	}
}
