/*
 * Holds one elevation result: a label and an elevation, plus the element type and ID numbers it
 * belongs to.
 */
namespace Syrofen.TerrainExtractor.Support
{
    public class TRexElevationResult
    {
        private string m_Label;
        private double m_Elevation;
        private int m_ElementType;

        private int m_ElementID;

        /// <summary>
        /// Chains to the two-argument constructor, giving an empty label and zero elevation.
        /// ElementType and ElementID stay 0 in both constructors until they are set.
        /// </summary>
        public TRexElevationResult()
            : this(string.Empty, 0.0d)
        {
        }
        public TRexElevationResult(string label, double elevation)
        {
            m_Label = label;
            m_Elevation = elevation;
        }
        
        public string Label
        {
            get { return m_Label; }
            set { m_Label = value; }
        }
        public double Elevation
        {
            get { return m_Elevation; }
            set { m_Elevation = value; }
        }

        public int ElementType
        {
            get { return m_ElementType; }
            set { m_ElementType = value; }
        }

        public int ElementID
        {
            get { return m_ElementID; }
            set { m_ElementID = value; }
        }


    }
}
