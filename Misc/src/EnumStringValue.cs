using System;
using System.Linq;

namespace Misc
{
    /// <summary>
    /// Gives an enum member the text it is stored and compared by.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumStringValueAttribute : Attribute
    {
        public EnumStringValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    public static class EnumStringValue
    {
        /// <summary>
        /// Returns the EnumStringValue text of the member, or null when it has none. Members that
        /// share a number carry the same text, so whichever name the value resolves to gives it.
        /// </summary>
        public static string GetStringValue(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            if (field == null)
            {
                return null;
            }
            var attribute = field.GetCustomAttributes(typeof(EnumStringValueAttribute), false)
                                 .OfType<EnumStringValueAttribute>()
                                 .FirstOrDefault();
            return attribute != null ? attribute.Value : null;
        }
    }
}
