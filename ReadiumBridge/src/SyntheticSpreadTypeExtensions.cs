/*
 * Maps each SyntheticSpreadType value to the lowercase string used on the JavaScript side.
 */
namespace ReadiumBridge
{
    public static class SyntheticSpreadTypeExtensions
    {
        public static string ToJsString(this SyntheticSpreadType type)
        {
            switch (type)
            {
                case SyntheticSpreadType.Auto:
                    return "auto";
                case SyntheticSpreadType.Single:
                    return "single";
                case SyntheticSpreadType.Double:
                    return "double";
                // Any unlisted value, such as an out-of-range integer cast, becomes "auto".
                default:
                    return "auto";
            }
        }
    }
}
