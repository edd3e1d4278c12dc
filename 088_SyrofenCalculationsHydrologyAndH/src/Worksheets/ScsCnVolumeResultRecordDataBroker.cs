/*
 * Serves SCS curve-number volume worksheet results as tables built from the worksheets section of
 * an opened results file. GetValue finds the reader and checks that the header lists the element.
 * It then takes the SCS CN volume worksheet section and dispatches on the field name to one of
 * three table builders. Each builder resolves the field's collection type from the domain schema,
 * gets an empty manager together with its DataTable, and adds rows between BeginLoadData and
 * EndLoadData. The timeStep argument is passed on as an index into the result collections.
 */
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Worksheets
{
    public class ScsCnVolumeResultRecordDataBroker : HHResultRecordDataBrokerBase
    {
        public ScsCnVolumeResultRecordDataBroker(IResultDataConnection connection)
            : base(connection, "SCSCNVolumeResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var fileReader = GetOpenedResultsFileReaderFor(elementID);
            // Boxed NaN is returned when no reader is found, when the header does not list the
            // element, or when the field name matches none of the three cases.
            object result = double.NaN;

            if (fileReader != null && fileReader.HeaderSection.ContainsElement(elementID))
            {
                var directInflowReader = fileReader.GetSectionOfType(OutputSectionType.Worksheets) as IWorksheetFileSection;
                var reader = directInflowReader.GetWorksheetFileSection(WorksheetType.SCSCNVolume) as IWorksheetScsCnVolumeSectionReader;
                // Two of the three tables depend on timeStep, which selects one entry of a result
                // collection. The frequency-depth table reads the whole cumulative collection.
                switch (fieldTypeName)
                {
                    case "CumulativeRunoffCNAreaResultTable":
                        result = GetAccumulatedRunoffResultsTable(elementID, timeStep, reader);
                        break;
                    case "CumulativeFrequencyDepthTable":
                        result = GetFrequencyDepthTable(elementID, reader);
                        break;
                    case "WeightedRunoffCNAreaResultTable":
                        result = GetWeightedRunoffResultsTable(elementID, timeStep, reader);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Adds one row per curve-number entry of the element, holding its description, its
        /// weighted CN from ComputeWeightedCN and its area, and leaves runoff and volume empty. It
        /// then appends a summary row taken from the weighted collection entry at position index.
        /// With 3 entries the table has 4 rows, and only the last one carries runoff and volume.
        /// </summary>
        ICollectionFieldListManager GetWeightedRunoffResultsTable(int id, int index, IWorksheetScsCnVolumeSectionReader section)
        {
            DataTable table;
            var fieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("SCSCNVolumeResults").FieldType("WeightedRunoffCNAreaResultTable");
            var data = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out table);

            var descriptionColumn = table.Columns["WeightedRunoffCNAreaResultTable_Description"];
            var adjustedCNColumn = table.Columns["WeightedRunoffCNAreaResultTable_AdjustedCN"];
            var areaColumn = table.Columns["WeightedRunoffCNAreaResultTable_Area"];
            var runoffColumn = table.Columns["WeightedRunoffCNAreaResultTable_Runoff"];
            var volumeColumn = table.Columns["WeightedRunoffCNAreaResultTable_Volume"];

            // index selects one weighted result entry and id selects the element's curve-number
            // data. The two lookups are made independently of each other.
            var element = section.GetWeightedScsCnRunoffVolumeCollection()[index];
            var cnCollection = section.GetScsCnDataCollection(id);

            table.BeginLoadData();
            try
            {
                DataRow row = null;
                for (int i = 0; i < cnCollection.Count; i++)
                {
                    row = table.NewRow();
                    row[descriptionColumn] = cnCollection[i].Description;
                    row[adjustedCNColumn] = cnCollection[i].ComputeWeightedCN();
                    row[areaColumn] = cnCollection[i].Area;
                    table.Rows.Add(row);
                }

                // The summary row's description is localized text from TextManager. All its
                // numbers come from ScsCnRunoffResults[0], so that entry has to exist.
                row = table.NewRow();
                row[descriptionColumn] = TextManager.Current["CumulativeRunoffVolumeDesc"];
                row[adjustedCNColumn] = element.ScsCnRunoffResults[0].AdjustedCN;
                row[areaColumn] = element.ScsCnRunoffResults[0].Area;
                row[runoffColumn] = element.ScsCnRunoffResults[0].Runoff;
                row[volumeColumn] = element.ScsCnRunoffResults[0].Volume;
                table.Rows.Add(row);
            }
            finally
            {
                table.EndLoadData();
            }

            return data;
        }

        /// <summary>
        /// Pairs each curve-number entry with the runoff result at the same position in the
        /// cumulative entry at index, so that result list is expected to hold at least as many
        /// items as cnCollection. A closing row then carries only a localized total label and
        /// TotalVolume.
        /// </summary>
        ICollectionFieldListManager GetAccumulatedRunoffResultsTable(int id, int index, IWorksheetScsCnVolumeSectionReader reader)
        {
            DataTable directInflowTable;
            var fieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("SCSCNVolumeResults").FieldType("CumulativeRunoffCNAreaResultTable");
            var data = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out directInflowTable);

            var resultElement = reader.GetCumulativeScsCnRunoffVolumeCollection()[index];
            var cnCollection = reader.GetScsCnDataCollection(id);

            var descriptionColumn = directInflowTable.Columns["CumulativeRunoffCNAreaResultTable_Description"];
            var adjustedCNColumn = directInflowTable.Columns["CumulativeRunoffCNAreaResultTable_AdjustedCN"];
            var runoffColumn = directInflowTable.Columns["CumulativeRunoffCNAreaResultTable_Runoff"];
            var areaColumn = directInflowTable.Columns["CumulativeRunoffCNAreaResultTable_Area"];
            var volumeColumn = directInflowTable.Columns["CumulativeRunoffCNAreaResultTable_Volume"];

            directInflowTable.BeginLoadData();
            try
            {
                DataRow row = null;
                // The description comes from the element's CN data, and adjusted CN, runoff, area
                // and volume come from the cumulative result. With 2 entries, rows 0 and 1 use
                // results 0 and 1, and row 2 is the total.
                for (int i = 0; i < cnCollection.Count; i++)
                {
                    row = directInflowTable.NewRow();
                    row[descriptionColumn] = cnCollection[i].Description;
                    row[adjustedCNColumn] = resultElement.ScsCnRunoffResults[i].AdjustedCN;
                    row[runoffColumn] = resultElement.ScsCnRunoffResults[i].Runoff;
                    row[areaColumn] = resultElement.ScsCnRunoffResults[i].Area;
                    row[volumeColumn] = resultElement.ScsCnRunoffResults[i].Volume;

                    directInflowTable.Rows.Add(row);
                }

                // In the total row, the AdjustedCN, Runoff and Area columns are never set, so they
                // stay at the table's default values.
                row = directInflowTable.NewRow();
                row[descriptionColumn] = TextManager.Current["CumulativeVolumeTotalDescr"];
                row[volumeColumn] = resultElement.ScsCnRunoffResults.TotalVolume;
                directInflowTable.Rows.Add(row);
            }
            finally
            {
                directInflowTable.EndLoadData();
            }

            return data;
        }

        /// <summary>
        /// Writes one frequency and depth row for each entry of the whole cumulative collection, in
        /// collection order. No element or time index narrows which rows appear.
        /// </summary>
        ICollectionFieldListManager GetFrequencyDepthTable(int id, IWorksheetScsCnVolumeSectionReader section)
        {
            DataTable table;
            var fieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("SCSCNVolumeResults").FieldType("CumulativeFrequencyDepthTable");
            var data = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out table);

            var frequencyColumn = table.Columns["CumulativeFrequencyDepthTable_Frequency"];
            var depthColumn = table.Columns["CumulativeFrequencyDepthTable_Depth"];

            var collection = section.GetCumulativeScsCnRunoffVolumeCollection();
            table.BeginLoadData();
            try
            {
                DataRow row = null;
                for (int i = 0; i < collection.Count; i++)
                {
                    var element = collection[i];
                    row = table.NewRow();
                    row[frequencyColumn] = element.Frequency;
                    row[depthColumn] = element.Depth;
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
