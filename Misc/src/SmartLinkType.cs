/*
 * Numbers smart-link kinds from Undefined at -1, so SmartLink is 0 and AssetImage is 12.
 */
namespace Misc
{
    public enum SmartLinkType
    {
        Undefined = -1,
        SmartLink,
        Web,
        Video,
        IntraDocumentLink,
        Glossary,
        Figure,
        ThreeDImage,
        Highlight,
        Archive,
        Audio,
        Assessment,
        Image,
        AssetImage
    }
}
