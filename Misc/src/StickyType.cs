/*
 * Starts at 2, so Contextual is 3 and the default 0 names no member.
 */
namespace Misc
{
    public enum StickyType
    {
        Text = 2,
        Contextual,
    }
}
