/*
 * Supplies gutter link results for a scenario from the gutter details output reader, as
 * per-section tables and design-constraint flags. GetValue first opens the scenario's results when
 * the connection reports it has any. It then answers section counts, a table of section results at
 * one time step, a table of per-section statistics, and whether the depth or spread design limit
 * is exceeded at a time step or ever. Section tables start as an empty collection built from the
 * record type's field definition and get one row per section. Violations are judged against the
 * gutter's design depth and design spread, loaded from the domain data. Links the reader does not
 * recognise get zero counts, empty tables or false.
 */
using System;
using System.Data;
using System.Linq;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
    public class FLDGutterSectionalLinkRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        public FLDGutterSectionalLinkRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "GutterSectionalLinkResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Opening before the reader is fetched lets a scenario with results be read even if
            // nothing opened it yet; without results, the checks below fall through to default
            // values.
            CheckAndOpenResults(scenarioID);

            var gutterResult = GetGutterResultOutputReader(scenarioID);
            // Computed once and shared by every field; false gives a 0 count, an empty table or
            // false without reading from the reader.
            bool hasValidGutterResult = gutterResult.IsOpen() && gutterResult.IsGutterLinkValid(elementID);

            switch (fieldTypeName)
            {
                // Both count fields report the same number, the section count stored for this
                // gutter link.
                case "GutterSectionsResultsCount":
                case "GutterSectionStatisicsCount":
                    {
                        if (hasValidGutterResult)
                        {
                            return GetSectionCount(gutterResult, elementID);
                        }
                        return 0;
                    }
                case "GutterSectionsResults":
                {
                    if (hasValidGutterResult)
                    {
                        return NewLinkSectionResultsCollection(gutterResult, elementID, scenarioID, timeStep);
                    }
                    else
                    {
                        return GetEmptyGutterSectionCollection();
                    }
                }
                case "GutterSectionStatisics":
                {
                    if (hasValidGutterResult)
                    {
                        return NewLinkStatsSectionResultsCollection(gutterResult, elementID, scenarioID);
                    }
                    else
                    {
                        return GetEmptyGutterStatsCollection();
                    }
                }
                case "GutterSectionalLinkResults_DesignConstraintsViolated":
                {
                    if (hasValidGutterResult)
                    {
                        return GetIsEverViolatedOnLinkValue(gutterResult, elementID, scenarioID);
                    }
                    else
                    {
                        return false;
                    }
                }
                case "GutterSectionalLinkResults_DesignConstraintViolatedAtTime":
                {
                    if (hasValidGutterResult)
                    {
                        return GetIsViolatedOnLinkAtTime(gutterResult, elementID, scenarioID, timeStep);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            
            // An unrecognised field name yields NaN instead of throwing.
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var gutterResult = GetGutterResultOutputReader(scenarioID);
            // Results are not opened here, so the valid branch is taken only when the reader is
            // already open.
            if (gutterResult.IsOpen() && gutterResult.IsGutterLinkValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "GutterSectionalLinkResults_DesignConstraintViolatedAtTime":
                    {
                        // Only the violated-at-time flag has a time series; any other field on a
                        // valid link throws.
                        return GetIsViolatedOnLinkAtTimeOverTime(gutterResult, elementID, scenarioID);
                    }
                }
                throw new NotSupportedException();
            }

            switch (fieldTypeName)
            {
                // For a link without gutter results the series is all false, with one entry per
                // time step of the scenario.
                case "GutterSectionalLinkResults_DesignConstraintViolatedAtTime":
                {
                    //default to false!
                    return Enumerable.Repeat(false, ResultDataConnection.TimeStepsInSeconds(scenarioID).Length).ToArray();
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// True as soon as any section is over its depth or spread limit at this step. The flags
        /// are the ones computed while the section table is filled, so the whole table is built for
        /// this check.
        /// </summary>
        bool GetIsViolatedOnLinkAtTime(GutterDetailsOutputReader reader, int elementID, int scenarioID, int timeStep)
        {
            ICollectionFieldListManager gutterSectionResults =
                NewLinkSectionResultsCollection(reader, elementID, scenarioID, timeStep);

            int gutterSectionCount = gutterSectionResults.Count;
            IField depthValue = gutterSectionResults.Field("GutterSectionsResults_DepthConstraintViolatedAtTime");
            IField spreadValue = gutterSectionResults.Field("GutterSectionsResults_SpreadConstraintViolatedAtTime");

            // A link with no sections gives false.
            for (int sectionIndex = 0; sectionIndex < gutterSectionCount; ++sectionIndex)
            {
                if ((bool)depthValue.GetValue(sectionIndex)
                    || (bool)spreadValue.GetValue(sectionIndex))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the link-level statistics stored by the reader, so no section table is built.
        /// </summary>
        bool GetIsEverViolatedOnLinkValue(GutterDetailsOutputReader reader, int elementID, int scenarioID)
        {
            var spreadViol =
                reader.GetLinkStatsBoolResultValue(elementID, "GutterLinkStats_IsSpreadEverExceeded");
            var depthViol =
                reader.GetLinkStatsBoolResultValue(elementID, "GutterLinkStats_IsDepthEverExceeded");
            return spreadViol || depthViol;
        }

        /// <summary>
        /// Entry i of the array is the flag at time index i; each entry builds a full section
        /// table, so the cost grows with time steps times sections.
        /// </summary>
        bool[] GetIsViolatedOnLinkAtTimeOverTime(GutterDetailsOutputReader reader, int elementID, int scenarioID)
        {
            int timeCount = ResultDataConnection.TimeStepsInSeconds(scenarioID).Length;

            return Enumerable.Range(0, timeCount).Select(timeStepIndex => {
                return GetIsViolatedOnLinkAtTime(reader, elementID, scenarioID, timeStepIndex);
            }).ToArray();
        }

        /// <summary>
        /// Opening is skipped when the scenario has no results.
        /// </summary>
        void CheckAndOpenResults(int scenarioID)
        {
            if (FLDResultDataConnection.HasResults(scenarioID) == true)
            {
                FLDResultDataConnection.Open(scenarioID);
            }
        }

        /// <summary>
        /// Fills one record with the six values stored for a section at the given time step,
        /// reading each by its result name.
        /// </summary>
        private IGutterSectionDynamicResultRecord GetSectionResults(GutterDetailsOutputReader outputReader, int gutterElementID, int scenarioID, int timeStep,
            int sectionIdx)
        {
            IGutterSectionDynamicResultRecord resultRecord = new GutterSectionDynamicResultRecord();
            resultRecord.DistanceFromStart = outputReader.GetDoubleSectionResultAtTime(timeStep, gutterElementID, sectionIdx,
                "GutterSection_DistanceFromStart");
            resultRecord.InvertElevation = outputReader.GetDoubleSectionResultAtTime(timeStep, gutterElementID, sectionIdx,
                "GutterSection_Invert");
            resultRecord.DepthOut_Computed = outputReader.GetDoubleSectionResultAtTime(timeStep, gutterElementID, sectionIdx,
                "GutterSection_DepthOut");
            resultRecord.SpreadOut_Computed = outputReader.GetDoubleSectionResultAtTime(timeStep, gutterElementID, sectionIdx,
                "GutterSection_SpreadOut");
            resultRecord.Flow = outputReader.GetDoubleSectionResultAtTime(timeStep, gutterElementID, sectionIdx,
                "GutterSection_Flow");
            resultRecord.VelocityOut_Computed = outputReader.GetDoubleSectionResultAtTime(timeStep, gutterElementID, sectionIdx,
                "GutterSection_VelocityOut");

            return resultRecord;
        }

        /// <summary>
        /// TimeOfMaxSpread is read as a number and cast to int, which drops any fractional part.
        /// </summary>
        private IGutterSectionStatsResultRecord GetSectionStatsRecord(GutterDetailsOutputReader outputReader, int gutterElementID, int scenarioID,
            int sectionIdx)
        {
            IGutterSectionStatsResultRecord resultRecord = new GutterSectionStatsResultRecord();
            resultRecord.MaxDepth = outputReader.GetSectionStatsResultValue(gutterElementID, sectionIdx,
                "GutterSectionStats_MaxDepth");
            resultRecord.MaxSpread = outputReader.GetSectionStatsResultValue(gutterElementID, sectionIdx,
                "GutterSectionStats_MaxSpread");
            resultRecord.TimeOfMaxSpread = (int)outputReader.GetSectionStatsResultValue(gutterElementID, sectionIdx,
                "GutterSectionStats_TimeOfMaxSpread");
            resultRecord.IsDepthEverExceeded = outputReader.GetSectionStatsResultBoolValue(gutterElementID, sectionIdx,
                "GutterSectionStats_IsDepthEverExceeded");
            resultRecord.IsSpreadEverExceeded = outputReader.GetSectionStatsResultBoolValue(gutterElementID, sectionIdx,
                "GutterSectionStats_IsSpreadEverExceeded");

            return resultRecord;
        }

        private ICollectionFieldListManager GetEmptyGutterSectionCollection()
        {
            return GetEmptyGutterCollectionImpl("GutterSectionsResults");
        }

        private ICollectionFieldListManager GetEmptyGutterStatsCollection()
        {
            return GetEmptyGutterCollectionImpl("GutterSectionStatisics");
        }

        /// <summary>
        /// Looks up the named collection field in this record type and builds an empty in-memory
        /// collection for it with no filter; the data table returned alongside is not used here.
        /// </summary>
        private ICollectionFieldListManager GetEmptyGutterCollectionImpl(string collectionFieldName)
        {
            IResultFieldType gutterSectionsResultFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType(collectionFieldName);
            DataTable gutterSectionsResultsDataTable;

            return NewEmptyCollectionFieldListManager(gutterSectionsResultFieldType, CollectionFieldListManagerBase.NullFilterID, out gutterSectionsResultsDataTable);
        }

        /// <summary>
        /// A new data factory is built on every call, so callers fetch the gutter once per table
        /// and not once per section.
        /// </summary>
        private IGutter GetGutter(int elementID, int scenarioID)
        {
            var factory = new GutterEngineDataFactory(ResultDataConnection.DomainDataSet, scenarioID);
            return factory.GutterLoader.GetElement(elementID);
        }

        /// <summary>
        /// A constraint of zero or less counts as no limit. Example: depth 0.15 against 0.10 is a
        /// violation, 0.15 against 0 is not, and a value equal to the limit is not.
        /// </summary>
        private bool ValueViolatesConstraint(double value, double constraint)
        {
            return (constraint > 0 && value > constraint);
        }

        private int GetSectionCount(GutterDetailsOutputReader reader, int gutterElementID)
        {
            return reader.GetGutterSectionCount(gutterElementID);
        }

        private ICollectionFieldListManager NewLinkSectionResultsCollection(GutterDetailsOutputReader outputReader,
            int elementID, int scenarioID, int timeStep)
        {
            ICollectionFieldListManager collectionFieldManager = GetEmptyGutterSectionCollection();
            // Rows go into the DataTable behind the manager; this relies on the empty collection
            // being an in-memory manager, and the cast fails otherwise.
            DataTable linkSectionResultsTable = ((InMemoryCollectionFieldListManagerBase)collectionFieldManager).DataTable;

            int sectionCount = GetSectionCount(outputReader, elementID);
            // A link with no sections keeps the empty table and never loads the gutter.
            if (sectionCount == 0)
                return collectionFieldManager;

            DataColumn distanceColumn = linkSectionResultsTable.Columns["GutterSectionsResults_Distance"];
            DataColumn flowColumn = linkSectionResultsTable.Columns["GutterSectionsResults_Flow"];
            DataColumn elevationColumn = linkSectionResultsTable.Columns["GutterSectionsResults_Elevation"];
            DataColumn depthColumn = linkSectionResultsTable.Columns["GutterSectionsResults_Depth"];
            DataColumn spreadColumn = linkSectionResultsTable.Columns["GutterSectionsResults_Spread"];
            DataColumn velocityColumn = linkSectionResultsTable.Columns["GutterSectionsResults_Velocity"];
            DataColumn viloatesDepthColumn = linkSectionResultsTable.Columns["GutterSectionsResults_DepthConstraintViolatedAtTime"];
            DataColumn viloatesSpreadColumn = linkSectionResultsTable.Columns["GutterSectionsResults_SpreadConstraintViolatedAtTime"];

            // BeginLoadData suspends notifications, index upkeep and constraints while rows are
            // added; EndLoadData restores them.
            linkSectionResultsTable.BeginLoadData();
            IGutter gutter = GetGutter(elementID, scenarioID);
            for (int sectionIndex = 0; sectionIndex < sectionCount; ++sectionIndex)
            {
                IGutterSectionDynamicResultRecord resultRecord = GetSectionResults(outputReader, elementID, scenarioID, timeStep, sectionIndex);
                DataRow dataRow = linkSectionResultsTable.NewRow();
                dataRow[distanceColumn] = resultRecord.DistanceFromStart;
                dataRow[flowColumn] = resultRecord.Flow;
                dataRow[elevationColumn] = resultRecord.InvertElevation;
                dataRow[depthColumn] = resultRecord.DepthOut_Computed;
                dataRow[spreadColumn] = resultRecord.SpreadOut_Computed;
                dataRow[velocityColumn] = resultRecord.VelocityOut_Computed;
                // Violations are computed here from the computed depth and spread against the
                // gutter's design values; GetIsViolatedOnLinkAtTime reads these columns back.
                dataRow[viloatesDepthColumn] = ValueViolatesConstraint(resultRecord.DepthOut_Computed, gutter.DesignDepth);
                dataRow[viloatesSpreadColumn] = ValueViolatesConstraint(resultRecord.SpreadOut_Computed, gutter.DesignSpread);

                linkSectionResultsTable.Rows.Add(dataRow);
            }
            linkSectionResultsTable.EndLoadData();
            return collectionFieldManager;
        }

        private ICollectionFieldListManager NewLinkStatsSectionResultsCollection(GutterDetailsOutputReader outputReader,
            int elementID, int scenarioID)
        {
            ICollectionFieldListManager collectionFieldManager = GetEmptyGutterStatsCollection();
            DataTable linkSectionResultsTable = ((InMemoryCollectionFieldListManagerBase)collectionFieldManager).DataTable;

            int sectionCount = GetSectionCount(outputReader, elementID);
            if (sectionCount == 0)
                return collectionFieldManager;

            DataColumn maxDepthColumn = linkSectionResultsTable.Columns["GutterSectionStatisics_MaxDepth"];
            DataColumn maxSpreadColumn = linkSectionResultsTable.Columns["GutterSectionStatisics_MaxSpread"];
            // Each row repeats the gutter's design spread and depth, so every section shows the
            // limit it was judged by.
            DataColumn maxSpreadColumnConstraint = linkSectionResultsTable.Columns["GutterSectionStatisics_SpreadDesignConstraintUsed"];
            DataColumn maxDepthColumnConstraint = linkSectionResultsTable.Columns["GutterSectionStatisics_DepthDesignConstraintUsed"];
            DataColumn timeToMaxSpreadColumn = linkSectionResultsTable.Columns["GutterSectionStatisics_TimeToMax"];
            DataColumn everViolatedSpreadColumn = linkSectionResultsTable.Columns["GutterSectionStatisics_SpreadConstraintEverViolated"];
            DataColumn everViolatedDepthColumn = linkSectionResultsTable.Columns["GutterSectionStatisics_DepthConstraintEverViolated"];

            linkSectionResultsTable.BeginLoadData();
            IGutter gutter = GetGutter(elementID, scenarioID);
            for (int sectionIndex = 0; sectionIndex < sectionCount; ++sectionIndex)
            {
                IGutterSectionStatsResultRecord resultRecord = GetSectionStatsRecord(outputReader, elementID, scenarioID, sectionIndex);
                DataRow dataRow = linkSectionResultsTable.NewRow();
                dataRow[maxDepthColumn] = resultRecord.MaxDepth;
                dataRow[maxSpreadColumn] = resultRecord.MaxSpread;
                dataRow[maxSpreadColumnConstraint] = gutter.DesignSpread;
                dataRow[maxDepthColumnConstraint] = gutter.DesignDepth;
                // The time-to-max column is filled with the time of maximum spread.
                dataRow[timeToMaxSpreadColumn] = resultRecord.TimeOfMaxSpread;
                // The ever-exceeded flags come straight from the reader's section statistics, not
                // from a comparison with the design values.
                dataRow[everViolatedDepthColumn] = resultRecord.IsDepthEverExceeded;
                dataRow[everViolatedSpreadColumn] = resultRecord.IsSpreadEverExceeded;

                linkSectionResultsTable.Rows.Add(dataRow);
            }
            linkSectionResultsTable.EndLoadData();
            return collectionFieldManager;
        }
    }
}
