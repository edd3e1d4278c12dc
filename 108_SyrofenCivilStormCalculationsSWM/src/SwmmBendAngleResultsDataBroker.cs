/*
 * Reads the calculated bend angle for a link from the scenario's SWMM output reader. NaN is
 * returned when the reader is closed, the element is not a mapped link, or a different field is
 * requested. Series over time come from NaNDoubleArray for the scenario.
 */
using System;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class SwmmBendAngleResultsDataBroker : SWMMResultRecordDataBrokerBase
    {
        public SwmmBendAngleResultsDataBroker(SWMMResultDataConnection resultDataConnection, string resultRecordName) :
            base(resultDataConnection, resultRecordName)
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            ISW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader(scenarioID);

            // The link index is looked up only after both checks pass; any other case falls
            // through to NaN.
            if (sw2reader.IsOpen() && SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                return GetLinkValue(elementID, scenarioID, fieldTypeName, sw2reader);
            }

            return double.NaN;
        }

        private object GetLinkValue(int elementID, int scenarioID, string fieldTypeName, ISW2ResultReader sw2reader)
        {
            // Converts the element ID into the reader's link position, which is what the link
            // statistics are indexed by.
            int index = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);

            // This is the only field name recognised here.
            if (fieldTypeName == "GVFConduitResults_CalculatedBendAngle")
            {
                return (double)(sw2reader.LinkStatistics.GetResult(LinkStatistics.BendAngle, index));
            }

            return double.NaN;
        } 

        /// <summary>
        /// Element and field are ignored.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            return NaNDoubleArray(scenarioID);
        }
    }
}
