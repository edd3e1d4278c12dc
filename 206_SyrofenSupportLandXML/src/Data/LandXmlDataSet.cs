/*
 * Holds the data for one export: Project, Units and Watershed elements created along with the set,
 * plus a list of pipe networks kept in the order they are added.
 */
namespace Syrofen.Support.LandXML.Data
{
    public class LandXmlDataSet
    {
        #region Members

        private System.Collections.ArrayList m_PipeNetworks = new System.Collections.ArrayList();

        private ProjectLandXmlElement m_ProjectLandXmlDataElement = new ProjectLandXmlElement();
        private UnitsLandXmlElement m_UnitsLandXmlElement = new UnitsLandXmlElement();
        private WatershedLandXmlElement m_WatershedsElement = new WatershedLandXmlElement();

        #endregion


        public LandXmlDataSet()
        {
        }

        public LandXmlDataElement GetElement(string elName)
        {
            // Names are matched exactly and case-sensitively; any other name returns null.
            switch (elName)
            {
                case "Project":
                    return m_ProjectLandXmlDataElement;
                case "Units":
                    return m_UnitsLandXmlElement;
                case "Watershed":
                    return m_WatershedsElement;
                default:
                    return null;
            }
        }

        public void AddPipeNetwork(PipeNetworkElement network)
        {
            m_PipeNetworks.Add(network);
        }

        public int PipeNetworkCount
        {
            get
            {
                return m_PipeNetworks.Count;
            }
        }

        public PipeNetworkElement GetPipeNetwork(int index)
        {
            // The cast expects entries added through AddPipeNetwork; an index outside 0 to
            // PipeNetworkCount-1 throws ArgumentOutOfRangeException.
            return (PipeNetworkElement)m_PipeNetworks[index];
        }
    }
}
