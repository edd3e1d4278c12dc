using System.Drawing.Drawing2D;

namespace Syrofen.GraphicsLibrary.GDI.Support
{
    /// <summary>
    /// The cap and join settings that GDIDrawingResourceManager puts on every pen it hands out;
    /// they start at the GDI+ pen defaults (flat caps, mitred joins with a limit of 10).
    /// </summary>
    public class PenCapAndJoinData
    {
        private LineCap m_penStartCap = LineCap.Flat;
        private LineCap m_penEndCap = LineCap.Flat;
        private DashCap m_penDashCap = DashCap.Flat;
        private LineJoin m_penLineJoin = LineJoin.Miter;
        private float m_penMiterLimit = 10.0f;

        public LineCap PenStartCap
        {
            get { return m_penStartCap; }
            set { m_penStartCap = value; }
        }

        public LineCap PenEndCap
        {
            get { return m_penEndCap; }
            set { m_penEndCap = value; }
        }

        public DashCap PenDashCap
        {
            get { return m_penDashCap; }
            set { m_penDashCap = value; }
        }

        public LineJoin PenLineJoin
        {
            get { return m_penLineJoin; }
            set { m_penLineJoin = value; }
        }

        public float PenMiterLimit
        {
            get { return m_penMiterLimit; }
            set { m_penMiterLimit = value; }
        }
    }
}
