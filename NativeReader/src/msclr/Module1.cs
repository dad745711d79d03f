/*
 * Provides unsafe helpers in three groups. The first group compares, measures, searches and
 * replaces UTF-16 text in buffers whose current length sits at byte offset 16. The second group
 * handles module load and unload: a GCHandle in the object at p holds the current error message,
 * and that message goes into ModuleLoadException if a step throws. A counter decides when the
 * final cleanup runs. A reference-counted lock object guards the encoded at-exit function lists,
 * which _atexit_helper grows with ReAllocHGlobal. The msclr.interop classes own unmanaged copies
 * of strings and release them on Dispose.
 */
using b;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Security;
using System.Security.Permissions;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ConstrainedExecution;
using System.Reflection;
internal partial class Module1
{
	/// <summary>
	/// Compares units as unsigned 16-bit values and returns at the first difference. For example,
	/// "ab" against "ac" with _N 2 returns -1. If all _N units match, or _N is 0, it returns 0.
	/// </summary>
	internal unsafe static int wmemcmp (char* _S1,char* _S2,uint _N)
	{
		while (0u<_N && *(ushort*)_S1==*(ushort*)_S2)
		{
			_S1 = _S1 + 1;
			_S2 = _S2 + 1;
			_N = _N - 1u;
		}
		return 0u<_N ? *(ushort*)_S1 < *(ushort*)_S2 ? -1 : 1 : 0;
	}
	/// <summary>
	/// Guards the zero-count case so no unit is read when _Count is 0.
	/// </summary>
	internal unsafe static int bgp (char* _First1,char* _First2,uint _Count)
	{
		return _Count==0u ? 0 : wmemcmp(_First1,_First2,_Count);
	}
	/// <summary>
	/// Counts the units before the first zero unit. For "ab\0" it returns 2, and an empty string
	/// returns 0.
	/// </summary>
	internal unsafe static uint bgq (char* _First)
	{
		char* _ptr;
		if (*(ushort*)_First==0)
		{
			return 0u;
		}
		_ptr = _First;
		while (*(short*)_ptr!=0) _ptr = _ptr + 1;
		return (uint)(_ptr - _First);
	}
	/// <summary>
	/// Uses all of _Right from offset 0. Passing mq as the count works because the full overload
	/// clamps the count to what _Right holds.
	/// </summary>
	internal unsafe static std.ah* bgx (std.ah* p,uint _Off,uint _N0,std.ah* _Right)
	{
		return bgx(p,_Off,_N0,_Right,0u,mq);
	}
	/// <summary>
	/// Searches for the whole of _Right, using its buffer and length, from position _Off of p.
	/// </summary>
	internal unsafe static uint bgy (std.ah* p,std.ah* _Right,uint _Off)
	{
		return bgy(p,afo((std.be*)_Right),_Off,afj(_Right));
	}
	internal unsafe static std.ah* afh (std.ah* p,std.ah* _Right)
	{
		return afh(p,_Right,0u,mq);
	}
	/// <summary>
	/// Takes the length of _Ptr from its terminating zero unit through bgq.
	/// </summary>
	internal unsafe static std.ah* afh (std.ah* p,char* _Ptr)
	{
		return afh(p,_Ptr,bgq(_Ptr));
	}
	/// <summary>
	/// Replaces _N0 units of p at _Off with _Count units of _Right taken from _Roff. The length is
	/// read from p+16, the buffer from bsw, and _Right's buffer from afo. The order of the copies
	/// below depends on whether _Right is p itself and where the source range lies.
	/// </summary>
	internal unsafe static std.ah* bgx (std.ah* p,uint _Off,uint _N0,std.ah* _Right,uint _Roff,uint _Count)
	{
		uint _N;
		uint _Num;
		uint _Nm;
		// An offset past either length is handed to ahi before any arithmetic uses it.
		if (*(uint*)((ulong)p + 16UL)<_Off || afj(_Right)<_Roff)
		{
			ahi(p);
		}
		// Clamps the replaced span to the end of p. With length 10 and _Off 8, an _N0 of 5 becomes
		// 2.
		if (*(uint*)((ulong)p + 16UL)-_Off<_N0)
		{
			_N0 = *(uint*)((ulong)p + 16UL) - _Off;
		}
		// Clamps the inserted count to the units left in _Right after _Roff. This is how the mq
		// count from the short overload becomes the real length.
		if ((_N = afj(_Right) - _Roff)<_Count)
		{
			_Count = _N;
		}
		// agq is called when the resulting length would reach mq. The test is arranged this way so
		// the addition cannot overflow.
		if (mq - _Count<=*(uint*)((ulong)p + 16UL)-_N0)
		{
			agq(p);
		}
		// _Num is the tail after the replaced span, and _Nm is the new length. For length 10, _Off
		// 2, _N0 3 and _Count 4, _Num is 5 and _Nm is 11, so ago is asked for 11 units.
		_Num = *(uint*)((ulong)p + 16UL) - _N0 - _Off;
		_Nm = *(uint*)((ulong)p + 16UL) + _Count - _N0;
		if (*(uint*)((ulong)p + 16UL)<_Nm)
		{
			ago(p,_Nm,false);
		}
		// With a separate source, the tail at _Off+_N0 is placed first at _Off+_Count, and then
		// the _Count source units are written at _Off.
		if (p!=_Right)
		{
			Module1.zz((char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL + (ulong)_Count * 2UL), (char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL + (ulong)_N0 * 2UL), _Num);
			Module1.zy((char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL), (char*)((ulong)afo((std.be*)_Right) + (ulong)_Roff * 2UL), _Count);
		}
		else
		if (_Count<=_N0)
		{
			// Self-replace that does not grow p: the source is written first, while it is still at
			// _Roff, and then the tail is pulled back.
			Module1.zz((char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL), (char*)((ulong)bsw((std.be*)p) + (ulong)_Roff * 2UL), _Count);
			Module1.zz((char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL + (ulong)_Count * 2UL), (char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL + (ulong)_N0 * 2UL), _Num);
		}
		else
		if (_Roff<=_Off)
		{
			// The source lies before the hole, so moving the tail does not shift it. The tail can
			// therefore be moved first.
			Module1.zz((char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL + (ulong)_Count * 2UL), (char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL + (ulong)_N0 * 2UL), _Num);
			Module1.zz((char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL), (char*)((ulong)bsw((std.be*)p) + (ulong)_Roff * 2UL), _Count);
		}
		else
		if (_Off + _N0<=_Roff)
		{
			// The source lies after the hole. Once the tail moves it sits _Count-_N0 units further
			// on, so it is read from _Roff+_Count-_N0.
			Module1.zz((char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL + (ulong)_Count * 2UL), (char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL + (ulong)_N0 * 2UL), _Num);
			Module1.zz((char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL), (char*)((ulong)bsw((std.be*)p) + (ulong)(_Roff + _Count - _N0) * 2UL), _Count);
		}
		else
		{
			// The source straddles the hole. Its first _N0 units are written in place, the tail is
			// moved, and the remaining _Count-_N0 units are read from their shifted position at
			// _Roff+_Count.
			Module1.zz((char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL), (char*)((ulong)bsw((std.be*)p) + (ulong)_Roff * 2UL), _N0);
			Module1.zz((char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL + (ulong)_Count * 2UL), (char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL + (ulong)_N0 * 2UL), _Num);
			Module1.zz((char*)((ulong)bsw((std.be*)p) + (ulong)_Off * 2UL + (ulong)_N0 * 2UL), (char*)((ulong)bsw((std.be*)p) + (ulong)_Roff * 2UL + (ulong)_Count * 2UL), _Count - _N0);
		}
		// p is passed to agn with the new length _Nm only after all the units are in place.
		agn(p,_Nm);
		return p;
	}
	/// <summary>
	/// Returns the index in p of the first match of the _Count units at _Ptr at or after _Off, or
	/// mq when there is none.
	/// </summary>
	internal unsafe static uint bgy (std.ah* p,char* _Ptr,uint _Off,uint _Count)
	{
		uint _Mylast;
		char* _Found;
		char* _Ptr2;
		// An empty pattern matches at _Off itself, as long as _Off does not pass the length.
		if (_Count==0u && _Off<=*(uint*)((ulong)p + 16UL))
		{
			return _Off;
		}
		// _Mylast first holds the units after _Off. It is then reduced to the number of start
		// positions that leave room for the whole pattern. For length 5, _Off 1 and _Count 2, that
		// is 3.
		if (_Off<*(uint*)((ulong)p + 16UL) && _Count<=(_Mylast = *(uint*)((ulong)p + 16UL) - _Off))
		{
			// Each candidate from bgr is checked in full with bgp. On a mismatch the scan resumes
			// one unit after that candidate, and the remaining window shrinks by the distance
			// advanced.
			for (_Mylast = _Mylast - (_Count - 1u),_Ptr2 = afo((std.be*)p) + _Off; (_Found = bgr(_Ptr2,_Mylast,_Ptr))!=null; _Mylast = _Mylast - (uint)(_Found - _Ptr2 + 1),_Ptr2 = _Found + 1)
			{
				if (bgp(_Found,_Ptr,_Count)==0)
				{
					return (uint)(_Found - afo((std.be*)p));
				}
			}
		}
		return mq;
	}
	internal unsafe static void bgz (std.ba* p,std.bb* A_0)
	{
	}
	/// <summary>
	/// Returns the negation of bhb for the same pair.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bha (std.bb* _Left,std.bb* _Right)
	{
		return (sbyte)(!bhb(_Left,_Right) ? 1 : 0)!=0;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bhc (std.az* A_0,std.az* A_1)
	{
		return true;
	}
	/// <summary>
	/// Returns true when the stored reason is uint.MaxValue or any value other than 0 and 1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bhd ()
	{
		return __native_dllmain_reason==uint.MaxValue || __native_dllmain_reason!=1u && __native_dllmain_reason!=0u;
	}
	/// <summary>
	/// Reports a failure that happened while handling an earlier load failure, and keeps both
	/// exceptions.
	/// </summary>
	internal static void bhe (global::System.Exception innerException,global::System.Exception nestedException)
	{
		throw new global::b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n",innerException,nestedException);
	}
	internal static void bhf (string errorMessage)
	{
		throw new global::b.ModuleLoadException(errorMessage);
	}
	internal static void bhf (string errorMessage,global::System.Exception innerException)
	{
		throw new global::b.ModuleLoadException(errorMessage,innerException);
	}
	internal static void bhg (global::System.EventHandler handler)
	{
		global::b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}
	/// <summary>
	/// Builds a Guid from the 16-byte layout: a 32-bit field, two 16-bit fields at offsets 4 and 6,
	/// then eight single bytes.
	/// </summary>
	[SecuritySafeCritical()]
	internal unsafe static global::System.Guid bhh (_GUID* guid)
	{
		return new global::System.Guid(*(uint*)guid,*(ushort*)((ulong)guid + 4UL),*(ushort*)((ulong)guid + 6UL),*(byte*)((ulong)guid + 8UL),*(byte*)((ulong)guid + 9UL),*(byte*)((ulong)guid + 10UL),*(byte*)((ulong)guid + 11UL),*(byte*)((ulong)guid + 12UL),*(byte*)((ulong)guid + 13UL),*(byte*)((ulong)guid + 14UL),*(byte*)((ulong)guid + 15UL));
	}
	[SecuritySafeCritical()]
	internal unsafe static int bhk (void* cookie)
	{
		GC.KeepAlive((object)int.MaxValue);
		return 0;
	}
	[SecuritySafeCritical()]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bhn ()
	{
		return (sbyte)(bhl() && !zh ? 1 : 0)!=0 || (sbyte)(bhm() && !zj && __native_startup_state==__enative_startup_state.uninitialized ? 1 : 0)!=0;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bho ()
	{
		return zi;
	}
	internal static void bhq ()
	{
		yz = 0;
	}
	internal static void bhr ()
	{
		yp = 0;
	}
	internal static void bhs ()
	{
		yu = false;
	}
	internal static void bht ()
	{
		zc = Progress.State.None;
	}
	internal static void bhu ()
	{
		yx = Progress.State.None;
	}
	internal static void bhv ()
	{
		zf = Progress.State.None;
	}
	internal static void bhw ()
	{
		ys = Progress.State.None;
	}
	/// <summary>
	/// Sets the error message before calling bhp, so a failure inside bhp is reported with that
	/// text.
	/// </summary>
	[SecurityCritical()]
	internal unsafe static void bhy (global::b.LanguageSupport* p)
	{
		bio((hr*)p,"The C++ module failed to load while attempting to initialize the default appdomain.\n");
		bhp();
	}
	/// <summary>
	/// Registers bih with ModuleUninitializer, so the unload path runs through bih.
	/// </summary>
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal unsafe static void bic (global::b.LanguageSupport* p)
	{
		bio((hr*)p,"The C++ module failed to load during registration for the unload events.\n");
		bhg(new global::System.EventHandler(global::Module1.bih));
	}
	[SecurityCritical()]
	internal static void bie ()
	{
		_app_exit_callback();
	}
	/// <summary>
	/// Runs _exit_callback and clears zh and zj.
	/// </summary>
	[SecurityCritical()]
	internal unsafe static int bif (void* cookie)
	{
		_exit_callback();
		zh = false;
		// _cexit runs and the startup state is reset only when zn was set. zn is then cleared.
		if (zn)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.uninitialized;
			zn = false;
		}
		zj = false;
		return 0;
	}
	/// <summary>
	/// The unload event handler.
	/// </summary>
	[PrePrepareMethod()]
	[SecurityCritical()]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void bih (object source,EventArgs arguments)
	{
		// The handler proceeds only when yz is nonzero. Interlocked.Exchange lets only the first
		// call that finds yp at 0 go on, so repeated unload events do not run the cleanup twice.
		if (yz!=0 && Interlocked.Exchange(ref yp,1)==0)
		{
			// The decrement is captured before bie runs, so big is called only by whichever path
			// brings zk to zero.
			bool _count_is_zero = Interlocked.Decrement(ref zk)==0;
			bie();
			if ((sbyte)(_count_is_zero ? 1 : 0)!=0)
			{
				big();
			}
		}
	}
	/// <summary>
	/// Undoes the zk registration after a failed load. Any exception raised here is wrapped
	/// together with the original one by bhe.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal unsafe static void bii (global::b.LanguageSupport* p,global::System.Exception innerException)
	{
		try
		{
			bool _count_is_zero = Interlocked.Decrement(ref zk)==0;
			bie();
			if ((sbyte)(_count_is_zero ? 1 : 0)!=0)
			{
				big();
			}
		}
		catch (global::System.Exception e)
		{
			global::Module1.bhe(innerException,e);
		}
		catch
		{
			global::Module1.bhe(innerException,null);
		}
	}
	[SecurityCritical()]
	internal unsafe static global::b.LanguageSupport* bij (global::b.LanguageSupport* p)
	{
		global::Module1.bim((hr*)p);
		return p;
	}
	[SecurityCritical()]
	internal unsafe static void bik (global::b.LanguageSupport* p)
	{
		bin((hr*)p);
	}
	/// <summary>
	/// Runs the load sequence. The message in the handle is updated so that a failure names the
	/// stage that threw.
	/// </summary>
	[DebuggerStepThrough()]
	[SecurityCritical()]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void bil (global::b.LanguageSupport* p)
	{
		bool _tryRegister = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			bio((hr*)p,"The C++ module failed to load.\n");
			// The increment of zk and the setting of _tryRegister happen in a finally block of a
			// constrained region, so both take effect together or neither does.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref zk);
				_tryRegister = true;
			}
			bid((LanguageSupport*)p);
		}
		catch (global::System.Exception e)
		{
			// The registration is undone only if zk was actually incremented. After that,
			// ModuleLoadException is thrown carrying the message last stored through bio.
			if (_tryRegister)
			{
				bii(p,e);
			}
			bhf(bip((hr*)p),e);
		}
		catch
		{
			if (_tryRegister)
			{
				bii(p,null);
			}
			bhf(bip((hr*)p),(global::System.Exception)null);
		}
	}
	/// <summary>
	/// Allocates a GCHandle with a null target and stores it in the first pointer slot of p. This
	/// must happen before bio, bip or bin use p.
	/// </summary>
	[DebuggerStepThrough()]
	[SecuritySafeCritical()]
	internal unsafe static hr* bim (hr* p)
	{
		IntPtr _handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(void**)p = _handle.ToPointer();
		return p;
	}
	/// <summary>
	/// Frees the handle and nulls the slot. After this, bio and bip must not be called on p.
	/// </summary>
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal unsafe static void bin (hr* p)
	{
		GCHandle.FromIntPtr(new IntPtr((void*)(*(void**)p))).Free();
		*(void**)p = null;
	}
	/// <summary>
	/// Replaces the handle's target with t. This is how each load stage sets the text a later
	/// failure will report.
	/// </summary>
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal unsafe static hr* bio (hr* p,string t)
	{
		GCHandle _handle = GCHandle.FromIntPtr(new IntPtr((void*)(*(void**)p)));
		_handle.Target = t;
		return p;
	}
	/// <summary>
	/// Reads back the string most recently stored by bio.
	/// </summary>
	[SecuritySafeCritical()]
	internal unsafe static string bip (hr* p)
	{
		return (string)GCHandle.FromIntPtr(new IntPtr((void*)(*(void**)p))).Target;
	}
	/// <summary>
	/// Returns null when zu is null. Otherwise it returns the GCHandle built from zu, boxed as a
	/// ValueType.
	/// </summary>
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal unsafe static ValueType bir ()
	{
		return zu==null ? null : (ValueType)GCHandle.FromIntPtr(new IntPtr((void*)zu));
	}
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal unsafe static void bis (object value)
	{
		zu = (void*)0;
		bit(value);
	}
	[DebuggerStepThrough()]
	[SecuritySafeCritical()]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool biw ()
	{
		return (sbyte)(biu()!=null ? 1 : 0)!=0;
	}
	/// <summary>
	/// Takes a reference on the lock object. The first reference creates the object and resets zv
	/// before the count is incremented.
	/// </summary>
	[SecurityCritical()]
	[DebuggerStepThrough()]
	internal static void bix ()
	{
		if (!biw())
		{
			bis(new object());
			zv = 0;
		}
		zv = zv + 1;
	}
	/// <summary>
	/// Drops a reference. When zv reaches zero, biv is called.
	/// </summary>
	[SecurityCritical()]
	[DebuggerStepThrough()]
	internal static void biy ()
	{
		zv = zv - 1;
		if (zv==0)
		{
			biv();
		}
	}
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal static void biz ()
	{
		Monitor.Enter(biu());
	}
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal static void bja ()
	{
		Monitor.Exit(biu());
	}
	/// <summary>
	/// Enters the monitor only if the lock object exists, and reports whether it did. bjc follows
	/// the same rule for leaving.
	/// </summary>
	[DebuggerStepThrough()]
	[SecurityCritical()]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bjb ()
	{
		bool _enter = false;
		if (biw())
		{
			biz();
			_enter = true;
		}
		return _enter;
	}
	[SecurityCritical()]
	[DebuggerStepThrough()]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bjc ()
	{
		bool _exit = false;
		if (biw())
		{
			bja();
			_exit = true;
		}
		return _exit;
	}
	[SecurityCritical()]
	[DebuggerStepThrough()]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bjd ()
	{
		bix();
		return biw();
	}
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal static void bje ()
	{
		biy();
	}
	/// <summary>
	/// Appends func to an encoded list of at-exit functions while holding the lock. It returns 0 on
	/// success. It returns -1 for a null func, when the lock object is missing, or when the memory
	/// cannot be grown.
	/// </summary>
	[SecurityCritical()]
	internal unsafe static int _atexit_helper (delegate*<void> func,uint* __pexit_list_size,delegate*<void>** __ponexitend_e,delegate*<void>** __ponexitbegin_e)
	{
		bool lockWasTaken = true;
		delegate*<void> result = null;
		// Pointers are decoded while the list is edited and encoded again afterwards, so other
		// code only ever sees encoded values.
		if (func==null)
		{
			return -1;
		}
		if (bjb()==lockWasTaken)
		{
			try
			{
				try
				{
					delegate*<void>* endptr;
					delegate*<void>* beginptr = (delegate*<void>*)DecodePointer((void*)(*(void**)__ponexitbegin_e));
					endptr = (delegate*<void>*)DecodePointer((void*)(*(void**)__ponexitend_e));
					int delta = (int)((long)endptr - (long)beginptr);
					// Grows the list when the used part reaches the recorded capacity.
					if ((uint)(*__pexit_list_size - 1u)<(uint)(delta>>2))
					{
						try
						{
							// Grows by the smaller of the current byte size and 2048 bytes. For a
							// capacity of 32, 128 bytes become 256, and the count rises by the
							// smaller of 512 and the old count, to 64.
							uint newSize = *__pexit_list_size*4u;
							uint newExpand = newSize<2048u ? newSize : 2048u;
							IntPtr size = new IntPtr((int)(newSize + newExpand));
							IntPtr ptrNew = Marshal.ReAllocHGlobal(new IntPtr((void*)beginptr),size);
							endptr = (delegate*<void>*)((byte*)ptrNew.ToPointer() + delta);
							beginptr = (delegate*<void>*)ptrNew.ToPointer();
							uint oldCount = *__pexit_list_size;
							uint expand = 512u<oldCount ? 512u : oldCount;
							*__pexit_list_size = oldCount + expand;
						}
						catch (OutOfMemoryException)
						{
							// If the larger growth fails, it retries with room for just two more
							// entries, and end is rebased against the new block.
							IntPtr size = new IntPtr((int)(*__pexit_list_size*4u + 8u));
							IntPtr ptrNew = Marshal.ReAllocHGlobal(new IntPtr((void*)beginptr),size);
							endptr = (delegate*<void>*)((long)ptrNew.ToPointer() - (long)beginptr + (long)endptr);
							beginptr = (delegate*<void>*)ptrNew.ToPointer();
							*__pexit_list_size = *__pexit_list_size + 2u;
						}
					}
					*endptr = func;
					endptr = (delegate*<void>*)((ulong)endptr + 4UL);
					// result is set only after the write succeeds. An OutOfMemoryException caught
					// below leaves it null, and the call returns -1.
					result = func;
					*(void**)__ponexitbegin_e = (void*)EncodePointer((void*)beginptr);
					*(void**)__ponexitend_e = (void*)EncodePointer((void*)endptr);
				}
				catch (OutOfMemoryException)
				{
				}
			}
			finally
			{
				bjc();
			}
			if (result!=null)
			{
				return 0;
			}
		}
		return -1;
	}
	/// <summary>
	/// Allocates 128 bytes and sets capacity 32 with begin equal to end, which means an empty list.
	/// It returns 1 only when bjd reports that the lock object exists.
	/// </summary>
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal unsafe static int _initatexit_m ()
	{
		bool lockWasTaken = true;
		int result = 0;
		if (bjd()==lockWasTaken)
		{
			zs = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(128).ToPointer());
			zt = zs;
			zr = 32u;
			result = 1;
		}
		return result;
	}
	/// <summary>
	/// Same setup as _initatexit_m for the app-domain list, but it returns 1 whether or not the
	/// setup ran.
	/// </summary>
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal unsafe static int _initatexit_app_domain ()
	{
		if (bjd()==true)
		{
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(128).ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}
	[DebuggerStepThrough()]
	internal static ModuleHandle bjf ()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}
	/// <summary>
	/// Treats the pointer value as a metadata token, resolves it in the module of ThisModule, and
	/// returns the method's function pointer.
	/// </summary>
	[DebuggerStepThrough()]
	[SecurityCritical()]
	internal unsafe static delegate*<void*> bjg (delegate*<void*> methodToken)
	{
		return (delegate*<void*>)(bjf().ResolveMethodHandle((int)methodToken).GetFunctionPointer()).ToPointer();
	}
}
namespace msclr
{
	namespace interop
	{
		internal class context_node_base
		{
			public context_node_base ()
			{
			}
			public static bool _Needs_Context = true;
		}
	}
}
namespace msclr
{
	namespace interop
	{
		/// <summary>
		/// Collects objects whose cleanup is tied to the lifetime of this context.
		/// </summary>
		internal class marshal_context : IDisposable
		{
			internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();
			public marshal_context ()
			{
			}
			/// <summary>
			/// Disposes each IDisposable entry in insertion order and skips any other entries. The
			/// list itself is not cleared.
			/// </summary>
			private void bor ()
			{
				object o = null;
				LinkedList<object>.Enumerator _enum = _clean_up_list.GetEnumerator();
				while (_enum.MoveNext())
				{
					o = _enum.Current;
					IDisposable _cleanup = o as IDisposable;
					if (_cleanup!=null)
					{
						_cleanup.Dispose();
					}
				}
			}
			/// <summary>
			/// With A_0 false nothing is released, because the entries are managed objects.
			/// </summary>
			protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool A_0)
			{
				if (A_0)
				{
					bor();
				}
			}
			public void Dispose ()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
	}
}
namespace msclr
{
	namespace interop
	{
		/// <summary>
		/// Both disposal paths pass _ptr to bkd.
		/// </summary>
		internal class _Char_ptr : context_node_base, IDisposable
		{
			private unsafe sbyte* _ptr;
			private void bos ()
			{
				bot();
			}
			private unsafe void bot ()
			{
				Module1.bkd((void*)_ptr);
			}
			[HandleProcessCorruptedStateExceptions()]
			protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool A_0)
			{
				if (A_0)
				{
					bos();
				}
				else
				{
					bot();
				}
			}
			public void Dispose ()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
	}
}
namespace msclr
{
	namespace interop
	{
		/// <summary>
		/// Owns an unmanaged UTF-16 copy of a string.
		/// </summary>
		internal class context_node : context_node_base, IDisposable
		{
			private IntPtr _ip;
			/// <summary>
			/// Writes the address of the copy into the caller's slot. That address becomes invalid
			/// once Dispose frees it.
			/// </summary>
			public unsafe context_node (char** _to_object,string _from_object)
			{
				_ip = Marshal.StringToHGlobalUni(_from_object);
				*(void**)_to_object = _ip.ToPointer();
			}
			private void bou ()
			{
				bov();
			}
			private void bov ()
			{
				// A zero handle is skipped, so no free is attempted on it.
				if (_ip!=IntPtr.Zero)
				{
					Marshal.FreeHGlobal(_ip);
				}
			}
			[HandleProcessCorruptedStateExceptions()]
			protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool A_0)
			{
				if (A_0)
				{
					bou();
				}
				else
				{
					bov();
				}
			}
			public void Dispose ()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
	}
}
