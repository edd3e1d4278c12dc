/*
 * Checks that a calculation options field whose rows each hold a nested collection keeps those
 * nested rows, both when the SQLite file is closed and reopened and when one row's nested rows are
 * cleared. Each test builds its own model: Open(true) creates and opens the file, a schema edit
 * adds the "Water" data set type and loads its types from "NestedOptionsSchema.txt" in the test
 * assembly, and a data set with one options record is added. Nested rows are edited through list
 * managers taken from field values, then written back to their parent field. Dispose closes
 * whichever source is open and deletes the file.
 */
using System;
using System.IO;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.ModelingObjects.Tests
{
    /// <summary>
    /// A schema table whose engine's calculation options hold a collection with a collection in
    /// each row, read by DomainDataSetTypeSchema; a row's nested rows are saved and read back
    /// after the model is reopened.
    /// </summary>
    public class NestedOptionsCollectionTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own file from the fresh
        /// GUID.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model136n-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Replaced on every Open, so Dispose only closes the most recent source.
        /// </summary>
        private GenericDataSource source;

        public void Dispose()
        {
            // The source is still null if a test failed before calling Open.
            if (source != null && source.IsOpen())
                source.Close();
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        /// <summary>
        /// Connection properties are set before Create and Open. Reopening passes false so the
        /// saved file is opened as it is.
        /// </summary>
        private void Open(bool create)
        {
            source = new GenericDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            if (create)
                source.Create();
            source.Open();
        }

        [Fact]
        public void NestedRowsOfACalculationOptionsRowAreSavedAndReadBack()
        {
            Open(true);
            // Adding the data set type and loading its types has to happen between BeginSchemaEdit
            // and EndSchemaEdit.
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType("Water");
            DomainDataSetTypeSchema.AddTypes(type, GetType().Assembly, "NestedOptionsSchema.txt", source.GetDataConnection().SupportElementFieldTypeDataBroker);
            source.EndSchemaEdit();
            source.ActiveDataSetTypeID = type.Id;

            // Before any data is written, this checks that the schema was read as expected:
            // ClosedElements inside Shutdowns is itself a collection with its own element field.
            IFieldType shutdowns = type.NumericalEngineType("OptionsEngine").CalculationOptionsFieldType("Shutdowns");
            Assert.Equal(FieldDataType.Collection, shutdowns.CollectionFieldType("ClosedElements").FieldDataType());
            Assert.True(shutdowns.CollectionFieldType("ClosedElements").CollectionFieldTypeExists("ClosedElements_Element"));

            IDomainDataSet dataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            // Add returns the ID of the new options record, which is later used to read the
            // Shutdowns field, including after the reopen.
            int optionsID = dataSet.ScenarioManager.CalculationOptionsManager("OptionsEngine").Add();
            IEditField field = (IEditField)dataSet.ScenarioManager.CalculationOptionsManager("OptionsEngine").CalculationOptionsField("Shutdowns");

            ICollectionFieldListManager rows = (ICollectionFieldListManager)field.GetValue(optionsID);
            int row = rows.Add();
            ((IEditField)rows.Field("Shutdowns_Enabled")).SetValue(row, true);
            ((IEditField)rows.Field("Shutdowns_Pipe")).SetValue(row, 42);
            // The nested list is filled with 7 and 9 and written into the row's ClosedElements.
            // Only after that are the rows written into the options field, so the nested rows
            // reach the record.
            ICollectionFieldListManager closed = (ICollectionFieldListManager)rows.Field("ClosedElements").GetValue(row);
            ((IEditField)closed.Field("ClosedElements_Element")).SetValue(closed.Add(), 7);
            ((IEditField)closed.Field("ClosedElements_Element")).SetValue(closed.Add(), 9);
            ((IEditField)rows.Field("ClosedElements")).SetValue(row, closed);
            field.SetValue(optionsID, rows);

            // Closing and reopening through a new source makes the reads below come from the saved
            // file.
            source.Close();
            Open(false);
            source.ActiveDataSetTypeID = source.DomainDataSetType("Water").Id;
            // Only one data set was added, so it is the first in the list.
            dataSet = source.DomainDataSetManager.DomainDataSets(source.ActiveDataSetTypeID)[0];
            rows = (ICollectionFieldListManager)dataSet.ScenarioManager.CalculationOptionsManager("OptionsEngine").CalculationOptionsField("Shutdowns").GetValue(optionsID);
            Assert.Equal(1, rows.Count);
            // Convert.ToInt32 lets the value be compared whatever numeric type it comes back as.
            Assert.Equal(42, Convert.ToInt32(rows.Field("Shutdowns_Pipe").GetValue(0)));
            closed = (ICollectionFieldListManager)rows.Field("ClosedElements").GetValue(0);
            Assert.Equal(2, closed.Count);
            Assert.Equal(7, Convert.ToInt32(closed.Field("ClosedElements_Element").GetValue(0)));
            Assert.Equal(9, Convert.ToInt32(closed.Field("ClosedElements_Element").GetValue(1)));
        }

        [Fact]
        public void ClearingOneRowsNestedRowsLeavesTheOtherRows()
        {
            Open(true);
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType("Water");
            DomainDataSetTypeSchema.AddTypes(type, GetType().Assembly, "NestedOptionsSchema.txt", source.GetDataConnection().SupportElementFieldTypeDataBroker);
            source.EndSchemaEdit();
            source.ActiveDataSetTypeID = type.Id;

            IDomainDataSet dataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            int optionsID = dataSet.ScenarioManager.CalculationOptionsManager("OptionsEngine").Add();
            IEditField field = (IEditField)dataSet.ScenarioManager.CalculationOptionsManager("OptionsEngine").CalculationOptionsField("Shutdowns");

            ICollectionFieldListManager rows = (ICollectionFieldListManager)field.GetValue(optionsID);
            // The first row gets only the nested value 7. The second gets Pipe 42 and the nested
            // value 9, so it is clear which row's data a later check sees.
            int first = rows.Add();
            ICollectionFieldListManager firstClosed = (ICollectionFieldListManager)rows.Field("ClosedElements").GetValue(first);
            ((IEditField)firstClosed.Field("ClosedElements_Element")).SetValue(firstClosed.Add(), 7);
            ((IEditField)rows.Field("ClosedElements")).SetValue(first, firstClosed);
            int second = rows.Add();
            ((IEditField)rows.Field("Shutdowns_Pipe")).SetValue(second, 42);
            ICollectionFieldListManager secondClosed = (ICollectionFieldListManager)rows.Field("ClosedElements").GetValue(second);
            ((IEditField)secondClosed.Field("ClosedElements_Element")).SetValue(secondClosed.Add(), 9);
            ((IEditField)rows.Field("ClosedElements")).SetValue(second, secondClosed);

            // The first row's nested list is fetched again after it was written back, and that
            // fresh list is the one that gets cleared.
            firstClosed = (ICollectionFieldListManager)rows.Field("ClosedElements").GetValue(first);
            firstClosed.Clear();

            // No save happens in this test. The checks run on the in-memory managers and confirm
            // that clearing one row's nested list leaves the other row's fields and nested rows
            // alone.
            Assert.Equal(0, firstClosed.Count);
            Assert.Equal(2, rows.Count);
            Assert.Equal(42, Convert.ToInt32(rows.Field("Shutdowns_Pipe").GetValue(second)));
            secondClosed = (ICollectionFieldListManager)rows.Field("ClosedElements").GetValue(second);
            Assert.Equal(1, secondClosed.Count);
            Assert.Equal(9, Convert.ToInt32(secondClosed.Field("ClosedElements_Element").GetValue(0)));
        }
    }
}
