/*
 * Holds a mutable pair of double coordinates whose equality requires both coordinates to match
 * exactly.
 */
namespace Syrofen.Support.Library
{
    public struct HmPointD
    {
        private double m_x;
        private double m_y;

        public static bool operator ==(HmPointD apt1, HmPointD apt2)
        {
            // Doubles are compared exactly, with no tolerance, so 0.1 + 0.2 and 0.3 count as
            // different values.
            return apt1.X == apt2.X && apt1.Y == apt2.Y;
        }

        public static bool operator !=(HmPointD apt1, HmPointD apt2)
        {
            return apt1.X != apt2.X || apt1.Y != apt2.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is HmPointD && this == (HmPointD)obj;
        }

        public override int GetHashCode()
        {
            // XOR is symmetric, so (1, 2) and (2, 1) get the same hash code.
            return m_x.GetHashCode() ^ m_y.GetHashCode();
        }

        public HmPointD(double ax, double ay)
        {
            m_x = ax;
            m_y = ay;
        }
        public double X
        {
            get { return m_x; }
            set { m_x = value; }
        }

        public double Y
        {

            get { return m_y; }
            set { m_y = value; }
        }
    }
}
