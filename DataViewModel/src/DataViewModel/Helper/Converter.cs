/*
 * Converts an HTML fragment into a complete RTF document string in one static method,
 * ConvertHTMLtoRTF, which uses GetIndex, GetFontSize and the GetRed, GetGreen and GetBlue helpers.
 * It first rewrites a few tag synonyms, then seeds a font table and a color table, then scans the
 * markup tag by tag. For each tag it emits RTF control words and the text that follows the tag.
 * The two tables are shared state across the scan: a font's table position becomes its \f number
 * and a color's position plus one becomes its \cf number. Once the scan ends, both tables are
 * written into the RTF header in front of the body.
 */
using System;

namespace DataViewModel.Helper
{
    /// <summary>
    /// Turns a limited set of HTML tags and inline styles into an RTF document string.
    /// </summary>
    public static class Converter
    {

        private const string STRONG_START_TAG = "<STRONG>";

        private const string BOLD_START_TAG = "<B>";

        private const string STRONG_END_TAG = "</STRONG>";

        private const string BOLD_END_TAG = "</B>";

        private const string EM_START_TAG = "<EM>";

        private const string EM_END_TAG = "</EM>";

        private const string ITALIC_START_TAG = "<I>";

        private const string ITALIC_END_TAG = "</I>";

        private const string UNDERLINE_START_TAG = "<U>";

        private const string UNDERLINE_END_TAG = "</U>";

        private const string NEW_LINE_TAG = "\n";

        private const string BLANK_STRING = "";

        private const string SPACE = "&nbsp;";

        private const string COMMENT_WITH_TILDA = @"\~";

        private const string FONT_NAME_FOR_TIMES_NEW_ROMAN = "Times New Roman";

        private const string FONT_MS_SANS_SERIF = "MS Sans Serif";

        private const string COLOR_BLACK = "000000";

        private const string COLOR_RED = "ff0000";

        private const string COLOR_GREEN = "00ff00";

        private const string COLOR_BLUE = "0000ff";

        private const string LESSTHAN_TAG = "<";

        private const string GREATERTHAN_TAG = ">";

        private const string TABLE_ROW_START = "<TR>";

        private const string TABLE_ROW_END = "</TR>";

        private const string TABLE_CELL_START = "<TD>";

        private const string TABLE_CELL_END = "</TD>";

        private const string LINE_BREAK = "<BR/>";

        private const string END_PARA = "</P>";

        private const string END_SPAN = "</SPAN>";

        private const string START_SPAN = "<SPAN>";

        private const string RTF_BOLD_START = @"\b1";

        private const string RTF_BOLD_END = @"\b0";

        private const string RTF_ITALIC_START = @"\i1";

        private const string RTF_ITALIC_END = @"\i0";

        private const string RTF_UNDERLINE_START = @"\ul1";

        private const string RTF_UNDERLINE_END = @"\ul0";

        private const string RTF_TABLE_ROW_START = @"\intbl";

        private const string RTF_TABLE_ROW_END = @"\row";

        private const string RTF_TABLE_CELL = @"\cell";

        private const string RTF_NEW_LINE = "\n";

        private const string RTF_END_PARA = @"\par";

        private const string RTF_END_SPAN = @"\plain\cf1";

        private const string RTF_PLAIN_TEXT = @"\plain";

        private const string FONT_FAMILY = "FONT-FAMILY: ";

        private const string FONT_SIZE = "FONT-SIZE: ";

        private const string FONT_WEIGHT = "FONT-WEIGHT:";

        private const string TEXT_DECORATION = "TEXT-DECORATION:";

        private const string FONT_STYLE = "FONT-STYLE:";

        private const string COLOR = "COLOR: ";

        private const string HYPERLINK = "HREF=";

        /// <summary>
        /// The text is backslash, quote, backslash, quote. The attribute parsers use it both to end
        /// a value and to strip it from the value.
        /// </summary>
        private const string CONSECUTIVE_FORWARD_SLASH = @"\""\""";

        private const string SLASH_FOLLOWED_F = @"\f";

        private const string PARA_START = "P";

        private const string SEPARATOR = ";";

        private const string FORWARD_SLASH = "/";

        private const string UNDERLINE_CHECK = "underline";

        private const string ITALIC_CHECK = "italic";

        private const string BOLD_CHECK = "bold";

        private const string BOLDER_CHECK = "bolder";

        private const string HASH_CHECK = "#";

        private const string SLASH_CF = @"\cf";

        private const string OPEN_CURLY = @"{";

        private const string CLOSE_CURLY = @"}";

        private const string SLASH_OPEN_CURLY = @"\{";

        private const string SLASH_CLOSE_CURLY = @"\}";

        private const string TWO_BACK_SLASH = @"\";

        private const string FOUR_BACK_SLASH = @"\\";

        private const string FIELD_INST_HYPER = @"{\field{\*\fldinst HYPERLINK ";

        private const string FIELD_RSLT = @"""}{\fldrslt ";

        private const string DOUBLE_CURLY_CLOSE = "}}";

        private const string SLASH_F0 = @"\f0";

        private const string SLASH_FS = @"\fs";

        private const string CONSECUTIVE_TIMES_NEW_ROMAN = @"{\f0\froman\fcharset0 Times New Roman;}}";

        /// <summary>
        /// \deff0 makes font 0, the first font table entry, the document default before the font
        /// table opens.
        /// </summary>
        private const string FONT_B1 = @"\deff0{\fonttbl";

        private const string FCHARSET = @"\fnil\fcharset0 ";

        private const string OPENCURLY_SLASH_F = @"{\f";

        private const string SEM_CURLY = ";}";

        private const string COLORTBL = @"{\colortbl;";

        private const string SLASH_RED = @"\red";

        private const string SLASH_GREEN = @"\green";

        private const string SLASH_BLUE = @"\blue";

        private const string PARD_PLAIN = @"\pard\plain\tx0";

        private const string RTF_ANSI_TAG = @"{\rtf1\ansi";

        /// <summary>
        /// These are the point sizes GetFontSize returns for HTML sizes "1" to "7". Each is doubled
        /// when written, because \fs counts half-points.
        /// </summary>
        private const string SEVENPOINTFIVE_INCH = "30";

        private const string TEN_INCH = "40";

        private const string TWELVE_INCH = "48";

        private const string THIRTEENPOINTFIVE_INCH = "54";

        private const string EIGHTEEN_INCH = "72";

        private const string TWENTYFOUR_INCH = "96";

        private const string THIRTYSIX_INCH = "144";

        /// <summary>
        /// Point size used for every text run until a FONT-SIZE attribute changes it.
        /// </summary>
        private const int DEFAULT_FONT_SIZE = 12;

        #region RTF Tags

        private const string RTF_SPAN_STYLE1 = "<span style= \"font-family: ";
        private const string RTF_SPAN_STYLE2 = "</span><span style= \"font-family: ";
        private const string RTF_FONT_SIZE = " ;font-size: ";
        private const string RTF_POINT_COLOR = " pt; color: #";
        private const string RTF_GREATER_BREAK = " \">";
        private const string RTF_BOLD = "<b>";
        /// <summary>
        /// These hold the entity text without its ';'. The text step appends SEPARATOR so that the
        /// match is on &amp;lt; and &amp;gt;.
        /// </summary>
        private const string RTF_FOR_LESSER = "&lt";
        private const string RTF_FOR_GREATER = "&gt";
        private const string RTF_ITALIC = "<i>";
        private const string RTF_BOLD_CLOSE = "</b>";
        private const string RTF_ITALIC_CLOSE = "</i>";
        private const string RTF_UNDERLINE_CLOSE = "</u>";
        private const string RTF_UNDERLINE = "<u>";
        private const string RTF_HREF = "<a href=";
        private const string RTF_BREAK_CLOSE = "<br/>";
        private const string RTF_RIGHT_ANGULAR_BRACKET = ">";
        private const string RTF_A_CLOSE = "</a>";
        private const string RTF_SPAN_CLOSE = "</span>";

        private const string RTF_ON = "on";
        private const string RTF_ITALIC_CHECK = "italic";
        private const string RTF_SINGLE_CHECK = "single";
        private const string RTF_H_CHECK = "H";
        private const string RTF_OFF_CHECK = "off";
        private const string RTF_NORMAL_CHECK = "normal";
        private const string RTF_NONE_CHECK = "none";
        private const char RTF_TRAILING_SLASH_CHECK = '"';

        #endregion

        /// <summary>
        /// Walks the markup one tag at a time. Each tag maps to an RTF control word, style
        /// attributes are applied, and the text up to the next tag is appended. Fonts and colors
        /// found along the way are written into the header tables at the end.
        /// </summary>
        public static string ConvertHTMLtoRTF(string sHTML)
        {
            int emCharacterPosition; //position of the current tag's opening bracket
            int finalMultiple; // position of the current tag's closing bracket
            // Font names in table order. Entries are added during the scan and are never removed.
            string[] fontTable = new string[0];
            // Six-digit hex color strings, in the form that GetRed, GetGreen and GetBlue read by
            // character position.
            string[] colTable = new string[0];
            // Holds only the document body. The header is put in front of it after the loop.
            string RTFString = string.Empty;
            // Number of filled font entries, which is also the next free position, so it is kept
            // equal to fontTable.Length.
            int table1Max = 0;
            // Number of filled color entries, which is also the next free color position.
            int table2Max = 0;
            // Current size in points. It carries over from tag to tag until another FONT-SIZE
            // value replaces it.
            int FontSize = 0;
            int attributeIndex = 0;
            int htmlLength;
            // Found flag shared by the font lookup and the color lookup. It is set back to false
            // after each use so the next lookup starts clean.
            bool newResult = false;
            string fonttblString = string.Empty;
            string fontbleString = string.Empty;
            string sTempString = string.Empty;
            int iterator;
            int iterator2;
            string strTemp2 = string.Empty;
            int nValue;
            string conversionString = string.Empty;
            string firstChunckString = string.Empty;
            int firstEmMatch;
            string targetString = string.Empty;
            string[] linkTable = new string[0];
            int linkIndex = 0;

            sHTML.Trim();

            sHTML = sHTML.Replace(STRONG_START_TAG, BOLD_START_TAG);
            sHTML = sHTML.Replace(STRONG_END_TAG, BOLD_END_TAG);
            sHTML = sHTML.Replace(EM_START_TAG, ITALIC_START_TAG);
            sHTML = sHTML.Replace(EM_END_TAG, ITALIC_END_TAG);
            // Raw newlines are dropped. Line breaks in the output come only from BR and closing P
            // tags.
            sHTML = sHTML.Replace(NEW_LINE_TAG, BLANK_STRING);
            // &nbsp; becomes \~, the RTF non-breaking space.
            sHTML = sHTML.Replace(SPACE, COMMENT_WITH_TILDA);

            // The length is taken after the replacements, because they change the string's length.
            htmlLength = sHTML.Length;

            emCharacterPosition = 0;
            // Starting at 0 makes the first '<' search begin at the start of the string.
            finalMultiple = 0;
            //For the font
            Array.Resize(ref fontTable, 2);
            // Seeding the table fixes Times New Roman at \f0 and MS Sans Serif at \f1.
            fontTable[0] = FONT_NAME_FOR_TIMES_NEW_ROMAN;
            table1Max++;
            fontTable[1] = FONT_MS_SANS_SERIF;
            table1Max++;

            //Default Font Size
            FontSize = DEFAULT_FONT_SIZE;

            // for the colors
            Array.Resize(ref colTable, 4);
            // Output color indexes are table position plus one, because the RTF color table opens
            // with an empty auto entry. For example, blue at position 3 is written as \cf4.
            colTable[0] = COLOR_BLACK;
            table2Max++;
            colTable[1] = COLOR_RED;
            table2Max++;
            colTable[2] = COLOR_GREEN;
            table2Max++;
            colTable[3] = COLOR_BLUE;
            table2Max++;

            // The length bound only caps the loop. Each pass consumes one tag and its following
            // text, and the loop stops when no '<' remains.
            for (iterator = 0; iterator < htmlLength; iterator++)
            {
                // After the text step in the previous pass, finalMultiple points at the next '<',
                // so the search resumes exactly there.
                emCharacterPosition = sHTML.IndexOf(LESSTHAN_TAG, finalMultiple);

                if (emCharacterPosition < 0)
                {
                    break;
                }
                // A '<' with no later '>' gives -1 here. The Substring length below then turns
                // negative, and Substring throws.
                finalMultiple = sHTML.IndexOf(GREATERTHAN_TAG, emCharacterPosition);
                // Tag length including both brackets. For example, a "<B>" whose '<' is at 5 and
                // '>' is at 7 gives 7 - 5 + 1 = 3.
                firstEmMatch = finalMultiple - emCharacterPosition + 1;
                // The tag is uppercased, so tag names and attribute names such as FONT-SIZE: match
                // case-insensitively. Attribute values are uppercased too.
                firstChunckString = sHTML.Substring(emCharacterPosition, firstEmMatch).ToUpper();
                // The match is on the whole tag text. A known tag carrying attributes, such as "<B
                // CLASS=X>", therefore falls through to default.
                switch (firstChunckString)
                {
                    case BOLD_START_TAG:
                        {
                            RTFString = RTFString + RTF_BOLD_START;
                            break;
                        }
                    case BOLD_END_TAG:
                        {
                            RTFString = RTFString + RTF_BOLD_END;
                            break;
                        }
                    case ITALIC_START_TAG:
                        {
                            RTFString = RTFString + RTF_ITALIC_START;
                            break;
                        }
                    case ITALIC_END_TAG:
                        {
                            RTFString = RTFString + RTF_ITALIC_END;
                            break;
                        }
                    case UNDERLINE_START_TAG:
                        {
                            RTFString = RTFString + RTF_UNDERLINE_START;
                            break;
                        }
                    case UNDERLINE_END_TAG:
                        {
                            RTFString = RTFString + RTF_UNDERLINE_END;
                            break;
                        }
                    case TABLE_ROW_START:
                        {
                            RTFString = RTFString + RTF_TABLE_ROW_START;
                            break;
                        }
                    case TABLE_ROW_END:
                        {
                            RTFString = RTFString + RTF_TABLE_ROW_END;
                            break;
                        }
                    case TABLE_CELL_START:
                    // Opening and closing cell tags both emit \cell.
                    case TABLE_CELL_END:
                        {
                            RTFString = RTFString + RTF_TABLE_CELL;
                            break;
                        }
                    case LINE_BREAK:
                    // BR and closing P both end the RTF paragraph.
                    case END_PARA:
                        {
                            // RTF readers ignore the raw newline, so only \par breaks the line.
                            // The newline just keeps the output readable.
                            RTFString = RTFString + RTF_NEW_LINE + RTF_END_PARA;
                            break;
                        }
                    case END_SPAN:
                        {
                            // \cf1 selects the first color entry, black at position 0, after
                            // \plain resets the character formatting.
                            RTFString = RTFString + RTF_END_SPAN;
                            break;
                        }
                    default:
                        {
                            // Any tag not listed, including a span with attributes, resets
                            // formatting to \plain. The checks below then reapply the attributes.
                            RTFString = RTFString + RTF_PLAIN_TEXT;
                            break;
                        }
                }

                // for start of span
                if (firstChunckString.IndexOf(START_SPAN.TrimEnd('>'), 0) == 0 && firstChunckString.Substring(1, 1) != FORWARD_SLASH)
                {
                    // check for font family
                    attributeIndex = firstChunckString.IndexOf(FONT_FAMILY, 0);
                    // A result greater than zero means the attribute was found, because position 0
                    // of the tag text is its '<'.
                    if (attributeIndex > 0)
                    {
                        // A font name ends at an escaped double quote, else at a space, else at
                        // '>'.
                        nValue = firstChunckString.IndexOf(CONSECUTIVE_FORWARD_SLASH, attributeIndex + FONT_FAMILY.Length + 1);
                        // The search for the escaped quote starts one character past the start of
                        // the value.
                        if (nValue < 0)
                        {
                            nValue = firstChunckString.IndexOf(" ", attributeIndex + FONT_FAMILY.Length);
                        }

                        if (nValue < 0)
                        {
                            nValue = firstChunckString.IndexOf(GREATERTHAN_TAG, attributeIndex + FONT_FAMILY.Length);
                        }

                        // The value runs from just after "FONT-FAMILY: " up to the end position
                        // found above, so its length is nValue minus that start.
                        targetString = firstChunckString.Substring(attributeIndex + FONT_FAMILY.Length, nValue - (attributeIndex + FONT_FAMILY.Length));
                        targetString = targetString.Replace(CONSECUTIVE_FORWARD_SLASH, BLANK_STRING);

                        if (targetString != BLANK_STRING)
                        {
                            if (fontTable.Length != 0)
                            {
                                for (iterator2 = 0; iterator2 < fontTable.Length; iterator2++)
                                {
                                    // The comparison is exact text, and names from the tag are
                                    // already uppercased. A font name used twice therefore shares
                                    // one entry.
                                    if (targetString == fontTable[iterator2])
                                    {
                                        newResult = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                newResult = false;
                            }
                        }
                        // A font not yet in the table is appended. \fN then refers to its table
                        // position as reported by GetIndex.
                        if (!newResult)
                        {
                            // The table grows by one slot, and table1Max moves to the next free
                            // position.
                            Array.Resize(ref fontTable, table1Max + 1);
                            fontTable[table1Max] = targetString;
                            table1Max++;
                            if (fonttblString == string.Empty)
                            {
                                fonttblString = targetString;
                            }
                        }

                        // The index comes from the table after any append. The first font added
                        // after the two seeded ones, for example, is written as \f2.
                        RTFString = RTFString + SLASH_FOLLOWED_F + GetIndex(fontTable, targetString);

                        // Both values are reset so that the checks that follow start from an empty
                        // value and a cleared flag.
                        targetString = string.Empty;
                        newResult = false;
                    }
                }
                // check for font size
                attributeIndex = firstChunckString.IndexOf(FONT_SIZE, 0);
                // Unlike the font family check, this check and the ones after it run on every tag,
                // not only on span tags.
                if (attributeIndex > 0)
                {
                    // The value ends at the first 'P' after the attribute, as in "PT". For
                    // example, "FONT-SIZE: 10PT" gives "10".
                    nValue = firstChunckString.IndexOf(PARA_START, attributeIndex + FONT_SIZE.Length);
                    if (nValue < 0)
                    {
                        nValue = firstChunckString.IndexOf(GREATERTHAN_TAG, attributeIndex + FONT_SIZE.Length);
                    }
                    targetString = firstChunckString.Substring(attributeIndex + FONT_SIZE.Length, nValue - (attributeIndex + FONT_SIZE.Length));
                    targetString = targetString.Replace(CONSECUTIVE_FORWARD_SLASH, BLANK_STRING);
                    targetString.Trim();

                    if (targetString != string.Empty)
                    {
                        // A value of "10" stays 10 points, while an HTML size such as "3" maps to
                        // 48 points. Text that cannot be parsed comes back as "-1".
                        targetString = GetFontSize(targetString);
                        // A negative result keeps the previous size.
                        if (Convert.ToInt64(targetString) < 0)
                        {
                            targetString = Convert.ToString(FontSize);
                        }
                        // The new size is not written here. It takes effect as \fs on the next
                        // text run.
                        FontSize = Convert.ToInt32(targetString);
                        targetString = string.Empty;
                    }
                    newResult = false;
                }

                // check for font weight
                attributeIndex = firstChunckString.IndexOf(FONT_WEIGHT, 0);

                if (attributeIndex > 0)
                {
                    // The value ends at the next ';', or at '>' when no ';' follows.
                    nValue = firstChunckString.IndexOf(SEPARATOR, attributeIndex + FONT_WEIGHT.Length);
                    if (nValue < 0)
                    {
                        nValue = firstChunckString.IndexOf(GREATERTHAN_TAG, attributeIndex + FONT_WEIGHT.Length);
                    }

                    targetString = firstChunckString.Substring(attributeIndex + FONT_WEIGHT.Length, nValue - (attributeIndex + FONT_WEIGHT.Length)).Replace(CONSECUTIVE_FORWARD_SLASH, BLANK_STRING);
                    targetString = targetString.Trim();

                    // Values arrive uppercased from the tag, so they are lowercased before being
                    // compared with "bold" and "bolder".
                    if (targetString != string.Empty)
                    {
                        // Only "bold" and "bolder" switch bold on. Other weights are ignored.
                        if (targetString.ToLower() == BOLD_CHECK || targetString.ToLower() == BOLDER_CHECK)
                        {
                            // \b1 comes after the \plain that the default case emitted for this
                            // tag, so it survives the reset.
                            RTFString = RTFString + RTF_BOLD_START;
                        }
                        targetString = string.Empty;
                    }
                    newResult = false;
                }

                //Checko for underline
                attributeIndex = firstChunckString.IndexOf(TEXT_DECORATION, 0);
                if (attributeIndex > 0)
                {
                    // The decoration value ends at ';' or '>', in the same way as the weight
                    // value.
                    nValue = firstChunckString.IndexOf(SEPARATOR, attributeIndex + TEXT_DECORATION.Length);
                    if (nValue < 0)
                    {
                        nValue = firstChunckString.IndexOf(GREATERTHAN_TAG, attributeIndex + TEXT_DECORATION.Length);
                    }
                    targetString = firstChunckString.Substring(attributeIndex + TEXT_DECORATION.Length, nValue - (attributeIndex + TEXT_DECORATION.Length)).Replace(CONSECUTIVE_FORWARD_SLASH, BLANK_STRING);
                    targetString = targetString.Trim();

                    if (targetString != string.Empty)
                    {
                        if (targetString.ToLower() == UNDERLINE_CHECK)
                        {
                            // Only an exact "underline" value switches underlining on. Other
                            // decorations emit nothing.
                            RTFString = RTFString + RTF_UNDERLINE_START;
                        }
                        targetString = string.Empty;
                    }
                    newResult = false;
                }

                // check for italic
                attributeIndex = firstChunckString.IndexOf(FONT_STYLE, 0);
                if (attributeIndex > 0)
                {
                    // The font style value ends at ';' or '>', in the same way as the weight
                    // value.
                    nValue = firstChunckString.IndexOf(SEPARATOR, attributeIndex + FONT_STYLE.Length);
                    if (nValue < 0)
                    {
                        nValue = firstChunckString.IndexOf(GREATERTHAN_TAG, attributeIndex + FONT_STYLE.Length);
                    }
                    targetString = firstChunckString.Substring(attributeIndex + FONT_STYLE.Length, nValue - (attributeIndex + FONT_STYLE.Length)).Replace(CONSECUTIVE_FORWARD_SLASH, BLANK_STRING);
                    targetString = targetString.Trim();

                    if (targetString != string.Empty)
                    {
                        // Only "italic" emits \i1. A value such as "normal" leaves the formatting
                        // as the default case reset it.
                        if (targetString.ToLower() == ITALIC_CHECK)
                        {
                            RTFString = RTFString + RTF_ITALIC_START;
                        }
                        targetString = string.Empty;
                    }
                    newResult = false;
                }

                // check for the color
                attributeIndex = firstChunckString.IndexOf(COLOR, 0);
                // A color value ends at a space or '>', and '#' is stripped, so the six hex digits
                // remain; a named color such as "red" is written as its six hex digits.
                if (attributeIndex > 0)
                {
                    // The value is cut at the first space after "COLOR: ", or at '>' when no space
                    // follows.
                    nValue = firstChunckString.IndexOf(" ", attributeIndex + COLOR.Length);
                    if (nValue < 0)
                    {
                        nValue = firstChunckString.IndexOf(GREATERTHAN_TAG, attributeIndex + COLOR.Length);
                    }
                    targetString = firstChunckString.Substring(attributeIndex + COLOR.Length, nValue - (attributeIndex + COLOR.Length));
                    targetString = targetString.Replace(CONSECUTIVE_FORWARD_SLASH, BLANK_STRING);
                    targetString = targetString.Replace(HASH_CHECK, string.Empty);
                    // For example, a value of RED is a known color and becomes "ff0000". That
                    // string matches the seeded red at position 1 and is written as \cf2.
                    var namedColor = System.Drawing.Color.FromName(targetString);
                    if (namedColor.IsKnownColor)
                    {
                        targetString = namedColor.R.ToString("x2") + namedColor.G.ToString("x2") + namedColor.B.ToString("x2");
                    }

                    // An empty value skips the search but still reaches the append below, because
                    // newResult is still false.
                    if (targetString != string.Empty)
                    {
                        if (colTable.Length != 0)
                        {
                            for (iterator2 = 0; iterator2 < colTable.Length; iterator2++)
                            {
                                if (targetString == colTable[iterator2])
                                {
                                    newResult = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            newResult = false;
                        }
                    }
                    // An unseen color is appended. The comparison is exact text, so the same color
                    // in different letter case gets its own entry.
                    if (!newResult)
                    {
                        Array.Resize(ref colTable, table2Max + 1);
                        colTable[table2Max] = targetString;
                        table2Max++;
                    }

                    // GetIndex returns the found or newly appended position, and the +1 skips the
                    // empty auto entry at the start of the color table.
                    RTFString = RTFString + SLASH_CF + (GetIndex(colTable, targetString) + 1);

                    targetString = string.Empty;
                    newResult = false;
                }

                // check for http
                attributeIndex = firstChunckString.IndexOf(HYPERLINK, 0);
                // For a link, the text after the tag up to the next '<' becomes the field result.
                // The link is drawn in blue and the URL is lowercased.
                if (attributeIndex > 0)
                {
                    // The search for '>' begins one character past "HREF=", that is, past the
                    // opening quote of the URL.
                    nValue = firstChunckString.IndexOf(GREATERTHAN_TAG, attributeIndex + HYPERLINK.Length + 1);
                    if (nValue > 0)
                    {
                        // The length stops one character before '>', which drops the closing quote
                        // but keeps the opening one. For example, `<A HREF="ABC">` gives `"abc`
                        // after lowercasing, and FIELD_RSLT then adds the closing quote.
                        targetString = firstChunckString.Substring(attributeIndex + HYPERLINK.Length, nValue - (attributeIndex + HYPERLINK.Length + 1));
                        if (targetString != string.Empty)
                        {
                            Array.Resize(ref linkTable, linkIndex + 1);
                            linkTable[linkIndex] = targetString.ToLower();

                            // This search finds the '>' of the link tag, and the next '<' marks
                            // the end of the link text.
                            emCharacterPosition = sHTML.IndexOf(GREATERTHAN_TAG, finalMultiple);
                            if (emCharacterPosition < 0)
                            {
                                break;
                            }

                            finalMultiple = sHTML.IndexOf(LESSTHAN_TAG, emCharacterPosition);
                            if (finalMultiple < 0)
                            {
                                break;
                            }

                            // The link text is cut out here and placed inside \fldrslt, so it
                            // becomes the visible part of the field.
                            sTempString = sHTML.Substring(emCharacterPosition + 1, finalMultiple - emCharacterPosition - 1);
                            if (sTempString.Length > 0 && sTempString != string.Empty)
                            {
                                sTempString = sTempString.Substring(0, sTempString.Length);
                                // Backslashes are doubled before braces are escaped. Reversing the
                                // order would double the backslashes just added in front of the
                                // braces.
                                sTempString = sTempString.Replace(TWO_BACK_SLASH, FOUR_BACK_SLASH);
                                sTempString = sTempString.Replace(OPEN_CURLY, SLASH_OPEN_CURLY);
                                sTempString = sTempString.Replace(CLOSE_CURLY, SLASH_CLOSE_CURLY);
                            }
                            // Blue is looked up by its value rather than by a fixed position.
                            nValue = GetIndex(colTable, COLOR_BLUE);
                            nValue = nValue + 1;
                            // The field is one group: \fldinst holds the HYPERLINK instruction
                            // with the quoted URL, and \fldrslt holds the escaped link text. The
                            // two closing braces end \fldrslt and \field.
                            RTFString = RTFString + SLASH_CF + nValue + FIELD_INST_HYPER + targetString.ToLower() + FIELD_RSLT + sTempString + DOUBLE_CURLY_CLOSE;
                            targetString = string.Empty;
                            newResult = false;
                            // finalMultiple now points at the '<' that ends the link text. The
                            // text step below therefore skips the tag starting there and appends
                            // only the text after it.
                            linkIndex++;
                        }
                    }
                }

                // The text between this tag and the next is appended at the current size. \fs
                // counts half-points, so 12 becomes \fs24.
                emCharacterPosition = sHTML.IndexOf(GREATERTHAN_TAG, finalMultiple);
                // finalMultiple still points at this tag's '>' unless the link branch moved it, so
                // this normally finds the same '>' again.
                if (emCharacterPosition < 0)
                {
                    break;
                }
                finalMultiple = sHTML.IndexOf(LESSTHAN_TAG, emCharacterPosition);
                // When no '<' follows, the loop ends and text after the last tag is not appended.
                if (finalMultiple < 0)
                {
                    break;
                }
                sTempString = sHTML.Substring(emCharacterPosition + 1, finalMultiple - emCharacterPosition - 1);
                if (sTempString.Length > 0 && sTempString != string.Empty)
                {
                    sTempString = sTempString.Substring(0, sTempString.Length);
                    sTempString = sTempString.Replace(TWO_BACK_SLASH, FOUR_BACK_SLASH);
                    // Doubling turned each \~ made from &nbsp; into \\~. This line turns it back
                    // into the RTF non-breaking space.
                    sTempString = sTempString.Replace(FOUR_BACK_SLASH + "~", COMMENT_WITH_TILDA);
                    sTempString = sTempString.Replace(OPEN_CURLY, SLASH_OPEN_CURLY);
                    sTempString = sTempString.Replace(CLOSE_CURLY, SLASH_CLOSE_CURLY);
                    // &lt; and &gt; are decoded only in the text that gets appended. Tag scanning
                    // runs on sHTML, so the decoded characters are never read as tags.
                    sTempString = sTempString.Replace(RTF_FOR_LESSER + SEPARATOR, LESSTHAN_TAG);
                    sTempString = sTempString.Replace(RTF_FOR_GREATER + SEPARATOR, GREATERTHAN_TAG);
                    // The space after the \fs number ends the control word, so the text starts
                    // right after it.
                    RTFString = RTFString + SLASH_FS + (FontSize * 2) + " " + sTempString;
                }

            }
            // The font table is built after the scan so it includes fonts found in the markup.
            // Each entry's position is its \f number.
            fontbleString = FONT_B1;
            if (fontTable.Length != 0)
            {
                for (iterator2 = 0; iterator2 < fontTable.Length; iterator2++)
                {
                    // Each entry becomes a group. For example, the seeded first entry gives
                    // {\f0\fnil\fcharset0 Times New Roman;}.
                    fontbleString = fontbleString + OPENCURLY_SLASH_F + iterator2 + FCHARSET + fontTable[iterator2] + SEM_CURLY;
                }
                // This brace closes the \fonttbl group that FONT_B1 opened.
                fontbleString = fontbleString + CLOSE_CURLY;
            }
            else
            {
                fontbleString = fontbleString + CONSECUTIVE_TIMES_NEW_ROMAN;
                Array.Resize(ref fontTable, 0);
                fontTable[0] = FONT_NAME_FOR_TIMES_NEW_ROMAN;
            }

            // Each color is written as its components. For example, "0000ff" gives
            // \red0\green0\blue255.
            strTemp2 = COLORTBL;
            if (colTable.Length != 0)
            {
                for (iterator2 = 0; iterator2 < colTable.Length; iterator2++)
                {
                    // Every entry must be at least six hex digits, because the component readers
                    // take characters 0-1, 2-3 and 4-5.
                    strTemp2 = strTemp2 + SLASH_RED + GetRed(colTable[iterator2]) + SLASH_GREEN + GetGreen(colTable[iterator2]) + SLASH_BLUE + GetBlue(colTable[iterator2]) + SEPARATOR;
                }
                // The ';' right after \colortbl in COLORTBL creates the empty auto entry, which is
                // why output color numbers are the table position plus one.
                strTemp2 = strTemp2 + CLOSE_CURLY;
            }

            // The header (charset, font table, color table), then \pard\plain, then the body, then
            // one closing brace.
            sTempString = RTF_ANSI_TAG + fontbleString + NEW_LINE_TAG + strTemp2;
            // The order written out is charset, font table, color table and then \pard\plain\tx0,
            // after which the body follows.
            sTempString = sTempString + "\n" + PARD_PLAIN;
            // The final brace closes the group that {\rtf1 opened.
            conversionString = sTempString + RTFString + CLOSE_CURLY;

            return conversionString;
        }

        /// <summary>
        /// Get the red color component from a hex string that represents a color.
        /// </summary>
        /// <returns>the red color component</returns>
        public static int GetRed(string HexString)
        {
            string sTemp = string.Empty;
            // The first two characters are the red component. For example, "ff0000" gives "ff",
            // which is 255.
            sTemp = HexString.Substring(0, 2);
            // Base 16 parsing accepts either letter case. Non-hex text makes Convert.ToInt32 throw
            // a FormatException.
            return Convert.ToInt32(sTemp, 16);
        }
        /// <summary>
        /// Gets the green color component from a hex string that represents a color.
        /// </summary>
        /// <returns>the green color component</returns>

        public static int GetGreen(string HexString)
        {
            string sTemp = string.Empty;
            // Characters 2 and 3 are the green component. For example, "00ff00" gives 255.
            sTemp = HexString.Substring(2, 2);
            return Convert.ToInt32(sTemp, 16);
        }

        /// <summary>
        /// Gets the blue color component from a hex string that represents a color.
        /// </summary>
        /// <returns>the blue color component</returns>
        public static int GetBlue(string HexString)
        {
            string sTemp = string.Empty;
            // Characters 4 and 5 are the blue component. A string shorter than six characters
            // makes Substring throw here.
            sTemp = HexString.Substring(4, 2);
            return Convert.ToInt32(sTemp, 16);
        }

        /// <summary>
        /// Method to covnert Font size.
        /// Converts HTMLfont size to RTF font size
        /// </summary>
        /// <param name="sTemp">HTML font size.</param>
        /// <returns>Converted Font size.</returns>

        private static string GetFontSize(string sTemp)
        {
            string tempString = string.Empty;
            try
            {
                // HTML sizes "1" to "7" are matched as exact strings. Any other value is parsed as
                // a number.
                switch (sTemp)
                {
                    case "1":
                        tempString = SEVENPOINTFIVE_INCH;
                        break;
                    case "2":
                        tempString = TEN_INCH;
                        break;
                    case "3":
                        tempString = TWELVE_INCH;
                        break;
                    case "4":
                        tempString = THIRTEENPOINTFIVE_INCH;
                        break;
                    case "5":
                        tempString = EIGHTEEN_INCH;
                        break;
                    case "6":
                        tempString = TWENTYFOUR_INCH;
                        break;
                    case "7":
                        tempString = THIRTYSIX_INCH;
                        break;
                    default:
                        // The value is parsed as a double and rounded with Math.Round, which sends
                        // halves to the even neighbour before the result is turned back into text.
                        tempString = Convert.ToString(Math.Round(Convert.ToDouble(sTemp)));
                        break;
                }
            }
            catch (Exception)
            {
                // Text that does not parse ends here. The caller reads "-1" as "keep the current
                // size".
                tempString = "-1";
            }

            return tempString;
        }


        /// <summary>
        /// Finds the position of a code in a table.
        /// </summary>
        /// <returns>The index of the code, or 0 if it is not in the table.</returns>

        public static int GetIndex(string[] Table, string Code)
        {
            int iTraveller = 0;
            int result = 0;
            bool newResult = false;
            try
            {
                // The search is linear and stops at the first match, so a duplicated code reports
                // the lower position.
                if (Table.Length != 0)
                {
                    for (iTraveller = 0; iTraveller < Table.Length; iTraveller++)
                    {
                        if (Code == Table[iTraveller])
                        {
                            newResult = true;
                            break;
                        }
                    }
                }
                else
                {
                    newResult = false;
                }
                // No match, an empty table and a caught exception all leave the result at 0, which
                // is also the position of the first entry.
                if (!newResult)
                {
                    result = 0;
                }
                else
                {
                    // iTraveller still holds the position where the loop broke on the match.
                    result = iTraveller;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
