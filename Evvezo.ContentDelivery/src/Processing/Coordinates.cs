/*
 * Holds a rectangle as two corner points (X1,Y1) and (X2,Y2). It parses the rectangle from text
 * such as "x1=1, y1=2, x2=5, y2=8" and can write it back as origin, width and height. Parsing
 * reads numbers with the invariant culture, but AsString and ToString format with the current
 * culture.
 */
using System;

namespace Evvezo.ContentDelivery.Processing
{
    public class Coordinates
    {
        float _x1;
        float _x2;
        float _y1;
        float _y2;

        public float X1
        {
            get { return _x1; }
            set { _x1 = value; }
        }

        public float X2
        {
            get { return _x2; }
            set { _x2 = value; }
        }

        public float Y1
        {
            get { return _y1; }
            set { _y1 = value; }
        }

        public float Y2
        {
            get { return _y2; }
            set { _y2 = value; }
        }

        /// <summary>
        /// Splits the text on commas and needs exactly four non-empty pieces; otherwise it logs an
        /// error and returns null. Each piece is split on '=' and its key is matched without regard
        /// to case after trimming. Unknown keys are ignored, a missing key leaves that value at 0,
        /// and a repeated key keeps the last value. A malformed piece is logged, but an object is
        /// still returned. A null argument throws when Split is called on it.
        /// </summary>
        public static Coordinates parseCoordinates(string coordinatesString)
        {
            Coordinates outputCoord = null;
            char[] delimiter1 = {','};
            // RemoveEmptyEntries drops empty pieces, so "x1=1,,x2=2,y1=3,y2=4" still counts as
            // four pieces.
            string[] comps = coordinatesString.Split(delimiter1, StringSplitOptions.RemoveEmptyEntries);
            if (comps != null && comps.Length == 4)
            {
                float x1 = 0f;
                float x2 = 0f;
                float y1 = 0f;
                float y2 = 0f;
                foreach (string comp in comps)
                {
                    char[] delimiter2 = {'='};
                    string[] pair = comp.Split(delimiter2, StringSplitOptions.RemoveEmptyEntries);
                    // "x1=" gives one piece after empty entries are removed, and "a=b=c" gives
                    // three, so both go to the error branch.
                    if (pair.Length == 2)
                    {
                        // Numbers are read with a decimal point whatever the culture. Text that is
                        // not a number throws FormatException out of this method.
                        float val = (float)Convert.ToDouble(pair[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
                        if (pair[0].Trim().Equals("x1", StringComparison.CurrentCultureIgnoreCase))
                        {
                            x1 = val;
                        }
                        else if (pair[0].Trim().Equals("x2", StringComparison.CurrentCultureIgnoreCase))
                        {
                            x2 = val;
                        }
                        else if (pair[0].Trim().Equals("y1", StringComparison.CurrentCultureIgnoreCase))
                        {
                            y1 = val;
                        }
                        else if (pair[0].Trim().Equals("y2", StringComparison.CurrentCultureIgnoreCase))
                        {
                            y2 = val;
                        }
                    }
                    else
                    {
                        Misc.LoggerFactory.Logger.LogError(
                            "Error in enhanced content json parsing: Failed to parse coordinates: " + coordinatesString);
                    }
                }
                outputCoord = new Coordinates();
                outputCoord.X1 = x1;
                outputCoord.X2 = x2;
                outputCoord.Y1 = y1;
                outputCoord.Y2 = y2;
            }
            else
            {
                Misc.LoggerFactory.Logger.LogError(
                    "Error in enhanced content json parsing: (4 coordinates expected) Failed to parse coordinates: " +
                    coordinatesString);
            }

            return outputCoord;
        }

        /// <summary>
        /// Returns x, y, width, height. For example, X1=1, Y1=2, X2=5, Y2=8 gives "1, 2, 4, 6".
        /// Width and height come out negative when the second corner lies before the first.
        /// </summary>
        public string AsString()
        {
            string coordinatesString = String.Format("{0}, {1}, {2}, {3}", _x1, _y1, (_x2 - _x1), (_y2 - _y1));
            return coordinatesString;
        }

        public override string ToString()
        {
            string strRep = String.Format("\nClassType:{0} Coordinates [x1={1}, x2={2}, y1={3}, y2={4}]", GetType(), _x1, _x2, _y1, _y2);
            return strRep;
        }
    }
}
