/*
 * Pairs a page label with its PdfPage. Both values are fixed at construction: the setters are
 * empty, so an assignment through a property is silently ignored.
 */
namespace Evvezo.ContentDelivery.Processing
{
    public class PageInfo
    {
        string _label;

        public string Label
        {
            get { return _label; }
            set { }
        }
        PdfPage _page;

        /// <summary>
        /// Stores the arguments as given; a null label or page is kept as null.
        /// </summary>
        public PageInfo(string label, PdfPage page)
        {
            _label = label;
            _page = page;
        }

        public PdfPage Page
        {
            get { return _page; }
            set { }

        }

        public override string ToString()
        {
            string strRep = string.Format("\nClassType:{0} Label: {1}", GetType(), _label);
            return strRep;
        }
	}
}
