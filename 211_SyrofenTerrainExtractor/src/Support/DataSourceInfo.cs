/*
 * Pairs a display label with a DEM type and an optional file extension, and bases equality and
 * hashing on the DEM type alone. Two instances that share a type but differ in label or extension
 * therefore compare equal and hash alike, so a hashed set keeps at most one entry per type.
 */
namespace Syrofen.TerrainExtractor.Support
{
    using Syrofen.TerrainExtractor.Data.Store;

    /// <summary>
    /// Provides a label, dem type, and an optional file extension for a data source.
    /// </summary>
    public class DataSourceInfo
    {
        #region Fields (3) 

        string m_Label;
        DemTypes m_DEMType;
        /// <summary>
        /// Left null by the constructor; only the setter fills it.
        /// </summary>
        string m_FileExtension;

        #endregion Fields 

        #region Constructors (1) 

        public DataSourceInfo(string label, DemTypes demType)
        {
            m_Label = label;
            m_DEMType = demType;
        }

        #endregion Constructors 

        #region Properties (3) 

        public string Label
        {
            get { return m_Label; }
            set { m_Label = value; }
        }

        public DemTypes DEMType
        {
            get { return m_DEMType; }
            set { m_DEMType = value; }
        }

        public string FileExtension
        {
            get { return m_FileExtension; }
            set { m_FileExtension = value; }
        }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (2) 

        public override int GetHashCode()
        {
            // Uses the enum's integer value, which matches Equals comparing only the type.
            return (int)DEMType;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is DataSourceInfo))
            {
                return false;
            }
            // Label and FileExtension play no part in the comparison.
            return ((DataSourceInfo)obj).DEMType == this.DEMType;
        }

        #endregion Methods
    }
}
