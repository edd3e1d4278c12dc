/*
 * Holds a spatial filter made of a column name, a comparison operator and a reference ring, and
 * writes these values to a text dump. The ring is stored in a protected field so that a subclass
 * can fill or clear it itself. ReferenceGeometry is virtual, and both Dump and Clone read it
 * through the property, so an override changes what they report and copy.
 */
using System.IO;
using Bentley.Geospatial.Support;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.ECObjects;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// A concrete instance of IECSpatialFilter
    /// </summary>
    public class ECSpatialFilter : IECSpatialFilter
    {
        /// <summary>
        /// Name of the spatial column the filter applies to; it is stored as given without checks.
        /// </summary>
        private string m_spatialColumn;
        private ECSpatialComparisonOperations m_spatialOperator;
        /// <summary>
        /// Protected so a subclass can cache a derived ring here and reset it to null.
        /// </summary>
        protected IOgcCurveRing m_geometry;

        /// <summary>
        /// SpatialColumn property
        /// </summary>
        public virtual string SpatialColumn
        {
            get { return m_spatialColumn; }
            set { m_spatialColumn = value; }
        }

        /// <summary>
        /// SpatialComparisonOperator property
        /// </summary>
        public virtual ECSpatialComparisonOperations SpatialComparisonOperator
        {
            get { return m_spatialOperator; }
            set { m_spatialOperator = value; }
        }


        /// <summary>
        /// Root Level Dump implementation.
        /// </summary>
        public virtual void Dump(TextWriter writer, string preStr)
        {
            writer.WriteLine(preStr + "IECSpatialFilter.SpatialColumn = <" + this.SpatialColumn + ">");
            writer.WriteLine(preStr + "IECSpatialFilter.SpatialComparisonOperator = <" + this.SpatialComparisonOperator + ">");
            writer.WriteLine(preStr + "IECSpatialFilter.ReferenceGeometry:");

            // The ring is only dumped, indented two extra spaces, when it implements IECDump; a
            // null ring yields just the header line.
            IECDump ecReferenceGeometry = this.ReferenceGeometry as IECDump;

            if (null != ecReferenceGeometry)
                ecReferenceGeometry.Dump(writer, preStr + "  ");
        }

        /// <summary>
        /// Root Level ReferenceGeometry implementation.
        /// </summary>
        public virtual IOgcCurveRing ReferenceGeometry
        {
            get
            {
                return m_geometry;
            }
            set
            {
                m_geometry = value;
            }
        }

        /// <summary>
        /// Construct an ECSpatialFilter
        /// </summary>
        /// <param name="spatialColumn">SQL column name</param>
        /// <param name="spatialComparisonOperator">Operator to apply</param>
        /// <param name="geometry">Reference object</param>
        public ECSpatialFilter( string                              spatialColumn,
                                ECSpatialComparisonOperations       spatialComparisonOperator,
                                IOgcCurveRing                       geometry )
        {
            // All three values are stored as given, with no null checks; a null geometry leaves
            // ReferenceGeometry null until it is set.
            m_spatialColumn = spatialColumn;
            m_spatialOperator = spatialComparisonOperator;
            m_geometry = geometry;
        }

        /// <summary>
        /// Clone yourself.
        /// </summary>
        public virtual object Clone()
        {
            // Create the new object
            ECSpatialFilter returnValue = new ECSpatialFilter( this.SpatialColumn,
                                                               this.SpatialComparisonOperator,
                                                               this.ReferenceGeometry );

            // The copy gets the same ring object, not a duplicate, so changes made through the
            // ring's own members show in both filters.
            return returnValue;
        }
    }
}
