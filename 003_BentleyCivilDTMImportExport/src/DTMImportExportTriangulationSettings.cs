namespace Bentley.Civil.DTM.ImportExport
{
    /// <summary>
    /// This class encapsulates settings that would be passed to the DTM.Triangulate method
    /// </summary>
    public class DTMImportExportTriangulationSettings 
    {
        /// <summary>
        /// Tolerances are in the DTM's own units; the defaults apply when the parameterless
        /// constructor is used.
        /// </summary>
        private double m_pointTolerance = 0.0001;
        private double m_lineTolerance = 0.0001;
        private DTMEdgeOption m_edgeOption = DTMEdgeOption.Forward;
        // maximum length of the triangle edge allowed, if not in the results
        // it will be removed
        private double m_maxSideLength = 100;

        /// <summary>
        /// Constructs a TriangulationSettings object with empty initial values
        /// </summary>
        public DTMImportExportTriangulationSettings()
        {
        }

        /// <summary>
        /// Constructs a TriangulationSettings object with the specified values
        /// </summary>
        /// <param name="pointTolerance"></param>
        /// <param name="lineTolerance"></param>
        /// <param name="edgeOption"></param>
        /// <param name="maxSideLength"></param>
        public DTMImportExportTriangulationSettings(double pointTolerance, double lineTolerance, DTMEdgeOption edgeOption,
            double maxSideLength)
        {
            m_pointTolerance = pointTolerance;
            m_lineTolerance = lineTolerance;
            m_edgeOption = edgeOption;
            m_maxSideLength = maxSideLength;
        }

        /// <summary>
        /// Sets and retrieves the point tolerance
        /// </summary>
        public double PointTolerance
        {
            get { return m_pointTolerance; }
            set { m_pointTolerance = value; }
        }

        /// <summary>
        /// Sets and retrieves the line tolerance
        /// </summary>
        public double LineTolerance
        {
            get { return m_lineTolerance; }
            set { m_lineTolerance = value; }
        }

        /// <summary>
        /// Sets and retrieves the case when needing to triangulation line strings to enforce
        /// </summary>
        public DTMEdgeOption EdgeOption
        {
            get { return m_edgeOption; }
            set { m_edgeOption = value; }
        }

        /// <summary>
        /// Sets and retrieves the maximum length of any side during triangulation (removes any not within the bounds).
        /// </summary>
        public double MaxSideLength
        {
            get { return m_maxSideLength; }
            set { m_maxSideLength = value; }
        }
    }
}
