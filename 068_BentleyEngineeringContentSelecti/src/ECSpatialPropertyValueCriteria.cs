using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Geometry;
using Bentley.Ogc.Geometry;
using System;
using System.IO;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// The ECSpatialPropertyValueCriteria class is used to represent search criteria that compares the spatial value of a particular ECProperty with the <see cref="IOgcGeometry"/> returned by that instance.
    /// </summary>
    [Serializable]
    public class ECSpatialPropertyValueCriteria : ECPropertyValueCriteria, IECSpatialPropertyValueCriteria, Bentley.ECObjects.IECDump
    {
        private ECSpatialComparisonOperations m_spatialOperator;
        private IOgcGeometry m_geometry;

        /// <summary>The spatial comparison operation to perform between this comparison geometry and the geometry value of the queried property in the returned ECClass.</summary>
        /// This property has no affect on the property if the comparison geometry is not of the same spatial type as the property it is querying.
        public virtual ECSpatialComparisonOperations SpatialOperator
        {
            get { return m_spatialOperator; }
            set { m_spatialOperator = value; }
        }

        /// <summary>The <see cref="IOgcGeometry"/> object that is to be compared with the geometry value of the queried property in the ECClass that is being searched.</summary>
        public virtual IOgcGeometry Geometry
        {
            get { return m_geometry; }
            set { m_geometry = value; }
        }

        /// <summary>
        /// Constructs a criteria that performs a geometric comparison against geometry properties of ECClasses.
        /// </summary>
        /// <param name="propertyName">name of the ECProperty</param>
        /// <param name="propertyType">type of th ECProperty (should always be "point" in this case)</param>
        /// <param name="spatialOperator">ECSpatialComparisonOperations enum value</param>
        public ECSpatialPropertyValueCriteria (String propertyName, IECType propertyType, ECSpatialComparisonOperations spatialOperator) : base (propertyName, propertyType)
        {
            m_spatialOperator = spatialOperator;
            // Geometry starts as an empty curve ring rather than null, so Dump and Clone have an
            // object to work with.
            m_geometry = new ECCurveRingValue (null, null, -1);
        }

        /// <summary>This method outputs the content of this object (for debugging)</summary>
        /// <param name="output">The TextWriter object to send the output to</param>
        /// <param name="linePrefix">Each line output will be prefixed by this string. If null, an empty string will be
        /// used.</param>.
        public override void Dump (TextWriter output, String linePrefix)
        {
            base.Dump (output, linePrefix);

            output.WriteLine (linePrefix + "IECSpatialPropertyValueCriteria.SpatialOperator = <" + SpatialOperator + ">");

            output.WriteLine (linePrefix + "IECSpatialPropertyValueCriteria.Geometry:");

            // Geometry that cannot be dumped is reported the same as missing geometry.
            if (null != Geometry)
            {
                Bentley.ECObjects.IECDump dumpable = Geometry as Bentley.ECObjects.IECDump;

                if (null != dumpable)
                {
                    dumpable.Dump(output, linePrefix + "  ");
                    return;
                }
            }

            output.WriteLine (linePrefix + "  NOT SET");
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        IECCriteria IECCriteria.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        public virtual IECSpatialPropertyValueCriteria Clone()
        {
            ECSpatialPropertyValueCriteria newCriteria = new ECSpatialPropertyValueCriteria (PropertyName, PropertyType, SpatialOperator);

            if (null != m_geometry)
            {
                // The geometry must implement ICloneable; if its clone is not an IOgcGeometry the
                // copy ends up with null geometry.
                newCriteria.m_geometry = ((ICloneable) m_geometry).Clone() as IOgcGeometry;
            }

            if (PropertyContext != null)
                newCriteria.PropertyContext = PropertyContext.Clone();

            return newCriteria;
        }
        #endregion
    }
}
