using System;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// This subclass of <see cref="ECSurface"/> holds an integer representing the orientation of a planar surface.
    /// </summary>
    [Serializable]
    public class ECOrientableSurface : ECSurface
        {
        /// <summary>
        /// Return an instance of this class
        /// </summary>
        public static ECOrientableSurface DefaultInstance
            {
            // The first read looks the class up by DefaultTypeName in the geometry schema and
            // caches it. If the lookup returns null, nothing is cached and the next read looks it
            // up again.
            get
                {
                // Changing DefaultTypeName after the first successful read does not affect the
                // cached instance.
                if (null == m_defaultInstance)
                    m_defaultInstance = (ECOrientableSurface)GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);
                return m_defaultInstance;
                }
            }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="singletonGeometrySchema"></param>
        internal ECOrientableSurface(IECSchema singletonGeometrySchema)
            : this(DefaultTypeName, singletonGeometrySchema)
            {
            }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal ECOrientableSurface()
            : this(DefaultTypeName, null)
            {
            }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="typeName"></param>
        internal ECOrientableSurface(string typeName)
            : this(typeName, null)
            {
            }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="schema"></param>
        internal ECOrientableSurface(string typeName, IECSchema schema)
            : base(typeName, schema)
            {
            // Every constructor chains here, so each instance, including one built under another
            // type name, gets the Orientation property.
            Initialize();
            }

        private void Initialize()
            {
            ECProperty pDefault = null;
            // Orientation is stored as an integer, as the class summary describes.
            pDefault = new ECProperty("Orientation", ECObjects.ECObjects.IntegerType);
            this.Add(pDefault);
            }

        /// <summary>
        /// Create an <see cref="ECOrientableSurfaceValue"/> for a property of this type.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
            {
            // -1 is passed as the index because this value is not an array member, unlike in
            // CreateArrayMember.
            return new ECOrientableSurfaceValue(property, container, -1);
            }
        /// <summary>
        /// Create an <see cref="ECOrientableSurfaceValue"/> for an array member of a property of this type, located in an array.
        /// </summary>
        /// <param name="owningArray"></param>
        /// <param name="arrayIndex"></param>
        /// <returns></returns>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
            {
            // The member takes its property from the owning array, so every element shares the
            // array's property definition.
            return new ECOrientableSurfaceValue(owningArray.Property, owningArray, arrayIndex);
            }

        /// <summary>
        /// The name of the type in the <see cref="GeometrySchemaLocater.GeometrySchema"/>.
        /// </summary>
        public static string DefaultTypeName = "ECOrientableSurface";
        private static ECOrientableSurface m_defaultInstance = null;
        }
    }
