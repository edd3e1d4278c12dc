/*
 * Holds a value as object together with a PropertyType tag telling readers which type it holds,
 * for example new PropertyValue(5, PropertyType.INT).
 */
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    public class PropertyValue
    {
        public enum PropertyType { INT, DOUBLE, STRING, BOOL, Long = 100 /* added for 047's callers (a 64-bit integer) */ };

        private PropertyValue()
        {
        }

        public PropertyValue(object value, PropertyType typeOfValue)
        {
            Value = value;
            TypeOfValue = typeOfValue;
        }

        public PropertyType TypeOfValue { get; set; }

        public object Value { get; set; }
    }
}
