/*
 * Serves TR-55 graphical peak discharge and storage worksheet results from the worksheets section
 * of an opened results file. GetValue looks up the reader by element and checks that the header
 * lists the element. It then casts the worksheet section to
 * TR55GraphicalPeakAndStorageFileSectionReader and dispatches on the field name. Scalar fields and
 * the two summary tables pass timeStep to the section reader, while the two storage tables take no
 * index and read the section's full storage result lists. Each table builder gets an empty
 * collection manager and its DataTable from the schema, then copies one row per result object.
 */
using System.Collections.Generic;
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Worksheets
{
    public class Tr55GraphicalPeakAndStorageResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
        /// <summary>
        /// Registers the Tr55GraphicalPeakAndStorageResults record type name, the same name every
        /// builder below uses to resolve its field type.
        /// </summary>
        public Tr55GraphicalPeakAndStorageResultsRecordDataBroker(IResultDataConnection connection)
            : base(connection, "Tr55GraphicalPeakAndStorageResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var fileReader = GetOpenedResultsFileReaderFor(elementID);
            // Boxed NaN stays the result when the reader is missing, when the header does not list
            // the element, or when the field name is none of the eleven cases.
            object result = double.NaN;

            if (fileReader != null && fileReader.HeaderSection.ContainsElement(elementID))
            {
                var directInflowReader = fileReader.GetSectionOfType(OutputSectionType.Worksheets) as IWorksheetFileSection;
                var element = directInflowReader.GetWorksheetFileSection(WorksheetType.TR55GraphicalPeakAndStorage) as TR55GraphicalPeakAndStorageFileSectionReader;
                // The first seven cases return values straight from the section reader, each given
                // timeStep. The last four build tables, and of those only the discharge and
                // unit-discharge summaries also take timeStep.
                switch (fieldTypeName)
                {
                    case "Tr55GraphicalPeakAndStorageResults_DrainageArea":
                        result = element.GetDrainageArea(timeStep);
                        break;
                    case "Tr55GraphicalPeakAndStorageResults_RunoffCurveNumber":
                        result = element.GetRunoffCurveNumber(timeStep);
                        break;
                    case "Tr55GraphicalPeakAndStorageResults_TimeOfConcentration":
                        result = element.GetTimeOfConcentration(timeStep);
                        break;
                    case "Tr55GraphicalPeakAndStorageResults_PondAndSwampPercent":
                        result = element.GetPondSwampPercent(timeStep);
                        break;
                    case "Tr55GraphicalPeakAndStorageResults_PondAndSwampArea":
                        result = element.GetPondSwampArea(timeStep);
                        break;
                    case "Tr55GraphicalPeakAndStorageResults_PondAndSwampMessage":
                        result = element.GetPondSwampMessage(timeStep);
                        break;
                    case "Tr55GraphicalPeakAndStorageResults_RainfallDistribution":
                        result = element.GetDistributionCurve(timeStep);
                        break;
                    case "GraphicalPeakDischargeMethodSummary":
                        result = GetGraphicalPeakDischargeMethodSummary(element, timeStep);
                        break;
                    case "UnitDischargeComputationsSummary":
                        result = GetUnitDischargeComputationsSummary(element, timeStep);
                        break;
                    case "GraphicalPeakEstimatedStorageResults":
                        result = GetGraphicalPeakEstimatedStorageResults(element);
                        break;
                    case "GraphicalPeakEstimatedStorageCalculations":
                        result = GetGraphicalPeakEstimatedStorageCalculations(element);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the per-storm table from the storm results for timeStep. Each row holds
        /// frequency, rainfall depth, initial abstraction, IapRatio, RunoffQ, unit discharge,
        /// PondSwampAdjustmentFactor in the Fp column, and peak discharge. Three storm results
        /// yield three rows, in the order the reader returns them.
        /// </summary>
        ICollectionFieldListManager GetGraphicalPeakDischargeMethodSummary(TR55GraphicalPeakAndStorageFileSectionReader element, int timeStep)
        {
            DataTable table;
            var fieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("Tr55GraphicalPeakAndStorageResults").FieldType("GraphicalPeakDischargeMethodSummary");
            var data = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out table);

            var frequencyColumn = table.Columns["GraphicalPeakDischargeMethodSummary_Frequency"];
            var rainfallDepthColumn = table.Columns["GraphicalPeakDischargeMethodSummary_RainfallDepth"];
            var initialAbstractionColumn = table.Columns["GraphicalPeakDischargeMethodSummary_InitialAbstraction"];
            var iapColumn = table.Columns["GraphicalPeakDischargeMethodSummary_Iap"];
            var runoffQColumn = table.Columns["GraphicalPeakDischargeMethodSummary_RunoffQ"];
            var unitDischargeColumn = table.Columns["GraphicalPeakDischargeMethodSummary_UnitDischarge"];
            var fpColumn = table.Columns["GraphicalPeakDischargeMethodSummary_Fp"];
            var peakDischargeColumn = table.Columns["GraphicalPeakDischargeMethodSummary_PeakDischarge"];

            // Load mode suspends notifications, index maintenance and constraints while rows are
            // added. The finally block ends load mode once the loop finishes or throws.
            table.BeginLoadData();
            IList<TR55GraphicalPeakStormResult> results = element.GetStormResults(timeStep);
            try
            {
                DataRow row = null;
                for (int i = 0; i < results.Count; i++)
                {
                    var result = results[i];
                    row = table.NewRow();
                    row[frequencyColumn] = result.Frequency;
                    row[rainfallDepthColumn] = result.RainfallDepth;
                    row[initialAbstractionColumn] = result.InitialAbstraction;
                    row[iapColumn] = result.IapRatio;
                    row[runoffQColumn] = result.RunoffQ;
                    row[unitDischargeColumn] = result.UnitDischarge;
                    row[fpColumn] = result.PondSwampAdjustmentFactor;
                    row[peakDischargeColumn] = result.PeakDischarge;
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
        /// Builds the unit-discharge table from the summary results for timeStep. Each row holds
        /// two groups of values, Iap1 with C0_1, C1_1, C2_1 and Qu1, and Iap2 with C0_2, C1_2, C2_2
        /// and Qu2, followed by the qu column.
        /// </summary>
        ICollectionFieldListManager GetUnitDischargeComputationsSummary(TR55GraphicalPeakAndStorageFileSectionReader element, int timeStep)
        {
            DataTable table;
            var fieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("Tr55GraphicalPeakAndStorageResults").FieldType("UnitDischargeComputationsSummary");
            var data = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out table);

            var iap1Column = table.Columns["UnitDischargeComputationsSummary_Iap1"];
            var c01Column = table.Columns["UnitDischargeComputationsSummary_C0_1"];
            var c11Column = table.Columns["UnitDischargeComputationsSummary_C1_1"];
            var c21Column = table.Columns["UnitDischargeComputationsSummary_C2_1"];
            var qu1Column = table.Columns["UnitDischargeComputationsSummary_Qu1"];
            var iap2Column = table.Columns["UnitDischargeComputationsSummary_Iap2"];
            var c02Column = table.Columns["UnitDischargeComputationsSummary_C0_2"];
            var c12Column = table.Columns["UnitDischargeComputationsSummary_C1_2"];
            var c22Column = table.Columns["UnitDischargeComputationsSummary_C2_2"];
            var qu2Column = table.Columns["UnitDischargeComputationsSummary_Qu2"];
            var quColumn = table.Columns["UnitDischargeComputationsSummary_qu"];

            table.BeginLoadData();
            IList<TR55GraphicalPeakSummaryResult> results = element.GetSummaryResults(timeStep);
            try
            {
                DataRow row = null;
                for (int i = 0; i < results.Count; i++)
                {
                    var result = results[i];
                    row = table.NewRow();
                    // Column names use an underscore form while properties do not. C0_1 takes C01,
                    // C1_1 takes C11 and C2_1 takes C21, and the second group follows the same
                    // pattern with suffix 2.
                    row[iap1Column] = result.Iap1;
                    row[c01Column] = result.C01;
                    row[c11Column] = result.C11;
                    row[c21Column] = result.C21;
                    row[qu1Column] = result.Qu1;
                    row[iap2Column] = result.Iap2;
                    row[c02Column] = result.C02;
                    row[c12Column] = result.C12;
                    row[c22Column] = result.C22;
                    row[qu2Column] = result.Qu2;
                    row[quColumn] = result.Qu;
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
        /// Builds the estimated-storage table from every storage result the section holds, with no
        /// timeStep involved. When the section reader is null, the still-empty manager is returned
        /// before any column lookup. Once the element is found, this field therefore gives a
        /// collection rather than NaN.
        /// </summary>
        ICollectionFieldListManager GetGraphicalPeakEstimatedStorageResults(TR55GraphicalPeakAndStorageFileSectionReader element)
        {
            DataTable table;
            var fieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("Tr55GraphicalPeakAndStorageResults").FieldType("GraphicalPeakEstimatedStorageResults");
            var data = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out table);

            if (element == null) return data;

            var frequencyColumn = table.Columns["GraphicalPeakEstimatedStorageResults_Frequency"];
            var rainfallDepthColumn = table.Columns["GraphicalPeakEstimatedStorageResults_RainfallDepth"];
            var inflowRunoffColumn = table.Columns["GraphicalPeakEstimatedStorageResults_InflowRunoff"];
            var peakInflowColumn = table.Columns["GraphicalPeakEstimatedStorageResults_PeakInflow"];
            var peakOutflowColumn = table.Columns["GraphicalPeakEstimatedStorageResults_PeakOutflow"];
            var qoQiRatioColumn = table.Columns["GraphicalPeakEstimatedStorageResults_QoQiRatio"];
            var vsVrRatioColumn = table.Columns["GraphicalPeakEstimatedStorageResults_VsVrRatio"];
            var inflowVolumeColumn = table.Columns["GraphicalPeakEstimatedStorageResults_InflowVolume"];
            var storageVolumeColumn = table.Columns["GraphicalPeakEstimatedStorageResults_StorageVolume"];

            table.BeginLoadData();
            IList<Tr55GraphicalPeakEstimatedStorageResult> results = element.GetEstimatedStorageResults();
            try
            {
                DataRow row = null;
                for (int i = 0; i < results.Count; i++)
                {
                    var result = results[i];
                    row = table.NewRow();
                    row[frequencyColumn] = result.Frequency;
                    row[rainfallDepthColumn] = result.RainfallDepth;
                    row[inflowRunoffColumn] = result.InflowRunoff;
                    // The PeakInflow and PeakOutflow columns take the Inflow and Outflow
                    // properties. The other columns map to properties of matching names, such as
                    // QoQiRatio and VsVrRatio.
                    row[peakInflowColumn] = result.Inflow;
                    row[peakOutflowColumn] = result.Outflow;
                    row[qoQiRatioColumn] = result.QoQiRatio;
                    row[vsVrRatioColumn] = result.VsVrRatio;
                    row[inflowVolumeColumn] = result.InflowVolume;
                    row[storageVolumeColumn] = result.StorageVolume;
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
        /// Builds the storage-calculation table with one row per summary result, holding
        /// coefficients C0 to C3 and VsVrRatio. Like the storage results table, it takes no
        /// timeStep and returns an empty manager when the section reader is null.
        /// </summary>
        ICollectionFieldListManager GetGraphicalPeakEstimatedStorageCalculations(TR55GraphicalPeakAndStorageFileSectionReader element)
        {
            DataTable table;
            var fieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("Tr55GraphicalPeakAndStorageResults").FieldType("GraphicalPeakEstimatedStorageCalculations");
            var data = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out table);

            if (element == null) return data;

            var c0Column = table.Columns["GraphicalPeakEstimatedStorageCalculations_C0"];
            var c1Column = table.Columns["GraphicalPeakEstimatedStorageCalculations_C1"];
            var c2Column = table.Columns["GraphicalPeakEstimatedStorageCalculations_C2"];
            var c3Column = table.Columns["GraphicalPeakEstimatedStorageCalculations_C3"];
            var vsVrColumn = table.Columns["GraphicalPeakEstimatedStorageCalculations_VsVr"];

            table.BeginLoadData();
            IList<Tr55GraphicalPeakEstimatedStorageSummaryResult> results = element.GetEstimatedStorageSummaryResults();
            try
            {
                DataRow row = null;
                for (int i = 0; i < results.Count; i++)
                {
                    var result = results[i];
                    row = table.NewRow();
                    // Rows follow the reader's order, so two summary results give two rows whose
                    // C0 to C3 and VsVr values come from their matching result objects.
                    row[c0Column] = result.C0;
                    row[c1Column] = result.C1;
                    row[c2Column] = result.C2;
                    row[c3Column] = result.C3;
                    row[vsVrColumn] = result.VsVrRatio;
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
