/*
 * Holds user-entered soil parameters as plain settable values. These are four rainfall depths in
 * millimeters named AMC1 to AMC4, the fc and fo rates in millimeters per hour, and K per hour. No
 * validation or non-zero defaults are applied.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.ILSAX
{
    public class ILSAXUserDefinedSoilType : IILSAXUserDefinedSoilType
    {
        #region Constructor

        public ILSAXUserDefinedSoilType()
        { }

        #endregion

        public double AMC1RainfallDepthMillimeters { get; set; }
        public double AMC2RainfallDepthMillimeters { get; set; }
        public double AMC3RainfallDepthMillimeters { get; set; }
        public double AMC4RainfallDepthMillimeters { get; set; }
        public double fcMillimeterPerHour { get; set; }
        public double foMillimeterPerHour { get; set; }
        public double KPerHour { get; set; }
    }
}
