/*
 * Holds a linked term and its rectangle on the page.
 */
using System.Windows;
using Evvezo.DataAccess.BookReader;

namespace Evvezo.TextBooks.Reader.SmartLinks
{
	public class ActiveLinkedRegionInfo
	{
		public string Term { get; set; }
        public Rect Frame { get; set; }
    }
}
