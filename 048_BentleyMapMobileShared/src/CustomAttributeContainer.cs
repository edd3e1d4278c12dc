/*
 * Base for features and feature properties: a custom attribute list that starts empty and is left
 * out of the XML while it stays empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    public class CustomAttributeContainer
    {
        internal CustomAttributeContainer()
        {
            CustomAttributes = new List<CustomAttribute>();
        }

        public List<CustomAttribute> CustomAttributes { get; set; }

        [XmlIgnore]
        public bool CustomAttributesSpecified { get { return CustomAttributes.Count > 0; } }
    }
}
