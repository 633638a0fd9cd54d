/*
 * Copies values between objects and converts them: by matching property names through reflection,
 * by a JSON round trip with Json.NET, or by Convert.ChangeType with a fallback value. It also
 * parses and formats dates in the invariant culture and checks strings and sequences for content.
 * FillValueTo copies a value only when the target property's type can accept it as it is. Each
 * helper is static and keeps no state.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ClassHelper
{
    public static class ConvertHelper
    {
        /// <summary>
        /// Copies each readable property of source to the writable property of the same name on target.
        /// </summary>
        public static void FillValueTo(object source, object target)
        {
            // T is object here, so the generic overload takes the runtime type of target and
            // copies every property.
            FillValueTo<object>(source, target, null, null);
        }

        /// <summary>
        /// Copies the properties that T (and the interfaces it extends) declares, from the same-named
        /// properties of source; propertyNames limits the copy to those names, skip leaves some out.
        /// </summary>
        public static void FillValueTo<T>(object source, T target, IEnumerable<string> propertyNames, Func<PropertyInfo, bool> skip)
        {
            if (source == null || target == null) return;
            // With T left as object the runtime type is used; an explicit T limits the copy to
            // what T declares, even if target is a subclass.
            var targetType = typeof(T) == typeof(object) ? target.GetType() : typeof(T);
            // GetProperties on an interface leaves out the members of the interfaces it extends,
            // so these are added separately.
            var targetProps = targetType.IsInterface
                ? targetType.GetProperties().Concat(targetType.GetInterfaces().SelectMany(i => i.GetProperties()))
                : targetType.GetProperties();
            // A property hidden with new shows up twice under one name; grouping keeps the first
            // of them so ToDictionary never meets a duplicate key. Indexers are left out on both
            // sides.
            var sourceProps = source.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());
            foreach (var prop in targetProps.Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                if (propertyNames != null && !propertyNames.Contains(prop.Name)) continue;
                if (skip != null && skip(prop)) continue;
                if (!sourceProps.TryGetValue(prop.Name, out var sourceProp)) continue;
                var value = sourceProp.GetValue(source);
                if (value == null)
                {
                    // A null can go only into a reference or Nullable<> property; a plain
                    // value-type property keeps its current value.
                    if (!prop.PropertyType.IsValueType || Nullable.GetUnderlyingType(prop.PropertyType) != null) prop.SetValue(target, null);
                }
                else if (prop.PropertyType.IsAssignableFrom(value.GetType()))
                {
                    // No conversion is done: an int source goes into an int or int? target, but a
                    // long target is skipped.
                    prop.SetValue(target, value);
                }
            }
        }

        public static string ToJson(this object value, bool indented = false)
        {
            return JsonConvert.SerializeObject(value, indented ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static T DeepCopy<T>(T value)
        {
            // The copy holds only what Json.NET serializes, and it is read back as the declared T,
            // not the runtime type.
            return value == null ? default(T) : value.ToJson().FromJson<T>();
        }

        public static T CastTo<T>(object value, T defaultValue)
        {
            try
            {
                if (value == null) return defaultValue;
                if (value is T t) return t;
                // Nullable targets convert to their underlying type: CastTo<int?>("42", null)
                // gives 42. A failed conversion, such as "abc" to int, gives defaultValue.
                return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static DateTime? ParseToDateTime(string value, string format)
        {
            // The text must match format exactly. A null or mismatched value gives null.
            if (DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)) return date;
            return null;
        }
    }

    public static class TextFormatHelper
    {
        public static string FormatDateTime(DateTime value, string format)
        {
            return value.ToString(format, CultureInfo.InvariantCulture);
        }
    }

    public static class CheckingObjectHelper
    {
        public static bool HasItem(System.Collections.IEnumerable items)
        {
            // True only when the sequence yields at least one element.
            return items != null && items.GetEnumerator().MoveNext();
        }
    }

    public static class StringExtensions
    {
        public static string IfWhiteSpace(this string value, string fallback)
        {
            return string.IsNullOrWhiteSpace(value) ? fallback : value;
        }

        public static bool NotNullOrWhiteSpace(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
