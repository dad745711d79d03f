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
        /// Makes the caller's Bgra32 buffer (width * 4 bytes a row) the page's surface, renders the
        /// page into it and raises repaintHandler for the whole surface.
        /// </summary>
        public unsafe void setSurface(int width, int height, byte[] pixels)
        {
            if (this.m_pageSurface != null)
            {
                Module1.DeletePageSurface(this.m_pageSurface);
            }
            this.m_pageSurface = Module1.NewPageSurface(width, height, pixels);
            Module1.RenderMuPage(this.m_muPage, this.m_pageSurface);
            repaintHandlerDelegate(new Rect { x = 0, y = 0, width = width, height = height });
        }

        /// <summary>
        /// Draws a Bgra32 image of width by height pixels onto the page at x, y (page points); the
        /// surface, when there is one, is rendered again.
        /// </summary>
        public unsafe void addImageAtCoordinates(int x, int y, int width, int height, IntPtr pixels)
        {
            Module1.AddImageToMuPage(this.m_muPage, x, y, width, height, (byte*)pixels.ToPointer());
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
                Module1.GetHighlightSnapshotCoords(this.m_muPage, highlightId, coordinatesPtr);
            }
            return coordinates;
        }
    }
}
