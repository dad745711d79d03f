namespace DataViewModel
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 is not a defined highlight type.
    /// </summary>
    public enum HighlightType
    {
        GENERAL = 1,
        VOCAB,
        TEST,
        STUDY,
        SELECT,
        IMPORTANT
    }
}
