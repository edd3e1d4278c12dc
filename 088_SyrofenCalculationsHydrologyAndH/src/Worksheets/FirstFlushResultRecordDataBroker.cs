using System;

using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;


namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Worksheets
{
    #region Class: FirstFlushResultRecordDataBroker
    /// <summary>
    /// This is the data broker for the first flush results record.
    /// </summary>
    public class FirstFlushResultRecordDataBroker : HHResultRecordDataBrokerBase
    {
        #region Constructors
        /// <summary>
        /// Constructor for new data broker to for the first flush results record type.
        /// </summary>
        /// <param name="resultDataConnection">The data connection for the tabular results that this data broker will populate.</param>
        public FirstFlushResultRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "FirstFlushResults")
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Return calculated value or an empty value if not calculated.
        /// </summary>
        /// <param name="elementID">The database ID of the element we are looking at results for.</param>
        /// <param name="scenarioID">The database ID of the active scenario.</param>
        /// <param name="fieldTypeName">The field that we are being asked to return results for.</param>
        /// <param name="timeStep">The time step to return a value for.  For first flush, this has no effect. </param>
        /// <returns>The value for the given field for the given element, scenario and time step.</returns>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // NaN is returned when no results are available for the element, or when the field
            // name is not the first flush volume.
            Object returnValue = double.NaN;
            // The reader is looked up by element ID, not by scenario ID.
            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(elementID);

            if ( resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
            {
                IWorksheetFileSection worksheetFileSection = resultsFileReader.GetSectionOfType(OutputSectionType.Worksheets) as IWorksheetFileSection;
                // The casts are not null-checked, so a results file without a worksheet section or
                // a first flush section throws here.
                IWorksheetFirstFlushFileSection firstFlushFileSection = worksheetFileSection.GetWorksheetFileSection(WorksheetType.FirstFlush) as IWorksheetFirstFlushFileSection;
                if (fieldTypeName == "FirstFlushResults_FirstFlushVolume")
                {
                    returnValue = firstFlushFileSection.GetFirstFlushVolume();
                }
            }
            return returnValue;
        }
        #endregion
    }
    #endregion
}
