/*
 * Produces display text for an enum value: its Description attribute when the member has one, else
 * the member's name, and "" for null.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace eLogoBanking.Common.Utility
{
    public static class EnumHelper
    {
        /// <summary>The [Description] of the member, else its name.</summary>
        public static string GetDescription(Enum value)
        {
            if (value == null)
            {
                return "";
            }
            Type type = value.GetType();
            FieldInfo field = type.GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                // A value with no single named member finds no field and yields its ToString text,
                // usually the number.
                return value.ToString();
            }
            var attribute = field.GetCustomAttribute<DescriptionAttribute>();
            return attribute != null ? attribute.Description : field.Name;
        }
    }
}
