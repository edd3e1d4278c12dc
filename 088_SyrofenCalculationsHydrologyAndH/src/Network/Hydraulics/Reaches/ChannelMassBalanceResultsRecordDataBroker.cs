/*
 * Reads a reach's mass balance figures for one element and scenario out of the results file of the
 * hydrology and hydraulics solver. The constructor registers the broker with the base class under
 * the ChannelMassBalanceResults record name. GetValue gets the scenario's opened results reader
 * from the base, takes its Reaches section as a channel mass balance reader, and maps each
 * supported field name to one getter on that section. Each figure is looked up by element ID
 * alone.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Hydraulics.Reaches
{
    public class ChannelMassBalanceResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
        public ChannelMassBalanceResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "ChannelMassBalanceResults")
        {
        }

        #region IResultRecordDataBroker implementation.

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // NaN is returned in three cases: the scenario has no opened reader, the element is
            // missing from the results header, or the field name matches no case in the switch.
            object returnValue = double.NaN;

            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            // Checking the header first means the section getters are only asked about elements
            // that the results file lists.
            if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
            {
                IChannelMassBalanceFileSectionReader massBalanceSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Reaches) as IChannelMassBalanceFileSectionReader;

                // Each field name maps to exactly one getter. For example,
                // "ChannelMassBalanceResults_HydrographVolumeOut" reads GetHYGVolumeOut for the
                // element.
                switch (fieldTypeName)
                {
                    case "ChannelMassBalanceResults_InitialVolume":
                        returnValue = massBalanceSection.GetInitialVolume(elementID);
                        break;
                    case "ChannelMassBalanceResults_HYGVolumeIn":
                        returnValue = massBalanceSection.GetHYGVolumeIn(elementID);
                        break;
                    case "ChannelMassBalanceResults_Infiltration":
                        returnValue = massBalanceSection.GetInfiltration(elementID);
                        break;
                    case "ChannelMassBalanceResults_HydrographVolumeOut":
                        returnValue = massBalanceSection.GetHYGVolumeOut(elementID);
                        break;
                    case "ChannelMassBalanceResults_RetainedVolume":
                        returnValue = massBalanceSection.GetRetainedVolume(elementID);
                        break;
                    case "ChannelMassBalanceResults_UnroutedVolume":
                        returnValue = massBalanceSection.GetUnroutedVolume(elementID);
                        break;
                    case "ChannelMassBalanceResults_PercentOfInflowVolume":
                        returnValue = massBalanceSection.GetPercentOfInflowVolume(elementID);
                        break;
                }
            }

            return returnValue;
        }

        #endregion
    }
}
