/*
 * Reads single scalar values of the SCS unit hydrograph for a catchment element from a scenario's
 * results file. GetValue takes the scenario's opened reader and checks that the header lists the
 * element. It then casts the catchments section to the unit-hydrograph reader and maps each of
 * eight field names to one getter on that reader. Values are returned directly, not as tables. A
 * missing reader, an unlisted element or an unrecognised field name yields double.NaN.
 */
#region Using Directives

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;

#endregion

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Hydrology.UnitHydrograph
{
    public class SCSUnitHydrographCalculationResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
        public SCSUnitHydrographCalculationResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "SCSUnitHydrographCalculationResults")
        {
        }

        public override object GetValue(int elementID,
                                        int scenarioID,
                                        string fieldTypeName,
                                        int timeStep)
        {
            IHHResultsFileReader dataReader = GetOpenedResultsFileReaderFor(scenarioID);
            object objReturn = double.NaN;

            if (dataReader != null)
            {
                //Check to see if this element has any entries for this Scenario
                if (dataReader.HeaderSection.ContainsElement(elementID))
                {
                    IUnitHydrographCatchmentFileSectionReader section = dataReader.GetSectionOfType(OutputSectionType.Catchments) as IUnitHydrographCatchmentFileSectionReader;

                    // Field names here carry the record type prefix, so a caller must pass a full
                    // name such as SCSUnitHydrographCalculationResults_Tp; the bare suffix falls
                    // through to NaN.
                    switch (fieldTypeName)
                    {
                        case "SCSUnitHydrographCalculationResults_KFactor":
                            objReturn = section.GetKfactor(elementID);
                            break;
                        case "SCSUnitHydrographCalculationResults_qp":
                            objReturn = section.GetUnitPeak(elementID);
                            break;
                        case "SCSUnitHydrographCalculationResults_ShapeFactor":
                            objReturn = section.GetShapeFactor(elementID);
                            break;
                        case "SCSUnitHydrographCalculationResults_ShapeFactorVolume":
                            // The ShapeFactorVolume field is served by GetPercentUnderRisingLimb,
                            // a getter whose name does not match the field. This pairing exists
                            // only in this case label.
                            objReturn = section.GetPercentUnderRisingLimb(elementID);
                            break;
                        case "SCSUnitHydrographCalculationResults_Tb":
                            objReturn = section.GetTotalUnitTime(elementID);
                            break;
                        case "SCSUnitHydrographCalculationResults_Tp":
                            objReturn = section.GetUnitPeakTime(elementID);
                            break;
                        case "SCSUnitHydrographCalculationResults_Tr":
                            objReturn = section.GetUnitRecedingLimb(elementID);
                            break;
                        case "SCSUnitHydrographCalculationResults_TrTp":
                            objReturn = section.GetTrTp(elementID);
                            break;
                        default:
                            // An unrecognised name gets the same NaN as an unlisted element, so a
                            // caller cannot tell the two apart from the result.
                            objReturn = double.NaN;
                            break;
                    }
                }
            }

            return objReturn;
        }
    }
}
