// Stand-in for the native C++ PDF/DRM engine behind NativeReader: the PDF itself (pages, sizes,
// rendering, text, pictures), which the engine read with its own MuPDF build. The stand-in reads PDFs
// that need no key through PDFium (the Docnet.Core package), and finds the pictures on a page with
// PdfPig; it never passes a password.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Docnet.Core;
using Docnet.Core.Exceptions;
using Docnet.Core.Models;
using Docnet.Core.Readers;

namespace NativeEngine
{
    internal sealed class PdfDocument
    {
        /// <summary>A Bgra32 image drawn over a page at x, y (page points).</summary>
        internal sealed class PageImage
        {
            internal readonly int X;
            internal readonly int Y;
            internal readonly int Width;
            internal readonly int Height;
            internal readonly byte[] Pixels;

            internal PageImage(int x, int y, int width, int height, byte[] pixels)
            {
                X = x;
                Y = y;
                Width = width;
                Height = height;
                Pixels = pixels;
            }
        }

        private readonly byte[] m_bytes;
        private readonly IDocReader m_reader;

        private PdfDocument(byte[] bytes, IDocReader reader)
        {
            m_bytes = bytes;
            m_reader = reader;
        }

        /// <summary>Null when the file is missing, damaged or needs a password.</summary>
        internal static PdfDocument Open(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return null;
            byte[] bytes = File.ReadAllBytes(fileName);
            try
            {
                // Scale 1: sizes in PDF points.
                return new PdfDocument(bytes, DocLib.Instance.GetDocReader(bytes, new PageDimensions(1.0)));
            }
            catch (DocnetException)
            {
                return null;
            }
        }

        internal int PageCount
        {
            get { return m_reader.GetPageCount(); }
        }

        /// <summary>The page's size in points; pageNumber 1 is the first page.</summary>
        internal void GetPageSize(int pageNumber, out int width, out int height)
        {
            using (IPageReader page = m_reader.GetPageReader(PageIndex(pageNumber)))
            {
                width = page.GetPageWidth();
                height = page.GetPageHeight();
            }
        }

        internal string GetPageText(int pageNumber)
        {
            using (IPageReader page = m_reader.GetPageReader(PageIndex(pageNumber)))
            {
                return page.GetText();
            }
        }

        /// <summary>The page's characters in text order, each with its box in points from the top left.</summary>
        internal Character[] GetCharacters(int pageNumber)
        {
            using (IPageReader page = m_reader.GetPageReader(PageIndex(pageNumber)))
            {
                return page.GetCharacters().ToArray();
            }
        }

        /// <summary>The bounds of the page's pictures in points from the top left, as left, top, right, bottom.</summary>
        internal List<int[]> GetImageBounds(int pageNumber)
        {
            PageIndex(pageNumber);
            using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(m_bytes))
            {
                UglyToad.PdfPig.Content.Page page = document.GetPage(pageNumber);
                return page.GetImages().Select(image => new[]
                {
                    (int)image.Bounds.Left, (int)(page.Height - image.Bounds.Top),
                    (int)image.Bounds.Right, (int)(page.Height - image.Bounds.Bottom)
                }).ToList();
            }
        }

        /// <summary>
        /// How a page sits in a surface of width by height pixels: fitted, centred, scale pixels a
        /// point, its top left corner at left, top.
        /// </summary>
        internal double Fit(int pageNumber, int width, int height, out int left, out int top)
        {
            GetPageSize(pageNumber, out int pageWidth, out int pageHeight);
            return Fit(pageWidth, pageHeight, width, height, out left, out top);
        }

        /// <summary>The same for a page of pageWidth by pageHeight points.</summary>
        internal static double Fit(int pageWidth, int pageHeight, int width, int height, out int left, out int top)
        {
            double scale = Math.Min((double)width / pageWidth, (double)height / pageHeight);
            left = (width - (int)(pageWidth * scale)) / 2;
            top = (height - (int)(pageHeight * scale)) / 2;
            return scale;
        }

        /// <summary>
        /// Renders the page fitted and centred into a white Bgra32 buffer of width by height pixels
        /// (width * 4 bytes a row), then draws the page's images over it.
        /// </summary>
        internal void Render(int pageNumber, int width, int height, byte[] target, List<PageImage> images)
        {
            int index = PageIndex(pageNumber);
            Array.Fill(target, (byte)255, 0, width * height * 4);
            if (width <= 0 || height <= 0)
                return;
            double scale = Fit(pageNumber, width, height, out int left, out int top);
            using (IDocReader reader = DocLib.Instance.GetDocReader(m_bytes, new PageDimensions(scale)))
            using (IPageReader page = reader.GetPageReader(index))
            {
                Draw(page.GetImage(RenderFlags.RenderAnnotations), page.GetPageWidth(), page.GetPageHeight(), target, width, height, left, top);
            }
            if (images == null)
                return;
            foreach (PageImage image in images)
            {
                Draw(image.Pixels, image.Width, image.Height, target, width, height, left + (int)(image.X * scale), top + (int)(image.Y * scale));
            }
        }

        private int PageIndex(int pageNumber)
        {
            if (pageNumber < 1 || pageNumber > PageCount)
                throw new ArgumentOutOfRangeException("pageNumber", pageNumber, "no such page");
            return pageNumber - 1;
        }

        /// <summary>Blends a colour (blue, green, red) at alpha over a rectangle of the target, clipped to the target.</summary>
        internal static void Tint(byte[] target, int width, int height, int x0, int y0, int x1, int y1, byte[] colour, int alpha)
        {
            for (int y = Math.Max(0, y0); y < Math.Min(height, y1); y++)
            {
                for (int x = Math.Max(0, x0); x < Math.Min(width, x1); x++)
                {
                    int t = (y * width + x) * 4;
                    for (int c = 0; c < 3; c++)
                    {
                        target[t + c] = (byte)((colour[c] * alpha + target[t + c] * (255 - alpha)) / 255);
                    }
                }
            }
        }

        /// <summary>Blends a Bgra32 image over the target at left, top, clipped to the target.</summary>
        private static void Draw(byte[] source, int sourceWidth, int sourceHeight, byte[] target, int width, int height, int left, int top)
        {
            for (int y = Math.Max(0, -top); y < sourceHeight && top + y < height; y++)
            {
                for (int x = Math.Max(0, -left); x < sourceWidth && left + x < width; x++)
                {
                    int s = (y * sourceWidth + x) * 4;
                    int t = ((top + y) * width + left + x) * 4;
                    int alpha = source[s + 3];
                    for (int c = 0; c < 3; c++)
                    {
                        target[t + c] = (byte)((source[s + c] * alpha + target[t + c] * (255 - alpha)) / 255);
                    }
                    target[t + 3] = 255;
                }
            }
        }
    }
}
