// Stand-in for DevExpress.XtraPrinting.PaddingInfo: the inner space of a control, given in units
// of Dpi per inch (100 = hundredths of an inch, the report unit).
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public struct PaddingInfo
    {
        int m_left;
        int m_right;
        int m_top;
        int m_bottom;
        float m_dpi;

        public PaddingInfo(int left, int right, int top, int bottom)
            : this(left, right, top, bottom, GraphicsDpi.HundredthsOfAnInch)
        {
        }

        public PaddingInfo(int left, int right, int top, int bottom, float dpi)
        {
            m_left = left;
            m_right = right;
            m_top = top;
            m_bottom = bottom;
            m_dpi = dpi;
        }

        public PaddingInfo(int left, int right, int top, int bottom, GraphicsUnit unit)
            : this(left, right, top, bottom, GraphicsDpi.UnitToDpi(unit))
        {
        }

        public int Left { get { return m_left; } set { m_left = value; } }
        public int Right { get { return m_right; } set { m_right = value; } }
        public int Top { get { return m_top; } set { m_top = value; } }
        public int Bottom { get { return m_bottom; } set { m_bottom = value; } }
        public float Dpi { get { return m_dpi == 0 ? GraphicsDpi.HundredthsOfAnInch : m_dpi; } set { m_dpi = value; } }

        /// <summary>
        /// The sides in hundredths of an inch: left, top, right, bottom.
        /// </summary>
        public RectangleF ToHundredths()
        {
            float factor = GraphicsDpi.HundredthsOfAnInch / Dpi;
            return RectangleF.FromLTRB(m_left * factor, m_top * factor, m_right * factor, m_bottom * factor);
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}, {3}", m_left, m_right, m_top, m_bottom);
        }
    }
}
