/*
 * Computes headloss by taking the inflow and outflow hydraulic grades from the
 * "BoundingHydraulicGradeResults" broker, for one step or for every step. The scenario's output
 * reader is only checked for being open; the values themselves come from the other broker. A
 * closed reader, or a NaN grade on either side, gives NaN for one step or a NaN array for a
 * series.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Dynamic.Domain
{
    /// <summary>
    /// Headloss is the hydraulic grade in minus the hydraulic grade out, read from the bounding-RENDATIA
    /// broker. fieldTypeName is not checked. For example, 105.2 in and 104.7 out gives 0.5.
    /// </summary>
    public class FLDBasicHeadlossResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        public FLDBasicHeadlossResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "BasicHeadlossResults")
        { ; }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var reader = FLDResultDataConnection.OutputReader(scenarioID);
            if (!reader.IsOpen())
            {
                return double.NaN;
            }

            var rendatiaRrdb = FLDResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
            // Both grades are unboxed as double, so the bounding broker must return doubles for
            // these field names.
            double fromRendatia = (double)rendatiaRrdb.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", timeStep);
            double toRendatia = (double)rendatiaRrdb.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut", timeStep);
            if (Double.IsNaN(fromRendatia) || Double.IsNaN(toRendatia))
            {
                return double.NaN;
            }

            return fromRendatia - toRendatia;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var reader = FLDResultDataConnection.OutputReader(scenarioID);
            if (!reader.IsOpen())
            {
                return NaNDoubleArray(scenarioID);
            }

            var rendatiaRrdb = FLDResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
            // Time step 0 is probed first. If either grade is NaN there, the whole series is
            // reported as NaN without the full series being read, even if later steps would have
            // values.
            double fromRendatia = (double) rendatiaRrdb.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn", 0);
            double toRendatia = (double) rendatiaRrdb.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut", 0);
            if (Double.IsNaN(fromRendatia) || Double.IsNaN(toRendatia))
            {
                return NaNDoubleArray(scenarioID);
            }

            double[] fromRendatiaValues = (double[]) rendatiaRrdb.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
            double[] toRendatiaValues = (double[]) rendatiaRrdb.GetValuesOverTime(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");

            // The length comes from the inflow series, so the outflow series must be at least as
            // long. For example, inflow [105.2, 104.0] and outflow [104.7, 103.9] give about [0.5,
            // 0.1].
            int len = fromRendatiaValues.Length;
            double[] results = new double[len];
            for (int i = 0; i < len; i++)
            {
                results[i] = fromRendatiaValues[i] - toRendatiaValues[i];
            }
            return results;
        }
    }
}
