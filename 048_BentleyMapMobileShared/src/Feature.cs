/*
 * A named feature with display name, icon, a list of feature properties and inherited custom
 * attributes, written and read by XmlSerializer. Its identity is the name alone: Equals,
 * GetHashCode and ToString all read Name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    public class Feature : CustomAttributeContainer, IEquatable<Feature>
    {
        /// <summary>
        /// Parameterless constructor for XML deserialization; Name and Properties stay null until
        /// set.
        /// </summary>
        public Feature()
        {}

        public Feature(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// XmlElement writes each property as a repeated element directly under the feature, with
        /// no wrapper element.
        /// </summary>
        [XmlElement]
        public List<FeatureProperty> Properties { get; set; }

        /// <summary>
        /// Properties is never initialized by the constructors, so this is false when Properties is
        /// null.
        /// </summary>
        [XmlIgnore]
        public bool PropertiesSpecified { get { return Properties != null && Properties.Count > 0; } }

        /// <summary>
        /// Case-sensitive ordinal name comparison; display name, icon and properties are ignored.
        /// </summary>
        public bool Equals(Feature other)
        {
            if (other == null)
                return false;
            return this.Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            Feature objAsPart = obj as Feature;
            if (objAsPart == null)
                return false;
            else
                return Equals(objAsPart);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
