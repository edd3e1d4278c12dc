/*
 * An XML-mapped settings model. A GeospatialSchema lists property groups inside a Properties
 * element. Each group holds Property elements directly, with no wrapper, because of XmlElement.
 * Each property's name, value and two flags are stored as XML attributes.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.Shared
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class Property
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
        [XmlAttribute]
        public bool Setting { get; set; }
        [XmlAttribute]
        public bool SaveIfNull { get; set; }
    }

    public class PropertyGroup
    {
        [XmlAttribute]
        public string Name { get; set; }
        [XmlElement("Property")]
        public List<Property> Properties { get; set; }
    }

    public class GeospatialSchema
    {
        [XmlArray("Properties")]
        public List<PropertyGroup> PropertyGroups { get; set; }
    }
}
