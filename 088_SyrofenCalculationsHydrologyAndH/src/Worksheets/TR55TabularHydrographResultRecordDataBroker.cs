/*
 * Serves TR-55 tabular hydrograph flows only as a series over time. GetValue answers NaN for every
 * field. GetValuesOverTime reads the TR-55 tabular hydrograph worksheet from the element's opened
 * results file and returns its flows for the given scenario.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Worksheets
{
    public class TR55TabularHydrographResultRecordDataBroker : HHResultRecordDataBrokerBase
    {
        public TR55TabularHydrographResultRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "TR55TabularHydrographResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            return double.NaN;
        }

        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Callers get this empty array when the reader is missing, when the header does not
            // list the element, or when the field is not the flow field.
            double[] result = new double[0];
            var fileReader = GetOpenedResultsFileReaderFor(elementID);
            if (fileReader != null && fileReader.HeaderSection.ContainsElement(elementID))
            {
                var directInflowReader = fileReader.GetSectionOfType(OutputSectionType.Worksheets) as IWorksheetFileSection;
                var reader = directInflowReader.GetWorksheetFileSection(WorksheetType.TR55TabularHydrograph) as IWorksheetTr55TabularHydrographReader;
                // The flow array is returned directly, so a match skips the empty default.
                if ("TR55TabularHydrographResults_Flow" == fieldTypeName)
                {
                    return reader.GetFlowsFor(scenarioID);
                }
            }
            return result;
        }
    }
}
