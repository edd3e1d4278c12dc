/*
 * Stores one mutable pair of doubles, a bend angle and a bend loss coefficient, for use as one
 * point of a curve. Nothing here checks either value's range or the order of points, so any rule
 * about the shape of a curve must be kept by the code that builds and reads the list.
 */
#region Namespaces

using Syrofen.Calculations.Support;

#endregion

namespace Syrofen.Calculations.StormSewer.Support
{
    public class BendAngleBendLossCurveElement
    {
        /// <summary>
        /// Leaves both values at 0.0, the default for double, until the properties are assigned.
        /// </summary>
        public BendAngleBendLossCurveElement() : base()
        {
        }

        public BendAngleBendLossCurveElement(double bendAngle, double bendLossCoefficient) : base()
        {
            BendAngle = bendAngle;
            BendLossCoefficient = bendLossCoefficient;
        }

        public double BendAngle
        {
            get
            {
                return m_doubleBendAngle;
            }
            set
            {
                m_doubleBendAngle = value;
            }
        }

        public double BendLossCoefficient
        {
            get
            {
                return m_doubleBendLossCoefficient;
            }
            set
            {
                m_doubleBendLossCoefficient = value;
            }
        }

        private double m_doubleBendAngle;
        private double m_doubleBendLossCoefficient;
    }
}
