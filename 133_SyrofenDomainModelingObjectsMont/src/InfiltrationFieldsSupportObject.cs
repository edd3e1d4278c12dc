/*
 * Reports whether a kexp column's display unit differs from the US inches-per-hour-per-foot unit,
 * using unit objects fetched from the current unit conversion manager.
 */
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Montana
{
    public class InfiltrationFieldsSupportObject
    {
        private NumericFormatter _InfiltrationPerDepthFormatter;
        private InfiltrationPerUnitDepthUnit _metricUnit;
        private InfiltrationPerUnitDepthUnit _usUnit;

        public InfiltrationFieldsSupportObject(NumericFormatter infFormatter)
        {
            _InfiltrationPerDepthFormatter = infFormatter;
            _metricUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.CentimeterPerHourPerMeterToKexp) as InfiltrationPerUnitDepthUnit;
            _usUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.InchesPerHourPerFeetToKexp) as InfiltrationPerUnitDepthUnit;
        }

        public bool IsConversionNecessary()
        {
            // With no formatter there is no display unit to compare, so no conversion is reported.
            if (_InfiltrationPerDepthFormatter == null)
            {
                return false;
            }

            // Units are compared by name, so any display unit other than the US one, such as the
            // metric unit, gives true.
            return (_InfiltrationPerDepthFormatter.DisplayUnit.Name != _usUnit.Name);
        }
    }
}
