using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Evvezo.DataAccess.BookReader;
using DataViewModel.Model;

namespace Evvezo.TextBooks.Reader
{
    /// <summary>
    /// A page change: the page number (its base is the sender's, see each raiser) and the terms to
    /// highlight on it.
    /// </summary>
    public class PageChangedEventArgs : EventArgs
    {
        public int CurrentPageNr { get; set; }
        public string[] SearchTerm { get; set; }
    }

    /// <summary>
    /// The two sections of the go-to control.
    /// </summary>
    public enum TocSections
    {
        Toc,
        Bookmarks
    }

    /// <summary>
    /// What happened to a highlight whose snapshot the provider keeps.
    /// </summary>
    public enum HighlightChangedState
    {
        Saved,
        Deleted
    }

    /// <summary>
    /// A picture cut out of a rendered page: its Bgra32 pixels, where it sits on the page and the
    /// size it is shown at.
    /// </summary>
    public class ZoomedImage
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int OrigWidth { get; set; }
        public int OrigHeight { get; set; }
        public int DisplayWidth { get; set; }
        public int DisplayHeight { get; set; }
        public byte[] PixelData { get; set; }
        public int AbsPageNumber { get; set; }
        public string Guid { get; set; }
    }

    public enum SwipeDirect
    {
        None,
        Left,
        Right
    }

    /// <summary>
    /// The swipe the current gesture makes so far.
    /// </summary>
    public class SwipeInfo
    {
        public SwipeDirect SwipeDirection { get; set; }
    }

    public class GesturePoint
    {
        public GesturePoint(Point position)
        {
            Position = position;
        }

        public Point Position { get; private set; }
    }

    public class Swipe
    {
        public SwipeDirect Direction { get; set; }
    }

    public static class GestureExtrapolator
    {
        /// <summary>
        /// Horizontal travel, in pixels, below which a gesture is not a swipe.
        /// </summary>
        private const double MinSwipeDistance = 50;

        /// <summary>
        /// A gesture that travels mostly sideways, further than MinSwipeDistance between its first
        /// and last point, is one swipe: Right when it moves right, Left when it moves left. Any
        /// other gesture gives an empty list.
        /// </summary>
        public static List<Swipe> GetSwipeDirection(List<GesturePoint> points)
        {
            var swipes = new List<Swipe>();
            if (points.Count < 2)
            {
                return swipes;
            }

            var dx = points.Last().Position.X - points.First().Position.X;
            var dy = points.Last().Position.Y - points.First().Position.Y;
            if (Math.Abs(dx) > MinSwipeDistance && Math.Abs(dx) > Math.Abs(dy))
            {
                swipes.Add(new Swipe { Direction = dx > 0 ? SwipeDirect.Right : SwipeDirect.Left });
            }
            return swipes;
        }
    }

    public enum HighlightFilterType
    {
        None,
        ChapterFilter,
        ColorFilter
    }

    public class HighlightFilterChangedEventArgs : EventArgs
    {
        public HighlightFilterType _filterType;
        public EnhancedContentSectionDAOView ChapterSection { get; set; }
        public DataViewModel.HighlightType Color { get; set; }
    }

    public class SearchEventArgs : EventArgs
    {
        public string _searchText;
    }

    /// <summary>
    /// A page of the open book as the bottom bar lists it: its one-based number and label.
    /// </summary>
    public class NavigationPage
    {
        public NavigationPage(BookInstance bookInstance, int pageNumber)
        {
            PageNumber = pageNumber;
            PageLabel = bookInstance.GetPageLabelForAbsPage(pageNumber);
        }

        public int PageNumber { get; private set; }
        public string PageLabel { get; private set; }
    }

    /// <summary>
    /// A highlight as the bottom bar marks it; the highlight does not change once wrapped.
    /// </summary>
    public class ImmutableHighlight
    {
        public ImmutableHighlight(NativeReader.Highlight highlight, string chapterTitle)
        {
            HighlightId = highlight.highlightId;
            HighlightType = highlight.highlightType;
            Text = highlight.text;
            PageNumber = highlight.PageNumber;
            ChapterTitle = chapterTitle;
        }

        public int HighlightId { get; private set; }
        public int HighlightType { get; private set; }
        public string Text { get; private set; }
        public int PageNumber { get; private set; }
        public string ChapterTitle { get; private set; }
    }
}
