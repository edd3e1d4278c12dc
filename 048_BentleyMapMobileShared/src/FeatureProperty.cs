/*
 * A named property of a feature that carries its own custom attributes; equality, hashing and
 * ToString depend only on Name, compared with case-sensitive ordinal string equality.
 */
using System;
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    public class FeatureProperty : CustomAttributeContainer, IEquatable<FeatureProperty>
    {
        /// <summary>
        /// Parameterless constructor for XML deserialization; it leaves Name null, whereas the
        /// named constructor rejects null.
        /// </summary>
        public FeatureProperty()
        {}
        public FeatureProperty(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            Name = name;
        }

        public string Name { get; set; }

        public bool Equals(FeatureProperty other)
        {
            if (other == null)
                return false;

            return this.Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            FeatureProperty objAsPart = obj as FeatureProperty;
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
