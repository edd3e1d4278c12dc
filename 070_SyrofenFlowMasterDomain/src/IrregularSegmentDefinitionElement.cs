/*
 * Holds one segment of an irregular section: the range of station indices it spans and its
 * roughness values, with no logic beyond get and set.
 */
namespace Syrofen.FlowMaster.Domain
{
    public class IrregularSegmentDefinitionElement
    {
        #region Private variables

        /// <summary>
        /// The value -1 means no station is assigned yet. IrregularSegmentDefinitionManager sets
        /// these to zero-based indices into the station list.
        /// </summary>
        private int m_StartingStation = -1;
        private int m_EndingStation = -1;
        /// <summary>
        /// Both roughness values are 0 until set.
        /// </summary>
        private double m_RoughnessCoefficient;
        private double m_RoughnessHeight;

        #endregion

        #region Public Properties
        public int StartingStation
        {
            get { return m_StartingStation; }
            set { m_StartingStation = value; }
        }

        public int EndingStation
        {
            get { return m_EndingStation; }
            set { m_EndingStation = value; }
        }

        public double RoughnessCoefficient
        {
            get { return m_RoughnessCoefficient; }
            set { m_RoughnessCoefficient = value; }
        }

        public double RoughnessHeight
        {
            get { return m_RoughnessHeight; }
            set { m_RoughnessHeight = value; }
        }
        #endregion

        #region Construction

        public IrregularSegmentDefinitionElement()
		{
		}

		#endregion
	}
}
