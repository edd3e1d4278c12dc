/*
 * Answers queries for storm-event result fields by reading the storm-event section of a scenario's
 * opened results file. GetValue looks up the file reader for the scenario and checks that the
 * element is listed under StormEvents in the header. It then dispatches on the field name, either
 * to a scalar getter on the section reader or to one of two helpers that copy a curve into a new
 * collection table. If any step fails, the result stays at the boxed double.NaN default.
 */
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Rainfall
{
    public class StormEventResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
        /// <summary>
        /// Binds the broker to the StormEventResults record type name, the same name both curve
        /// helpers use to look up their collection field types.
        /// </summary>
        public StormEventResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StormEventResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var fileReader = GetOpenedResultsFileReaderFor(scenarioID);
            // NaN is the result for every unanswered case: no reader, an element absent from the
            // StormEvents header, a section that is not an IStormEventFileSectionReader, or a
            // field name that none of the cases match.
            object result = double.NaN;
            if (fileReader != null && fileReader.HeaderSection.ContainsElement(OutputSectionType.StormEvents, elementID))
            {
                // The as cast yields null instead of throwing when the section has another type,
                // and the null check below turns that into a NaN result.
                var stormEventFileSection = fileReader.GetSectionOfType(OutputSectionType.StormEvents) as IStormEventFileSectionReader;

                if (stormEventFileSection != null)
                {
                    // Names are matched exactly and case-sensitively. The two Count cases return
                    // scalars, while TimeDepthCurve and IDFCurve return collection managers built
                    // by the helpers.
                    switch (fieldTypeName)
                    {
                        case "StormEventResults_StormEventLabel":
                            result = stormEventFileSection.GetLabel(elementID);
                            break;
                        case "StormEventResults_ReturnEvent":
                            result = stormEventFileSection.GetReturnEvent(elementID);
                            break;
                        case "StormEventResults_StartTime":
                            result = stormEventFileSection.GetStartTime(elementID);
                            break;
                        case "StormEventResults_Increment":
                            result = stormEventFileSection.GetIncrement(elementID);
                            break;
                        case "StormEventResults_EndTime":
                            result = stormEventFileSection.GetEndTime(elementID);
                            break;
                        case "TimeDepthCurveCount":
                            result = stormEventFileSection.GetTimeDepthCurveCount(elementID);
                            break;
                        case "TimeDepthCurve":
                            result = GetTimeDepthCurve(stormEventFileSection, elementID);
                            break;
                        case "IDFCurveCount":
                            result = stormEventFileSection.GetIDFCurveCount(elementID);
                            break;
                        case "IDFCurve":
                            result = GetIDFCurve(stormEventFileSection, elementID);
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Copies the element's IDF curve into a fresh collection table in curve order, one row per
        /// point, with X going to the time column and Y to the intensity column. A curve of 4
        /// points yields 4 rows.
        /// </summary>
        object GetIDFCurve(IStormEventFileSectionReader stormEventFileSection, int elementID)
        {
            DataTable table;
            var fieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("StormEventResults").FieldType("IDFCurve");
            var data = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out table);

            var timeColumn = table.Columns["IDFCurve_Time"];
            var intensityColumn = table.Columns["IDFCurve_Intensity"];
            IIDFRainfallTimeSeries idfCurve = stormEventFileSection.GetIDFCurve(elementID);

            // BeginLoadData suspends notifications, index maintenance and constraints during the
            // bulk add. The finally block calls EndLoadData, so these are restored even if reading
            // a point throws.
            table.BeginLoadData();
            try
            {
                for (int i = 0; i < idfCurve.Count; i++)
                {
                    var item = idfCurve[i];
                    DataRow row = table.NewRow();
                    row[timeColumn] = item.X;
                    row[intensityColumn] = item.Y;
                    table.Rows.Add(row);
                }
            }
            finally
            {
                table.EndLoadData();
            }

            return data;
        }

        /// <summary>
        /// Only the depth column is filled, from each point's Y. The curve's X values are not
        /// copied, so a row's position is its only link to the time step. A 10-step curve gives 10
        /// rows.
        /// </summary>
        object GetTimeDepthCurve(IStormEventFileSectionReader stormEventFileSection, int elementID)
        {
            DataTable table;
            var fieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("StormEventResults").FieldType("TimeDepthCurve");
            var data = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out table);

            var depth = table.Columns["TimeDepthCurve_Depth"];

            IFixedStepRainfallCurve timeDepthCurve = stormEventFileSection.GetTimeDepthCurve(elementID);

            table.BeginLoadData();
            try
            {
                for (int i = 0; i < timeDepthCurve.Count; i++)
                {
                    DataRow row = table.NewRow();
                    row[depth] = timeDepthCurve[i].Y;
                    table.Rows.Add(row);
                }
            }
            finally
            {
                table.EndLoadData();
            }
            return data;
        }
    }
}
