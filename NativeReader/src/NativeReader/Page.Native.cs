using System;

namespace NativeReader
{
    public sealed partial class Page
    {
        /// <summary>
        /// Loads one page of an opened book; pageNumber 1 is the first page.
        /// </summary>
        public unsafe Page(Book book, int pageNumber)
        {
            this.m_book = book;
            this.m_pageNumber = pageNumber;
            this.m_muPage = Module1.LoadMuPage((Kakai.MuBook*)book.getNativeBook().ToPointer(), pageNumber);
        }

        private unsafe void Cleanup()
        {
            if (this.m_pageSurface != null)
            {
                Module1.DeletePageSurface(this.m_pageSurface);
                this.m_pageSurface = null;
            }
            if (this.m_muPage != null)
            {
                Module1.DropMuPage(this.m_muPage);
                this.m_muPage = null;
            }
        }

        /// <summary>
        /// Makes the caller's Bgra32 buffer (width * 4 bytes a row) the page's surface. The page first
        /// raises getHighlightsHandler, so the highlights handed in with setHighlights are drawn, then
        /// renders into the buffer and raises repaintHandler for the whole surface.
        /// </summary>
        public unsafe void setSurface(int width, int height, byte[] pixels)
        {
            if (this.m_pageSurface != null)
            {
                Module1.DeletePageSurface(this.m_pageSurface);
                this.m_pageSurface = null;
            }
            getHighlightsHandlerDelegate();
            this.m_pageSurface = Module1.NewPageSurface(width, height, pixels);
            Repaint();
        }

        /// <summary>
        /// Draws a Bgra32 image of width by height pixels onto the page at x, y (page points); the
        /// surface, when there is one, is rendered again.
        /// </summary>
        public unsafe void addImageAtCoordinates(int x, int y, int width, int height, IntPtr pixels)
        {
            Module1.AddImageToMuPage(this.m_muPage, x, y, width, height, (byte*)pixels.ToPointer());
            Repaint();
        }

        /// <summary>
        /// Renders the page into its surface, when it has one, and raises repaintHandler for it.
        /// </summary>
        private unsafe void Repaint()
        {
            if (this.m_pageSurface != null)
            {
                Module1.RenderMuPage(this.m_muPage, this.m_pageSurface);
                repaintHandlerDelegate(new Rect { x = 0, y = 0, width = Module1.GetSurfaceWidth(this.m_pageSurface), height = Module1.GetSurfaceHeight(this.m_pageSurface) });
            }
        }

        /// <summary>
        /// The highlight's bounds on the surface as left, top, right, bottom.
        /// </summary>
        public unsafe int[] getHighlightSnapshotCoords(int highlightId)
        {
            int[] coordinates = new int[4];
            fixed (int* coordinatesPtr = coordinates)
            {
                Module1.GetHighlightSnapshotCoords(this.m_muPage, this.m_pageSurface, highlightId, coordinatesPtr);
            }
            return coordinates;
        }

        /// <summary>
        /// Where the highlight's grabbers go on the surface: the start as x, y, then the end as x, y.
        /// </summary>
        public unsafe int[] getHighlightGrabberCoords(int highlightId)
        {
            int[] coordinates = new int[4];
            fixed (int* coordinatesPtr = coordinates)
            {
                Module1.GetHighlightGrabberCoords(this.m_muPage, this.m_pageSurface, highlightId, coordinatesPtr);
            }
            return coordinates;
        }

        /// <summary>
        /// Makes a highlight of the text between two surface points, in the book's default highlight
        /// type, and raises saveHighlightHandler with it (its id 0 until it is stored); false when
        /// there is no text between them.
        /// </summary>
        public unsafe bool addHighlight(int fromX, int fromY, int toX, int toY)
        {
            return Save(Module1.AddHighlightToMuPage(this.m_muPage, this.m_pageSurface, fromX, fromY, toX, toY));
        }

        /// <summary>
        /// Moves the highlight's start, or else its end, to the text at the surface point, and raises
        /// saveHighlightHandler with the changed highlight; false when nothing changes.
        /// </summary>
        public unsafe bool editHighlight(int highlightId, int x, int y, bool moveStart)
        {
            return Save(Module1.EditMuPageHighlight(this.m_muPage, this.m_pageSurface, highlightId, x, y, moveStart));
        }

        private bool Save(Highlight highlight)
        {
            if (highlight == null)
                return false;
            saveHighlightHandlerDelegate(highlight);
            return true;
        }

        /// <summary>
        /// The highlights the page draws, in place of those it had; the surface is rendered again.
        /// </summary>
        public unsafe void setHighlights(Highlight[] highlights)
        {
            Module1.SetMuPageHighlights(this.m_muPage, highlights);
            Repaint();
        }

        /// <summary>
        /// The highlight under a surface point, or null.
        /// </summary>
        public unsafe Highlight getHighlightAt(int x, int y)
        {
            return Module1.GetMuPageHighlightAt(this.m_muPage, this.m_pageSurface, x, y);
        }

        /// <summary>
        /// Marks the places the terms occur on the page; null clears the marks. The surface is
        /// rendered again.
        /// </summary>
        public unsafe void setSearchTerms(string[] terms)
        {
            Module1.SetMuPageSearchTerms(this.m_muPage, terms);
            Repaint();
        }

        /// <summary>
        /// The picture under a surface point, or null.
        /// </summary>
        public unsafe PagePicture getPictureAt(int x, int y)
        {
            return Module1.GetMuPagePictureAt(this.m_muPage, this.m_pageSurface, x, y);
        }
    }
}
