/*
 * Serves pressure valve results over time. The calculated pressure setting comes straight from the
 * reader. The hydraulic grade setting divides that setting by specific gravity times a fixed
 * factor and adds the valve's elevation. Missing results, an unknown link or any other field name
 * return NaNDoubleArray.
 */
using Syrofen.Domain;
using Syrofen.Calculations.Pressure.ResultsReader;


namespace Syrofen.Calculations.Pressure.Domain
{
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

        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
            string valveId = elementID.ToString();

            if (reader != null && reader.LinkIDExists(valveId))
            {
                if (fieldTypeName.Equals("IdahoPressureValveResults_CalculatedPressureSetting"))
                    return reader.GetSettingsForAllTimeSteps(valveId);
                if (fieldTypeName.Equals("IdahoPressureValveResults_CalculatedHydraulicGradeSetting"))
                {
                    double elevation = System.Convert.ToDouble(ResultDataConnection.DomainDataSet.DomainElementManager(GetDomainElementTypeOf(elementID)).DomainElementField("Physical_NodeElevation", "Physical").GetValue(elementID));
                    double[] settings = reader.GetSettingsForAllTimeSteps(valveId);
                    double[] grades = new double[settings.Length];
                    for (int i = 0; i < settings.Length; i++)
                        grades[i] = GetRendatiaFromPressure(elevation, settings[i], reader.LiquidSpecificGravity);
                    return grades;
                }
            }
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Returns the element's domain type ID, which selects the DomainElementManager used for
        /// the elevation lookup.
        /// </summary>
        private int GetDomainElementTypeOf(int elementID)
        {
            return ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
        }
    }
}
