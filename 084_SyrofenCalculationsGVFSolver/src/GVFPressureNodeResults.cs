/*
 * Holds a label, an integer HmiID and four sanitary values for one pressure node as plain get/set
 * properties, with no validation or computation.
 */
namespace Syrofen.Calculations.GVFSolver
{
	/// <summary>
	/// Summary description for GVFPressureNodeResults.
	/// </summary>
	public class GVFPressureNodeResults
	{
        
        #region Private Members...
        private string m_Label;
        private int m_HmiID;
        private double m_SanitaryPopulation;
        private double m_SanitaryAdjustedPopulation;
        private double m_SanitaryServiceArea;
        private double m_SanitaryBaseLoad;
        
        #endregion

        /// <summary>
        /// All numbers start at 0 and the label at null, so an unset value reads as zero rather
        /// than as missing.
        /// </summary>
        public GVFPressureNodeResults() {}

        #region Public Properties...

        public string Label
        {
            get { return m_Label ; }
            set { m_Label = value ; }
        }

        public int HmiID
        {
            get { return m_HmiID ; }
            set { m_HmiID = value ; }
        }

        public double SanitaryPopulation
        {
            get { return m_SanitaryPopulation ; }
            set { m_SanitaryPopulation = value ; }
        }
        /// <summary>
        /// Stored separately from SanitaryPopulation; nothing here derives one from the other, so
        /// the filler must keep the two consistent.
        /// </summary>
        public double SanitaryAdjustedPopulation
        {
            get { return m_SanitaryAdjustedPopulation ; }
            set { m_SanitaryAdjustedPopulation = value ; }
        }

        public double SanitaryServiceArea
        {
            get { return m_SanitaryServiceArea ; }
            set { m_SanitaryServiceArea = value ; }
        }

        public double SanitaryBaseLoad
        {
            get { return m_SanitaryBaseLoad ; }
            set { m_SanitaryBaseLoad = value ; }
        }
        
        #endregion
	}
}
