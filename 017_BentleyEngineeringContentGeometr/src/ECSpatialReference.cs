/*
 * Defines a struct class with two string properties, AuthorityName and AuthorityCode, that
 * describe a reference to a coordinate system. DefaultInstance first asks the geometry schema for
 * a class of this name. Only if that returns null does it build one locally, and either result is
 * cached in a static field. CreateValue returns an ECSpatialReferenceValue bound to this class.
 */
using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.Geometry;

using Bentley.Geospatial.SpatialReferenceSystems;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// The struct class describing a reference to a coordinate system
    /// by its authority name and authority code.
    /// </summary>
    [System.Serializable]
    public class ECSpatialReference : ECClass
        {
        public static ECSpatialReference DefaultInstance
            {
            get
                {
                if (null == m_defaultInstance)
                    {
                    m_defaultInstance = (ECSpatialReference) GeometrySchemaLocater.GeometrySchema.GetClass (ECSpatialReference.DefaultTypeName);
                    // The local fallback ensures DefaultInstance does not return null even when
                    // the schema has no such class, so value constructors that rely on it still
                    // get a type.
                    if (null == m_defaultInstance)
                        {
                        m_defaultInstance = new ECSpatialReference();
                        }
                    }

                return m_defaultInstance;
                }
            }

        internal ECSpatialReference()
            : this (ECSpatialReference.DefaultTypeName)
            {
            }
                
        /// <summary>
        /// Accepts any type name and gives it the same struct flags and two string properties. That
        /// lets differently named classes share this layout.
        /// </summary>
        public ECSpatialReference(string typeName)
            : base (typeName)
            {
            m_isCustomAttribute = false;
            m_isDomainClass = false;
            m_isStruct = true;

            IECType primitiveString = ECObjects.ECObjects.StringType;
            ECProperty newProperty = null;

            newProperty = new ECProperty("AuthorityName", primitiveString);
            this.Add(newProperty);
            newProperty = new ECProperty("AuthorityCode", primitiveString);
            this.Add(newProperty);
            }



        /// <summary>
        /// Unlike the struct classes that take a property and a container, this takes no arguments
        /// and returns a value typed by this class.
        /// </summary>
        public virtual ECSpatialReferenceValue CreateValue () { return new ECSpatialReferenceValue(this); }

        /// <summary>
        /// Public and not readonly, so reassigning it changes both the name DefaultInstance looks
        /// up and the name the parameterless constructor uses.
        /// </summary>
        public static string DefaultTypeName = "ECSpatialReference";
        static ECSpatialReference m_defaultInstance = null;
        }               // class ECSpatialReference
    }                   // namespace Bentley.EngineeringContent.Geometry
