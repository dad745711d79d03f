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
        IMPORTANT,

        // The colour each type is shown in; the int is what the databases store and sync.
        Yellow = GENERAL,
        Blue = VOCAB,
        Green = TEST,
        Pink = STUDY,
        Purple = SELECT,
        Red = IMPORTANT
    }
}
