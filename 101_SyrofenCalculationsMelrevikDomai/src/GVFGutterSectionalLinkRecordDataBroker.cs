/*
 * Answers result queries for a gutter link by reading per-section values from the gutter detail
 * output and loading them into in-memory collection tables. GetValue first checks three things:
 * the gravity output is open, the output knows the link, and gutter results exist for the
 * scenario. If the gutter output is still closed it is opened on demand, and only then does the
 * method dispatch on the field name. Section counts come from the dataset geometry, while each
 * collection builder starts from an empty typed collection, adds one row per section index and
 * compares values with the gutter's design depth and spread. Without results, callers get zero,
 * false or an empty collection instead of an error.
 */
using System;
using System.Data;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Domain;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class GVFGutterSectionalLinkRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		/// <summary>
		/// Element type ID passed to DomainElementManager when reading the gutter section count
		/// field.
		/// </summary>
		private const int GutterElementTypeID = 10;

		public GVFGutterSectionalLinkRecordDataBroker(MelrevikResultDataConnection resultDataConnection) :
			base(resultDataConnection, "GutterSectionalLinkResults")
		{
		}

		/// <summary>
		/// Known field names return an int, a bool or an ICollectionFieldListManager, so callers
		/// must check the type of the returned object.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase reader = outputWrapper.GetOutputReaderFor(scenarioID);
			// If the reader is closed, the short-circuit skips the link check.
			bool hasResults = reader.IsOpen() && reader.IsGutterLinkValid(elementID);

			GutterDetailsOutputReaderWrapper gutterOutputWrapper = StormSewerResultDataConnection.GetGutterOutputReaderFor(scenarioID);
			GutterDetailsOutputReader gutterOutputReader = gutterOutputWrapper.GetOutputReaderFor(scenarioID);
			// Because of &&, HasResults_Gutters is only asked when the gravity output already
			// knows this link.
			hasResults = hasResults && StormSewerResultDataConnection.HasResults_Gutters(scenarioID);

			// The gutter output is opened only when results are known to exist and the wrapper is
			// still closed. hasResults is then rechecked, so a failed open leads to the empty
			// answers below.
			if (hasResults && !gutterOutputWrapper.IsOpen())
			{
				StormSewerResultDataConnection.OpenGutterResults(scenarioID);
				hasResults = hasResults && gutterOutputWrapper.IsOpen();
			}

			switch (fieldTypeName)
			{
				case "GutterSectionsResultsCount":
				case "GutterSectionStatisicsCount":
					// Both count fields return the same geometry-based count, which matches the
					// number of rows the collection builders add.
					return hasResults ? GetSectionCount(elementID, scenarioID) : 0;
				case "GutterSectionsResults":
					if (!hasResults)
					{
						// The empty collection is built from the same field type as the filled
						// one.
						return GetEmptyGutterSectionResultsCollection();
					}
					return NewLinkSectionDynamicResultsCollection(gutterOutputReader, elementID, scenarioID, timeStep, hasResults);
				case "GutterSectionStatisics":
					if (!hasResults)
					{
						return GetEmptyGutterSectionStatsResultsCollection();
					}
					return NewLinkStatsSectionResultsCollection(gutterOutputReader, elementID, scenarioID, hasResults);
				case "GutterSectionalLinkResults_DesignConstraintsViolated":
				case "GutterSectionalLinkResults_DesignConstraintViolatedAtTime":
					// With no results the answer is a boxed false, not NaN.
					return hasResults ? GetIsDesignConstraintsViolatedOnLink(gutterOutputReader, elementID, scenarioID) : false;
			}

			return Double.NaN;
		}

		/// <summary>
		/// Reads the count from dataset geometry rather than the output file. The stored value must
		/// be a boxed int, or the unboxing cast throws.
		/// </summary>
		private int GetSectionCount(int gutterElementID, int scenarioID)
		{
			IDomainElementManager gutterDomainElementManager = CurrentDataSet.DomainElementManager(GutterElementTypeID);
			IField sectionCountField = gutterDomainElementManager.DomainElementField("GutterSectionCollectionCount", "HmiDataSetGeometry");
			return (int)sectionCountField.GetValue(gutterElementID);
		}

		/// <summary>
		/// Both flags are read before combining, so both lookups always run; spread false and depth
		/// true gives true.
		/// </summary>
		private bool GetIsDesignConstraintsViolatedOnLink(GutterDetailsOutputReader reader, int elementID, int scenarioID)
		{
			bool isSpreadExceeded = reader.GetLinkStatsBoolResultValue(elementID, "GutterLinkStats_IsSpreadEverExceeded");
			bool isDepthExceeded = reader.GetLinkStatsBoolResultValue(elementID, "GutterLinkStats_IsDepthEverExceeded");

			return isSpreadExceeded || isDepthExceeded;
		}

		private IGutterSectionDynamicResultRecord GetSectionDynamicResults(GutterDetailsOutputReader outputReader,
			int gutterElementID, int scenarioID, int timeStep, int sectionIdx)
		{
			IGutterSectionDynamicResultRecord results = new GutterSectionDynamicResultRecord();

			// Every section is read at the time step the caller asked for.
			int timestep = timeStep;
			// Six fields are read by name for one section index into a fresh record, so every call
			// goes back to the reader.
			results.DistanceFromStart = outputReader.GetDoubleSectionResultAtTime(timestep, gutterElementID, sectionIdx, "GutterSection_DistanceFromStart");
			results.InvertElevation = outputReader.GetDoubleSectionResultAtTime(timestep, gutterElementID, sectionIdx, "GutterSection_Invert");
			results.DepthOut_Computed = outputReader.GetDoubleSectionResultAtTime(timestep, gutterElementID, sectionIdx, "GutterSection_DepthOut");
			results.SpreadOut_Computed = outputReader.GetDoubleSectionResultAtTime(timestep, gutterElementID, sectionIdx, "GutterSection_SpreadOut");
			results.Flow = outputReader.GetDoubleSectionResultAtTime(timestep, gutterElementID, sectionIdx, "GutterSection_Flow");
			results.VelocityOut_Computed = outputReader.GetDoubleSectionResultAtTime(timestep, gutterElementID, sectionIdx, "GutterSection_VelocityOut");

			return results;
		}

		private IGutterSectionStatsResultRecord GetSectionStatsResults(GutterDetailsOutputReader outputReader,
			int gutterElementID, int scenarioID, int sectionIdx)
		{
			IGutterSectionStatsResultRecord results = new GutterSectionStatsResultRecord();

			// Statistics cover the whole run, so no time step is passed, and the two flags use the
			// separate bool accessor.
			results.MaxDepth = outputReader.GetSectionStatsResultValue(gutterElementID, sectionIdx, "GutterSectionStats_MaxDepth");
			results.MaxSpread = outputReader.GetSectionStatsResultValue(gutterElementID, sectionIdx, "GutterSectionStats_MaxSpread");
			results.TimeOfMaxSpread = (int)outputReader.GetSectionStatsResultValue(gutterElementID, sectionIdx, "GutterSectionStats_TimeOfMaxSpread");
			results.IsDepthEverExceeded = outputReader.GetSectionStatsResultBoolValue(gutterElementID, sectionIdx, "GutterSectionStats_IsDepthEverExceeded");
			results.IsSpreadEverExceeded = outputReader.GetSectionStatsResultBoolValue(gutterElementID, sectionIdx, "GutterSectionStats_IsSpreadEverExceeded");

			return results;
		}

		/// <summary>
		/// Creates a new GutterEngineDataFactory on each call, which is why the builders call this
		/// once before their loops. The result supplies DesignDepth and DesignSpread.
		/// </summary>
		private IGutter GetGutter(int elementID, int scenarioID)
		{
			GutterEngineDataFactory dataFactory = new GutterEngineDataFactory(ResultDataConnection.DomainDataSet, scenarioID);
			GutterData gutterData = dataFactory.GutterLoader.GetElement(elementID);

			return gutterData;
		}

		/// <summary>
		/// A constraint of zero or less counts as not set and never flags. With constraint 0.15, a
		/// value of 0.2 gives true, 0.15 gives false, and any value against 0 gives false.
		/// </summary>
		private bool ValueViolatesConstraint(double value, double constraint)
		{
			return (constraint > 0 && value > constraint);
		}

		/// <summary>
		/// Looks up the GutterSectionsResults field type on this broker's result record type and
		/// asks for an empty, unfiltered collection. Callers reach its table by casting the
		/// returned collection.
		/// </summary>
		private ICollectionFieldListManager GetEmptyGutterSectionResultsCollection()
		{
			DataTable testTable;
			IResultFieldType testFieldType = (IResultFieldType)StormSewerResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("GutterSectionsResults");
			return NewEmptyCollectionFieldListManager(testFieldType, CollectionFieldListManagerBase.NullFilterID, out testTable);
		}

		private ICollectionFieldListManager GetEmptyGutterSectionStatsResultsCollection()
		{
			DataTable testTable;
			IResultFieldType testFieldType = (IResultFieldType)StormSewerResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType("GutterSectionStatisics");
			return NewEmptyCollectionFieldListManager(testFieldType, CollectionFieldListManagerBase.NullFilterID, out testTable);
		}

		private ICollectionFieldListManager NewLinkSectionDynamicResultsCollection(GutterDetailsOutputReader outputReader, int elementID, int scenarioID, int timeStep, bool hasResults)
		{
			ICollectionFieldListManager result = GetEmptyGutterSectionResultsCollection();
			// The collection must be an InMemoryCollectionFieldListManagerBase to expose a
			// DataTable, otherwise this cast throws.
			var table = ((InMemoryCollectionFieldListManagerBase)result).DataTable;
			int numberOfSections = GetSectionCount(elementID, scenarioID);

			// With no results or no sections, the empty collection is returned and no gutter data
			// is loaded.
			if (!hasResults || numberOfSections == 0)
			{
				return result;
			}

			DataColumn distColumn = table.Columns["GutterSectionsResults_Distance"];
			DataColumn flowColumn = table.Columns["GutterSectionsResults_Flow"];
			DataColumn elevationColumn = table.Columns["GutterSectionsResults_Elevation"];
			DataColumn depthColumn = table.Columns["GutterSectionsResults_Depth"];
			DataColumn spreadColumn = table.Columns["GutterSectionsResults_Spread"];
			DataColumn velColumn = table.Columns["GutterSectionsResults_Velocity"];
			DataColumn depthConstraintViolatedAtTimeColumn = table.Columns["GutterSectionsResults_DepthConstraintViolatedAtTime"];
			DataColumn spreadConstraintViolatedAtTimeColumn = table.Columns["GutterSectionsResults_SpreadConstraintViolatedAtTime"];

			// BeginLoadData suspends notifications, index upkeep and constraints while rows are
			// added, and EndLoadData below restores them, so the two must stay paired.
			table.BeginLoadData();
			IGutter gutterData = GetGutter(elementID, scenarioID);

			// One row per section in index order; with 3 sections, rows come from indexes 0, 1 and
			// 2.
			for (int sectionIdx = 0; sectionIdx < numberOfSections; sectionIdx++)
			{
				IGutterSectionDynamicResultRecord resultRecord = GetSectionDynamicResults(outputReader, elementID, scenarioID, timeStep, sectionIdx);

				DataRow row = table.NewRow();
				row[distColumn] = resultRecord.DistanceFromStart;
				row[flowColumn] = resultRecord.Flow;
				row[elevationColumn] = resultRecord.InvertElevation;
				row[depthColumn] = resultRecord.DepthOut_Computed;
				row[spreadColumn] = resultRecord.SpreadOut_Computed;
				row[velColumn] = resultRecord.VelocityOut_Computed;
				// These flags compare this time step's depth and spread with the gutter's design
				// values; depth 0.12 against a design of 0.10 gives true.
				row[depthConstraintViolatedAtTimeColumn] = ValueViolatesConstraint(resultRecord.DepthOut_Computed, gutterData.DesignDepth);
				row[spreadConstraintViolatedAtTimeColumn] = ValueViolatesConstraint(resultRecord.SpreadOut_Computed, gutterData.DesignSpread);

				table.Rows.Add(row);
			}

			table.EndLoadData();

			return result;
		}

		private ICollectionFieldListManager NewLinkStatsSectionResultsCollection(GutterDetailsOutputReader outputReader, int elementID, int scenarioID, bool hasResults)
		{
			ICollectionFieldListManager result = GetEmptyGutterSectionStatsResultsCollection();
			var table = ((InMemoryCollectionFieldListManagerBase)result).DataTable;
			int numberOfSections = GetSectionCount(elementID, scenarioID);

			if (!hasResults || numberOfSections == 0)
			{
				return result;
			}

			DataColumn maxDepthColumn = table.Columns["GutterSectionStatisics_MaxDepth"];
			DataColumn maxSpreadColumn = table.Columns["GutterSectionStatisics_MaxSpread"];
			DataColumn spreadConstraintUsedColumn = table.Columns["GutterSectionStatisics_SpreadDesignConstraintUsed"];
			DataColumn depthConstraintUsedColumn = table.Columns["GutterSectionStatisics_DepthDesignConstraintUsed"];
			DataColumn timeToMaxColumn = table.Columns["GutterSectionStatisics_TimeToMax"];
			DataColumn depthConstraintEverViolatedColumn = table.Columns["GutterSectionStatisics_DepthConstraintEverViolated"];
			DataColumn spreadConstraintEverViolatedColumn = table.Columns["GutterSectionStatisics_SpreadConstraintEverViolated"];

			table.BeginLoadData();
			IGutter gutterData = GetGutter(elementID, scenarioID);

			for (int sectionIdx = 0; sectionIdx < numberOfSections; sectionIdx++)
			{
				IGutterSectionStatsResultRecord resultRecord = GetSectionStatsResults(outputReader, elementID, scenarioID, sectionIdx);

				DataRow row = table.NewRow();
				row[maxDepthColumn] = resultRecord.MaxDepth;
				row[maxSpreadColumn] = resultRecord.MaxSpread;
				// Design values belong to the gutter, so every row repeats the same spread and
				// depth.
				row[spreadConstraintUsedColumn] = gutterData.DesignSpread;
				row[depthConstraintUsedColumn] = gutterData.DesignDepth;
				// Time to maximum is taken from the time of maximum spread held in the statistics
				// record.
				row[timeToMaxColumn] = resultRecord.TimeOfMaxSpread;
				// The ever-violated flags come straight from the output statistics, not from a
				// comparison made here.
				row[depthConstraintEverViolatedColumn] = resultRecord.IsDepthEverExceeded;
				row[spreadConstraintEverViolatedColumn] = resultRecord.IsSpreadEverExceeded;

				table.Rows.Add(row);
			}

			table.EndLoadData();

			return result;
		}
	}
}
