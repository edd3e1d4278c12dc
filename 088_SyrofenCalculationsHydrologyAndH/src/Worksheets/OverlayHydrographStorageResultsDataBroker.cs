using System;

using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Common;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Worksheets
{
    #region Class: OverlayHydrographStorageResultsDataBroker
    /// <summary>
    /// This is the data broker for the overlay hydrograph storage results record.
    /// </summary>
    public class OverlayHydrographStorageResultsDataBroker : HHResultRecordDataBrokerBase
    {
        #region Constructors
        /// <summary>
        /// Constructor for new data broker to for the overlay hydrograph storage results record type.
        /// </summary>
        /// <param name="resultDataConnection">The data connection for the tabular results that this data broker will populate.</param>
        public OverlayHydrographStorageResultsDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "OverlayHydrographStorageResults")
        {
        }
        #endregion

        #region IResultRecordDataBroker Interface Implementations
        #region Public Methods
        /// <summary>
        /// Return calculated value or an empty value if not calculated.
        /// </summary>
        /// <param name="elementID">The database ID of the element we are looking at results for.</param>
        /// <param name="scenarioID">The database ID of the active scenario.</param>
        /// <param name="fieldTypeName">The field that we are being asked to return results for.</param>
        /// <param name="timeStep">The time step to return a value for.</param>
        /// <returns>The value for the given field for the given element, scenario and time step.</returns>
        public override Object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // NaN is returned when the element has no results or the field name is not matched.
            Object returnValue = double.NaN;
            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(elementID);

            if ( resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
            {
                IWorksheetFileSection worksheetFileSection = resultsFileReader.GetSectionOfType(OutputSectionType.Worksheets) as IWorksheetFileSection;
                // The as-casts need the concrete reader classes; a different implementation behind
                // the section interface gives null and a NullReferenceException below.
                OverlayHydrographFileSectionReader overlayHydrographFileSectionReader = worksheetFileSection.GetWorksheetFileSection(WorksheetType.OverlayHydrographs) as OverlayHydrographFileSectionReader;
                HydrographsFileSectionReader hydrographsFileSectionReader = resultsFileReader.GetSectionOfType(OutputSectionType.Hydrographs) as HydrographsFileSectionReader;
                int hydrograghID;
                switch (fieldTypeName)
                {
                    case "OverlayHydrographStorageResults_EstimatedStorage":
                        returnValue = overlayHydrographFileSectionReader.GetEstimatedStorage(elementID);
                        break;
                    case "OverlayHydrographStorageResults_From":
                        returnValue = overlayHydrographFileSectionReader.GetFromTime(elementID);
                        break;
                    case "OverlayHydrographStorageResults_To":
                        returnValue = overlayHydrographFileSectionReader.GetToTime(elementID);
                        break;
                    case "OverlayHydrographStorageResults_Inflow":
                        hydrograghID = overlayHydrographFileSectionReader.GetInflowHydrographID(elementID);
                        // This field returns the whole flow array of the hydrograph, not a single
                        // value, and the time step is ignored. The same ID is passed for both
                        // arguments.
                        returnValue = hydrographsFileSectionReader.GetFlows(hydrograghID, hydrograghID);
                        break;
                    case "OverlayHydrographStorageResults_Outflow":
                        hydrograghID = overlayHydrographFileSectionReader.GetOutflowHydrographID(elementID);
                        returnValue = hydrographsFileSectionReader.GetFlows(hydrograghID, hydrograghID);
                        break;
                }
            }

            return returnValue;
        }

        #region Overrides
        /// <summary>
        /// Gets an array of values over all time steps.
        /// </summary>
        /// <param name="elementID">The ID of the element.</param>
        /// <param name="scenarioID">The ID of the scenario.</param>
        /// <param name="fieldTypeName">The name of the field type.</param>
        /// <returns>The array of values.</returns>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(elementID);
            // An empty array is returned for fields without a time series, such as estimated
            // storage, From and To.
            double[] returnValues = new double[0];

            if ( resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID) )
            {
                IWorksheetFileSection worksheetFileSection = resultsFileReader.GetSectionOfType(OutputSectionType.Worksheets) as IWorksheetFileSection;
                OverlayHydrographFileSectionReader overlayHydrographFileSectionReader = worksheetFileSection.GetWorksheetFileSection(WorksheetType.OverlayHydrographs) as OverlayHydrographFileSectionReader;
                HydrographsFileSectionReader hydrographsFileSectionReader = resultsFileReader.GetSectionOfType(OutputSectionType.Hydrographs) as HydrographsFileSectionReader;
                int hydrograghID;
                switch (fieldTypeName)
                {
                    case "OverlayHydrographStorageResults_Inflow":
                        hydrograghID = overlayHydrographFileSectionReader.GetInflowHydrographID(elementID);
                        returnValues = hydrographsFileSectionReader.GetFlows(hydrograghID, hydrograghID);
                        break;
                    case "OverlayHydrographStorageResults_Outflow":
                        hydrograghID = overlayHydrographFileSectionReader.GetOutflowHydrographID(elementID);
                        returnValues = hydrographsFileSectionReader.GetFlows(hydrograghID, hydrograghID);
                        break;
                }
            }
            return returnValues;
        }
        #endregion

        #endregion

        #endregion
    }
    #endregion
}
