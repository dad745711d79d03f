using System.Collections.Generic;
using System.Linq;

namespace DataViewModel
{
    /// <summary>
    /// The colours of a sticky note, from the colour of its highlight: the note's body, its header
    /// text and, while the pointer is over its docked button, a half-transparent body.
    /// </summary>
    public class StickyColor
    {
        public StickyColor(HighlightColor highlightColor)
        {
            HighlightType = highlightColor.HighlightType;
            BackgroundColor = highlightColor.Color;
            ForegroundColor = "Black";
            // "#AARRGGBB": the same colour at half opacity.
            HoverBackgroundColor = "#80" + highlightColor.Color.Substring(3);
            HoverForegroundColor = "Black";
        }

        public HighlightType HighlightType { get; private set; }

        public string BackgroundColor { get; private set; }

        public string ForegroundColor { get; private set; }

        public string HoverBackgroundColor { get; private set; }

        public string HoverForegroundColor { get; private set; }
    }

    /// <summary>
    /// One sticky colour per highlight colour, in HighlightColorModel's order.
    /// </summary>
    public static class StickyColorModel
    {
        public static readonly IEnumerable<StickyColor> StikcyColors = HighlightColorModel.HighlightColors.Select(c => new StickyColor(c)).ToList();

        /// <summary>
        /// Notes without a highlight of their own are yellow, the default highlight colour.
        /// </summary>
        public static StickyColor GlobalStickyColor
        {
            get { return GetColorForType((int)HighlightType.Yellow); }
        }

        /// <summary>
        /// Takes the type as the int the databases keep; a type without a colour (a note without a
        /// highlight) gives the yellow note.
        /// </summary>
        public static StickyColor GetColorForType(int highlightType)
        {
            return StikcyColors.FirstOrDefault(c => (int)c.HighlightType == highlightType) ?? StikcyColors.First();
        }
    }
}
