using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DataViewModel
{
    /// <summary>
    /// The highlight colours the reader offers, in menu order, and the lookups between a
    /// HighlightType, its colour and the name the sync service uses.
    /// </summary>
    public static class HighlightColorModel
    {
        public static readonly ObservableCollection<HighlightColor> HighlightColors = new ObservableCollection<HighlightColor>
        {
            new HighlightColor(HighlightType.Yellow, "#FFFFF200", "yellow"),
            new HighlightColor(HighlightType.Blue, "#FF7FD3F7", "blue"),
            new HighlightColor(HighlightType.Green, "#FF93D400", "green"),
            new HighlightColor(HighlightType.Pink, "#FFF49AC1", "pink"),
            new HighlightColor(HighlightType.Purple, "#FFC39BD3", "purple"),
            new HighlightColor(HighlightType.Red, "#FFF26D7D", "red")
        };

        /// <summary>
        /// A type without a colour of its own is shown yellow, the default highlight colour.
        /// </summary>
        public static HighlightColor GetColorForType(HighlightType highlightType)
        {
            return HighlightColors.FirstOrDefault(c => c.HighlightType == highlightType) ?? HighlightColors[0];
        }

        public static string GetColorNameForType(HighlightType highlightType)
        {
            return GetColorForType(highlightType).Name;
        }

        /// <summary>
        /// Reads a synced colour name, whatever its case; an unknown name gives Yellow.
        /// </summary>
        public static HighlightType GetColorForType(string colorName)
        {
            var color = HighlightColors.FirstOrDefault(c => string.Equals(c.Name, colorName, StringComparison.OrdinalIgnoreCase));
            return color != null ? color.HighlightType : HighlightType.Yellow;
        }
    }
}
