/*
 * A named group of Property entries in XML; Name is an attribute and each entry is a repeated
 * Property element with no wrapper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    /// <summary>
    /// Logical grouping of properties
    /// </summary>
    public class PropertyGroup
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }
        
        [XmlElement("Property")]
        public List<Property> Properties { get; set; }
    }
}
