/*
 * Serves a scenario's level-pool (pond) routing results by reading them from the scenario's opened
 * results file reader, which comes from the base class's GetOpenedResultsFileReaderFor.
 * Single-value fields come from the Ponds section. The St2OPos and St2ONeg fields are
 * time-variant: they are read from the TimeVariantResults section at one time step, over all time
 * steps, or for a batch of IDs, and their minimum and maximum come from the TimeVariantHeader
 * statistics. The EVQTable field is returned as a collection: an empty table from the base class
 * is filled row by row from the Ponds section. In the batch methods, field names other than the
 * St2 pair go back to the base class.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
	#region Level Pool Routing Results Record Data-Broker
	/// <summary>
	/// Bound to LevelPoolRoutingResultsRecordType through the base constructor. Each override asks
	/// the base for the scenario's reader and returns a default value when none is open.
	/// </summary>
	public class LevelPoolRoutingResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
		#region Constructor
        public LevelPoolRoutingResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, LevelPoolRoutingResultsRecord.LevelPoolRoutingResultsRecordType)
        {
        }

		#endregion

        /// <summary>
        /// Overrides the GetValue method to return the specified field value for the specified element id, snapshot id and result field type
        /// </summary>
        /// <param name="elementID">the element id for the specified element result</param>
        /// <param name="scenarioID"></param>
        /// <param name="fieldTypeName">the result field type for the specified result</param>
        /// <param name="timeStep">the specified snapshot id for the specified result</param>
        /// <returns>The result value as an object</returns>
        public override object GetValue(int elementID, int scenarioID,
	                                    string fieldTypeName, int timeStep)
        {
            // NaN is what the caller gets when no reader is open, the header does not list the
            // element, or the field name matches no case below.
            object elementResult = double.NaN;
            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

            // The header check runs first, so section lookups are only made for elements the
            // results file knows about.
            if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
            {
                // Both sections are fetched whichever field is asked for. Each `as` cast gives
                // null when the section returned is not of that reader type.
                IPondFileSectionReader pondFileSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Ponds)
                    as IPondFileSectionReader;

                ITimeVariantFileSectionReader tvFileSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as 
                    ITimeVariantFileSectionReader;

                // Each case passes only the element ID to a Ponds getter, except the St2 pair,
                // which also needs the time step, and EVQTable, which builds a table.
                switch (fieldTypeName)
                {
                    case LevelPoolRoutingResultsRecord.StartingWSElevation:
                        elementResult = pondFileSection.GetStartingWSElevation(elementID);
                        break;
                    case LevelPoolRoutingResultsRecord.StartingVolume:
                        elementResult = pondFileSection.GetStartingVolume(elementID);
                        break;
                    case LevelPoolRoutingResultsRecord.StartingOutflow:
                        elementResult = pondFileSection.GetStartingOutflow(elementID);
                        break;
                    case LevelPoolRoutingResultsRecord.StartingInfiltration:
                        elementResult = pondFileSection.GetStartingInfiltration(elementID);
                        break;
                    // Matched by a literal string rather than a record constant, so this text must
                    // change if the field is renamed.
                    case "LevelPoolRoutingResults_StartingTotalQout":
                        elementResult = pondFileSection.GetStartingTotalQOut(elementID);
                        break;
                    case LevelPoolRoutingResultsRecord.PeakInflow:
                        elementResult = pondFileSection.GetPeakInflow(elementID);
                        break;
                    case LevelPoolRoutingResultsRecord.PeakInflowTime:
                        elementResult = pondFileSection.GetPeakInflowTime(elementID);
                        break;
                    case LevelPoolRoutingResultsRecord.PeakOutflow:
						elementResult = pondFileSection.GetPeakOutflow(elementID);
                        break;
                    case LevelPoolRoutingResultsRecord.PeakOutflowTime:
						elementResult = pondFileSection.GetPeakOutflowTime(elementID);
                        break;
                    case LevelPoolRoutingResultsRecord.PeakFlowInfiltration:
						elementResult = pondFileSection.GetPeakInfiltration(elementID);
                        break;
                    case LevelPoolRoutingResultsRecord.PeakInfiltrationTime:
                        elementResult = pondFileSection.GetPeakInfiltrationTime(elementID);
                        break;
                    case LevelPoolRoutingResultsRecord.PeakElevation:
						elementResult = pondFileSection.GetPeakElevation(elementID);
                        break;
                    case LevelPoolRoutingResultsRecord.PeakStorage:
						elementResult = pondFileSection.GetPeakStorage(elementID);
                        break;
					// St2OPos maps to TimeVariantFieldType.St2Pos at the requested time step. The
					// element type ID is looked up per element from the domain data set.
					case LevelPoolRoutingResultsRecord.St2OPos:
                        elementResult = tvFileSection.GetValueAt(elementID, 
							ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID), timeStep, 
							TimeVariantFieldType.St2Pos);
                        break;
                    case LevelPoolRoutingResultsRecord.St2ONeg:
						elementResult = tvFileSection.GetValueAt(elementID,
                            ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID), timeStep,
                            TimeVariantFieldType.St2Neg);
						break;
					// TimeIncrement is read from the Ponds section with no time step, like the
					// starting and peak values.
					case LevelPoolRoutingResultsRecord.TimeIncrement:
						elementResult = pondFileSection.GetTimeIncrement(elementID);
                        break;
                    // Unlike every other case, this returns an ICollectionFieldListManager rather
                    // than a number.
                    case "EVQTable":
                        elementResult = EVQTableCollection(elementID, fieldTypeName, pondFileSection);
                        break;
                }
            }

            return elementResult;
        }

	    /// <summary>
	    /// Gets the multiple values.
	    /// </summary>
	    /// <param name="domainElementTypeIDs">The domain element type I ds.</param>
	    /// <param name="scenarioID">The scenario ID.</param>
	    /// <param name="fieldTypeName">Name of the field type.</param>
	    /// <param name="timeStep">The time step.</param>
	    /// <returns></returns>
        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs,
                                              int scenarioID, string fieldTypeName, int timeStep)
        {
            // Returned empty when the field is St2OPos or St2ONeg but no reader is open for the
            // scenario.
            IHmIDToDoubleDictionary elementResults = new HmIDToDoubleHashtable();

			// Only the two time-variant fields are read here. Every other field name goes to the
			// base implementation, whether or not a reader is open.
			if (fieldTypeName == LevelPoolRoutingResultsRecord.St2OPos ||
				fieldTypeName == LevelPoolRoutingResultsRecord.St2ONeg)
			{
                IHHResultsFileReader resultFileReader = GetOpenedResultsFileReaderFor(scenarioID);

    			if (resultFileReader != null)
				{
					// The enclosing check allows only these two names, so one branch always
					// assigns and the default value never reaches the reader.
					TimeVariantFieldType timeVariantFieldType = default(TimeVariantFieldType);
					if(fieldTypeName == LevelPoolRoutingResultsRecord.St2OPos)
						timeVariantFieldType = TimeVariantFieldType.St2Pos;
					else if(fieldTypeName == LevelPoolRoutingResultsRecord.St2ONeg)
						timeVariantFieldType = TimeVariantFieldType.St2Neg;

					ITimeVariantFileSectionReader fileSection = resultFileReader.GetSectionOfType(
						OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;

					// One call reads every element of the given element types at timeStep.
					elementResults = fileSection.GetValuesAt(domainElementTypeIDs, timeStep, timeVariantFieldType);
				}
			}
			else
			{
				return base.GetValues(domainElementTypeIDs, scenarioID, fieldTypeName, timeStep);
			}

			return elementResults;
        }

        public override System.Array GetValuesOverTime(int elementID, int scenarioID,
                                                       string fieldTypeName)
        {
            // An empty array is also the result for any field other than the St2 pair, because
            // this method does not call the base.
            double[] elementResults = new double[0];
            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

            if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
            {
                ITimeVariantFileSectionReader fileSection = resultsFileReader.GetSectionOfType(
                    OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;

                // The element type is fixed to PondElementManager here, whereas GetValue looks it
                // up per element.
                if (fieldTypeName == LevelPoolRoutingResultsRecord.St2OPos)
                    elementResults = fileSection.GetValuesOverTime(elementID,
                        (int)DomainElementType.PondElementManager, TimeVariantFieldType.St2Pos);
                else if (fieldTypeName == LevelPoolRoutingResultsRecord.St2ONeg)
                    elementResults = fileSection.GetValuesOverTime(elementID,
                        (int)DomainElementType.PondElementManager, TimeVariantFieldType.St2Neg);
			}

            return elementResults;
        }

		/// <summary>
		/// Same flow as GetValues, but keyed by element IDs rather than element type IDs. Non-St2
		/// fields go to the base.
		/// </summary>
		public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
		{
			IHmIDToDoubleDictionary elementResults = new HmIDToDoubleHashtable();

			if (fieldTypeName == LevelPoolRoutingResultsRecord.St2OPos ||
				fieldTypeName == LevelPoolRoutingResultsRecord.St2ONeg)
			{
				IHHResultsFileReader resultFileReader = GetOpenedResultsFileReaderFor(scenarioID);

				if (resultFileReader != null)
				{
					TimeVariantFieldType timeVariantFieldType = default(TimeVariantFieldType);
					if (fieldTypeName == LevelPoolRoutingResultsRecord.St2OPos)
						timeVariantFieldType = TimeVariantFieldType.St2Pos;
					else if (fieldTypeName == LevelPoolRoutingResultsRecord.St2ONeg)
						timeVariantFieldType = TimeVariantFieldType.St2Neg;

					ITimeVariantFileSectionReader fileSection = resultFileReader.GetSectionOfType(
						OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;

					elementResults =
						fileSection.GetValuesForElementIds(elementIDs, timeStep, timeVariantFieldType);
				}
			}
			else
			{
				return base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
			}

			return elementResults;
		}

        /// <summary>
        /// Returns false without reading anything for fields other than St2OPos and St2ONeg. max
        /// and min are reset to 0 first, so a NaN statistic leaves 0. For example, a NaN minimum
        /// with a maximum of 12.5 gives min 0 and max 12.5.
        /// </summary>
        protected override bool GetMinMaxValues(int scenarioID, int elementTypeID, string fieldTypeName,
			ref double max, ref double min)
        {
            max = 0;
            min = 0;
            bool handled = false;

            if (fieldTypeName != LevelPoolRoutingResultsRecord.St2OPos &&
                fieldTypeName != LevelPoolRoutingResultsRecord.St2ONeg)
                return false;

            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

            if (resultsFileReader != null)
            {
				TimeVariantFieldType timeVariantFieldType = default(TimeVariantFieldType);
				if(fieldTypeName == LevelPoolRoutingResultsRecord.St2OPos)
					timeVariantFieldType = TimeVariantFieldType.St2Pos;
				else if(fieldTypeName == LevelPoolRoutingResultsRecord.St2ONeg)
					timeVariantFieldType = TimeVariantFieldType.St2Neg;

                ITimeVariantHeaderFileSectionReader fileSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.TimeVariantHeader)
                    as ITimeVariantHeaderFileSectionReader;

				// Statistics are read per element type and field from the TimeVariantHeader
				// section, not from the per-step results.
				double min2 = fileSection.Header.StatisticFor(elementTypeID, StatisticType.Minimum, timeVariantFieldType);
				double max2 = fileSection.Header.StatisticFor(elementTypeID, StatisticType.Maximum, timeVariantFieldType);

				if (!double.IsNaN(min2)) min = min2;
				if (!double.IsNaN(max2)) max = max2;

                // Reported as handled whenever a reader exists, even if both statistics were NaN
                // and the zeros stand.
                handled = true;
            }

            return handled;
        }

        /// <summary>
        /// Builds the EVQ table for one pond: one data row per row that the Ponds section returns
        /// for elementID.
        /// </summary>
        private ICollectionFieldListManager EVQTableCollection(int elementID, string fieldTypeName, IPondFileSectionReader fileSection)
        {
            DataTable resultTable;
            // The field type is found through the base's ResultRecordTypeName and the literal
            // "EVQTable". It defines the table that NewEmptyCollectionFieldListManager hands back.
            IResultFieldType rft = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("EVQTable");

            ICollectionFieldListManager clfm = NewEmptyCollectionFieldListManager(rft, CollectionFieldListManagerBase.NullFilterID, out resultTable);
            // Columns are looked up by literal names, which must match the columns of the table
            // produced for that field type.
            DataColumn dcElevation = resultTable.Columns["EVQTable_Elevation"];
            DataColumn dcOutflow = resultTable.Columns["EVQTable_Outflow"];
            DataColumn dcStorage = resultTable.Columns["EVQTable_Storage"];
            DataColumn dcArea = resultTable.Columns["EVQTable_Area"];
            DataColumn dcInfiltration = resultTable.Columns["EVQTable_Infiltration"];
            DataColumn dcQTotal = resultTable.Columns["EVQTable_QTotal"];
            DataColumn dcST2O = resultTable.Columns["EVQTable_St20"];

            // A null list from the reader is treated as empty, so the caller gets a table with no
            // rows instead of an exception.
            IList<IEVQTableRow> tableRows = fileSection.GetEVQTable(elementID);
            if (tableRows == null)
                tableRows = new List<IEVQTableRow>();

            // BeginLoadData suspends notifications, index upkeep and constraints during the bulk
            // add. EndLoadData in the finally block restores them even if a row assignment throws.
            resultTable.BeginLoadData();

            try
            {
                for (int i = 0; i < tableRows.Count; i++)
                {
                    DataRow dataRow = resultTable.NewRow();
                    IEVQTableRow row = tableRows[i];

                    dataRow[dcElevation] = row.Elevation;
                    dataRow[dcOutflow] = row.Outflow;
                    dataRow[dcStorage] = row.Storage;
                    dataRow[dcArea] = row.Area;
                    dataRow[dcInfiltration] = row.Infiltration;
                    dataRow[dcQTotal] = row.QTotal;
                    dataRow[dcST2O] = row.St20;

                    resultTable.Rows.Add(dataRow);
                }
            }
            finally
            {
                resultTable.EndLoadData();
            }

            // The table filled above came from the same call that produced clfm, which is what the
            // caller receives.
            return clfm;
        }
    }
	#endregion
}
