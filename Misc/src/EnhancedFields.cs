/*
 * Names the fields of enhanced content by position, counting up from Coordinates at 0 to
 * IndicatorHeight at 29, so inserting or reordering a member shifts every later member's number.
 */
namespace Misc
{
    public enum EnhancedFields
    {
        Coordinates = 0,
        Definition,
        DisplayLocation,
        Duration,
        LinkType,
        PageNo,
        Permission,
        Section,
        Term,
        Title,
        Uuid,
        Link,
        AssetPath,
        LinkIndicatorPath,
        Video,
        PageOnly,
        Word,
        LinksToPage,
        UserCreated,
        ProductVersion,
        UserDefined,
        Pronunciation,
        Width,
        Height,
        LinkIndicator,
        URL,
        MetafileUniqueId,
        IndicatorPath,
        IndicatorWidth,
        IndicatorHeight
    }
}
