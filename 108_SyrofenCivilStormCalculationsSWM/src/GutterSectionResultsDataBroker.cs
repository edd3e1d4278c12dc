/*
 * Serves per-section gutter results and design-constraint flags for a gutter link, taken from the
 * scenario's gutter details output. Each public call gets the scenario's
 * GutterDetailsOutputReader. Only when that reader is open and knows the link does it read section
 * values at a time step, or section statistics, into fresh in-memory collections whose DataTable
 * rows are filled here. Depth and spread at each section are compared with the gutter's design
 * depth and spread, which are loaded from the domain data set, and link-level flags combine those
 * per-section flags. When the reader is closed or the link is unknown, the same field names answer
 * with zero, empty collections or false.
 */
using System;
using System.Data;
using System.Linq;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Domain;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Support.Support;
using CollectionFieldListManagerBase = Syrofen.Domain.ModelingObjects.CollectionFieldListManagerBase;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Result record broker bound to the gutter sectional link results record type; the field names
    /// it answers come from both the section and the link field name sets.
    /// </summary>
    public class GutterSectionResultsDataBroker : SWMMResultRecordDataBrokerBase
    {
        public GutterSectionResultsDataBroker(SWMMResultDataConnection resultDataConnection) :
            base(resultDataConnection, GutterLinkResultFieldName.GutterSectionalLinkResults)
        {
        }

        /// <summary>
        /// Both count field names give the same section count, so the statistics and the per-time
        /// results each hold one row per section. A field name outside the handled set throws
        /// NotImplementedException in both the live branch and the fallback.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            GutterDetailsOutputReader reader = SWMMResultDataConnection.GutterOutputReader(scenarioID);
            // Both conditions must hold for the reader to be used; otherwise the fallback below
            // answers with defaults of the same types as the live results.
            if (reader.IsOpen() && reader.IsGutterLinkValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case GutterSectionResultFieldName.GutterSectionStatisicsCount:
                    case GutterSectionResultFieldName.GutterSectionsResultsCount:
                        return GetSectionCount(reader, elementID);
                    case GutterSectionResultFieldName.GutterSectionsResults:
                        // timeStep goes straight to the reader as the time index and is not
                        // range-checked here.
                        return GetSectionResults(reader, elementID, scenarioID, timeStep);
                    case GutterSectionResultFieldName.GutterSectionStatisics:
                        return GetSectionStats(reader, elementID, scenarioID);
                    case GutterLinkResultFieldName.GutterSectionalLinkResults_DesignConstraintsViolated:
                        return GetIsEverViolatedOnLinkValue(reader, elementID);
                    case GutterLinkResultFieldName.GutterSectionalLinkResults_DesignConstraintViolatedAtTime:
                        return GetIsViolatedOnLinkAtTime(reader, elementID, scenarioID, timeStep);
                    default:
                        throw new NotImplementedException();
                }
            }
            
            // Defaults for a link that cannot be read: counts are 0, collections are empty tables
            // with the correct columns, and both violation flags are false.
            switch (fieldTypeName)
            {
                case GutterSectionResultFieldName.GutterSectionStatisicsCount:
                case GutterSectionResultFieldName.GutterSectionsResultsCount:
                    return 0;
                case GutterSectionResultFieldName.GutterSectionsResults:
                    return GetEmptyGutterSectionCollection();
                case GutterSectionResultFieldName.GutterSectionStatisics:
                    return GetEmptyGutterStatsCollection();
                case GutterLinkResultFieldName.GutterSectionalLinkResults_DesignConstraintsViolated:
                case GutterLinkResultFieldName.GutterSectionalLinkResults_DesignConstraintViolatedAtTime:
                    return false;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Only the at-time violation flag has a series; each element equals the GetValue result
        /// for that time step index.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            GutterDetailsOutputReader reader = SWMMResultDataConnection.GutterOutputReader(scenarioID);
            if (reader.IsOpen() && reader.IsGutterLinkValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case GutterLinkResultFieldName.GutterSectionalLinkResults_DesignConstraintViolatedAtTime:
                        return GetIsViolatedOnLinkAtTimeOverTime(reader, elementID, scenarioID);
                    default:
                        throw new NotImplementedException();
                }
            }

            switch (fieldTypeName)
            {
                case GutterLinkResultFieldName.GutterSectionalLinkResults_DesignConstraintViolatedAtTime:
                    // The fallback series holds one false per time step of the scenario, so its
                    // length matches the series returned when the reader is usable.
                    return Enumerable.Repeat(false, ResultDataConnection.TimeStepsInSeconds(scenarioID).Length).ToArray();
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Section count read straight from the reader; GetSectionResults and GetSectionStats loop
        /// over indices 0 to this count minus one.
        /// </summary>
        private int GetSectionCount(GutterDetailsOutputReader reader, int gutterElementID)
        {
            return reader.GetGutterSectionCount(gutterElementID);
        }

        private ICollectionFieldListManager GetEmptyGutterSectionCollection()
        {
            return GetEmptyGutterCollectionImpl(GutterSectionResultFieldName.GutterSectionsResults);
        }

        private ICollectionFieldListManager GetEmptyGutterStatsCollection()
        {
            return GetEmptyGutterCollectionImpl(GutterSectionResultFieldName.GutterSectionStatisics);   
        }

        /// <summary>
        /// Builds an empty collection whose columns come from the result field type named
        /// collectionFieldName within this broker's result record type, using the null filter. The
        /// DataTable handed back through the out parameter is dropped, because callers reach the
        /// table through the collection instead.
        /// </summary>
        private ICollectionFieldListManager GetEmptyGutterCollectionImpl(string collectionFieldName)
        {
            var collectionFieldType = (IResultFieldType) ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType(collectionFieldName);
            DataTable gutterSectionResultsDataTable;
            return NewEmptyCollectionFieldListManager(collectionFieldType, CollectionFieldListManagerBase.NullFilterID,
                out gutterSectionResultsDataTable);
        }

        /// <summary>
        /// Returns true as soon as any section row at this time step has its depth flag or its
        /// spread flag set. With zero sections the loop does not run and the result is false. The
        /// whole section table is rebuilt on every call, including the gutter load.
        /// </summary>
        private bool GetIsViolatedOnLinkAtTime(GutterDetailsOutputReader reader, int elementID, int scenarioID, int timeStep)
        {
            ICollectionFieldListManager outputCollection = GetSectionResults(reader, elementID, scenarioID, timeStep);
            int recordCount = outputCollection.Count;
            IField depthConstraintViolatedField = outputCollection.Field(GutterSectionResultFieldName.GutterSectionsResults_DepthConstraintViolatedAtTime);
            IField spreadConstraintViolatedField = outputCollection.Field(GutterSectionResultFieldName.GutterSectionsResults_SpreadConstraintViolatedAtTime);
            for (int recordIdx = 0; recordIdx < recordCount; recordIdx++)
            {
                // The casts match the bool values that GetSectionResults stores in these two
                // columns.
                if ((bool) depthConstraintViolatedField.GetValue(recordIdx) || (bool)spreadConstraintViolatedField.GetValue(recordIdx))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For T time steps this builds T section tables, each with its own gutter lookup. Indices
        /// run from 0 to T-1, so the array lines up with TimeStepsInSeconds for the scenario.
        /// </summary>
        private bool[] GetIsViolatedOnLinkAtTimeOverTime(GutterDetailsOutputReader reader, int elementID, int scenarioID)
        {
            int timeStepCount = ResultDataConnection.TimeStepsInSeconds(scenarioID).Length;
            return Enumerable.Range(0, timeStepCount)
                .Select((timeStepIndex) => GetIsViolatedOnLinkAtTime(reader, elementID, scenarioID, timeStepIndex)).ToArray();
        }

        /// <summary>
        /// Uses the reader's link statistics rather than scanning time steps, returning true if
        /// either spread or depth is reported as ever exceeded.
        /// </summary>
        private bool GetIsEverViolatedOnLinkValue(GutterDetailsOutputReader reader, int elementID)
        {
            bool isSpreadViolated = reader.GetLinkStatsBoolResultValue(elementID, GutterStatResultFieldName.GutterLinkStats_IsSpreadEverExceeded);
            bool isDepthViolated = reader.GetLinkStatsBoolResultValue(elementID, GutterStatResultFieldName.GutterLinkStats_IsDepthEverExceeded);
            return isSpreadViolated || isDepthViolated;
        }

        /// <summary>
        /// Fills one row per section for the given time step. Spread and depth are read once and
        /// used both for their own columns and for the violation flags against the gutter's design
        /// values.
        /// </summary>
        private ICollectionFieldListManager GetSectionResults(GutterDetailsOutputReader reader, int elementID, int scenarioID, int timeStep)
        {
            ICollectionFieldListManager sectionResultsCollection = GetEmptyGutterSectionCollection();
            // The cast is needed because the DataTable is only reachable through the in-memory
            // manager type; it relies on the empty collection being of that type.
            DataTable sectionResultsTable = ((InMemoryCollectionFieldListManagerBase)sectionResultsCollection).DataTable;
            int sectionCount = GetSectionCount(reader, elementID);
            // BeginLoadData suspends notifications, index upkeep and constraint checks while rows
            // are added; EndLoadData after the loop turns them back on.
            sectionResultsTable.BeginLoadData();
            // Loaded once before the loop, because the design depth and spread are the same for
            // every section of this gutter.
            IGutter gutter = GetGutter(elementID, scenarioID);
            for (int sectionIdx = 0; sectionIdx < sectionCount; sectionIdx++)
            {
                double spread = reader.GetDoubleSectionResultAtTime(timeStep, elementID, sectionIdx, "GutterSection_SpreadOut");
                double depth = reader.GetDoubleSectionResultAtTime(timeStep, elementID, sectionIdx, "GutterSection_DepthOut");

                DataRow row = sectionResultsTable.NewRow();
                row[GutterSectionResultFieldName.GutterSectionsResults_Distance] = reader.GetDoubleSectionResultAtTime(
                    timeStep, elementID, sectionIdx, "GutterSection_DistanceFromStart");
                row[GutterSectionResultFieldName.GutterSectionsResults_Flow] = reader.GetDoubleSectionResultAtTime(
                    timeStep, elementID, sectionIdx, "GutterSection_Flow");
                row[GutterSectionResultFieldName.GutterSectionsResults_Elevation] = reader.GetDoubleSectionResultAtTime(
                    timeStep, elementID, sectionIdx, "GutterSection_Invert");
                row[GutterSectionResultFieldName.GutterSectionsResults_Depth] = depth;
                row[GutterSectionResultFieldName.GutterSectionsResults_Spread] = spread;
                row[GutterSectionResultFieldName.GutterSectionsResults_Velocity] = reader.GetDoubleSectionResultAtTime(
                    timeStep, elementID, sectionIdx, "GutterSection_VelocityOut");
                // Example: a depth of 0.35 against a design depth of 0.30 gives true; a design
                // depth of 0 gives false whatever the depth.
                row[GutterSectionResultFieldName.GutterSectionsResults_DepthConstraintViolatedAtTime] = ValueViolatesConstraint(depth, gutter.DesignDepth);
                row[GutterSectionResultFieldName.GutterSectionsResults_SpreadConstraintViolatedAtTime] = ValueViolatesConstraint(spread, gutter.DesignSpread);
                sectionResultsTable.Rows.Add(row);
            }
            sectionResultsTable.EndLoadData();
            return sectionResultsCollection;
        }

        /// <summary>
        /// A constraint applies only when it is above zero, and the value must be strictly greater
        /// than it. A value of 2.0 against a constraint of 2.0 is not a violation, while 2.01 is; a
        /// zero or negative constraint never flags.
        /// </summary>
        private bool ValueViolatesConstraint(double value, double constraint)
        {
            //constraint is null, max float value, max double value, or zero if there isn't a constraint
            return (constraint > 0) && value > constraint;
        }

        /// <summary>
        /// Builds one statistics row per section from the reader's section statistics and copies
        /// the gutter's design spread and depth into every row. When there are no sections it
        /// returns the empty collection early and skips loading the gutter.
        /// </summary>
        private ICollectionFieldListManager GetSectionStats(GutterDetailsOutputReader outputReader, int elementID, int scenarioID)
        {
            ICollectionFieldListManager statsCollection = GetEmptyGutterStatsCollection();
            DataTable statsTable = ((InMemoryCollectionFieldListManagerBase)statsCollection).DataTable;
            int sectionCount = GetSectionCount(outputReader, elementID);
            if (sectionCount == 0)
            {
                return statsCollection;  
            }
            statsTable.BeginLoadData();
            IGutter gutter = GetGutter(elementID, scenarioID);

            for (int sectionIdx = 0; sectionIdx < sectionCount; sectionIdx++)
            {
                IGutterSectionStatsResultRecord gutterSectionStats = GetSectionStatsRecord(outputReader, elementID, scenarioID, sectionIdx);

                DataRow row = statsTable.NewRow();
                row[GutterSectionResultFieldName.GutterSectionStatisics_MaxDepth] = gutterSectionStats.MaxDepth;
                row[GutterSectionResultFieldName.GutterSectionStatisics_MaxSpread] = gutterSectionStats.MaxSpread;
                row[GutterSectionResultFieldName.GutterSectionStatisics_SpreadDesignConstraintUsed] =  gutter.DesignSpread;
                row[GutterSectionResultFieldName.GutterSectionStatisics_DepthDesignConstraintUsed] = gutter.DesignDepth;
                // The time-to-maximum column is filled from the time of maximum spread, not from
                // the time of maximum depth.
                row[GutterSectionResultFieldName.GutterSectionStatisics_TimeToMax] = gutterSectionStats.TimeOfMaxSpread;
                row[GutterSectionResultFieldName.GutterSectionStatisics_DepthConstraintEverViolated] =
                    gutterSectionStats.IsDepthEverExceeded;
                row[GutterSectionResultFieldName.GutterSectionStatisics_SpreadConstraintEverViolated] =
                    gutterSectionStats.IsSpreadEverExceeded;

                statsTable.Rows.Add(row);
            }
            statsTable.EndLoadData();
            return statsCollection;
        }

        /// <summary>
        /// Reads five statistics for one section into a new record, each through its own reader
        /// call keyed on the link ID, section index and statistic field name.
        /// </summary>
        private IGutterSectionStatsResultRecord GetSectionStatsRecord(GutterDetailsOutputReader outputReader, int gutterElementID,
                                                            int scenarioID, int sectionIdx)
        {
            IGutterSectionStatsResultRecord statsRecord = new GutterSectionStatsResultRecord();
            statsRecord.MaxDepth = outputReader.GetSectionStatsResultValue(gutterElementID, sectionIdx, GutterSectionStatResultFieldName.GutterSectionStats_MaxDepth); 
            statsRecord.MaxSpread = outputReader.GetSectionStatsResultValue(gutterElementID, sectionIdx, GutterSectionStatResultFieldName.GutterSectionStats_MaxSpread);
            statsRecord.TimeOfMaxSpread = outputReader.GetSectionStatsResultIntValue(gutterElementID, sectionIdx, GutterSectionStatResultFieldName.GutterSectionStats_TimeOfMaxSpread);
            statsRecord.IsDepthEverExceeded = outputReader.GetSectionStatsResultBoolValue(gutterElementID, sectionIdx, GutterSectionStatResultFieldName.GutterSectionStats_IsDepthEverExceeded);
            statsRecord.IsSpreadEverExceeded = outputReader.GetSectionStatsResultBoolValue(gutterElementID, sectionIdx, GutterSectionStatResultFieldName.GutterSectionStats_IsSpreadEverExceeded);
            return statsRecord;
        }

        /// <summary>
        /// Creates a new GutterEngineDataFactory for the scenario on every call and reads the
        /// gutter by element ID from its loader.
        /// </summary>
        private IGutter GetGutter(int elementID, int scenarioID)
        {
            var engineDataFactory =new GutterEngineDataFactory(ResultDataConnection.DomainDataSet, scenarioID);
            return engineDataFactory.GutterLoader.GetElement(elementID);
        }

    }
}
