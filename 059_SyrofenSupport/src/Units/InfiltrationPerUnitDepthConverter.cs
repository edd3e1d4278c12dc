/*
 * Converts infiltration-per-unit-depth values between a base pair of units (inches per hour, feet)
 * and a selected pair given as UnitConversionManager indices. The rate part goes through
 * Unit.ConvertFrom. The result is then multiplied by the depth conversion factor raised to KExp.
 * KExp is set through the owning InfiltrationPerUnitDepthUnit. The selected units are looked up
 * lazily and cached.
 */
using System;
using System.Xml.Serialization;

namespace Syrofen.Support.Units
{
    /// <summary>
    /// Set ups the class with knowledge of conversion and K value
    /// </summary>
    public class InfiltrationPerUnitDepthConverter : IUnitConverter
    {
        public InfiltrationPerUnitDepthConverter(UnitConversionManager.UnitIndex infiltrationUnit, UnitConversionManager.UnitIndex depthUnit)
        {
            _InfiltrationUnitIndex = infiltrationUnit;
            _DepthUnitIndex = depthUnit;
        }

        #region IUnitConverter Members

        public double FromBaseUnit(double adouble)
        {
            // First step: convert the rate from the base infiltration unit into the selected
            // infiltration unit.
            double _adjuststedInfiltration = InfiltrationUnit.ConvertFrom(adouble, BaseInfiltrationUnit);

            // Second step: scale by the depth factor raised to KExp. With the default KExp 1.0
            // this is a plain multiplication by the factor. With KExp 0 the depth units have no
            // effect at all.
            _adjuststedInfiltration *= Math.Pow(DepthUnit.ConversionFactor(BaseDepthUnit), KExp);

            return _adjuststedInfiltration;
        }

        public double ToBaseUnit(double adouble)
        {
            // Reverse path: the rate goes from the selected unit back to the base unit, and the
            // depth factor is taken in the base-to-selected direction.
            double _adjuststedInfiltration = BaseInfiltrationUnit.ConvertFrom(adouble, InfiltrationUnit);

            _adjuststedInfiltration *= Math.Pow(BaseDepthUnit.ConversionFactor(DepthUnit), KExp);

            return _adjuststedInfiltration;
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

        public Unit BaseDepthUnit
        {
            get
            {
                if (_BaseDepthUnit == null)
                {
                    _BaseDepthUnit = Unit.Feet;
                }
                return _BaseDepthUnit;
            }
        }

        public Unit DepthUnit
        {
            get
            {
                if(_DepthUnit==null)
                {
                    // Resolved from UnitConversionManager.Current on the first read only. Later
                    // reads return the cached unit even if the manager has changed.
                    _DepthUnit = UnitConversionManager.Current.UnitAt(_DepthUnitIndex);
                }
                return  _DepthUnit;
            }
        }

        public Unit InfiltrationUnit
        {
            get
            {
                if (_InfiltrationUnit == null)
                {
                    _InfiltrationUnit = UnitConversionManager.Current.UnitAt(_InfiltrationUnitIndex);
                }
                return _InfiltrationUnit;
            }

        }
        #endregion

        #region Private Members

        private UnitConversionManager.UnitIndex _InfiltrationUnitIndex;
        private UnitConversionManager.UnitIndex _DepthUnitIndex;

        private Unit _BaseInfiltrationUnit;
        private Unit _BaseDepthUnit;

        private Unit _InfiltrationUnit;
        private Unit _DepthUnit;

        /// <summary>
        /// The default of 1.0 scales by the depth factor exactly once.
        /// </summary>
        private double _KExp=1.0;

        #endregion

    }
}
