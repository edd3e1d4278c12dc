using System;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets;
using Syrofen.Calculations.HHSolver.Domain;


namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Worksheets
{
    #region Class: MinimumDrainTimeResultDataBroker
    /// <summary>
    /// This is the data broker for the minimum drain time results record.
    /// </summary>
    public class MinimumDrainTimeResultDataBroker : HHResultRecordDataBrokerBase
    {
        #region Constructors
        /// <summary>
        /// Constructor for new data broker to for the minimum drain time results record type.
        /// </summary>
        /// <param name="resultDataConnection">The data connection for the tabular results that this data broker will populate.</param>
        public MinimumDrainTimeResultDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "MinDrainTimeResults")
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
            // NaN is returned when there are no results or the field name is not one of the five
            // listed.
            Object returnValue = double.NaN;

            // The reader is looked up by scenario ID, unlike the first flush and overlay brokers,
            // which use element ID.
            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            if ( resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID) )
            {
                IWorksheetFileSection worksheetFileSection = resultsFileReader.GetSectionOfType(OutputSectionType.Worksheets) as IWorksheetFileSection;
                IWorksheetMinimumDrainTimeFileSection minDrainTimeFileSection = worksheetFileSection.GetWorksheetFileSection(WorksheetType.MinimumDrainTime) as IWorksheetMinimumDrainTimeFileSection;
                // The values come from the pond recorded in the drain-time worksheet section, not
                // from the requested element; elementID only controls whether anything is read at
                // all.
                int pondID = minDrainTimeFileSection.GetPondID();
                // As with the worksheet section, a missing time-variant section leaves this
                // reference null, and any field lookup below would then throw.
                ITimeVariantFileSectionReader timeVariantSectionReader = resultsFileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
                switch (fieldTypeName)
                {
                    case "MinDrainTimeResults_Inflow":
                        returnValue = timeVariantSectionReader.GetValueAt(pondID, ResultDataConnection.DomainDataSet.DomainElementTypeID(pondID), timeStep, TimeVariantFieldType.Total); 
                        break;
                    case "MinDrainTimeResults_Outflow":
                        returnValue = timeVariantSectionReader.GetValueAt(pondID, ResultDataConnection.DomainDataSet.DomainElementTypeID(pondID), timeStep, TimeVariantFieldType.Outflow); 
                        break;
                    case "MinDrainTimeResults_Elevation":
                        returnValue = timeVariantSectionReader.GetValueAt(pondID, ResultDataConnection.DomainDataSet.DomainElementTypeID(pondID), timeStep, TimeVariantFieldType.Elevation); 
                        break;
                    case "MinDrainTimeResults_Volume":
                        returnValue = timeVariantSectionReader.GetValueAt(pondID, ResultDataConnection.DomainDataSet.DomainElementTypeID(pondID), timeStep, TimeVariantFieldType.Volume); 
                        break;
                    case "MinDrainTimeResults_Infiltration":
                        // Infiltration is read from the engine's OtherFlow field.
                        returnValue = timeVariantSectionReader.GetValueAt(pondID, ResultDataConnection.DomainDataSet.DomainElementTypeID(pondID), timeStep, TimeVariantFieldType.Infiltration); 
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
            // An empty array is returned, rather than null, when there are no results or the field
            // name is not recognised.
            double[] returnValue = new double[0];
            
            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            if ( resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID) )
            {
                IWorksheetFileSection worksheetFileSection = resultsFileReader.GetSectionOfType(OutputSectionType.Worksheets) as IWorksheetFileSection;
                IWorksheetMinimumDrainTimeFileSection minDrainTimeFileSection = worksheetFileSection.GetWorksheetFileSection(WorksheetType.MinimumDrainTime) as IWorksheetMinimumDrainTimeFileSection;
                int pondID = minDrainTimeFileSection.GetPondID();
                ITimeVariantFileSectionReader timeVariantSectionReader = resultsFileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
                switch (fieldTypeName)
                {
                    case "MinDrainTimeResults_Inflow":
                        returnValue = timeVariantSectionReader.GetValuesOverTime(pondID, ResultDataConnection.DomainDataSet.DomainElementTypeID(pondID), TimeVariantFieldType.Total); 
                        break;
                    case "MinDrainTimeResults_Outflow":
                        returnValue = timeVariantSectionReader.GetValuesOverTime(pondID, ResultDataConnection.DomainDataSet.DomainElementTypeID(pondID), TimeVariantFieldType.Outflow);
                        break;
                    case "MinDrainTimeResults_Elevation":
                        returnValue = timeVariantSectionReader.GetValuesOverTime(pondID, ResultDataConnection.DomainDataSet.DomainElementTypeID(pondID), TimeVariantFieldType.Elevation);
                        break;
                    case "MinDrainTimeResults_Volume":
                        returnValue = timeVariantSectionReader.GetValuesOverTime(pondID, ResultDataConnection.DomainDataSet.DomainElementTypeID(pondID), TimeVariantFieldType.Volume);
                        break;
                    case "MinDrainTimeResults_Infiltration":
                        returnValue = timeVariantSectionReader.GetValuesOverTime(pondID, ResultDataConnection.DomainDataSet.DomainElementTypeID(pondID), TimeVariantFieldType.Infiltration);
                        break;
                }
            }

            return returnValue;
        }
        #endregion

        #endregion

        #endregion
    }
    #endregion
}
