/*
 * Serves infiltration results for one scenario from its opened hydraulic results file.
 * Time-varying infiltration flow is read from the time-variant results section, and its minimum
 * and maximum come from the time-variant header statistics for an element type. Pond-level
 * infiltration settings and rating tables come from the section that the file header defines for
 * the element. Field names the class does not handle in the dictionary queries go to the base
 * broker. Rating tables come back as collection field list managers whose DataTable is filled row
 * by row from the section reader.
 */
namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network
{
	#region Using Directives

	using System;
    using System.Collections.Generic;
	using System.Collections;
	using System.Data;

	using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Support.Support;

	#endregion

	/// <summary>
	/// RecordFieldBroker for Infiltration results
	/// </summary>
	public class InfiltrationResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resultDataConnection">Interface to result data</param>
		public InfiltrationResultsRecordDataBroker( IResultDataConnection resultDataConnection )
			: base( resultDataConnection, "InfiltrationResults" )
		{
		}

		#region HHResultRecordDataBrokerBase Overrides

		/// <summary>
		/// Gets a single value for the given element
		/// </summary>
		/// <param name="elementID">id of desired element</param>
		/// <param name="scenarioID">desired scenario id</param>
		/// <param name="fieldTypeName">field type</param>
		/// <param name="timeStep">time step</param>
		/// <returns>value</returns>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			// Unlike the dictionary queries, this asks for a reader by element as well as
			// scenario. The result starts as a boxed NaN, so any path that finds no matching data
			// returns NaN rather than null.
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor( elementID, scenarioID );
			object obj = double.NaN;

			// An element missing from the file header skips all lookups and yields NaN.
			if ( fileReader != null && fileReader.HeaderSection.ContainsElement( elementID ) )
			{
                // Field names are matched by exact, case-sensitive string comparison here and in
                // the switch below.
                if (fieldTypeName == "InfiltrationResults_InfiltrationFlow")
                {
                    ITimeVariantFileSectionReader fileSection = fileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
                    // The time-variant reader needs the element's domain element type, which is
                    // looked up from the domain data set for this element ID.
                    return fileSection.GetValueAt(elementID,
                        ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID), timeStep, TimeVariantFieldType.Infiltration);
                }
                else
                {
                    // The header is asked for the Ponds section definition, passing the element ID
                    // for both ID arguments; the definition tells which section holds this
                    // element's infiltration data.
                    IFileSectionDefinition entry =
                        fileReader.HeaderSection.FileSectionDefinitionFor(OutputSectionType.Ponds,
                        elementID, elementID);

                    if (entry == null)
                    {
                        entry = fileReader.HeaderSection.FileSectionDefinitionFor(OutputSectionType.Ponds,
                                                         elementID, elementID);
                    }

			        // With no section definition for the element, every non-flow field falls
			        // through to the NaN default.
			        if (entry != null)
			        {
			            // The section type comes from the definition found above rather than being
			            // fixed, so the reader matches where the header says the data lives.
			            IInfiltrationFileSectionReader fileSection = fileReader.GetSectionOfType(entry.SectionType) as IInfiltrationFileSectionReader;

			            // A field name not listed in this switch leaves it without returning, so
			            // the method ends with NaN.
			            switch (fieldTypeName)
			            {
			                // Table fields return a new collection field list manager built from
			                // the section's rows, not a scalar.
			                case "AverageInfiltrationRatingTable":
			                {
			                    return GetAverageInfiltrationRatingTable(fileSection, elementID);
			                }
			                case "HeadDepthInfiltrationTable":
			                {
			                    return GetHeadDepthInfiltrationRatingTable(fileSection, elementID);
			                }
			                // Count and setting fields return whatever the section reader gives,
			                // boxed as object.
			                case "AverageInfiltrationRatingTableCount":
			                {
			                    return fileSection.GetAverageInfiltrationTableCount(elementID);
			                }
			                case "HeadDepthInfiltrationTableCount":
			                {
			                    return fileSection.GetHeadDepthInfiltrationTableCount(elementID);
			                }
			                case "InfiltrationMethodResult":
			                {
			                    return fileSection.GetInfiltrationMethod(elementID);
			                }
			                case "ConstantType_FlowRateResult":
			                {
			                    return fileSection.GetConstantFlowRate(elementID);
			                }
			                case "AverageInfiltrationType_AverageRateResult":
			                {
			                    return fileSection.GetAverageFlowRate(elementID);
			                }
			                case "InfiltrationHeadDepthType_InfiltrationRateResult":
			                {
			                    return fileSection.GetInfiltrationRate(elementID);
			                }
			                case "InfiltrationHeadDepthType_ExponentResult":
			                {
			                    return fileSection.GetKexp(elementID);
			                }
			            }
			        }
			    }
			}
			return obj;
		}

		/// <summary>
		/// Returns a dictionary of values for the given query parameters
		/// </summary>
		/// <param name="domainElementTypeIDs">domain element type id to filter values by</param>
		/// <param name="scenarioID">scenario id</param>
		/// <param name="fieldTypeName">field type</param>
		/// <param name="timeStep">time step</param>
		/// <returns>dictionary of values by element id and time step</returns>
		public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep)
		{
			// Start with an empty dictionary
			IHmIDToDoubleDictionary valuesDictionary = new HmIDToDoubleHashtable();

			// The reader is chosen by scenario only, because the query spans every element of the
			// given types.
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor( scenarioID );
			if ( fileReader != null )
			{
                // Only infiltration flow is read here; it yields one value per element from the
                // time-variant section at the given time step.
                if (fieldTypeName == "InfiltrationResults_InfiltrationFlow")
                {
                    ITimeVariantFileSectionReader fileSection = fileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
                    // If the time-variant section is absent, the empty dictionary created above is
                    // returned.
                    if (fileSection != null)
                    {
                        valuesDictionary = fileSection.GetValuesAt(domainElementTypeIDs, timeStep, TimeVariantFieldType.Infiltration);
                    }
                }
                else
                {
                    // Any other field is answered by the base broker, whose result is returned
                    // unchanged.
                    return base.GetValues(domainElementTypeIDs, scenarioID, fieldTypeName, timeStep);
                }
			}
			// Still empty when no reader is open for the scenario.
			return valuesDictionary;
		}

        /// <summary>
        /// Returns an array of values over time for the given query parameters
        /// </summary>
        /// <param name="elementID">element id</param>
        /// <param name="scenarioID">scenario id</param>
        /// <param name="fieldTypeName">field type</param>
        /// <returns>array of values</returns>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Default result is a zero-length double array, returned for any field except
            // infiltration flow and for elements not in the file.
            Array valueCollection = new double[0];

            if (fieldTypeName == "InfiltrationResults_InfiltrationFlow")
            {
                // Same element-aware reader lookup as GetValue, so both methods see the same file
                // for an element.
                IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(elementID, scenarioID);

                if (fileReader != null && fileReader.HeaderSection.ContainsElement(elementID))
                {
                    ITimeVariantFileSectionReader fileSection = 
                    fileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;

                    // Yields the full series of infiltration values across all time steps for this
                    // one element.
                    valueCollection = fileSection.GetValuesOverTime(elementID,
                        ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID), 
                        TimeVariantFieldType.Infiltration);
                }
            }
            return valueCollection;
        }

        /// <summary>
        /// Returns a dictionary of values for the given query parameters
        /// </summary>
        /// <param name="elementIDs">element ids</param>
        /// <param name="scenarioID">scenario id</param>
        /// <param name="fieldTypeName">field type</param>
        /// <param name="timeStep">time step</param>
        /// <returns>dictionary of values by element id and time step</returns>
        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Start with an empty dictionary
            IHmIDToDoubleDictionary valuesDictionary = new HmIDToDoubleHashtable();

            // Same pattern as GetValues, but the query names specific elements instead of element
            // types.
            IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(scenarioID);
            if (fileReader != null)
            {
                if (fieldTypeName == "InfiltrationResults_InfiltrationFlow")
                {
                    ITimeVariantFileSectionReader fileSection = fileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
                    if (fileSection != null)
                    {
                        // Returns one value per requested element at the given time step.
                        valuesDictionary = fileSection.GetValuesForElementIds(elementIDs, timeStep, TimeVariantFieldType.Infiltration);
                    }
                }
                else
                {
                    // Fields other than infiltration flow are answered by the base broker.
                    return base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
                }
            }
            // Empty when no reader is open for the scenario, or when the time-variant section is
            // missing.
            return valuesDictionary;
        }

        /// <summary>
		/// Gets the minimum and maximum values for a given element and field type
		/// </summary>
		/// <param name="scenarioID">scenarioID</param>
		/// <param name="elementTypeID">The element type ID</param>
		/// <param name="fieldTypeName">The field type</param>
		/// <param name="max">The maximum</param>
		/// <param name="min">The minimum</param>
		/// <returns>True if the min-max values could be retrieved, false otherwise.</returns>
		protected override bool GetMinMaxValues(int scenarioID, int elementTypeID, string fieldTypeName, ref double max,
			ref double min)
		{
			// Both outputs are zeroed first, so a caller sees 0 and 0 whenever false is returned.
			max = 0;
			min = 0;

            // Infiltration flow is the only field with stored statistics; for any other field this
            // returns false.
            if (fieldTypeName != "InfiltrationResults_InfiltrationFlow")
            {
                return false;
            }

			// bRet is never set, so false is returned only when no reader is open.
			bool bRet = false;
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor( scenarioID );
			if ( fileReader != null )
			{
				ITimeVariantHeaderFileSectionReader fileSection =
					fileReader.GetSectionOfType( OutputSectionType.TimeVariantHeader )
					as ITimeVariantHeaderFileSectionReader;

                // Statistics are kept per element type in the time-variant header, not per
                // element.
                double minVal =
                    fileSection.Header.StatisticFor(
                        elementTypeID, StatisticType.Minimum, TimeVariantFieldType.Infiltration);
                double maxVal =
                    fileSection.Header.StatisticFor(
                        elementTypeID, StatisticType.Maximum, TimeVariantFieldType.Infiltration);

                // A NaN statistic leaves its output at zero: for example, min NaN and max 3.2 give
                // min 0 and max 3.2.
                if (!(Double.IsNaN(minVal)))
                    min = minVal;

                if (!(Double.IsNaN(maxVal)))
                    max = maxVal;

                // True is returned once a reader exists, even when both statistics were NaN and
                // both outputs stayed 0.
                return true;
			}
			return bRet;
		}

		#endregion // HHResultRecordDataBrokerBase Overrides

		#region Private Methods

		/// <summary>
		/// Copies the average infiltration rating table for one element into a new collection field
		/// list manager and returns that manager.
		/// </summary>
		private ICollectionFieldListManager GetAverageInfiltrationRatingTable(IInfiltrationFileSectionReader fileSection,
		                                                                      int id)
		{
            // The field type is taken from the InfiltrationResults result record of the domain
            // data set type; it decides the table layout.
            IResultFieldType fieldType =
                (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("InfiltrationResults").FieldType(
                    "AverageInfiltrationRatingTable");

            DataTable dataTable;
            // Creation also hands out the manager's DataTable through the out parameter; that
            // table is filled below, so the manager returns with the rows loaded.
            ICollectionFieldListManager fieldListManager = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out dataTable);

			// Column names must match those defined by the field type, since the string indexer
			// finds columns by name.
			DataColumn elevationColumn = dataTable.Columns["AverageInfiltrationRatingTable_Elevation"];
			DataColumn totalAreaColumn = dataTable.Columns["AverageInfiltrationRatingTable_TotalArea"];
			DataColumn infiltrationColumn = dataTable.Columns["AverageInfiltrationRatingTable_Infiltration"];

			// BeginLoadData pauses notifications, index upkeep and constraint checks while rows
			// are added; the finally block restores them even when reading fails.
			dataTable.BeginLoadData();
			try
			{
                IList<IInfiltrationResultsRow> rows = fileSection.GetAverageInfiltrationTable(id);

                // One DataRow is added per reader row, in reader order; an empty list leaves the
                // table with no rows.
                for (int i = 0; i < rows.Count; i++)
                {
                    DataRow row = dataTable.NewRow();
                    IInfiltrationResultsRow result = rows[i];

                    row[elevationColumn] = result.Elevation;
                    row[totalAreaColumn] = result.TotalArea;
                    row[infiltrationColumn] = result.Infiltration;

                    dataTable.Rows.Add(row);
                }
			}
			finally
			{
				dataTable.EndLoadData();
			}
            return fieldListManager;
		}

        /// <summary>
        /// Same approach as the average table, but for the head-depth table, whose rows fill seven
        /// columns.
        /// </summary>
        private ICollectionFieldListManager GetHeadDepthInfiltrationRatingTable(IInfiltrationFileSectionReader fileSection,
		                                                                      int id)
		{
            IResultFieldType fieldType =
                (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("InfiltrationResults").FieldType(
                    "HeadDepthInfiltrationTable");

            DataTable dataTable;
            // As above, the out DataTable belongs to the returned manager.
            ICollectionFieldListManager fieldListManager = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out dataTable);

		    DataColumn elevationColumn = dataTable.Columns["HeadDepthInfiltrationTable_Elevation"];
            DataColumn lowElevationColumn = dataTable.Columns["HeadDepthInfiltrationTable_LowElevation"];
            DataColumn headColumn = dataTable.Columns["HeadDepthInfiltrationTable_Head"];
            DataColumn totalAreaColumn = dataTable.Columns["HeadDepthInfiltrationTable_TotalArea"];
            DataColumn edgeAreaColumn = dataTable.Columns["HeadDepthInfiltrationTable_EdgeArea"];
            DataColumn infiltrationColumn = dataTable.Columns["HeadDepthInfiltrationTable_Infiltration"];
            DataColumn totalFlowColumn = dataTable.Columns["HeadDepthInfiltrationTable_TotalFlow"];

			dataTable.BeginLoadData();
			try
			{
                IList<IInfiltrationHeadDepthResultsRow> rows = fileSection.GetHeadDepthInfiltrationTable(id);

                // Each head-depth row fills all seven columns before it is added.
                for (int i = 0; i < rows.Count; i++)
                {
                    IInfiltrationHeadDepthResultsRow result = rows[i];
                    DataRow row = dataTable.NewRow();

                    row[elevationColumn] = result.Elevation;
                    row[lowElevationColumn] = result.LowElevation;
                    row[headColumn] = result.Head;
                    row[totalAreaColumn] = result.TotalArea;
                    row[edgeAreaColumn] = result.EdgeArea;
                    row[infiltrationColumn] = result.Infiltration;
                    row[totalFlowColumn] = result.TotalFlow;

                    dataTable.Rows.Add(row);
                }
			}
			finally
			{
				// Runs whether or not reading the rows throws, so the table never stays in load
				// mode.
				dataTable.EndLoadData();
			}
            return fieldListManager;
		}
		#endregion
	}
}
