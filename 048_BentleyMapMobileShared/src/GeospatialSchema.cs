using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    /// <summary>
    /// Root of the property configuration; serialized under the element name "Properties".
    /// </summary>
    public class GeospatialSchema
    {
        /// <summary>Groups that categorize properties.  
        /// The contents of the properties groups are directly mapped to element class definitions.</summary>
        [XmlArray("Properties")]
        public List<PropertyGroup> PropertyGroups { get; set; }
    }
}
