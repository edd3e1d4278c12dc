namespace Bentley.EngineeringContent.Geometry
{
    using System;
    using Bentley.Exceptions;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Instance;

    /// <summary>
    /// External CLI class that defines the Arc curve segment in extended entity data.
    /// </summary>
    [Serializable]
    public class ECArc : ECCurveSegment
    {
        /// <summary>
        /// Default name string of this class
        /// </summary>
        public static string DefaultTypeName = "ECArc";
        /// <summary>
        /// This is filled on first read of DefaultInstance and then reused by every caller. There
        /// is no lock, so two threads reading it together may each look up the class.
        /// </summary>
        private static ECArc m_defaultInstance = null;

        /// <summary>
        /// Gets the default instance.
        /// </summary>
        public static ECArc DefaultInstance
        {
            get
            {
                if (null == m_defaultInstance)
                   m_defaultInstance = (ECArc)GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);

                return m_defaultInstance;
            }
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        internal ECArc() : this(null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="singletonGeometrySchema">
        /// null == use a new instance of the schema, 
        /// not null means set this new object's schema to the provided schema.
        /// </param>
        internal ECArc(IECSchema singletonGeometrySchema) : base(DefaultTypeName)
        {
            // The point type comes from the given schema when there is one, so Center, StartPoint
            // and EndPoint refer to that schema's point class. Without a schema, a new ECPoint is
            // created for this class alone.
            IECType PointType = null;

            if (null != singletonGeometrySchema)
            {
                this.m_schema = singletonGeometrySchema;

                // If the schema has no point class, this leaves PointType null and the three point
                // properties are created with a null type.
                PointType = singletonGeometrySchema.GetClass(ECPoint.DefaultTypeName);
            }
            else
            {
                PointType = new ECPoint();
            }

            IECType DoubleType = ECObjects.DoubleType;

            ECProperty prop = null;
            
            // The property names added here are the same strings that ECArcValue looks up in its
            // indexer and passes to SetProperty, so renaming one here needs the same change there.
            prop = new ECProperty("Center", PointType);
            this.Add(prop);

            prop = new ECProperty("StartPoint", PointType);
            this.Add(prop);

            prop = new ECProperty("EndPoint", PointType);
            this.Add(prop);
            
            prop = new ECProperty("Rotation", DoubleType);
            this.Add(prop);

            prop = new ECProperty("PrimaryAxisLength", DoubleType);
            this.Add(prop);

            prop = new ECProperty("SecondaryAxisLength", DoubleType);
            this.Add(prop);

            prop = new ECProperty("StartAngle", DoubleType);
            this.Add(prop);

            prop = new ECProperty("SweepAngle", DoubleType);
            this.Add(prop);
        }

        /// <summary>
        /// Creates an IECPropertyValue instance for a property of this ECStructType
        /// </summary>
        /// <param name="property">Property to create value for</param>
        /// <param name="container">The container for the created property value</param>
        /// <returns>The newly created property value</returns>
        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
        {
            return new ECArcValue(property, container, -1);
        }

        /// <summary>
        /// Creates an IECPropertyValue instance that represents a member of an array of this struct type.
        /// </summary>
        /// <param name="owningArray">The array that will contain this member</param>
        /// <param name="arrayIndex">The index of this member</param>
        /// <returns>The new struct array member</returns>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
        {
            // Array members take the owning array's property and their position in it, while
            // CreateValue uses -1 to mark a value that is not in an array.
            return new ECArcValue(owningArray.Property, owningArray, arrayIndex);
        }
    }
}
