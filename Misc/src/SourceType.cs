/*
 * Numbers sources explicitly from 1 to 4, so default(SourceType), which is 0, names no member.
 */
namespace Misc
{
    public enum SourceType
    {
        Publisher = 1,
        Owner = 2,
        Shared = 3,
        ContentDelivery = 4
    }
}
