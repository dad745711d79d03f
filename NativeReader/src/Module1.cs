/*
 * Low-level helpers that work on native memory through raw pointers and fixed byte offsets. They
 * cover a growable array of 8-byte points, with start, end and capacity-end pointers at offsets 0,
 * 4 and 8, including size, capacity, growth, move and float-array conversion. They also cover a
 * binary tree whose nodes hold links at offsets 0, 4 and 8, a stop-flag byte at 13 and the value
 * at 16, with rotations, iterator stepping and clearing. Byte strings keep their length at offset
 * 16 and are compared byte-wise and replaced in place with overlap handling. Many members only
 * forward a pointer or return their argument, so a call often passes through several layers before
 * real work. Every offset assumes 4-byte pointers.
 */
using System;
using System.Runtime.InteropServices;


internal partial class Module1
    {
        /// <summary>
        /// Converts _V0 with aok and hands the result to aqd, passing _Al and _Ptr unchanged.
        /// </summary>
        internal unsafe static void apz(std.ec* _Al, std.de* _Ptr, std.ed* _V0)
        {
            aqd(_Al, _Ptr, ((Module1.aok(_V0))));
        }

        /// <summary>
        /// Returns _Node as is; p and the third argument are not read.
        /// </summary>
        internal unsafe static std.dl* aqa(std.dc* p, std.dl* _Node, std.de* __unnamed001)
        {
            std.dl* r;

            r = _Node;
            return r;
        }

        internal unsafe static std.dd* aqb(std.dd* _Arg)
        {
            std.dd* p;

            p = _Arg;
            return p;
        }

        /// <summary>
        /// Ends in the empty aqe, so nothing is done to the rectangle.
        /// </summary>
        internal unsafe static void aqc(std.dq* _Al, Garsaria.MuRect* _Ptr)
        {
            aqe(_Al, _Ptr);
        }

        internal unsafe static void aqe(std.dq* p, Garsaria.MuRect* _Ptr)
        {
        }

        /// <summary>
        /// Fills a two-int record at p. The first int is the int at the start of _Right; the second
        /// is the int reached through aop applied to the pointer field at offset 4 of _Right.
        /// Returns p for chaining; the third argument is not read.
        /// </summary>
        internal unsafe static std.de* aqf(std.de* p, std.ed* _Right, void** __unnamed001)
        {
            *((int*)p) = (*(Module1.aqg(((int*)_Right))));
            *((int*)((byte*)p + 4)) = (*((int*)(Module1.aop(((ArtBox**)((byte*)_Right + 4))))));
            return p;
        }

        internal unsafe static int* aqg(int* _Arg)
        {
            int* p;

            p = _Arg;
            return p;
        }

        /// <summary>
        /// Writes x, y, width and height as four consecutive ints at offsets 0, 4, 8 and 12 and
        /// returns p.
        /// </summary>
        internal unsafe static Garsaria.MuRect* aql(Garsaria.MuRect* p, int _x, int _y, int _w, int _h)
        {
            *((int*)p) = _x;
            *((int*)((byte*)p + 4)) = _y;
            *((int*)((byte*)p + 8)) = _w;
            *((int*)((byte*)p + 12)) = _h;
            // Negative sizes are clamped to zero: (5, 5, -3, 10) stores width 0 and height 10.
            // Negative x or y are kept as given.
            if (((*((int*)((byte*)p + 8)))) < 0)
            {
                *((int*)((byte*)p + 8)) = 0;
            }

            if (((*((int*)((byte*)p + 12)))) < 0)
            {
                *((int*)((byte*)p + 12)) = 0;
            }

            return p;
        }

        /// <summary>
        /// Returns the DateTime tick count, in 100-nanosecond units, unchanged as a long.
        /// </summary>
        internal static long aqn(DateTime dateTime)
        {
            long p;

            p = dateTime.Ticks;
            return p;
        }

        /// <summary>
        /// Copies a managed Rect's four fields into the native rectangle through aql, so the same
        /// negative-size clamping applies.
        /// </summary>
        internal unsafe static Garsaria.MuRect* aqq(Garsaria.MuRect* p, NativeReader.Rect rect)
        {
            Garsaria.MuRect* r;

            Module1.aql(p, rect.x, rect.y, rect.width, rect.height);
            r = p;
            return r;
        }

        /// <summary>
        /// Deleting-destructor pattern: bma cleans up the object first, then bit 0 of A_0 decides
        /// whether its memory is also freed. The pointer is returned either way, but after delete
        /// it must not be dereferenced.
        /// </summary>
        internal unsafe static void* aqs(EvvezoDrmResult* p, uint A_0)
        {
            void* r;

            Module1.bma(p);
            if (((A_0 & 1)) != 0)
            {
                delete((void*)p);
            }

            r = (void*)p;
            return r;
        }

        /// <summary>
        /// Flattens the point array into a new float array laid out x0, y0, x1, y1 and so on. Each
        /// point's x is read at its offset 0 and its y at offset 4.
        /// </summary>
        internal unsafe static float[] aqx(std.dg* points)
        {
            float[] r = null;

            float[] s;
            // An empty array yields null rather than a zero-length array, so callers must handle
            // null.
            if ((Module1.arb(points)) <= 0)
            {
                s = null;
            }
            else
            {
                // Two floats per point: 3 points give 6 elements, with point 2 stored at indexes 4
                // and 5.
                r = new float[((int)(Module1.arb(points))) * 2];
                for (uint p = 0; (p) < (Module1.arb(points)); p++)
                {
                    r[((int)(p)) * 2] = (*((float*)(Module1.arc(points, p))));
                    r[(((int)(p)) * 2) + 1] = (*((float*)((byte*)(Module1.arc(points, p)) + 4)));
                }

                s = r;
            }

            return s;
        }

        /// <summary>
        /// Forwards to ari with the same array.
        /// </summary>
        internal unsafe static void ara(std.dg* p)
        {
            Module1.ari(p);
        }

        /// <summary>
        /// Element count: the byte distance from the start pointer (offset 0) to the end pointer
        /// (offset 4), shifted right by 3 because each element takes 8 bytes. Pointers 24 bytes
        /// apart give 3.
        /// </summary>
        internal unsafe static uint arb(std.dg* p)
        {
            uint r;

            r = (uint)(((int)((byte*)(*((float**)((byte*)p + 4))) - (byte*)(*((float**)p)))) >> 3);
            return r;
        }

        /// <summary>
        /// Address of element _Pos, computed as the start pointer plus _Pos * 8, with no bounds
        /// check.
        /// </summary>
        internal unsafe static fz_point_s* arc(std.dg* p, uint _Pos)
        {
            fz_point_s* r;

            r = (fz_point_s*)((byte*)(*((float**)p)) + ((_Pos) * 8));
            return r;
        }

        /// <summary>
        /// Builds in r an iterator just past the last character, at afe's buffer pointer plus the
        /// length at offset 16, tied to p as its container.
        /// </summary>
        internal unsafe static std.ab* are(std.af* p, std.ab* r)
        {
            std.ab* s;

            Module1.agz(r, ((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (((*((uint*)((byte*)p + 16)))))), (std._Container_base0*)p);
            s = r;
            return s;
        }

        /// <summary>
        /// Moves the array. After ble is called on both containers, _Right's three pointers are
        /// copied into p and then nulled in _Right, so only p refers to the buffer and _Right reads
        /// as empty. A buffer p held before is overwritten, not released, by this method.
        /// </summary>
        internal unsafe static void arf(std.dg* p, std.dg* _Right)
        {
            Module1.ble((std._Container_base0*)p, (std._Container_base0*)_Right);
            *((float**)p) = (*((float**)_Right));
            *((float**)((byte*)p + 4)) = (*((float**)((byte*)_Right + 4)));
            *((float**)((byte*)p + 8)) = (*((float**)((byte*)_Right + 8)));
            *((float**)_Right) = null;
            *((float**)((byte*)_Right + 4)) = null;
            *((float**)((byte*)_Right + 8)) = null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool arg(std.dg* p, fz_point_s* _Ptr)
        {
            int r;
            // True only for addresses in the half-open range [start, end); an address equal to the
            // end pointer counts as outside.
            if ((((byte*)_Ptr) >= (byte*)(*((float**)((byte*)p + 4)))) || ((byte*)(*((float**)p)) > ((byte*)_Ptr)))
            {
                r = 0;
            }
            else
            {
                r = 1;
            }

            bool s = ((uint)(r) != 0);
            return s;
        }

        /// <summary>
        /// Makes room for _Count more elements. Nothing happens when the unused capacity from arm
        /// already covers _Count.
        /// </summary>
        internal unsafe static void arh(std.dg* p, uint _Count)
        {
            if ((Module1.arm(p)) < _Count)
            {
                // When the room left under arn's limit is smaller than _Count, arr is called
                // before any reallocation.
                if ((((Module1.arn(p)) - (Module1.arb(p)))) < _Count)
                {
                    Module1.arr(p);
                }

                // The new capacity comes from arp for size + _Count and is passed to arq.
                Module1.arq(p, Module1.arp(p, ((Module1.arb(p)) + _Count)));
            }
        }


        internal unsafe static void arj(std.dg* p, fz_point_s* A_0, fz_point_s* A_1)
        {
        }

        internal unsafe static std.eb* api(std.eb* p)
        {
            return p;
        }

        /// <summary>
        /// Ignores A_0 and nulls p's three pointers through aru, leaving an empty array.
        /// </summary>
        internal unsafe static std.dv* ark(std.dv* p, std.eb* A_0)
        {
            Module1.aru((std.en*)(p));
            return p;
        }

        /// <summary>
        /// Initializes r through ars and returns it; p is not read.
        /// </summary>
        internal unsafe static std.dw* arl(std.dv* p, std.dw* r)
        {
            std.dw* s;

            Module1.ars(r);
            s = r;
            return s;
        }

        /// <summary>
        /// Unused capacity: bytes from the end pointer (offset 4) to the capacity-end pointer
        /// (offset 8), divided by 8.
        /// </summary>
        internal unsafe static uint arm(std.dg* p)
        {
            uint r;

            r = (uint)(((int)((byte*)(*((float**)((byte*)p + 8))) - (byte*)(*((float**)((byte*)p + 4))))) >> 3);
            return r;
        }

        /// <summary>
        /// Growth rule: the current capacity grows by half, never beyond arn's limit and never
        /// below _Count. Capacity 10 needing 11 gives 15; capacity 4 needing 7 gives 6, which is
        /// then raised to 7.
        /// </summary>
        internal unsafe static uint arp(std.dg* p, uint _Count)
        {
            uint r = Module1.arv(p);
            int t;
            // If adding half would pass arn's limit, t becomes 0, and the check below raises the
            // result to exactly _Count.
            if ((((Module1.arn(p)) - ((r) / 2))) < (r))
            {
                t = 0;
            }
            else
            {
                t = (int)(((r) + ((r) / 2)));
            }

            r = (uint)t;
            if ((r) < _Count)
            {
                r = _Count;
            }

            uint s;
            s = r;
            return s;
        }

        internal unsafe static std.dw* ars(std.dw* p)
        {
            Module1.api(((std.eb*)(p)));
            return p;
        }

        internal unsafe static void art(std.dw* p, fz_point_s* _Ptr, uint _Count)
        {
            Module1.arw(((std.eb*)(p)), _Ptr, _Count);
        }

        /// <summary>
        /// Nulls all three pointers, which is the layout of an empty array.
        /// </summary>
        internal unsafe static std.en* aru(std.en* p)
        {
            *((float**)p) = null;
            *((float**)((byte*)p + 4)) = null;
            *((float**)((byte*)p + 8)) = null;
            return p;
        }

        /// <summary>
        /// Total capacity in elements: capacity-end pointer minus start pointer, shifted right by
        /// 3.
        /// </summary>
        internal unsafe static uint arv(std.dg* p)
        {
            uint r;

            r = (uint)(((int)((byte*)(*((float**)((byte*)p + 8))) - (byte*)(*((float**)p)))) >> 3);
            return r;
        }

        /// <summary>
        /// Frees _Ptr with delete; the count argument is ignored.
        /// </summary>
        internal unsafe static void arw(std.eb* p, fz_point_s* _Ptr, uint __unnamed001)
        {
            delete((void*)_Ptr);
        }

        /// <summary>
        /// Allocates room for _Count points through asa and asn.
        /// </summary>
        internal unsafe static fz_point_s* arx(std.dw* p, uint _Count)
        {
            fz_point_s* r = Module1.asa(((std.eb*)(p)), _Count);
            return r;
        }

        internal unsafe static uint ary(std.dw* p)
        {
            uint r = Module1.asb(((std.eb*)(p)));
            return r;
        }

        /// <summary>
        /// Equal when the ints at offset 0 match; the asc call before the test is empty.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool arz(std.z* p, std.z* _Right)
        {
            Module1.asc(p, _Right);
            int s;
            if (((*((int*)p)) == (*((int*)_Right))))
            {
                s = 1;
            }
            else
            {
                s = 0;
            }

            bool r = ((uint)(s) != 0);
            return r;
        }

        /// <summary>
        /// Allocates storage for _Count points through asn; p is not read.
        /// </summary>
        internal unsafe static fz_point_s* asa(std.eb* p, uint _Count)
        {
            fz_point_s* r = Module1.asn(_Count, null);
            return r;
        }

        internal unsafe static uint asb(std.eb* _Al)
        {
            uint p = Module1.ase(_Al);
            return p;
        }

        internal unsafe static void asc(std.z* p, std.z* A_0)
        {
        }

        /// <summary>
        /// Fixed maximum element count, the same bound asn checks. 536870911 * 8 = 4294967288 still
        /// fits in a uint, so a byte size computed from any count up to it cannot wrap.
        /// </summary>
        internal unsafe static uint ase(std.eb* p)
        {
            uint r = 536870911;
            return r;
        }

        /// <summary>
        /// Returns the difference of the two ints at offset 0: negative, zero or positive, like a
        /// three-way comparison.
        /// </summary>
        internal unsafe static int asf(std.z* p, std.z* _Right)
        {
            Module1.asc(p, _Right);
            int r = (((*((int*)p))) - ((*((int*)_Right))));
            return r;
        }

        internal unsafe static std.dg* ash(std.dg* _Arg)
        {
            std.dg* p;

            p = _Arg;
            return p;
        }

        internal unsafe static fz_point_s* asi(fz_point_s* _Val)
        {
            fz_point_s* p;

            p = _Val;
            return p;
        }

        /// <summary>
        /// Passes _V0 through the identity asq to asr, which forwards it on to asx.
        /// </summary>
        internal unsafe static void asj(std.dw* p, fz_point_s* _Ptr, fz_point_s* _V0)
        {
            Module1.asr(((std.eb*)(p)), _Ptr, Module1.asq(_V0));
        }

        internal unsafe static void ask(std.dw* p, fz_point_s* _Ptr, fz_point_s* _V0)
        {
            Module1.ast(((std.eb*)(p)), _Ptr, Module1.ass(_V0));
        }

        /// <summary>
        /// Gets a tag from asu only to select the four-argument asl overload, then calls it on the
        /// same range.
        /// </summary>
        internal unsafe static void asl(fz_point_s* _First, fz_point_s* _Last, std.dw* _Al)
        {
            std._Nonscalar_ptr_iterator_tag p = Module1.asu(_First, _Last);
            Module1.asl(_First, _Last, _Al, p);
        }

        internal unsafe static fz_point_s* asn(uint _Count, fz_point_s* __unnamed001)
        {
            void* p = null;
            if ((_Count) != 0)
            {
                // Counts above 536870911 skip @new, so _Count * 8 cannot wrap. p then stays null
                // and bkq is called, just as when @new itself returns null.
                if ((_Count) <= 536870911)
                {
                    p = Module1.@new(_Count * 8);
                }

                if ((p) == null)
                {
                    Module1.bkq();
                }
            }

            fz_point_s* r = (fz_point_s*)p;
            return r;
        }

        /// <summary>
        /// Replaces _N0 characters of p starting at _Off with _Count characters of _Right starting
        /// at _Roff, resizing p as needed. Out-of-range offsets call agg. A resulting length that
        /// would exceed uint.MaxValue calls agf.
        /// </summary>
        internal unsafe static std.af* aso(std.af* p, uint _Off, uint _N0, std.af* _Right, uint _Roff, uint _Count)
        {
            if ((((*((uint*)((byte*)p + 16)))) < _Off) || ((Module1.aex(_Right)) < _Roff))
            {
                Module1.agg(p);
            }

            // Clamps the removed span to what remains after _Off: length 6, _Off 4 and _N0 5 give
            // _N0 = 2.
            if ((((((*((uint*)((byte*)p + 16)))) - (_Off)))) < _N0)
            {
                _N0 = (((*((uint*)((byte*)p + 16)))) - (_Off));
            }

            uint r;
            uint s;
            // Likewise clamps the inserted count to what _Right holds after _Roff.
            uint t = ((Module1.aex(_Right)) - (_Roff));
            if ((t) < _Count)
            {
                _Count = t;
            }

            if ((((uint.MaxValue - (_Count))) <= (((((*((uint*)((byte*)p + 16)))) - (_N0))))))
            {
                Module1.agf(p);
            }

            // r is the length of the tail after the removed span, which must be shifted; s is the
            // new total length. With length 6, _Off 1, _N0 2 and _Count 3, r = 3 and s = 7.
            r = (((((*((uint*)((byte*)p + 16)))) - (_N0))) - (_Off));
            s = ((((*((uint*)((byte*)p + 16)))) + (_Count))) - (_N0);
            // Only growth calls age with the new length; a shrinking replace keeps the current
            // buffer.
            if ((((*((uint*)((byte*)p + 16)))) < s))
            {
                Module1.age(p, s, ((uint)(0) != 0));
            }

            // With a different source string there is no overlap: the tail is shifted first, then
            // aac brings in the new characters.
            if (((p) != _Right))
            {
                Module1.aad((((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off)) + (_Count)), (((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off)) + (_N0)), r);
                Module1.aac((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off), (((sbyte*)(Module1.bsv(((std.ay*)(_Right)))))) + (_Roff), _Count);
            }
            else if ((_Count) <= (_N0))
            {
                // From here p replaces part of itself, so order matters because the source can
                // move when the tail shifts. When the insert is no longer than the removed span,
                // the source is copied before the tail moves left.
                Module1.aad((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off), (((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Roff), _Count);
                Module1.aad((((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off)) + (_Count)), (((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off)) + (_N0)), r);
            }
            else if ((_Roff) <= (_Off))
            {
                // The source starts at or before _Off, so shifting the tail right leaves it in
                // place and it can be read afterward.
                Module1.aad((((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off)) + (_Count)), (((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off)) + (_N0)), r);
                Module1.aad((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off), (((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Roff), _Count);
            }
            else if (((_Off) + (_N0)) <= (_Roff))
            {
                Module1.aad((((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off)) + (_Count)), (((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off)) + (_N0)), r);
                // The source lies wholly after the removed span, so after the tail shifts by
                // _Count - _N0 it is read from _Roff + _Count - _N0.
                Module1.aad((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off), (((sbyte*)(Module1.afe(((std.ay*)(p)))))) + ((_Roff) + (_Count) - (_N0)), _Count);
            }
            else
            {
                // The source straddles the removed span. First _N0 characters are copied before
                // the shift, then the tail moves, then the remaining _Count - _N0 are read from
                // their shifted place at _Roff + _Count. For "abcdef" with _Off 1, _N0 2, _Roff 2
                // and _Count 3, the calls use offsets (1, 2, 2), (4, 3, 3) and (3, 5, 1), giving
                // "acdedef".
                Module1.aad((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off), (((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Roff), _N0);
                Module1.aad((((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off)) + (_Count)), (((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off)) + (_N0)), r);
                Module1.aad((((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Off)) + (_N0)), (((((sbyte*)(Module1.afe(((std.ay*)(p)))))) + (_Roff)) + (_Count)), (((_Count)) - (_N0)));
            }

            // Passes the new length s to agd and returns p for chaining.
            Module1.agd(p, s);
            std.af* x = p;
            return x;
        }

        internal unsafe static fz_point_s* asq(fz_point_s* _Arg)
        {
            fz_point_s* p;

            p = _Arg;
            return p;
        }

        internal unsafe static void asr(std.eb* _Al, fz_point_s* _Ptr, fz_point_s* _V0)
        {
            Module1.asx(_Al, _Ptr, Module1.asq(_V0));
        }

        internal unsafe static fz_point_s* ass(fz_point_s* _Arg)
        {
            fz_point_s* p;

            p = _Arg;
            return p;
        }

        internal unsafe static void ast(std.eb* _Al, fz_point_s* _Ptr, fz_point_s* _V0)
        {
            Module1.asw(_Al, _Ptr, Module1.ass(_V0));
        }

        /// <summary>
        /// Always returns a default tag; it serves only to pick an overload.
        /// </summary>
        internal unsafe static std._Nonscalar_ptr_iterator_tag asu(fz_point_s* A_0, fz_point_s* A_1)
        {
            std._Nonscalar_ptr_iterator_tag p;
            std._Nonscalar_ptr_iterator_tag r = default(std._Nonscalar_ptr_iterator_tag);

            p = r;
            return p;
        }

        /// <summary>
        /// Visits each 8-byte point from _First up to but not including _Last and hands it to asy.
        /// That chain ends in the empty atd, so no point is changed.
        /// </summary>
        internal unsafe static void asl(fz_point_s* _First, fz_point_s* _Last, std.dw* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
        {
            for (; (_First) != _Last; _First = (fz_point_s*)((byte*)(_First) + 8))
            {
                Module1.asy(_Al, _First);
            }
        }

        /// <summary>
        /// Calls ata with the null from asz and the tag from asu; ata does the copying work.
        /// </summary>
        internal unsafe static fz_point_s* asv(fz_point_s* _First, fz_point_s* _Last, fz_point_s* _Dest, std.dw* _Al)
        {
            fz_point_s* p;

            std._Nonscalar_ptr_iterator_tag r = Module1.asu(_First, _Dest);
            p = Module1.ata(_First, _Last, _Dest, _Al, Module1.asz(_First), r);
            return p;
        }

        internal unsafe static void asy(std.dw* p, fz_point_s* _Ptr)
        {
            Module1.atb(((std.eb*)(p)), _Ptr);
        }

        /// <summary>
        /// Always returns null, whatever A_0 is.
        /// </summary>
        internal unsafe static fz_point_s* asz(fz_point_s* A_0)
        {
            fz_point_s* p;

            p = null;
            return p;
        }

        internal unsafe static void atb(std.eb* _Al, fz_point_s* _Ptr)
        {
            Module1.atd(_Al, _Ptr);
        }

        internal unsafe static void atc(std.dw* p, fz_point_s* _Ptr, fz_point_s* _V0)
        {
            Module1.atf(((std.eb*)(p)), _Ptr, Module1.ate(_V0));
        }

        internal unsafe static void atd(std.eb* p, fz_point_s* _Ptr)
        {
        }

        internal unsafe static fz_point_s* ate(fz_point_s* _Arg)
        {
            fz_point_s* p;

            p = _Arg;
            return p;
        }

        internal unsafe static void atf(std.eb* _Al, fz_point_s* _Ptr, fz_point_s* _V0)
        {
            Module1.atg(_Al, _Ptr, Module1.ate(_V0));
        }

        /// <summary>
        /// Same deleting-destructor pattern as aqs, with bna as the cleanup step.
        /// </summary>
        internal unsafe static void* atl(EvvezoProcessTokenResult* p, uint A_0)
        {
            void* r;

            Module1.bna(p);
            if (((A_0 & 1)) != 0)
            {
                delete((void*)p);
            }

            r = (void*)p;
            return r;
        }

        /// <summary>
        /// Reads the string length stored at offset 16.
        /// </summary>
        internal unsafe static uint atm(std.af* p)
        {
            uint r;

            r = (*((uint*)((byte*)p + 16)));
            return r;
        }

        /// <summary>
        /// Compares _Count bytes as unsigned values and stops at the first difference. It returns
        /// -1 if the first buffer's byte is smaller, 1 if larger, and 0 if all match. {0x41, 0x42}
        /// against {0x41, 0x43} gives -1; a _Count of 0 returns 0 without reading.
        /// </summary>
        internal unsafe static int atn(sbyte* _First1, sbyte* _First2, uint _Count)
        {
            uint p;
            int r;
            sbyte* s;
            sbyte* t;
            byte x;
            byte y;
            int aq;
            if ((_Count) == 0)
            {
                aq = 0;
            }
            else
            {
                p = _Count;
                t = _First2;
                s = _First1;
                r = 0;
                if ((p) != 0)
                {
                    while (true)
                    {
                        y = (*((byte*)(s)));
                        x = (*((byte*)(t)));
                        if ((y) < (x))
                        {
                            r = -1;
                            break;
                        }

                        if ((x) < (y))
                        {
                            r = 1;
                            break;
                        }

                        // Leaves the loop after the last byte, so neither pointer advances past
                        // the _Count-th position.
                        if ((p) == 1)
                        {
                            break;
                        }

                        p = (uint)p - 1;
                        s = (sbyte*)((sbyte*)(s) + 1);
                        t = (sbyte*)((sbyte*)(t) + 1);
                    }
                }

                aq = r;
            }

            int by;
            by = aq;
            return by;
        }

        /// <summary>
        /// Deleting-destructor pattern: atu cleans up, and bit 0 of A_0 selects freeing the memory.
        /// </summary>
        internal unsafe static void* ats(NativeReader.KProductLicense* p, uint A_0)
        {
            void* r;

            Module1.atu(p);
            if (((A_0 & 1)) != 0)
            {
                delete((void*)p);
            }

            r = (void*)p;
            return r;
        }

        /// <summary>
        /// Same pattern; atv forwards the cleanup to atz on the same object.
        /// </summary>
        internal unsafe static void* att(std.el* p, uint A_0)
        {
            void* r;

            Module1.atv(p);
            if (((A_0 & 1)) != 0)
            {
                delete((void*)p);
            }

            r = (void*)p;
            return r;
        }

        internal unsafe static void atv(std.el* p)
        {
            Module1.atz(((std.ep*)(p)));
        }

        /// <summary>
        /// Compares all of p with all of _Right by calling the five-argument overload with offset 0
        /// and p's full length.
        /// </summary>
        internal unsafe static int atw(std.af* p, std.af* _Right)
        {
            int r = Module1.atw(p, 0, (*((uint*)((byte*)p + 16))), Module1.bsv(((std.ay*)(_Right))), Module1.aex(_Right));
            return r;
        }

        /// <summary>
        /// Iterator on the node in the head's offset-0 link, the node auo exposes. Stepping it with
        /// avx until it reaches the head, which aub yields, visits every node in order.
        /// </summary>
        internal unsafe static std.eq* aua(std.ep* p, std.eq* r)
        {
            std.eq* s;

            Module1.avj(r, (*(Module1.auo(((std.ep*)(p))))), ((std.fa*)(p)));
            s = r;
            return s;
        }

        internal unsafe static std.eq* aub(std.ep* p, std.eq* r)
        {
            std.eq* s;

            Module1.avj(r, (*((std.ex**)p)), ((std.fa*)(p)));
            s = r;
            return s;
        }

        /// <summary>
        /// Clears the tree. aun receives the root (the head's offset-4 link), then the head's three
        /// links are pointed back at the head and the count at offset 4 is zeroed. The head node
        /// itself stays allocated.
        /// </summary>
        internal unsafe static void aud(std.ep* p)
        {
            Module1.aun(p, (*(Module1.aur(((std.ep*)(p))))));
            *(Module1.aur(((std.ep*)(p)))) = (*((std.ex**)p));
            *(Module1.auo(((std.ep*)(p)))) = (*((std.ex**)p));
            *(Module1.auq(((std.ep*)(p)))) = (*((std.ex**)p));
            *((uint*)((byte*)p + 4)) = 0;
        }

        /// <summary>
        /// Returns the address of the value stored at offset 16 of the iterator's current node.
        /// </summary>
        internal unsafe static std.er* auf(std.eq* p)
        {
            std.er* r = Module1.avo((Module1.avk(((std.eq*)(p)))));
            return r;
        }

        /// <summary>
        /// Inequality of two iterators, true when avm finds they hold different nodes.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool auh(std.eo* p, std.eo* _Right)
        {
            int s;
            if (!(Module1.avm(p, _Right)))
            {
                s = 1;
            }
            else
            {
                s = 0;
            }

            bool r = ((uint)(s) != 0);
            return r;
        }

        internal unsafe static void aui(std.es* p)
        {
            Module1.adh(((std.af*)(p)));
        }

        internal unsafe static void auj(std.et* p)
        {
            Module1.auk(((std.eu*)(p)));
        }

        internal unsafe static void auk(std.eu* p)
        {
            Module1.auy(((std.ey*)(p)));
        }

        /// <summary>
        /// Three-way comparison of p's _N0 characters at _Off against _Count characters at _Ptr.
        /// The common prefix is compared with atn; if it matches, the shorter side sorts first. p
        /// "abc" against "abcd" matches for 3 bytes, and 3 &lt; 4 gives -1.
        /// </summary>
        internal unsafe static int atw(std.af* p, uint _Off, uint _N0, sbyte* _Ptr, uint _Count)
        {
            // _Off may equal the length, giving an empty range; anything beyond it calls agg.
            if (((*((uint*)((byte*)p + 16)))) < _Off)
            {
                Module1.agg(p);
            }

            if ((((((*((uint*)((byte*)p + 16)))) - (_Off)))) < _N0)
            {
                _N0 = (((*((uint*)((byte*)p + 16)))) - (_Off));
            }

            int r;
            int s;
            uint t;
            uint x;
            if ((_N0) < _Count)
            {
                x = _N0;
            }
            else
            {
                x = _Count;
            }

            t = (uint)Module1.atn((((sbyte*)(Module1.bsv(((std.ay*)(p)))))) + (_Off), _Ptr, x);
            if ((t) != 0)
            {
                s = (int)t;
            }
            else
            {
                if ((_N0) < _Count)
                {
                    r = -1;
                }
                else
                {
                    int aq;
                    if ((_N0) == _Count)
                    {
                        aq = 0;
                    }
                    else
                    {
                        aq = 1;
                    }

                    r = aq;
                }

                s = r;
            }

            int y = s;
            return y;
        }

        internal unsafe static std.ep* aul(std.ep* p, std.ev* _Parg, std.ew* _Al)
        {
            Module1.avr(((std.et*)(p)), _Parg, _Al);
            return p;
        }

        /// <summary>
        /// Iterator on whatever node avp returns for _Keyval.
        /// </summary>
        internal unsafe static std.eq* aum(std.ep* p, std.eq* r, std.af* _Keyval)
        {
            std.eq* s;

            Module1.avj(r, (Module1.avp(((std.ep*)(p)), _Keyval)), ((std.fa*)(p)));
            s = r;
            return s;
        }

        /// <summary>
        /// Address of the head node's offset-0 link.
        /// </summary>
        internal unsafe static std.ex** auo(std.ep* p)
        {
            std.ex** r = Module1.avd((*((std.ex**)p)));
            return r;
        }

        /// <summary>
        /// Left rotation around _Wherenode. Its offset-8 child r takes its place under the same
        /// parent, or as root, and _Wherenode becomes r's offset-0 child. r's former offset-0
        /// subtree moves to _Wherenode's offset-8 side, so in-order sequence is kept.
        /// </summary>
        internal unsafe static void aup(std.ep* p, std.ex* _Wherenode)
        {
            std.ex* r = (*(Module1.avf(_Wherenode)));
            *(Module1.avf(_Wherenode)) = (*(Module1.avd(r)));
            // The moved subtree's parent link is written only when it is a real node, not a
            // flagged one.
            if ((*(Module1.avc((*(Module1.avd(r)))))) == 0)
            {
                *(Module1.ave((*(Module1.avd(r))))) = _Wherenode;
            }

            *(Module1.ave(r)) = (*(Module1.ave(_Wherenode)));
            // Whichever link pointed at _Wherenode now points at r: the root slot in the head, or
            // the parent's offset-0 or offset-8 link.
            if ((_Wherenode) == ((*(Module1.aur(((std.ep*)(p)))))))
            {
                *(Module1.aur(((std.ep*)(p)))) = r;
            }
            else if ((_Wherenode) == ((*(Module1.avd((*(Module1.ave(_Wherenode))))))))
            {
                *(Module1.avd((*(Module1.ave(_Wherenode))))) = r;
            }
            else
            {
                *(Module1.avf((*(Module1.ave(_Wherenode))))) = r;
            }

            *(Module1.avd(r)) = _Wherenode;
            *(Module1.ave(_Wherenode)) = r;
        }

        /// <summary>
        /// Address of the head's offset-8 link.
        /// </summary>
        internal unsafe static std.ex** auq(std.ep* p)
        {
            std.ex** r = Module1.avf((*((std.ex**)p)));
            return r;
        }

        /// <summary>
        /// Address of the head's offset-4 link, which holds the root.
        /// </summary>
        internal unsafe static std.ex** aur(std.ep* p)
        {
            std.ex** r = Module1.ave((*((std.ex**)p)));
            return r;
        }

        /// <summary>
        /// Mirror of aup: a right rotation in which _Wherenode's offset-0 child r moves up and
        /// _Wherenode becomes r's offset-8 child.
        /// </summary>
        internal unsafe static void aus(std.ep* p, std.ex* _Wherenode)
        {
            std.ex* r = (*(Module1.avd(_Wherenode)));
            *(Module1.avd(_Wherenode)) = (*(Module1.avf(r)));
            if ((*(Module1.avc((*(Module1.avf(r)))))) == 0)
            {
                *(Module1.ave((*(Module1.avf(r))))) = _Wherenode;
            }

            *(Module1.ave(r)) = (*(Module1.ave(_Wherenode)));
            if ((_Wherenode) == ((*(Module1.aur(((std.ep*)(p)))))))
            {
                *(Module1.aur(((std.ep*)(p)))) = r;
            }
            else if ((_Wherenode) == ((*(Module1.avf((*(Module1.ave(_Wherenode))))))))
            {
                *(Module1.avf((*(Module1.ave(_Wherenode))))) = r;
            }
            else
            {
                *(Module1.avd((*(Module1.ave(_Wherenode))))) = r;
            }

            *(Module1.avf(r)) = _Wherenode;
            *(Module1.ave(_Wherenode)) = r;
        }

        /// <summary>
        /// Key of a node: the value at offset 16 read as a string, so the key occupies the start of
        /// the value.
        /// </summary>
        internal unsafe static std.af* auu(std.ep* p, std.ex* _Pnode)
        {
            std.af* r = Module1.avq(p, Module1.avg(_Pnode));
            return r;
        }

        /// <summary>
        /// Less-than comparator on string keys; the comparator object p is not read.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool auv(std.ev* p, std.af* _Left, std.af* _Right)
        {
            bool r = Module1.awk(_Left, _Right);
            return r;
        }

        internal unsafe static std.ev* auw(std.et* p, std.ev* r)
        {
            std.ev* s = r;
            return s;
        }

        internal unsafe static std.ew* aux(std.ew* p)
        {
            return p;
        }

        /// <summary>
        /// Passes the head pointer stored at offset 0 to avs.
        /// </summary>
        internal unsafe static void auy(std.ey* p)
        {
            Module1.avs(p, (*((std.ex**)p)));
        }

        internal unsafe static std.ez* auz(std.ey* p, std.ez* r)
        {
            std.ez* s;

            Module1.avt(r);
            s = r;
            return s;
        }

        /// <summary>
        /// Frees node _Ptr through avu; the count is ignored.
        /// </summary>
        internal unsafe static void ava(std.ez* p, std.ex* _Ptr, uint _Count)
        {
            Module1.avu(((std.fc*)(p)), _Ptr, _Count);
        }

        /// <summary>
        /// Address of the byte at offset 12 of a node; no code here reads it.
        /// </summary>
        internal unsafe static sbyte* avb(std.ex* _Pnode)
        {
            sbyte* p = (sbyte*)((byte*)_Pnode + 12);
            return p;
        }

        /// <summary>
        /// Address of the flag byte at offset 13. A nonzero value marks where each downward walk
        /// and upward climb here stops.
        /// </summary>
        internal unsafe static sbyte* avc(std.ex* _Pnode)
        {
            sbyte* p = (sbyte*)((byte*)_Pnode + 13);
            return p;
        }

        /// <summary>
        /// Address of a node's offset-0 link, the side avi walks and aus rotates up.
        /// </summary>
        internal unsafe static std.ex** avd(std.ex* _Pnode)
        {
            std.ex** p = (std.ex**)(_Pnode);
            return p;
        }

        /// <summary>
        /// Address of a node's offset-4 link, the parent that the climbs in avx and axe follow.
        /// </summary>
        internal unsafe static std.ex** ave(std.ex* _Pnode)
        {
            std.ex** p = (std.ex**)((byte*)_Pnode + 4);
            return p;
        }

        /// <summary>
        /// Address of a node's offset-8 link, the side avh walks and aup rotates up.
        /// </summary>
        internal unsafe static std.ex** avf(std.ex* _Pnode)
        {
            std.ex** p = (std.ex**)((byte*)_Pnode + 8);
            return p;
        }

        /// <summary>
        /// Address of the value stored in a node, 16 bytes in, after the three links and two flag
        /// bytes.
        /// </summary>
        internal unsafe static std.er* avg(std.ex* _Pnode)
        {
            std.er* p = (std.er*)((byte*)_Pnode + 16);
            return p;
        }

        /// <summary>
        /// Follows offset-8 links until the next one is flagged and returns the last node on that
        /// side of the subtree.
        /// </summary>
        internal unsafe static std.ex* avh(std.ex* _Pnode)
        {
            while ((*(Module1.avc((*(Module1.avf(_Pnode))))) == 0))
            {
                _Pnode = (*(Module1.avf(_Pnode)));
            }

            std.ex* p = _Pnode;
            return p;
        }

        /// <summary>
        /// The same walk along offset-0 links.
        /// </summary>
        internal unsafe static std.ex* avi(std.ex* _Pnode)
        {
            while ((*(Module1.avc((*(Module1.avd(_Pnode))))) == 0))
            {
                _Pnode = (*(Module1.avd(_Pnode)));
            }

            std.ex* p = _Pnode;
            return p;
        }

        /// <summary>
        /// Points iterator p at _Pnode and ties it to _Plist through avv, awa and aag.
        /// </summary>
        internal unsafe static std.eq* avj(std.eq* p, std.ex* _Pnode, std.fa* _Plist)
        {
            Module1.avv(((std.eo*)(p)), _Pnode, _Plist);
            return p;
        }

        internal unsafe static std.er* avk(std.eq* p)
        {
            std.er* r = Module1.avw(((std.eo*)(p)));
            return r;
        }

        /// <summary>
        /// Pre-increment: advances the iterator with avx and returns it.
        /// </summary>
        internal unsafe static std.eq* aug(std.eq* p)
        {
            Module1.avl(((std.eo*)(p)));
            std.eq* r = p;
            return r;
        }

        internal unsafe static std.eo* avl(std.eo* p)
        {
            Module1.avx(((std.fb*)(p)));
            std.eo* r = p;
            return r;
        }

        /// <summary>
        /// Two iterators are equal when they hold the same node pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool avm(std.eo* p, std.eo* _Right)
        {
            int s;
            if (((*((std.ex**)p)) == (*((std.ex**)_Right))))
            {
                s = 1;
            }
            else
            {
                s = 0;
            }

            bool r = ((uint)(s) != 0);
            return r;
        }

        internal unsafe static std.ex* avn(std.fb* p)
        {
            std.ex* r = (*((std.ex**)p));
            return r;
        }

        internal unsafe static std.er* avo(std.er* _Val)
        {
            std.er* p = Module1.awi(_Val);
            return p;
        }

        internal unsafe static std.af* avq(std.ep* p, std.er* _Val)
        {
            std.af* r = Module1.awl(_Val);
            return r;
        }

        internal unsafe static std.et* avr(std.et* p, std.ev* __unnamed000, std.ew* _Al)
        {
            Module1.avy(((std.eu*)(p)), _Al);
            return p;
        }

        internal unsafe static std.ez* avt(std.ez* p)
        {
            Module1.avz(((std.fc*)(p)));
            return p;
        }

        internal unsafe static void avu(std.fc* p, std.ex* _Ptr, uint __unnamed001)
        {
            delete((void*)_Ptr);
        }

        internal unsafe static std.eo* avv(std.eo* p, std.ex* _Pnode, std.fa* _Plist)
        {
            Module1.awa(((std.fb*)(p)), _Pnode, _Plist);
            return p;
        }

        internal unsafe static std.er* avw(std.eo* p)
        {
            std.er* r = Module1.avg((*((std.ex**)p)));
            return r;
        }

        /// <summary>
        /// Advances to the in-order next node. A flagged current node is left where it is. If the
        /// offset-8 child is real, the result is the offset-0-most node of that subtree.
        /// </summary>
        internal unsafe static std.fb* avx(std.fb* p)
        {
            std.ex* r;
            if ((*(Module1.avc((*((std.ex**)p))))) != 0)
            {
            }
            else if ((*(Module1.avc(*(Module1.avf((*((std.ex**)p))))))) == 0)
            {
                *((std.ex**)p) = Module1.avi((*(Module1.avf((*((std.ex**)p))))));
            }
            else
            {
                // Otherwise climbs while the current node is its parent's offset-8 child. The
                // parent reached from an offset-0 side, or a flagged parent, becomes the result.
                while (true)
                {
                    r = (*(Module1.ave((*((std.ex**)p)))));
                    if (((*(Module1.avc(r))) != 0) || (((*((std.ex**)p))) != (*(Module1.avf(r)))))
                    {
                        break;
                    }

                    *((std.ex**)p) = r;
                }

                *((std.ex**)p) = r;
            }

            std.fb* s = p;
            return s;
        }

        internal unsafe static std.eu* avy(std.eu* p, std.ew* _Al)
        {
            Module1.awb(((std.ey*)(p)), _Al);
            return p;
        }

        internal unsafe static std.fc* avz(std.fc* p)
        {
            return p;
        }

        /// <summary>
        /// Stores the node pointer first, then registers _Plist through aag.
        /// </summary>
        internal unsafe static std.fb* awa(std.fb* p, std.ex* _Pnode, std.fa* _Plist)
        {
            *((std.ex**)p) = _Pnode;
            Module1.aag(((std._Iterator_base0*)(p)), ((void*)(_Plist)));
            return p;
        }

        /// <summary>
        /// Zeroes the head pointer and count through awd, then installs the head returned by awc.
        /// </summary>
        internal unsafe static std.ey* awb(std.ey* p, std.ew* A_0)
        {
            Module1.awd(((std.fa*)(p)));
            *((std.ex**)p) = Module1.awc(p);
            return p;
        }

        internal unsafe static std.fa* awd(std.fa* p)
        {
            *((std.ex**)p) = null;
            *((uint*)((byte*)p + 4)) = 0;
            return p;
        }

        /// <summary>
        /// Node allocation, forwarded through awf to awp.
        /// </summary>
        internal unsafe static std.ex* awe(std.ez* p, uint _Count)
        {
            std.ex* r = Module1.awf(((std.fc*)(p)), _Count);
            return r;
        }

        internal unsafe static std.ex* awf(std.fc* p, uint _Count)
        {
            std.ex* r = Module1.awp(_Count, null);
            return r;
        }

        /// <summary>
        /// Builds a node from _Val with awt, then awu links it near _Where using the node's value
        /// address and writes the result iterator into r.
        /// </summary>
        internal unsafe static std.eq* awh(std.ep* p, std.eq* r, std.eo _Where, std.es* _Val)
        {
            std.ex* s = Module1.awt(((std.eu*)(p)), Module1.aws(_Val));
            Module1.awu(p, r, _Where, Module1.avg(s), s);
            std.eq* t = r;
            return t;
        }

        internal unsafe static std.er* awi(std.er* _Val)
        {
            std.er* p = _Val;
            return p;
        }

        internal unsafe static void awj(std.ez* p, std.er* _Ptr)
        {
            Module1.awv(((std.fc*)(p)), _Ptr);
        }

        /// <summary>
        /// True when _Left sorts before _Right by byte comparison, with length as tie-breaker, so
        /// "ab" &lt; "abc".
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool awk(std.af* _Left, std.af* _Right)
        {
            int r;
            if (((Module1.atw(_Left, _Right)) < 0))
            {
                r = 1;
            }
            else
            {
                r = 0;
            }

            bool p = ((uint)(r) != 0);
            return p;
        }

        internal unsafe static std.af* awl(std.er* _Val)
        {
            std.af* p = (std.af*)(_Val);
            return p;
        }

        internal unsafe static std.ex** awm(std.ex** _Val)
        {
            std.ex** p = _Val;
            return p;
        }

        internal unsafe static void awn(std.ez* p, std.ex** _Ptr)
        {
            Module1.aww(((std.fc*)(p)), _Ptr);
        }

        internal unsafe static void awo(std.ez* p, std.ex** _Ptr, std.ex** _V0)
        {
            Module1.awy(((std.fc*)(p)), _Ptr, Module1.awx(_V0));
        }

        internal unsafe static std.ex* awp(uint _Count, std.ex* __unnamed001)
        {
            void* p = null;
            if ((_Count) != 0)
            {
                if ((_Count) <= 97612893)
                {
                    p = Module1.@new(_Count * 44);
                }

                if ((p) == null)
                {
                    Module1.bkq();
                }
            }

            std.ex* r = (std.ex*)p;
            return r;
        }

        internal unsafe static std.af* awq(std.af* _Arg)
        {
            std.af* p;

            p = _Arg;
            return p;
        }

        internal unsafe static NativeReader.KProductLicense** awr(NativeReader.KProductLicense** _Arg)
        {
            NativeReader.KProductLicense** p;

            p = _Arg;
            return p;
        }

        internal unsafe static std.es* aws(std.es* _Arg)
        {
            std.es* p;

            p = _Arg;
            return p;
        }

        internal unsafe static void awv(std.fc* _Al, std.er* _Ptr)
        {
            Module1.axj(_Al, _Ptr);
        }

        internal unsafe static void aww(std.fc* _Al, std.ex** _Ptr)
        {
            Module1.axk(_Al, _Ptr);
        }

        internal unsafe static std.ex** awx(std.ex** _Arg)
        {
            std.ex** p;

            p = _Arg;
            return p;
        }

        internal unsafe static void awy(std.fc* _Al, std.ex** _Ptr, std.ex** _V0)
        {
            Module1.axl(_Al, _Ptr, Module1.awx(_V0));
        }

        /// <summary>
        /// Element count stored at offset 4 of the tree, which aud resets to 0.
        /// </summary>
        internal unsafe static uint awz(std.ep* p)
        {
            uint r = (*((uint*)((byte*)p + 4)));
            return r;
        }

        /// <summary>
        /// Nulls the iterator's node pointer through awa.
        /// </summary>
        internal unsafe static std.eo* avv(std.eo* p)
        {
            Module1.awa(((std.fb*)(p)));
            return p;
        }

        /// <summary>
        /// Pre-decrement: steps back with axe and returns the iterator.
        /// </summary>
        internal unsafe static std.eo* axd(std.eo* p)
        {
            Module1.axe(((std.fb*)(p)));
            std.eo* r = p;
            return r;
        }

        internal unsafe static std.fb* awa(std.fb* p)
        {
            *((std.ex**)p) = null;
            return p;
        }

        /// <summary>
        /// Steps to the in-order previous node. From a flagged node, the head, it moves to the
        /// head's offset-8 link, so stepping back from the end position reaches the node auq
        /// exposes. If the offset-0 child is real, the result is the offset-8-most node of that
        /// subtree, found by avh.
        /// </summary>
        internal unsafe static std.fb* axe(std.fb* p)
        {
            std.ex* r;
            if ((*(Module1.avc((*((std.ex**)p))))) != 0)
            {
                *((std.ex**)p) = (*(Module1.avf((*((std.ex**)p)))));
            }
            else if ((*(Module1.avc(*(Module1.avd((*((std.ex**)p))))))) == 0)
            {
                *((std.ex**)p) = Module1.avh((*(Module1.avd((*((std.ex**)p))))));
            }
            else
            {
                // Otherwise climbs while the current node is its parent's offset-0 child; the
                // climb stops at a flagged parent or one reached from its offset-8 side.
                while (true)
                {
                    r = (*(Module1.ave((*((std.ex**)p)))));
                    if (((*(Module1.avc(r))) != 0) || (((*((std.ex**)p))) != (*(Module1.avd(r)))))
                    {
                        break;
                    }

                    *((std.ex**)p) = r;
                }

                // The parent where the climb stopped becomes the result when the current node is a
                // real one.
                if ((*(Module1.avc((*((std.ex**)p))))) == 0)
                {
                    *((std.ex**)p) = r;
                }
            }

            std.fb* s = p;
            return s;
        }

        /// <summary>
        /// Hands _Ptr and _V0, via the identity aws, to axt.
        /// </summary>
        internal unsafe static void axf(std.ez* p, std.er* _Ptr, std.es* _V0)
        {
            Module1.axt(((std.fc*)(p)), _Ptr, Module1.aws(_V0));
        }

        internal unsafe static std.er* axg(std.er* _Arg)
        {
            std.er* p;

            p = _Arg;
            return p;
        }
    }
