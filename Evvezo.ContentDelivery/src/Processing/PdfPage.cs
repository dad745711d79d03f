/*
 * Holds sixteen integer values named in four letter groups (a, c, m, t), each with h, w, x and y
 * members. There are two constructors: one sets everything to 0, and the other reads all sixteen
 * values from a dictionary of parsed data. Every setter is empty, so the values cannot change
 * after construction.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.ContentDelivery.Processing
{
    public class PdfPage
    {

        int _ah;

        int _aw;

        int _ax;

        int _ay;

        int _ch;

        int _cw;

        int _cx;

        int _cy;

        int _mh;

        int _mw;

        int _mx;

        int _my;

        int _th;

        int _tw;

        int _tx;

        int _ty;

        /// <summary>
        /// Sets every value to 0, which matches what the fields would hold by default anyway.
        /// </summary>
        public PdfPage()
        {
            _ah = 0;
            _aw = 0;
            _ax = 0;
            _ay = 0;
            _ch = 0;
            _cw = 0;
            _cx = 0;
            _cy = 0;
            _mh = 0;
            _mw = 0;
            _mx = 0;
            _my = 0;
            _th = 0;
            _tw = 0;
            _tx = 0;
            _ty = 0;
        }

        /// <summary>
        /// All sixteen keys are required; a missing one throws KeyNotFoundException.
        /// Convert.ToInt32 accepts boxed numbers and numeric strings, turns null into 0, and rounds
        /// doubles to the nearest integer with ties going to even, so 2.5 gives 2 and 3.5 gives 4.
        /// Text that is not a number throws FormatException, and values outside the int range throw
        /// OverflowException.
        /// </summary>
        public PdfPage(Dictionary<string, object> obj)
        {

            _ah = Convert.ToInt32(obj["ah"]);
            _aw = Convert.ToInt32(obj["aw"]);
            _ax = Convert.ToInt32(obj["ax"]);
            _ay = Convert.ToInt32(obj["ay"]);
            _ch = Convert.ToInt32(obj["ch"]);
            _cw = Convert.ToInt32(obj["cw"]);
            _cx = Convert.ToInt32(obj["cx"]);
            _cy = Convert.ToInt32(obj["cy"]);
            _mh = Convert.ToInt32(obj["mh"]);
            _mw = Convert.ToInt32(obj["mw"]);
            _mx = Convert.ToInt32(obj["mx"]);
            _my = Convert.ToInt32(obj["my"]);
            _th = Convert.ToInt32(obj["th"]);
            _tw = Convert.ToInt32(obj["tw"]);
            _tx = Convert.ToInt32(obj["tx"]);
            _ty = Convert.ToInt32(obj["ty"]);
        }

        /// <summary>
        /// The empty setter means an assignment compiles but has no effect; the same holds for each
        /// property below.
        /// </summary>
        public int AH
        {
            get { return _ah; }
            set { }
        }

        public int AW
        {
            get { return _aw; }
            set { }
        }

        public int AX
        {
            get { return _ax; }
            set { }
        }
        public int AY
        {
            get { return _ay; }
            set { }
        }

        public int CH
        {
            get { return _ch; }
            set { }
        }

        public int CW
        {
            get { return _cw; }
            set { }
        }

        public int CX
        {
            get { return _cx; }
            set { }
        }

        public int CY
        {
            get { return _cy; }
            set { }
        }

        public int MH
        {
            get { return _mh; }
            set { }
        }

        public int MW
        {
            get { return _mw; }
            set { }
        }

        public int MX
        {
            get { return _mx; }
            set { }
        }

        public int MY
        {
            get { return _my; }
            set { }
        }

        public int TH
        {
            get { return _th; }
            set { }
        }

        public int TW
        {
            get { return _tw; }
            set { }
        }

        public int TX
        {
            get { return _tx; }
            set { }
        }

        public int TY
        {
            get { return _ty; }
            set { }
        }

        /// <summary>
        /// Prints only the type name, none of the sixteen values.
        /// </summary>
        public override string ToString()
        {
            string strRep = string.Format("\nClassType:{0}", GetType());
            return strRep;
        }
    }
}
