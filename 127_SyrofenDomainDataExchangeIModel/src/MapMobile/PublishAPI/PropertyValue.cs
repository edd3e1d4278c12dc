/*
 * An untyped value tagged with a PropertyType. Both members can be set, and
 * SerializablePropertyDictionary reads and writes instances through XmlSerializer.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
using Syrofen.Domain.DataExchange.IModel.Support;
using System.Xml.Serialization;

    public class PropertyValue : IPropertyValue
    {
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
