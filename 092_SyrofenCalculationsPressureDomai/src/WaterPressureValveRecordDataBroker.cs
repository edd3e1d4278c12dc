using Syrofen.Domain;
using Syrofen.Calculations.Pressure.ResultsReader;


namespace Syrofen.Calculations.Pressure.Domain
{
    /// <summary>
    /// Result broker for pressure valves in the "IdahoPressureValveResults" field group.
    /// </summary>
    public sealed class WaterPressureValveRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        public WaterPressureValveRecordDataBroker(
                IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoPressureValveResults")
        {
        }

        
        /// <summary>
        /// RENDATIA = pressure / (SG × 0.4335...) + elevation. For example, SG 1, pressure 43.35 and
        /// elevation 10 give about 110.
        /// </summary>
        private double GetRendatiaFromPressure(double elevation, double pressure, double specificGravity)
        {
            return pressure / (specificGravity * 0.43352750395833334) + elevation;
        }
    }
}
