/*
 * Converts drainage coefficient values between a fixed base infiltration unit
 * (Unit.InfiltrationRateInchesPerHour) and an infiltration unit picked by a UnitConversionManager
 * index. Each direction multiplies by a rate conversion factor raised to the power 1 - KExp. The
 * KExp exponent is shared with the owning DrainageCoefficientUnit, which reads and writes it. Both
 * units are looked up on first use and kept afterwards.
 */
using System;
using System.Xml.Serialization;

namespace Syrofen.Support.Units
{
    /// <summary>
    /// A unit converter class for drainage coefficients
    /// </summary>
    public class DrainageCoefficientUnitConverter : IUnitConverter
    {
        public DrainageCoefficientUnitConverter(UnitConversionManager.UnitIndex infiltrationUnit)
        {
            _InfiltrationUnitIndex = infiltrationUnit;
        }

        #region IUnitConverter Members

        /// <summary>
        /// defaults to rate
        /// </summary>
        public double FromBaseUnit(double adouble)
        {
            double _adjuststedInfiltration = BaseInfiltrationUnit.ConversionFactor(InfiltrationUnit);

            // Multiplies by the base-to-selected factor raised to 1 - KExp. With the default KExp
            // of 1.0 the exponent is 0, so the value passes through unchanged. With KExp 0.5 and a
            // factor of 4, the multiplier is 4^0.5 = 2.
            return adouble * Math.Pow(_adjuststedInfiltration, 1.0 - KExp);
        }

        /// <summary>
        /// defaults to rate input
        /// </summary>
        public double ToBaseUnit(double adouble)
        {
            // Same formula as FromBaseUnit, but with the factor taken in the opposite direction. A
            // round trip returns the starting value when the two factors are reciprocals.
            double _adjuststedInfiltration = InfiltrationUnit.ConversionFactor(BaseInfiltrationUnit);

            return adouble * Math.Pow(_adjuststedInfiltration, 1.0 - KExp);
        }

        #endregion

        #region Public Properties

        public double KExp
        {
            get { return _KExp; }
            set { _KExp = value; }
        }

        public Unit BaseInfiltrationUnit
        {
            get
            {
                if (_BaseInfiltrationUnit == null)
                {
                    _BaseInfiltrationUnit = Unit.InfiltrationRateInchesPerHour;
                }
                return _BaseInfiltrationUnit;
            }
        }

        public Unit InfiltrationUnit
        {
            get
            {
                if (_InfiltrationUnit == null)
                {
                    // The unit is resolved from UnitConversionManager.Current on first access, not
                    // in the constructor. It is then cached, so later changes to the manager do
                    // not reach this converter.
                    _InfiltrationUnit = UnitConversionManager.Current.UnitAt(_InfiltrationUnitIndex);
                }
                return _InfiltrationUnit;
            }

        }
        #endregion

        #region Private Members

        private UnitConversionManager.UnitIndex _InfiltrationUnitIndex;

        private Unit _BaseInfiltrationUnit;

        private Unit _InfiltrationUnit;

        /// <summary>
        /// The default of 1.0 makes both conversions identity operations until KExp is set.
        /// </summary>
        private double _KExp=1.0;

        #endregion

    }
}
