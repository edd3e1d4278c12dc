/*
 * Holds one station and elevation pair, with no validation of either value.
 */
namespace Syrofen.FlowMaster.Domain
{
    public class IrregularSectionDefinitionElement
    {
        private double m_Station;
        private double m_Elevation;

        public double Station
        {
            get { return m_Station; }
            set { m_Station = value; }
        }

        public double Elevation
        {
            get { return m_Elevation; }
            set { m_Elevation = value; }
        }
    }
}
