/*
 * Kinds a search result can be tagged with. Normal has value zero, which is the default.
 */
namespace DataViewModel.Model
{
    public enum SearchResultType
    {
        Normal,
        Image,
        Audio,
        Video,
        Highlight,
        Sticky,
        Table
    }
}
