using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.ModelBuilder
{
    /// <summary>
    /// Import options for spatial data. The default unit is feet, the connectivity tolerance is
    /// 1.0, spatial connectivity is off, missing nodes are created, and there is no spatial
    /// reference.
    /// </summary>
    public class HmExternalDatabaseSpatialOptions
    {
        private bool m_establishConnectivitySpatially = false;
        private Unit m_coordinateUnit = Unit.Feet; 
        private double m_spatialConnectivityTolerance = 1.0;
        private bool m_createMissingTopologyNode = true;
        private bool m_HasSpatialReference = false;
        /// <summary>
        /// Stays "NONE" until a reference is set. Turning HasSpatialReference off resets it to
        /// "NONE".
        /// </summary>
        private string m_SpatialReference = SPATIAL_REFERENCE_NONE; // Optional string to hold reference as name from spatial reference XML file.

        private IDomainDataSet m_domainDataSet;
        public const string SPATIAL_REFERENCE_NONE = "NONE";

        /// <summary>
        /// Constructs a new Spatial Options object for the given <see cref="IDomainDataSet"/>
        /// </summary>
        /// <param name="dataSet">The domain data set this options object is for</param>
        public HmExternalDatabaseSpatialOptions(IDomainDataSet dataSet)
        {
            m_domainDataSet = dataSet;
        }

        /// <summary>
        /// Gets the coordinate unit of the data to be imported
        /// </summary>
        public Unit CoordinateUnit
        {
            get { return m_coordinateUnit; }
            set { m_coordinateUnit = value; }
        }

        /// <summary>
        /// Gets whether or not to establish connectivity spatially
        /// </summary>
        public bool ShouldEstablishConnectivitySpatially
        {
            get { return m_establishConnectivitySpatially; }
            set { m_establishConnectivitySpatially = value; }
        }

        /// <summary>
        /// Gets the tolerance value in the unit specified by <see cref="Unit"/> below
        /// </summary>
        public double SpatialConnectivityTolerance
        {
            get { return m_spatialConnectivityTolerance; }
            set { m_spatialConnectivityTolerance = value; }
        }

        /// <summary>
        /// Direct accessor of <see cref="SpatialConnectivityTolerance"/> in feet
        /// </summary>
        public double ToleranceInFeet
        {
            get
            {
                // If the data set has no PressurePipe element type, indexing [0] throws
                // ArgumentOutOfRangeException.
                Unit un = UnitConversionManager.Current.UnitAt(((IUnitizedField) DomainDataSet.DomainElementManager((int) GetElementTypesForShapeType( DomainElementShapeType.Polyline)[0]).DomainElementField
                    ("HMIGeometry", "HmiDataSetGeometry")).WorkingUnitIndex);
                // SpatialConnectivityTolerance is taken to be in that working unit, not in
                // CoordinateUnit.
                return Unit.Feet.ConvertFrom(SpatialConnectivityTolerance, un);
            }
        }

        /// <summary>
        /// Gets whether to create a missing <see cref="ITopologyNodeView"/> at the end of a <see cref="ITopologyLink"/> feature disconnect
        /// </summary>
        public bool ShouldCreateMissingTopologyNode
        {
            get { return m_createMissingTopologyNode; }
            set { m_createMissingTopologyNode = value; }
        }

        /// <summary>
        /// Gets or sets whether the import file has a known spatial reference
        /// </summary>
        public bool HasSpatialReference
        {
            get { return m_HasSpatialReference; }
            set
            {
                m_HasSpatialReference = value;

                // Only clearing the flag changes the reference. Setting the flag to true leaves
                // SpatialReference as it was, which may still be "NONE".
                if (!m_HasSpatialReference)
                {
                    SpatialReference = SPATIAL_REFERENCE_NONE;
                } // if
            }
        }

        /// <summary>
        /// Gets or sets the name of the file's spatial reference
        /// </summary>
        public string SpatialReference
        {
            get { return m_SpatialReference; }
            set { m_SpatialReference = value; }
        }

        /// <summary>
        /// Method to return all the <see cref="IDomainElementType"/> object ids that are of the same <see cref="DomainElementShapeType"/> as the given shape type
        /// </summary>
        /// <param name="shapeType">The <see cref="DomainElementShapeType"/> to match</param>
        /// <returns>The <see cref="ArrayList"/> of <see cref="IElementType"/> id's</returns>
        private ArrayList GetElementTypesForShapeType(DomainElementShapeType shapeType)
        {
            ArrayList retVal = new ArrayList();

            // Collects the element type ids in the order they are enumerated, so the "first" match
            // in ToleranceInFeet depends on that order. If nothing matches, the list is empty.
            DomainElementTypeCollection dets = DomainDataSet.DomainDataSetType().DomainElementTypes(false);
            foreach (IDomainElementType det in dets)
            {
                if (det.DomainElementShapeType() == shapeType)
                {
                    retVal.Add(det.Id);
                }
            }

            return retVal;
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }        
    }
}
