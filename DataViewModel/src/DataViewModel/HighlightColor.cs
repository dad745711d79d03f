namespace DataViewModel
{
    /// <summary>
    /// One highlight colour: its type, the "#AARRGGBB" colour text and the name it is synced
    /// under.
    /// </summary>
    public class HighlightColor
    {
        public HighlightColor(HighlightType highlightType, string color, string name)
        {
            HighlightType = highlightType;
            Color = color;
            Name = name;
        }

        public HighlightType HighlightType { get; private set; }

        public string Color { get; private set; }

        public string Name { get; private set; }
    }
}
