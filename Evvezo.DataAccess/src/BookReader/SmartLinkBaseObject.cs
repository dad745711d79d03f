/*
 * Serves as the shared base for smart links placed on book pages. SetExtendedInfo turns a string
 * dictionary into the frame, permission, display and size fields. Subclasses override it, call the
 * base first, then read their own keys. LinkId is derived from Id and Type, and parse errors are
 * logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Misc;

namespace Evvezo.DataAccess.BookReader
{
    public abstract class SmartLinkBaseObject
    {
        private Int32 _id;
        private string _type;             
        private string _linkId;

        public string LinkId
        {
            get { return _linkId; }
        }

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // LinkId is rebuilt whenever Id or Type is set, so it always joins their current
                // values. For example, Id 12 and Type "web" give "12web". A null Type gives just
                // "12".
                _linkId = value.ToString() + Type;
            }
        }

        public string Uuid
        {
            get;
            set;
        }
        
        public string Pages
        {
            get;
            set;
        }
        
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                _linkId = Id.ToString() + value;
            }
        }

        public int UsageCount
        {
            get;
            set;
        }
        
        public int Active 
        {
            get;
            set; 
        }

        public double CreatedTs
        {
            get;
            set; 
        }

        public double ModifiedTs
        {
            get;
            set;
        }

        public String Term 
        {
            get;
            set;
        }

        public string ImageName
        {
            get;
            set;
        }

        public double? Width
        {
            get;
            set;
        }

        public double? Height
        {
            get;
            set;
        }

        /// <summary>
        /// The frame starts at an infinite position with zero size until SetExtendedInfo or the
        /// setter replaces it.
        /// </summary>
        private Rect _frame = new Rect(Double.PositiveInfinity, Double.PositiveInfinity, 0, 0);

        public Rect Frame
        {
            get { return this._frame;}
            set { this._frame = value; }
        }

        public Rect ComputedFrame
        {
            get; set;
        }

        public Boolean PerPageLink
        {
            get;
            set;
        }

        public int Permission
        {
            get;
            set;
        }

        public Boolean UserCreated
        {
            get;
            set;
        }

        public String DisplayLocation
        {
            get;
            set;
        }

        public String LinkIndicatorName
        {
            get;
            set;
        }

        public virtual void SetExtendedInfo(String link, Dictionary<string, string> someInfo)
        {
            try
            {
                float minX;
                float minY;
                float maxX;
                float maxY;

                // TryParse uses the current culture and yields 0 on failure, so a missing or
                // malformed corner becomes 0 without throwing.
                float.TryParse(someInfo.ContainsKey("x1") ? someInfo["x1"] : "0", out minX);
                float.TryParse(someInfo.ContainsKey("y1") ? someInfo["y1"] : "0", out minY);
                float.TryParse(someInfo.ContainsKey("x2") ? someInfo["x2"] : "0", out maxX);
                float.TryParse(someInfo.ContainsKey("y2") ? someInfo["y2"] : "0", out maxY);

                // The two corners span the frame, e.g. x1=10, x2=30 gives width 20; reversed
                // corners give the same frame.
                Frame = new Rect(new Point(minX, minY), new Point(maxX, maxY));

                // Later steps are skipped if any Convert call throws, and the error is logged;
                // fields set before it keep their new values.
                PerPageLink = someInfo.ContainsKey("pageOnly") && System.Convert.ToBoolean(someInfo["pageOnly"]);

                // A missing "permission" key gives 0, and HasPermission treats 0 as granted.
                Permission = someInfo.ContainsKey("permission") ? System.Convert.ToInt32(someInfo["permission"]) : 0;
                LinkIndicatorName = someInfo.ContainsKey("linkIndicatorPath") ? someInfo["linkIndicatorPath"] : null;

                DisplayLocation = someInfo.ContainsKey("displayLocation") ? someInfo["displayLocation"] : null;

                // Only the exact value 1 marks a link as user created; "2" or a missing key gives
                // false.
                int userCreated = someInfo.ContainsKey("user created") ? System.Convert.ToInt32(someInfo["user created"]) : 0;
                UserCreated = (userCreated == 1);

                // Width and height parse with the invariant culture, so "12.5" reads as 12.5 under
                // any locale. A missing key leaves them null.
                Width = someInfo.ContainsKey("width") ? System.Convert.ToDouble(someInfo["width"], System.Globalization.CultureInfo.InvariantCulture) : (double?)null;
                Height = someInfo.ContainsKey("height") ? System.Convert.ToDouble(someInfo["height"], System.Globalization.CultureInfo.InvariantCulture) : (double?)null;

                // The indicator can be shown only in two cases
                // we just want to avoid any mistake on the backend
                if (DisplayLocation != null)
                {
                    var displayLocation = -1;
                    // A numeric displayLocation overrides the "pageOnly" value. For example,
                    // pageOnly "true" with displayLocation "2" ends false, while "1" or "3" forces
                    // true. A non-numeric value leaves pageOnly's result in place.
                    if (Int32.TryParse(DisplayLocation, out displayLocation))
                    {
                        if (displayLocation == 1 || displayLocation == 3) // limit the smartlink to be shown only on the page
                        {
                            PerPageLink = true;
                        }
                        else
                        {
                            PerPageLink = false;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Logging here stops later steps but keeps earlier assignments.
                LoggerFactory.Logger.LogError(ex);
            }
        }

        public bool HasPermission
        {
            get
            {
                // Any nonzero permission value counts as no permission.
                return Permission == 0;
            }
        }
        
    }
}
