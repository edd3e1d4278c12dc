/*
 * Holds the two inputs of a pump and motor inertia calculation, brake horsepower at BEP and
 * rotational speed, as plain read-write values.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
    public class PumpAndMotorInertiaCalculatorElement
    {
        public const double DEFAULT_BRAKE_HORSEPOWER_AT_BEP = 0.0;
        public const double DEFAULT_ROTATIONAL_SPEED = 0.0;

        private double m_brakeHorsepowerAtBEP;
        private double m_rotationalSpeed;

        /// <summary>
        /// Both values start at zero.
        /// </summary>
        public PumpAndMotorInertiaCalculatorElement() : this(DEFAULT_BRAKE_HORSEPOWER_AT_BEP, DEFAULT_ROTATIONAL_SPEED) { }

        public PumpAndMotorInertiaCalculatorElement(double brakeHorsepowerAtBEP, double rotationalSpeed)
        {
            m_brakeHorsepowerAtBEP = brakeHorsepowerAtBEP;
            m_rotationalSpeed = rotationalSpeed;
        }

        /// <summary>
        /// No range is enforced; any double, including zero or a negative value, is accepted.
        /// </summary>
        public double BrakeHorsepowerAtBEP
        {
            get { return m_brakeHorsepowerAtBEP; }
            set { m_brakeHorsepowerAtBEP = value; }
        }

        public double RotationalSpeed
        {
            get { return m_rotationalSpeed; }
            set { m_rotationalSpeed = value; }
        }
    }
}
