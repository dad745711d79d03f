// Stand-in for the native C++ PDF/DRM engine behind NativeReader: its highlight editor, highlight
// and search-term drawing and picture hit test, which are not in the tree and can't be had. It
// works on the page's characters as PDFium gives them (Docnet.Core): a highlight runs from one
// character to another, and a text position is the word (token) and the character within it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Docnet.Core.Models;
using NativeEngine;

namespace NativeReader
{
    internal static unsafe partial class Module1
    {
        /// <summary>
        /// A page's size in points, its characters with the text position of each (the word it is in, counted from 0, and
        /// its place in that word; -1 for white space), the highlights drawn on it and the runs of
        /// search terms marked on it.
        /// </summary>
        internal sealed class PageMarks
        {
            internal readonly int PageWidth;
            internal readonly int PageHeight;
            internal readonly Character[] Characters;
            internal readonly int[] Tokens;
            internal readonly int[] Spans;
            internal readonly List<MarkedHighlight> Highlights = new List<MarkedHighlight>();
            internal readonly List<int[]> SearchHits = new List<int[]>();

            internal PageMarks(int pageWidth, int pageHeight, Character[] characters)
            {
                PageWidth = pageWidth;
                PageHeight = pageHeight;
                Characters = characters;
                Tokens = new int[characters.Length];
                Spans = new int[characters.Length];
                int token = -1;
                for (int i = 0; i < characters.Length; i++)
                {
                    if (char.IsWhiteSpace(characters[i].Char))
                    {
                        Tokens[i] = Spans[i] = -1;
                        continue;
                    }
                    bool startsWord = i == 0 || Tokens[i - 1] < 0;
                    Tokens[i] = startsWord ? ++token : token;
                    Spans[i] = startsWord ? 0 : Spans[i - 1] + 1;
                }
            }
        }

        /// <summary>A highlight of the page and the first and last of its characters.</summary>
        internal sealed class MarkedHighlight
        {
            internal Highlight Highlight;
            internal int Start;
            internal int End;
        }

        /// <summary>
        /// The colours (blue, green, red) of the highlight types 1 to 6: yellow, blue, green, pink,
        /// purple, red, as the reader's colour menu shows them.
        /// </summary>
        private static readonly byte[][] s_highlightColours =
        {
            new byte[] { 0x00, 0xF2, 0xFF }, new byte[] { 0xF7, 0xD3, 0x7F }, new byte[] { 0x00, 0xD4, 0x93 },
            new byte[] { 0xC1, 0x9A, 0xF4 }, new byte[] { 0xD3, 0x9B, 0xC3 }, new byte[] { 0x7D, 0x6D, 0xF2 }
        };

        private static readonly byte[] s_searchTermColour = { 0, 140, 255 };

        /// <summary>Points a character's box may be missed by and still be hit.</summary>
        private const double HitTolerance = 3;

        /// <summary>
        /// The highlight of the text between two surface points, in the book's default type; null when
        /// the points are the same or either is on no text. It is not kept: the caller stores it and
        /// hands it back with the page's highlights.
        /// </summary>
        internal static Highlight AddHighlightToMuPage(Kakai.MuPage* muPage, PageSurface* surface, int fromX, int fromY, int toX, int toY)
        {
            if (fromX == toX && fromY == toY)
                return null;
            int from = CharacterAt(muPage, surface, fromX, fromY);
            int to = CharacterAt(muPage, surface, toX, toY);
            if (from < 0 || to < 0)
                return null;
            return NewHighlight(muPage, 0, (int)muPage->book->defaultHighlightType, Math.Min(from, to), Math.Max(from, to));
        }

        /// <summary>Replaces the highlights drawn on the page; one whose positions are not on the page is left out.</summary>
        internal static void SetMuPageHighlights(Kakai.MuPage* muPage, Highlight[] highlights)
        {
            PageMarks marks = Held<PageMarks>(muPage->marks);
            marks.Highlights.Clear();
            foreach (Highlight highlight in highlights)
            {
                int start = CharacterOfPosition(marks, highlight.startPosition);
                int end = CharacterOfPosition(marks, highlight.endPosition);
                if (start >= 0 && end >= start)
                    marks.Highlights.Add(new MarkedHighlight { Highlight = highlight, Start = start, End = end });
            }
        }

        /// <summary>The highlight drawn under a surface point, or null.</summary>
        internal static Highlight GetMuPageHighlightAt(Kakai.MuPage* muPage, PageSurface* surface, int x, int y)
        {
            int character = CharacterAt(muPage, surface, x, y);
            MarkedHighlight marked = Held<PageMarks>(muPage->marks).Highlights.FirstOrDefault(h => h.Start <= character && character <= h.End);
            return marked == null ? null : marked.Highlight;
        }

        /// <summary>
        /// The highlight with its start, or else its end, moved to the character at the surface point;
        /// null when the highlight is not on the page, the point is on no text or nothing changes.
        /// </summary>
        internal static Highlight EditMuPageHighlight(Kakai.MuPage* muPage, PageSurface* surface, int highlightId, int x, int y, bool moveStart)
        {
            MarkedHighlight marked = FindHighlight(muPage, highlightId);
            int character = CharacterAt(muPage, surface, x, y);
            if (marked == null || character < 0)
                return null;
            int start = marked.Start;
            int end = marked.End;
            if (moveStart)
                start = character;
            else
                end = character;
            if (start == marked.Start && end == marked.End)
                return null;
            Highlight highlight = marked.Highlight;
            return NewHighlight(muPage, highlight.highlightId, highlight.highlightType, Math.Min(start, end), Math.Max(start, end));
        }

        /// <summary>The highlight's bounds on the surface as left, top, right, bottom; zeros when it is not drawn.</summary>
        internal static void GetHighlightSnapshotCoords(Kakai.MuPage* muPage, PageSurface* surface, int highlightId, int* coordinates)
        {
            MarkedHighlight marked = FindHighlight(muPage, highlightId);
            if (marked == null || surface == null)
                return;
            int[][] boxes = Enumerable.Range(marked.Start, marked.End - marked.Start + 1)
                .Select(i => SurfaceBox(muPage, surface, i)).Where(box => box != null).ToArray();
            coordinates[0] = boxes.Min(box => box[0]);
            coordinates[1] = boxes.Min(box => box[1]);
            coordinates[2] = boxes.Max(box => box[2]);
            coordinates[3] = boxes.Max(box => box[3]);
        }

        /// <summary>
        /// Where the highlight's grabbers go on the surface: the bottom left of its first character
        /// and the bottom right of its last; zeros when it is not drawn.
        /// </summary>
        internal static void GetHighlightGrabberCoords(Kakai.MuPage* muPage, PageSurface* surface, int highlightId, int* coordinates)
        {
            MarkedHighlight marked = FindHighlight(muPage, highlightId);
            if (marked == null || surface == null)
                return;
            int[] first = SurfaceBox(muPage, surface, marked.Start);
            int[] last = SurfaceBox(muPage, surface, marked.End);
            coordinates[0] = first[0];
            coordinates[1] = first[3];
            coordinates[2] = last[2];
            coordinates[3] = last[3];
        }

        /// <summary>Marks every place the terms occur on the page, ignoring case; null or no terms clears the marks.</summary>
        internal static void SetMuPageSearchTerms(Kakai.MuPage* muPage, string[] terms)
        {
            PageMarks marks = Held<PageMarks>(muPage->marks);
            marks.SearchHits.Clear();
            string text = new string(marks.Characters.Select(c => c.Char).ToArray());
            foreach (string term in (terms ?? new string[0]).Where(t => !string.IsNullOrWhiteSpace(t)))
            {
                foreach (Match match in Regex.Matches(text, Regex.Escape(term.Trim()), RegexOptions.IgnoreCase))
                {
                    marks.SearchHits.Add(new[] { match.Index, match.Index + match.Length - 1 });
                }
            }
        }

        /// <summary>
        /// The picture under a surface point, rendered at twice its size in points, or null when the
        /// point is on no picture.
        /// </summary>
        internal static PagePicture GetMuPagePictureAt(Kakai.MuPage* muPage, PageSurface* surface, int x, int y)
        {
            if (surface == null)
                return null;
            PdfDocument document = Held<PdfDocument>(muPage->document);
            double[] point = PagePoint(muPage, surface, x, y);
            document.GetPageSize(muPage->pageNumber, out int pageWidth, out int pageHeight);
            // Each picture's box is clipped to the page, the part of it that is rendered.
            int[] bounds = document.GetImageBounds(muPage->pageNumber)
                .Select(b => new[] { Math.Max(b[0], 0), Math.Max(b[1], 0), Math.Min(b[2], pageWidth), Math.Min(b[3], pageHeight) })
                .FirstOrDefault(b => b[0] <= point[0] && point[0] <= b[2] && b[1] <= point[1] && point[1] <= b[3]);
            if (bounds == null)
                return null;
            const int scale = 2;
            byte[] page = new byte[pageWidth * scale * pageHeight * scale * 4];
            document.Render(muPage->pageNumber, pageWidth * scale, pageHeight * scale, page, null);
            var picture = new PagePicture
            {
                x = bounds[0], y = bounds[1], width = bounds[2] - bounds[0], height = bounds[3] - bounds[1],
                pixelWidth = (bounds[2] - bounds[0]) * scale, pixelHeight = (bounds[3] - bounds[1]) * scale
            };
            picture.pixels = new byte[picture.pixelWidth * picture.pixelHeight * 4];
            for (int row = 0; row < picture.pixelHeight; row++)
            {
                Array.Copy(page, ((bounds[1] * scale + row) * pageWidth * scale + bounds[0] * scale) * 4,
                    picture.pixels, row * picture.pixelWidth * 4, picture.pixelWidth * 4);
            }
            return picture;
        }

        /// <summary>Paints each highlight's characters in its colour and each search hit's characters over the rendered page.</summary>
        private static void DrawMarks(Kakai.MuPage* muPage, PageSurface* surface)
        {
            PageMarks marks = Held<PageMarks>(muPage->marks);
            byte[] pixels = Held<byte[]>(surface->pixels);
            foreach (MarkedHighlight marked in marks.Highlights)
            {
                int type = marked.Highlight.highlightType;
                byte[] colour = s_highlightColours[type >= 1 && type <= s_highlightColours.Length ? type - 1 : 0];
                TintCharacters(muPage, surface, pixels, marked.Start, marked.End, colour);
            }
            foreach (int[] hit in marks.SearchHits)
            {
                TintCharacters(muPage, surface, pixels, hit[0], hit[1], s_searchTermColour);
            }
        }

        private static void TintCharacters(Kakai.MuPage* muPage, PageSurface* surface, byte[] pixels, int start, int end, byte[] colour)
        {
            for (int i = start; i <= end; i++)
            {
                int[] box = SurfaceBox(muPage, surface, i);
                if (box != null)
                    PdfDocument.Tint(pixels, surface->width, surface->height, box[0], box[1], box[2], box[3], colour, 110);
            }
        }

        private static MarkedHighlight FindHighlight(Kakai.MuPage* muPage, int highlightId)
        {
            return Held<PageMarks>(muPage->marks).Highlights.FirstOrDefault(h => h.Highlight.highlightId == highlightId);
        }

        /// <summary>A highlight of the characters start to end, trimmed of white space at both ends; null when only white space is left.</summary>
        private static Highlight NewHighlight(Kakai.MuPage* muPage, int highlightId, int highlightType, int start, int end)
        {
            PageMarks marks = Held<PageMarks>(muPage->marks);
            while (start <= end && char.IsWhiteSpace(marks.Characters[start].Char))
                start++;
            while (end >= start && char.IsWhiteSpace(marks.Characters[end].Char))
                end--;
            if (start > end)
                return null;
            string text = new string(marks.Characters.Skip(start).Take(end - start + 1).Select(c => c.Char).ToArray());
            return new Highlight
            {
                highlightId = highlightId,
                highlightType = highlightType,
                text = Regex.Replace(text, @"\s+", " "),
                PageNumber = muPage->pageNumber,
                startPosition = PositionOfCharacter(marks, start),
                endPosition = PositionOfCharacter(marks, end)
            };
        }

        private static string PositionOfCharacter(PageMarks marks, int character)
        {
            return "{\"textTokenIndex\":" + marks.Tokens[character] + ",\"textSpanIndex\":" + marks.Spans[character] + "}";
        }

        /// <summary>The character a text position names, or -1 when the page has no such word or character.</summary>
        private static int CharacterOfPosition(PageMarks marks, string position)
        {
            MatchCollection numbers = Regex.Matches(position ?? string.Empty, @"-?\d+");
            if (numbers.Count != 2)
                return -1;
            int token = int.Parse(numbers[0].Value);
            int span = int.Parse(numbers[1].Value);
            for (int i = 0; i < marks.Characters.Length; i++)
            {
                if (marks.Tokens[i] == token && marks.Spans[i] == span && token >= 0)
                    return i;
            }
            return -1;
        }

        /// <summary>The character whose box holds the surface point, give or take a few points, or -1.</summary>
        private static int CharacterAt(Kakai.MuPage* muPage, PageSurface* surface, int x, int y)
        {
            if (surface == null)
                return -1;
            double[] point = PagePoint(muPage, surface, x, y);
            Character[] characters = Held<PageMarks>(muPage->marks).Characters;
            for (int i = 0; i < characters.Length; i++)
            {
                BoundBox box = characters[i].Box;
                if (!char.IsWhiteSpace(characters[i].Char)
                    && box.Left - HitTolerance <= point[0] && point[0] <= box.Right + HitTolerance
                    && box.Top - HitTolerance <= point[1] && point[1] <= box.Bottom + HitTolerance)
                    return i;
            }
            return -1;
        }

        private static double[] PagePoint(Kakai.MuPage* muPage, PageSurface* surface, int x, int y)
        {
            PageMarks marks = Held<PageMarks>(muPage->marks);
            double scale = PdfDocument.Fit(marks.PageWidth, marks.PageHeight, surface->width, surface->height, out int left, out int top);
            return new[] { (x - left) / scale, (y - top) / scale };
        }

        /// <summary>A character's box on the surface as left, top, right, bottom; null for white space.</summary>
        private static int[] SurfaceBox(Kakai.MuPage* muPage, PageSurface* surface, int character)
        {
            PageMarks marks = Held<PageMarks>(muPage->marks);
            Character c = marks.Characters[character];
            if (char.IsWhiteSpace(c.Char))
                return null;
            double scale = PdfDocument.Fit(marks.PageWidth, marks.PageHeight, surface->width, surface->height, out int left, out int top);
            return new[]
            {
                left + (int)(c.Box.Left * scale), top + (int)(c.Box.Top * scale),
                left + (int)Math.Ceiling(c.Box.Right * scale), top + (int)Math.Ceiling(c.Box.Bottom * scale)
            };
        }
    }
}
