/*
 * StringValue returns the text of the first DescriptionAttribute on an enum value's field, found
 * by reflection on the field named by ToString(), or an empty string.
 */
using System;
using System.ComponentModel;

namespace JsonEvents.Utils
{
    public static class EnumExtensions
    {
        public static string StringValue(this Enum val)
        {
            var attributes = (DescriptionAttribute[])val.GetType().GetField(val.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length == 0)
            {
                return string.Empty;
            }

            return attributes[0].Description;
        }
    }
}
