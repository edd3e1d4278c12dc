/*
 * Serves link flow results from a scenario's SWMM output reader as doubles, either for one time
 * step or as a whole series. Both methods first check that the reader is open and that the element
 * maps to a link. They then turn the element ID into the reader's link index. Only the two flow
 * field names are answered; any other name gives NaN for a single step but throws for a series.
 */
using System;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.CivilStorm.Calculations;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Calculations.SWMMResultReader;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
	public class SWMMBasicFlowResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        public SWMMBasicFlowResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection, string resultRecordName)
            : base(resultDataConnection, resultRecordName)
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The reader is fetched per scenario, so each scenario's results come from its own
            // output.
            SWMMResultReader resultReader = this.SWMMResultDataConnection.OutputReader(scenarioID);
            if (resultReader.IsOpen() && this.SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                int linkIndex = this.SWMMResultDataConnection.LinkIndex(elementID, scenarioID);

                float elapsed_time, flow_rate, flow_depth, flow_velocity, froude_no;
                float capacity;
                float[] pollut_conc;

                // GetValues fills every link quantity for the step, but only the flow rate is used
                // below.
                resultReader.DynamicResults.LinkResult.GetValues(linkIndex, timeStep,
                    out elapsed_time, out flow_rate, out flow_depth, out flow_velocity, out froude_no,
                    out capacity, out pollut_conc);

                if (fieldTypeName == "BasicFlowResults_Flow" || fieldTypeName == "GutterFlowResults_StartFlow")
                {
                    return Convert.ToDouble(flow_rate, CultureInfo.InvariantCulture);
                }
                else
                {
                    // A mapped link asked for any other field yields NaN rather than an error.
                    return double.NaN;
                }
            }
            else
            {
                // A closed reader, or an element with no mapped link, also yields NaN.
                return double.NaN;
            }
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            double[] doubleValues = null;
            float[] values = null;
            SWMMResultReader resultReader = this.SWMMResultDataConnection.OutputReader(scenarioID);
            if (resultReader.IsOpen() && this.SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                int linkIndex = this.SWMMResultDataConnection.LinkIndex(elementID, scenarioID);

                if (fieldTypeName == "BasicFlowResults_Flow" || fieldTypeName == "GutterFlowResults_StartFlow")
                {
                    values = resultReader.DynamicResults.LinkResult.GetFlowOverTime(linkIndex);
                }
                else
                {
                    // Unlike GetValue, a series request for an unrecognised field throws instead
                    // of returning NaN.
                    throw new IndexOutOfRangeException();
                }
            }
            else
            {
                // The base class supplies a NaN array for the scenario, and because doubleValues
                // is then non-null, the conversion below is skipped.
                doubleValues = base.NaNDoubleArray(scenarioID);
            }
            // doubleValues is still null only on the mapped path, where values holds the float
            // flow series to widen element by element.
            if (doubleValues == null)
            {
                //convert values into doubles.
                doubleValues = new double[values.Length];
                for (int i = 0; i < doubleValues.Length; i++)
                {
                    doubleValues[i] = Convert.ToDouble(values[i], CultureInfo.InvariantCulture);
                }
            }
            return doubleValues;
        }
   }
}
