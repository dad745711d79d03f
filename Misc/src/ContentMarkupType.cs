/*
 * Numbers the kinds of user markup; Note is another name for Sticky's value 1.
 */
namespace Misc
{
    public enum ContentMarkupType
    {
        Sticky = 1,
        Note = Sticky,
        Highlight = 2,
        Bookmark = 3
    }
}
