/*
 * Interprets an integer check result that is stored at construction. Zero counts as passed, while
 * the bit values 4 and 2 separately flag a dialog request and an invalidated return.
 */
using System;
using System.Runtime.InteropServices;

namespace NativeReader
{
	public sealed class DrmCheckAttribute : IDisposable
	{
		private int m_drmCheckResult;

		public DrmCheckAttribute(int drmCheckResult)
		{
			this.m_drmCheckResult = drmCheckResult;
		}

		private void bow()
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool Passed()
		{
			// Any nonzero code fails, so a code of 4 both fails and requests a dialog.
			return ((this.m_drmCheckResult == 0) ? true : false);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool DisplayDialog()
		{
			// For a code of 6, this bit and the bit 2 tested below are both set.
			return (((this.m_drmCheckResult & 4) != 0) ? true : false);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool InvalidateReturn()
		{
			return (((this.m_drmCheckResult & 2) != 0) ? true : false);
		}

		private void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.bow();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
