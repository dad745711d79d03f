/*
 * Holds the attributes of one content item as mutable fields, plus a ToString that lists only the
 * fields that have been set. Every field starts at an "unset" value: -1 for the two integers,
 * Undefined for the link type, an empty string for text, and null for the coordinates, page list
 * and size. ToString relies on those values to decide what to leave out, so a new field needs both
 * a starting value and a matching check there. Nothing in the class checks the values or keeps
 * them consistent with each other.
 */
using System.Text;

namespace Evvezo.ContentDelivery.Processing
{
    public class Content
    {
        /// <summary>
        /// -1 means unset; ToString prints permission only when it is 0 or more, so any negative
        /// value set later is also left out.
        /// </summary>
        int _permission = -1;
        /// <summary>
        /// Undefined is the unset marker; ToString skips the smart link type while it still holds
        /// this value.
        /// </summary>
        Misc.SmartLinkType _smartLinkType = Misc.SmartLinkType.Undefined;
        /// <summary>
        /// Same rule as permission: ToString shows a value of 0 but hides any negative value.
        /// </summary>
        int _productVersion = -1;
        /// <summary>
        /// Text fields start empty rather than null. The setters also accept null, and ToString
        /// uses IsNullOrEmpty, so null and empty are both left out.
        /// </summary>
        string _definition = string.Empty;
        string _displayLocation = string.Empty;
        string _duration = string.Empty;
        string _link = string.Empty;
        string _linkType = string.Empty;
        string _pageNoUnparsed = string.Empty;
        string _section = string.Empty;
        string _term = string.Empty;
        string _title = string.Empty;
        string _uuid = string.Empty;
        string _pageOnly = string.Empty;
        string _word = string.Empty;
        string _linksToPage = string.Empty;
        string _userCreated = string.Empty;
        string _userDefined = string.Empty;
        string _linkIndicatorPath = string.Empty;
        string _assetPath = string.Empty;
        string _pronunciation = string.Empty;

        /// <summary>
        /// Null until assigned; ToString skips it while null.
        /// </summary>
        private Coordinates _coordinates;
        /// <summary>
        /// Null by default. It is separate from PageNoUnparsed, and nothing here keeps the parsed
        /// list and the raw text in step.
        /// </summary>
        private System.Collections.Generic.List<int> _pageNo;
        /// <summary>
        /// Nullable, so null can mean no width was given, as distinct from 0. Neither Width nor
        /// Height appears in ToString.
        /// </summary>
        private double? _width;
        private double? _height;

        public Coordinates Coordinates
        {
            get { return _coordinates; }
            set { _coordinates = value; }
        }

        public string Definition { get { return _definition; } set { _definition = value; } }

        public string DisplayLocation { get { return _displayLocation; } set { _displayLocation = value; } }

        public string Duration { get { return _duration; } set { _duration = value; } }

        public string Link { get { return _link; } set { _link = value; } }

        public string LinkType { get { return _linkType; } set { _linkType = value; } }

        /// <summary>
        /// The getter hands out the stored list itself, so a caller that adds to it changes this
        /// object.
        /// </summary>
        public System.Collections.Generic.List<int> PageNo { get { return _pageNo; } set { _pageNo = value; } }

        public string PageNoUnparsed { get { return _pageNoUnparsed; } set { _pageNoUnparsed = value; } }

        public int Permission { get { return _permission; } set { _permission = value; } }

        public string Section { get { return _section; } set { _section = value; } }

        public string Term { get { return _term; } set { _term = value; } }

        public string Title { get { return _title; } set { _title = value; } }

        public string Uuid { get { return _uuid; } set { _uuid = value; } }

        public string PageOnly { get { return _pageOnly; } set { _pageOnly = value; } }

        public string Word { get { return _word; } set { _word = value; } }

        public string LinksToPage { get { return _linksToPage; } set { _linksToPage = value; } }

        public string UserCreated { get { return _userCreated; } set { _userCreated = value; } }

        public int ProductVersion { get { return _productVersion; } set { _productVersion = value; } }

        public string UserDefined { get { return _userDefined; } set { _userDefined = value; } }

        public Misc.SmartLinkType SmartLinkType { get { return _smartLinkType; } set { _smartLinkType = value; } }

        public string LinkIndicatorPath { get { return _linkIndicatorPath; } set { _linkIndicatorPath = value; } }

        public string AssetPath { get { return _assetPath; } set { _assetPath = value; } }

        public string Pronunciation { get { return _pronunciation; } set { _pronunciation = value; } }

        public double? Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        public double? Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        /// <summary>
        /// Builds "\nClassType:&lt;type&gt; Content [", then the coordinates' own text with no
        /// separator, then ", name=value" for each set field in a fixed order, then "]". For
        /// example, with permission 2 and title "A" set and nothing else, the result is
        /// "\nClassType:... Content [, permission=2, title=A]", and the leading comma shows because
        /// the coordinates are null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("\nClassType:{0} Content [", GetType());
            if (_coordinates != null)
            {
                // Coordinates.ToString itself starts with a newline, so the coordinates appear on
                // their own line inside the brackets.
                sb.Append(_coordinates.ToString());
            }
            if (_pageNo != null)
            {
                sb.Append(", pageNo=").Append(_pageNo.ToString());
            }
            if (_permission >= 0)
            {
                sb.Append(", permission=").Append(_permission.ToString());
            }
            if (_smartLinkType != Misc.SmartLinkType.Undefined)
            {
                sb.Append(", smartLinkType=").Append(_smartLinkType.ToString());
            }
            if (_productVersion >= 0)
            {
                sb.Append(", productVersion=").Append(_productVersion.ToString());
            }
            if (string.IsNullOrEmpty(_definition) == false)
            {
                sb.Append(", definition=").Append(_definition);
            }
            if (string.IsNullOrEmpty(_displayLocation) == false)
            {
                sb.Append(", displayLocation=").Append(_displayLocation);
            }
            if (string.IsNullOrEmpty(_duration) == false)
            {
                sb.Append(", duration=").Append(_duration);
            }
            if (string.IsNullOrEmpty(_link) == false)
            {
                sb.Append(", link=").Append(_link);
            }
            if (string.IsNullOrEmpty(_linkType) == false)
            {
                sb.Append(", linkType=").Append(_linkType);
            }
            if (string.IsNullOrEmpty(_pageNoUnparsed) == false)
            {
                sb.Append(", pageNoUnparsed=").Append(_pageNoUnparsed);
            }
            if (string.IsNullOrEmpty(_section) == false)
            {
                sb.Append(", section=").Append(_section);
            }
            if (string.IsNullOrEmpty(_term) == false)
            {
                sb.Append(", term=").Append(_term);
            }
            if (string.IsNullOrEmpty(_title) == false)
            {
                sb.Append(", title=").Append(_title);
            }
            if (string.IsNullOrEmpty(_uuid) == false)
            {
                sb.Append(", uuid=").Append(_uuid);
            }
            if (string.IsNullOrEmpty(_pageOnly) == false)
            {
                sb.Append(", pageOnly=").Append(_pageOnly);
            }
            if (string.IsNullOrEmpty(_word) == false)
            {
                sb.Append(", word=").Append(_word);
            }
            if (string.IsNullOrEmpty(_linksToPage) == false)
            {
                sb.Append(", linksToPage=").Append(_linksToPage);
            }
            if (string.IsNullOrEmpty(_userCreated) == false)
            {
                sb.Append(", userCreated=").Append(_userCreated);
            }
            if (string.IsNullOrEmpty(_userDefined) == false)
            {
                sb.Append(", userDefined=").Append(_userDefined);
            }
            if (string.IsNullOrEmpty(_linkIndicatorPath) == false)
            {
                sb.Append(", linkIndicatorPath=").Append(_linkIndicatorPath);
            }
            if (string.IsNullOrEmpty(_assetPath) == false)
            {
                sb.Append(", assetPath=").Append(_assetPath);
            }
            if (string.IsNullOrEmpty(_pronunciation) == false)
            {
                sb.Append(", pronunciation=").Append(_pronunciation);
            }
            sb.Append("]");

            return sb.ToString();
        }
    }
}
