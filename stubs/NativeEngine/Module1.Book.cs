// Stand-in for the native C++ PDF/DRM engine behind NativeReader: its books and pages (opening,
// page count and size, rendering into the caller's buffer and to PNG files), which are not in the tree
// and can't be had. It opens only PDFs that need no key, through PDFium (the Docnet.Core package); the
// stand-in holds no key, so an encrypted book, or one with a licence, does not open.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NativeEngine;

namespace NativeReader
{
    internal static unsafe partial class Module1
    {
        internal static NativeEngine.BookMetadata* NewBookMetadata(string pdfFileName, string productId, string name, int pageCount)
        {
            NativeEngine.BookMetadata* metadata = (NativeEngine.BookMetadata*)NativeMemory.AllocZeroed((nuint)sizeof(NativeEngine.BookMetadata));
            metadata->pdfFileName = NewNativeString(pdfFileName);
            metadata->productId = NewNativeString(productId);
            metadata->name = NewNativeString(name);
            metadata->pageCount = pageCount;
            return metadata;
        }

        internal static void DeleteBookMetadata(NativeEngine.BookMetadata* metadata)
        {
            if (metadata == null)
                return;
            DeleteNativeString(metadata->pdfFileName);
            DeleteNativeString(metadata->productId);
            DeleteNativeString(metadata->name);
            NativeMemory.Free(metadata);
        }

        /// <summary>
        /// Opens the book's PDF; null when it is missing, damaged or needs a key. The device id and the
        /// Sushi store would give the key of a protected book; the stand-in has none.
        /// </summary>
        internal static Kakai.MuBook* OpenMuBook(NativeEngine.BookMetadata* metadata, std.NativeString* deviceId, std.NativeString* sushiStoragePath)
        {
            // A book with a licence needs that licence's key to open; the stand-in has none.
            if (HasLicense(ReadNativeString(metadata->productId)))
                return null;
            PdfDocument document = PdfDocument.Open(ReadNativeString(metadata->pdfFileName));
            if (document == null)
                return null;
            Kakai.MuBook* muBook = (Kakai.MuBook*)NativeMemory.AllocZeroed((nuint)sizeof(Kakai.MuBook));
            muBook->book.document = Keep(document);
            // New highlights are yellow (the general type) until the reader picks another default.
            muBook->book.defaultHighlightType = 1;
            metadata->pageCount = document.PageCount;
            return muBook;
        }

        internal static void CloseMuBook(Kakai.MuBook* muBook)
        {
            Release(muBook->book.document);
            NativeMemory.Free(muBook);
        }

        internal static void SetDefaultHighlightType(Kakai.Book* book, uint highlightType)
        {
            book->defaultHighlightType = highlightType;
        }

        internal static int GetPageCount(Kakai.MuBook* muBook)
        {
            return DocumentOf(muBook).PageCount;
        }

        internal static void GetNaturalPageSize(Kakai.MuBook* muBook, int pageNumber, int* width, int* height)
        {
            DocumentOf(muBook).GetPageSize(pageNumber, out *width, out *height);
        }

        internal static void DumpPageToPng(Kakai.MuBook* muBook, int pageNumber, int width, int height, string fileName)
        {
            byte[] pixels = new byte[width * height * 4];
            DocumentOf(muBook).Render(pageNumber, width, height, pixels, null);
            PngWriter.Write(fileName, width, height, pixels);
        }

        private static PdfDocument DocumentOf(Kakai.MuBook* muBook)
        {
            if (muBook == null)
                throw new InvalidOperationException("the book is not open");
            return Held<PdfDocument>(muBook->book.document);
        }

        internal static Kakai.MuPage* LoadMuPage(Kakai.MuBook* muBook, int pageNumber)
        {
            PdfDocument document = DocumentOf(muBook);
            if (pageNumber < 1 || pageNumber > document.PageCount)
                throw new ArgumentOutOfRangeException("pageNumber", pageNumber, "no such page");
            Kakai.MuPage* muPage = (Kakai.MuPage*)NativeMemory.AllocZeroed((nuint)sizeof(Kakai.MuPage));
            muPage->document = Keep(document);
            muPage->pageNumber = pageNumber;
            muPage->images = Keep(new List<PdfDocument.PageImage>());
            muPage->book = &muBook->book;
            document.GetPageSize(pageNumber, out int pageWidth, out int pageHeight);
            muPage->marks = Keep(new PageMarks(pageWidth, pageHeight, document.GetCharacters(pageNumber)));
            return muPage;
        }

        internal static void DropMuPage(Kakai.MuPage* muPage)
        {
            Release(muPage->document);
            Release(muPage->images);
            Release(muPage->marks);
            NativeMemory.Free(muPage);
        }

        internal static PageSurface* NewPageSurface(int width, int height, byte[] pixels)
        {
            PageSurface* surface = (PageSurface*)NativeMemory.AllocZeroed((nuint)sizeof(PageSurface));
            surface->width = width;
            surface->height = height;
            surface->pixels = Keep(pixels);
            return surface;
        }

        internal static void DeletePageSurface(PageSurface* surface)
        {
            Release(surface->pixels);
            NativeMemory.Free(surface);
        }

        internal static int GetSurfaceWidth(PageSurface* surface)
        {
            return surface->width;
        }

        internal static int GetSurfaceHeight(PageSurface* surface)
        {
            return surface->height;
        }

        internal static void RenderMuPage(Kakai.MuPage* muPage, PageSurface* surface)
        {
            Held<PdfDocument>(muPage->document).Render(muPage->pageNumber, surface->width, surface->height,
                Held<byte[]>(surface->pixels), Held<List<PdfDocument.PageImage>>(muPage->images));
            DrawMarks(muPage, surface);
        }

        /// <summary>Copies the caller's Bgra32 image; it is drawn over the page on every render.</summary>
        internal static void AddImageToMuPage(Kakai.MuPage* muPage, int x, int y, int width, int height, byte* pixels)
        {
            byte[] copy = new byte[width * height * 4];
            Marshal.Copy((IntPtr)pixels, copy, 0, copy.Length);
            Held<List<PdfDocument.PageImage>>(muPage->images).Add(new PdfDocument.PageImage(x, y, width, height, copy));
        }
    }
}
