/*
 * Numbers term kinds from 1, so Geometric is 2, Drawer is 3, and 0 is unnamed.
 */
namespace Misc
{
    public enum TermType
    {
        Text = 1,
        Geometric,
        Drawer
    }
}
