using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace eLogoBanking.Common.Utility
{
    public static class EnumHelper
    {
        /// <summary>
        /// The [Description] of the first declared member with the value (aliases share it),
        /// else that member's name.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            if (value == null)
            {
                return "";
            }
            Type type = value.GetType();
            FieldInfo field = type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .OrderBy(f => f.MetadataToken)
                .FirstOrDefault(f => Equals(f.GetValue(null), value));
            if (field == null)
            {
                return value.ToString();
            }
            var attribute = field.GetCustomAttribute<DescriptionAttribute>();
            return attribute != null ? attribute.Description : field.Name;
        }
    }
}
