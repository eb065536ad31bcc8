/*
 * Reads EnumValueDataAttribute metadata off enum members by reflection. GetAttributeOfType finds
 * the field named after a value and returns its attribute. The public methods apply it to one
 * value, to every value of an enum, or search every value for a matching KeyValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObroZa.Helpers
{
    public static class EnumExtensions
    {
        static T GetAttributeOfType<T>(this Enum enumVal) where T : Attribute
        {
            var type = enumVal.GetType();
            var memInfo = type.GetRuntimeField(Enum.GetName(type, enumVal));
            // SingleOrDefault yields null when the member lacks the attribute and throws if it
            // carries more than one.
            return memInfo.GetCustomAttributes(false).OfType<T>().SingleOrDefault();
        }

        public static IEnumerable<EnumValueDataAttribute> ConvertEnumToList<TEnum>()
            where TEnum : struct
        {
            // Enum.GetValues orders values by their underlying number, not by declaration order,
            // so the list follows that order.
            return Enum.GetValues(typeof(TEnum)).Cast<Enum>().Select(v => v.GetAttributeOfType<EnumValueDataAttribute>()).ToList();
        }

        public static EnumValueDataAttribute GetEnumAttribute(Enum value)
        {
            return value.GetAttributeOfType<EnumValueDataAttribute>();
        }

        public static EnumValueDataAttribute GetEnumByType<TEnum>(string value)
            where TEnum : struct
        {
            // The KeyValue match is an ordinal, case-sensitive string comparison, and the result
            // is null when no member matches.
            return Enum.GetValues(typeof(TEnum)).Cast<Enum>().Select(v => v.GetAttributeOfType<EnumValueDataAttribute>()).ToList().FirstOrDefault(a => a.KeyValue.Equals(value));
        }
    }
}
