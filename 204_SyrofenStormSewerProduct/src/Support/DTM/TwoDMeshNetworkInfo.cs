namespace Syrofen.StormSewerProduct.Support.DTM
{
    // Their caller is the 2D mesh network generator, which lays out the mesh as these nodes and
    // links before it adds them to the model.

    /// <summary>
    /// One node of a generated 2D mesh: its generator id, position (x, y) and ground elevation,
    /// which the break lines may raise.
    /// </summary>
    public class NodeInfo
    {
        public NodeInfo(int id, double x, double y, double groundElevation)
        {
            m_id = id;
            m_x = x;
            m_y = y;
            m_groundElevation = groundElevation;
        }

        public int Id { get { return m_id; } }

        public double X { get { return m_x; } }

        public double Y { get { return m_y; } }

        public double GroundElevation
        {
            get { return m_groundElevation; }
            set { m_groundElevation = value; }
        }

        private int m_id;
        private double m_x;
        private double m_y;
        private double m_groundElevation;
    }

    /// <summary>
    /// One link of a generated 2D mesh between two nodes (by their generator ids), with the
    /// Manning's n of the roughness sub-area its middle lies in.
    /// </summary>
    public class LinkInfo
    {
        public LinkInfo(int id, int startId, int stopId, double manningsN)
        {
            m_id = id;
            m_startId = startId;
            m_stopId = stopId;
            m_manningsN = manningsN;
        }

        public int Id { get { return m_id; } }

        public int StartId { get { return m_startId; } }

        public int StopId { get { return m_stopId; } }

        public double ManningsN { get { return m_manningsN; } }

        private int m_id;
        private int m_startId;
        private int m_stopId;
        private double m_manningsN;
    }
}
