/*
 * Holds a spatial reference's name code, an optional label and a DTM filter level. It can be built
 * from a bare name code or from a geo coordinate system object. The name code is fixed after
 * construction, while the label and filter level can be changed through their setters.
 */
namespace Syrofen.TerrainExtractor.Support
{
    using Bentley.GeoCoordinates;

    /// <summary>
    /// Represents the spatial reference used for a dtm or data source.
    /// </summary>
    public class BentleySpatialReference : IBentleySpatialReference
    {
        #region Fields (3) 

        private string m_SpatialReferenceNameCode;
        private string m_SpatialReferenceLabel;
        /// <summary>
        /// Starts at 4 with either constructor; only the setter changes it.
        /// </summary>
        private int m_DTMFilterLevel = 4;

        #endregion Fields 
        #region Constructors (2) 

        /// <summary>
        /// Label stays null when built this way until it is assigned.
        /// </summary>
        public BentleySpatialReference(string spatialReferenceNameCode)
        {
            this.m_SpatialReferenceNameCode = spatialReferenceNameCode;
        }

        public BentleySpatialReference(BaseGeoCoordinateSystem spatialReference)
        {
            // The system's Name becomes the fixed code and its Description the label; a null
            // argument throws here on the member access.
            this.m_SpatialReferenceNameCode = spatialReference.Name;
            this.Label = spatialReference.Description;
        }

        #endregion Constructors 
        #region Properties (3) 

        public string SpatialReferenceNameCode
        {
            get { return m_SpatialReferenceNameCode; }
        }

        public string Label
        {
            get { return m_SpatialReferenceLabel; }
            set { m_SpatialReferenceLabel = value; }
        }

        public int DTMFilterLevel
        {
            get { return m_DTMFilterLevel; }
            set { m_DTMFilterLevel = value; }
        }

        #endregion Properties 
    }
}
