using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    /// <summary>
    /// Attribute values that specify default behavior of classes in ECDb
    /// </summary>
    public class Property
    {
        /// <summary>
        /// Serialized as XML attributes, so each Property appears as a single element with no child
        /// content.
        /// </summary>
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Value")]
        public string Value { get; set; }

        /// <summary> Setting being true means the property is used to set a specific value to the system</summary>
        [XmlAttribute("Setting")]
        public bool Setting { get; set; }

        /// <summary>When property value is specified as null, this attribute determines if the property should be persisted in ECDb</summary>
        [XmlAttribute("SaveIfNull")]
        public bool SaveIfNull { get; set; }
    }
}
