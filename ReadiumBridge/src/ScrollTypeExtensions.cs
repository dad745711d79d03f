/*
 * Maps each ScrollType value to the lowercase hyphenated string used on the JavaScript side.
 */
namespace ReadiumBridge
{
    public static class ScrollTypeExtensions
    {
        public static string ToJsString(this ScrollType type)
        {
            switch (type)
            {
                case ScrollType.Auto:
                    return "auto";
                case ScrollType.ScrollDoc:
                    return "scroll-doc";
                case ScrollType.ScrollContinuous:
                    return "scroll-continuous";
                // Any other value, including an out-of-range cast, falls back to "auto".
                default:
                    return "auto";
            }
        }
    }
}
