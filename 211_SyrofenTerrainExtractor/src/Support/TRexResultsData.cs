namespace Syrofen.TerrainExtractor.Support
{
    /// <summary>
    /// Holds the target alternative settings and the elevation results for one extraction run.
    /// </summary>
    public class TRexResultsData
    {
        /// <summary>
        /// Alternative IDs start at 0 until a caller assigns them.
        /// </summary>
        private int m_PhysicalAlternative = 0;
        private string m_NewPhysicalAlternativeName;
        private int m_PhysicalParentAlternative = 0;
        private WriteAlternativeType m_WriteAlternativeType;

        // this holds the output data that the different results engines can use;
        private TRexElevationResultManager m_TRexElevationResultManager = null;

        #region Accessors and Mutators


        public int PhysicalAlternative
        {
            get
            {
                return m_PhysicalAlternative;
            }

            set
            {
                m_PhysicalAlternative = value;
            }
        }

        /// <summary>
        /// Only used when creating new alternatives for results.
        /// </summary>
        public string NewPhysicalAlternativeName
        {
            get
            {
                return m_NewPhysicalAlternativeName;
            }

            set
            {
                m_NewPhysicalAlternativeName = value;
            }
        }

        /// <summary>
        /// Only used when creating new alternatives for results.
        /// </summary>
        public int PhysicalParentAlternative
        {
            get
            {
                return m_PhysicalParentAlternative;
            }

            set
            {
                m_PhysicalParentAlternative = value;
            }
        }

        /// <summary>
        /// Only used when creating new alternatives for results.
        /// </summary>
        public WriteAlternativeType WriteAlternativeType
        {
            get
            {
                return m_WriteAlternativeType;
            }

            set
            {
                m_WriteAlternativeType = value;
            }
        }

        public TRexElevationResultManager TRexElevationResultManager
        {
            get
            {
                if (m_TRexElevationResultManager == null)
                {
                    // Created on first access, so this property never returns null.
                    m_TRexElevationResultManager = new TRexElevationResultManager();
                }
                return m_TRexElevationResultManager;
            }
        }
        #endregion Accessors and Mutators
    }
}
