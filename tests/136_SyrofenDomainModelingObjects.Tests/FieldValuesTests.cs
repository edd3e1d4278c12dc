/*
 * The tests run against two stores: a TestModel, and a Sqlite GenericDataSource opened directly on
 * a temporary file. ThreePipes builds three labelled pipes for the statistics tests, and TrunkOnly
 * restricts those statistics to the two "Trunk" pipes. Open creates the direct store, and Dispose
 * closes it and removes its file. The schema tests edit a store only between BeginSchemaEdit and
 * EndSchemaEdit, or build a metadata cache in memory and load it into a new data set type.
 */
using System;
using System.IO;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Domain.ModelingObjects.Tests
{
    /// <summary>
    /// Statistics of element fields under a filter, bulk edits of list fields, and a schema whose
    /// calculation option is shared by a member of another option.
    /// </summary>
    public class FieldValuesTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own file name, so facts never share a database.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model136v-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Only Open assigns this. Tests built on TestModel leave it null, which is why Dispose
        /// checks for null.
        /// </summary>
        private GenericDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        // Three pipes; the last two are labelled "Trunk". The store cannot compute the area under
        // the curve, so these statistics are computed from the values read.
        private static readonly StatisticType[] CountSumArea = { StatisticType.Count, StatisticType.Sum, StatisticType.AreaUnderCurve };

        /// <summary>
        /// In ThreePipes this matches ids[1] and ids[2] and leaves out ids[0], which is labelled
        /// "Branch".
        /// </summary>
        private static FilterContextCollection TrunkOnly(IDomainElementManager pipes)
        {
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(pipes.ModelingElementField("Label"), ComparisonOperator.EqualTo, "Trunk");
            return filter;
        }

        /// <summary>
        /// The ids come back in creation order, and alternativeID is the alternative that
        /// NewDataSet returned for the new data set.
        /// </summary>
        private static IDomainElementManager ThreePipes(TestModel model, out int[] ids, out int alternativeID)
        {
            int scenarioID;
            IDomainDataSet dataSet = model.NewDataSet(out scenarioID, out alternativeID);
            IDomainElementManager pipes = dataSet.DomainElementManager("Pipe");
            ids = new[] { pipes.Add(), pipes.Add(), pipes.Add() };
            IEditField label = (IEditField)pipes.ModelingElementField("Label");
            label.SetValue(ids[0], "Branch");
            label.SetValue(ids[1], "Trunk");
            label.SetValue(ids[2], "Trunk");
            return pipes;
        }

        [Fact]
        public void IntegerStatisticsTheStoreCannotComputeCoverOnlyTheFilteredElements()
        {
            using (TestModel model = new TestModel())
            {
                model.Source.BeginSchemaEdit();
                // A new Integer field type is declared on the Physical alternative and then
                // attached to Pipe inside the same schema edit.
                IFieldType countType = model.DataSetType.AlternativeType("Physical").AddFieldType("Joints", FieldDataType.Integer);
                model.DataSetType.DomainElementType("Pipe").AddFieldType(countType.Id);
                model.Source.EndSchemaEdit();

                int[] ids;
                int alternativeID;
                IDomainElementManager pipes = ThreePipes(model, out ids, out alternativeID);
                // The field is looked up for the alternative returned by ThreePipes, so the values
                // below go into that alternative.
                IEditField joints = (IEditField)pipes.DomainDataSet.FieldManager.AlternativeField("Joints", "Physical", "Pipe", alternativeID);
                // The large value on the excluded "Branch" pipe exposes a filter that is ignored:
                // the sum would then be 105 with a count of 3, instead of 2+3=5 with a count of 2.
                joints.SetValue(ids[0], 100);
                joints.SetValue(ids[1], 2);
                joints.SetValue(ids[2], 3);

                // Results follow the order of CountSumArea, so index 0 is the count and index 1 is
                // the sum. The area at index 2 is not asserted.
                double[] statistics = ((ISelectableFieldStatistics)joints).GetStatistics(CountSumArea, TrunkOnly(pipes));
                Assert.Equal(2.0, statistics[0]);
                Assert.Equal(5.0, statistics[1], 6);
            }
        }

        [Fact]
        public void UnitizedStatisticsTheStoreCannotComputeCoverOnlyTheFilteredElementsInTheWorkingUnit()
        {
            using (TestModel model = new TestModel())
            {
                int[] ids;
                int alternativeID;
                IDomainElementManager pipes = ThreePipes(model, out ids, out alternativeID);
                // These values are set before the working unit changes, so they are taken in the
                // stored unit, metres, as the assertion confirms.
                IEditField diameter = (IEditField)pipes.DomainElementField("Diameter", "Physical");
                diameter.SetValue(ids[0], 1.0);
                diameter.SetValue(ids[1], 0.2);
                diameter.SetValue(ids[2], 0.3);
                ((IUnitizedField)diameter).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;

                // The sum covers only the Trunk pipes and is reported in the working unit: 0.2 m +
                // 0.3 m = 0.5 m = 500 mm. The 1.0 m Branch pipe is left out.
                double[] statistics = ((DomainElementUnitizedFieldBase)diameter).GetStatistics(CountSumArea, TrunkOnly(pipes));
                Assert.Equal(2.0, statistics[0]);
                Assert.Equal(500.0, statistics[1], 6);
            }
        }

        [Fact]
        public void FormulaReadingAReferenceFieldIsValid()
        {
            using (TestModel model = new TestModel())
            {
                model.Source.BeginSchemaEdit();
                // The new Referenced field points at Pipe elements, and the expression below reads
                // it as a number.
                IFieldType upstream = model.DataSetType.AlternativeType("Physical").AddFieldType("UpstreamPipe", FieldDataType.Referenced);
                upstream.SetReferenceElementType(model.DataSetType.DomainElementType("Pipe"));
                model.DataSetType.DomainElementType("Pipe").AddFieldType(upstream.Id);
                model.Source.EndSchemaEdit();
                int scenarioID, alternativeID;
                IDomainDataSet dataSet = model.NewDataSet(out scenarioID, out alternativeID);

                string message;
                // If validation fails, the returned message becomes the assertion's failure text.
                Assert.True(ECEObjectsLibrary.ValidateExpression("[UpstreamPipe] + 1", dataSet, model.DataSetType.DomainElementType("Pipe").Id,
                    new System.Collections.Generic.List<ECEObjectsLibrary.ECEFieldDescriptor>(), out message), message);
            }
        }

        /// <summary>
        /// Create builds a new file before Open. Every caller here passes true, so each test starts
        /// from an empty store.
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
        public void AddingToAListFieldInAnotherWorkingUnitAddsTheGivenAmount()
        {
            Open(true);
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType("Water");
            // The schema text is read under the name "NestedOptionsSchema.txt" through this test
            // assembly and added to the new type.
            DomainDataSetTypeSchema.AddTypes(type, GetType().Assembly, "NestedOptionsSchema.txt", source.GetDataConnection().SupportElementFieldTypeDataBroker);
            // Reaches is a collection option whose rows have a Real length stored in metres.
            IFieldType reaches = type.NumericalEngineType("OptionsEngine").AddCalculationOptionsFieldType("Reaches", FieldDataType.Collection);
            reaches.AddCollectionFieldType("Reaches_Length", FieldDataType.Real).StorageUnit(UnitConversionManager.UnitIndex.Meters);
            source.EndSchemaEdit();
            // The active type is set before AddDomainDataSet.
            source.ActiveDataSetTypeID = type.Id;

            IDomainDataSet dataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            int optionsID = dataSet.ScenarioManager.CalculationOptionsManager("OptionsEngine").Add();
            IEditField field = (IEditField)dataSet.ScenarioManager.CalculationOptionsManager("OptionsEngine").CalculationOptionsField("Reaches");
            ICollectionFieldListManager rows = (ICollectionFieldListManager)field.GetValue(optionsID);
            IEditField length = (IEditField)rows.Field("Reaches_Length");
            ((IUnitizedField)length).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
            length.SetValue(rows.Add(), 1000.0);
            length.SetValue(rows.Add(), 2000.0);

            // The amount is added in the working unit: 1000+500=1500 and 2000+500=2500 mm. Adding
            // it in the stored unit would give 500 m, which reads as 501000 mm.
            length.SetValues(SetValuesOperation.Add, 500.0);

            Assert.Equal(1500.0, (double)length.GetValue(0), 6);
            Assert.Equal(2500.0, (double)length.GetValue(1), 6);
        }

        [Fact]
        public void SettingAllNestedRowsOfOneRowLeavesTheOtherRowsNestedRows()
        {
            Open(true);
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType("Water");
            DomainDataSetTypeSchema.AddTypes(type, GetType().Assembly, "NestedOptionsSchema.txt", source.GetDataConnection().SupportElementFieldTypeDataBroker);
            source.EndSchemaEdit();
            source.ActiveDataSetTypeID = type.Id;

            IDomainDataSet dataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            int optionsID = dataSet.ScenarioManager.CalculationOptionsManager("OptionsEngine").Add();
            // In the nested schema, each Shutdowns row holds its own ClosedElements collection.
            IEditField field = (IEditField)dataSet.ScenarioManager.CalculationOptionsManager("OptionsEngine").CalculationOptionsField("Shutdowns");
            ICollectionFieldListManager rows = (ICollectionFieldListManager)field.GetValue(optionsID);
            int first = rows.Add();
            int second = rows.Add();
            // The nested list is edited through a manager and then written back to its row with
            // SetValue.
            ICollectionFieldListManager closed = (ICollectionFieldListManager)rows.Field("ClosedElements").GetValue(second);
            ((IEditField)closed.Field("ClosedElements_Element")).SetValue(closed.Add(), 9);
            ((IEditField)closed.Field("ClosedElements_Element")).SetValue(closed.Add(), 11);
            ((IEditField)rows.Field("ClosedElements")).SetValue(second, closed);
            // closed now refers to the first row's nested list, so the SetValues call below
            // applies to that list alone.
            closed = (ICollectionFieldListManager)rows.Field("ClosedElements").GetValue(first);
            ((IEditField)closed.Field("ClosedElements_Element")).SetValue(closed.Add(), 7);
            ((IEditField)rows.Field("ClosedElements")).SetValue(first, closed);

            ((ISelectableField)closed.Field("ClosedElements_Element")).SetValues(SetValuesOperation.Set, 5, null);

            Assert.Equal(5, Convert.ToInt32(closed.Field("ClosedElements_Element").GetValue(0)));
            // The second row is read again from rows to show that its values 9 and 11 were
            // untouched.
            closed = (ICollectionFieldListManager)rows.Field("ClosedElements").GetValue(second);
            Assert.Equal(9, Convert.ToInt32(closed.Field("ClosedElements_Element").GetValue(0)));
            Assert.Equal(11, Convert.ToInt32(closed.Field("ClosedElements_Element").GetValue(1)));
        }

        [Fact]
        public void CalculationOptionSharedByAMemberOfAnotherOptionIsLoaded()
        {
            // The schema's metadata cache is edited in memory before it is loaded, so the loader
            // sees the added rows.
            SchemaVersion schema = TestModel.Schema(1);
            MetaDataCache cache = schema.MetaDataCache;
            // The new options are attached to the engine in the first NumericalEngineType row.
            int engineID = cache.NumericalEngineType[0].NumericalEngineTypeID;
            // Mode is an enumerated option with default "1" and two members, Steady (1) and
            // Extended (2).
            MetaDataCache.FieldTypeRow mode = NewFieldType(cache, FieldDataType.Enumerated, "1");
            cache.ModelingElementFieldType.AddModelingElementFieldTypeRow(mode, ModelingElementType.CalculationOptions.ToString(), engineID, "Mode", false);
            cache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow("Steady", "Steady", "", mode, 1, false, "", "");
            MetaDataCache.EnumeratedTypeMemberRow extended = cache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow("Extended", "Extended", "", mode, 2, false, "", "");
            MetaDataCache.FieldTypeRow duration = NewFieldType(cache, FieldDataType.Real, "24");
            cache.ModelingElementFieldType.AddModelingElementFieldTypeRow(duration, ModelingElementType.CalculationOptions.ToString(), engineID, "Duration", false);
            // This row shares Duration with the Extended member of Mode, and the test checks that
            // such a field still loads.
            cache.SharedEnumeratedMemberFieldType.AddSharedEnumeratedMemberFieldTypeRow(duration, extended);

            Open(true);
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType("Storm");
            DomainDataSetTypeLoaderLibrary.LoadDomainDataSetType(type, schema);
            source.EndSchemaEdit();

            INumericalEngineType engine = type.NumericalEngineType("NullEngine");
            Assert.True(engine.CalculationOptionsFieldTypeExists("Mode"));
            Assert.True(engine.CalculationOptionsFieldTypeExists("Duration"));
        }

        /// <summary>
        /// The row is added to the FieldType table before it is returned, so later rows can refer
        /// to it.
        /// </summary>
        private static MetaDataCache.FieldTypeRow NewFieldType(MetaDataCache cache, FieldDataType type, string defaultValue)
        {
            MetaDataCache.FieldTypeRow row = cache.FieldType.NewFieldTypeRow();
            row.FieldDataType = (int)type;
            row.DefaultValue = defaultValue;
            cache.FieldType.AddFieldTypeRow(row);
            return row;
        }
    }
}
