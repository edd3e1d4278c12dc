/*
 * These tests check a model loaded from the test schema. They cover its types, element and support
 * field values, alternatives inherited across scenarios, migration to a newer schema on open,
 * selection sets, formula result fields, and field synchronization. Each fact builds and disposes
 * its own TestModel, and most start from NewDataSet, which gives the base scenario and alternative
 * ids. Schema changes are always made between BeginSchemaEdit and EndSchemaEdit on the model's
 * source.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Domain.ModelingObjects.Tests
{
    /// <summary>
    /// The class keeps no state between facts, and every fact brings its own model.
    /// </summary>
    public class ModelingObjectsTests
    {
        [Fact]
        public void LoadedSchemaGivesItsTypesAndADataSetCanBeAdded()
        {
            using (TestModel model = new TestModel())
            {
                // The loaded type is found by TestModel.TypeName.
                IDomainDataSetType type = model.Source.DomainDataSetType(TestModel.TypeName);
                IFieldType diameter = type.AlternativeType("Physical").FieldType("Diameter");
                // Diameter is stored in metres, is supported by Pipe, and has Material's two
                // members alongside it. Pattern is a support element type that carries Multiplier.
                Assert.Equal(UnitConversionManager.UnitIndex.Meters, diameter.StorageUnit());
                Assert.True(type.DomainElementType("Pipe").SupportsFieldType(diameter.Id));
                Assert.Equal(2, type.AlternativeType("Physical").FieldType("Material").GetEnumeratedTypeMembers().Length);
                Assert.True(type.SupportElementType("Pattern").FieldTypeExists("Multiplier"));

                model.Source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
                // Only one data set of this type has been added, so it is the first one returned.
                Assert.Equal("Model", model.Source.DomainDataSetManager.DomainDataSets(type.Id)[0].Label);
            }
        }

        [Fact]
        public void ElementFieldsKeepUnitizedEnumeratedAndSupportValues()
        {
            using (TestModel model = new TestModel())
            {
                int scenarioID, alternativeID;
                IDomainDataSet dataSet = model.NewDataSet(out scenarioID, out alternativeID);
                IDomainElementManager pipes = dataSet.DomainElementManager("Pipe");
                int pipeID = pipes.Add();

                IEditField diameter = (IEditField)pipes.DomainElementField("Diameter", "Physical");
                // A new pipe starts with the schema default of 0.3 m.
                Assert.Equal(0.3, (double)diameter.GetValue(pipeID), 6);
                ((IUnitizedField)diameter).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                // 450 mm is stored as 0.45 m, which reads back as 0.45 once the working unit is
                // returned to metres.
                diameter.SetValue(pipeID, 450.0);
                ((IUnitizedField)diameter).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                Assert.Equal(0.45, (double)diameter.GetValue(pipeID), 6);

                IEditField material = (IEditField)pipes.DomainElementField("Material", "Physical");
                // An enumerated field stores the member value, and GetValue returns that same
                // value.
                material.SetValue(pipeID, 2);
                Assert.Equal(2, material.GetValue(pipeID));
                Assert.Equal("Concrete", ((IEnumeratedField)material).GetEnumeratedMembers()[1].Label);

                ISupportElementManager patterns = dataSet.SupportElementManager("Pattern");
                int patternID = patterns.Add();
                ((IEditField)patterns.SupportElementField("Multiplier")).SetValue(patternID, 1.5);
                // The support field is read back through the element object, using the same id it
                // was set with.
                ISupportElement pattern = (ISupportElement)patterns.Element(patternID);
                Assert.Equal(1.5, (double)pattern.SupportElementField("Multiplier").GetValue(patternID), 6);
                // Enumerable.Cast turns SupportedFields into IField items, so Assert.Contains can
                // test each one's Name.
                Assert.Contains(System.Linq.Enumerable.Cast<IField>(pattern.SupportedFields()), field => field.Name == "Multiplier");
            }
        }

        [Fact]
        public void ChildAlternativeInheritsItsParentUntilSetInAnotherScenario()
        {
            using (TestModel model = new TestModel())
            {
                int baseScenarioID, baseAlternativeID;
                IDomainDataSet dataSet = model.NewDataSet(out baseScenarioID, out baseAlternativeID);
                IDomainElementManager pipes = dataSet.DomainElementManager("Pipe");
                int pipeID = pipes.Add();
                ((IEditField)pipes.DomainElementField("Diameter", "Physical")).SetValue(pipeID, 0.45);

                // The new Physical alternative gets the base alternative as its parent, and only
                // the new scenario uses it.
                int childAlternativeID = dataSet.AlternativeManager("Physical").Add(baseAlternativeID);
                int childScenarioID = dataSet.ScenarioManager.Add();
                ((IScenario)dataSet.ScenarioManager.Element(childScenarioID)).AlternativeID("Physical", childAlternativeID);

                // The field is fetched after the active scenario changes, and its values then come
                // from the child alternative.
                dataSet.ScenarioManager.ActiveScenarioID = childScenarioID;
                IEditField childDiameter = (IEditField)pipes.DomainElementField("Diameter", "Physical");
                // The child alternative has no value of its own yet, so it reads the parent's
                // 0.45.
                Assert.Equal(0.45, (double)childDiameter.GetValue(pipeID), 6);
                // This value is set on the child alternative, and switching back to the base
                // scenario still reads 0.45.
                childDiameter.SetValue(pipeID, 0.6);
                Assert.Equal(0.6, (double)childDiameter.GetValue(pipeID), 6);

                dataSet.ScenarioManager.ActiveScenarioID = baseScenarioID;
                Assert.Equal(0.45, (double)pipes.DomainElementField("Diameter", "Physical").GetValue(pipeID), 6);
            }
        }

        [Fact]
        public void NewerExpectedSchemaIsMigratedWhenTheModelOpens()
        {
            // The temporary file holds the newer schema that the reopened store is told to expect.
            string schemaFile = Path.GetTempFileName();
            try
            {
                using (TestModel model = new TestModel())
                {
                    int scenarioID, alternativeID;
                    IDomainDataSet dataSet = model.NewDataSet(out scenarioID, out alternativeID);
                    int pipeID = dataSet.DomainElementManager("Pipe").Add();
                    // A field that names a formatter, whose row in the newer schema names none.
                    model.Source.BeginSchemaEdit();
                    // A formatter is added to the type and named on Diameter, which differs from
                    // the newer schema's row.
                    model.DataSetType.AddNumericFormatter("diameter");
                    model.DataSetType.AlternativeType("Physical").FieldType("Diameter").NumericFormatterName = "diameter";
                    model.Source.EndSchemaEdit();
                    // The model's own source is closed before a second source opens the same file.
                    model.Source.Close();

                    using (BinaryWriter writer = new BinaryWriter(File.Create(schemaFile)))
                        TestModel.Schema(2).WriteWithHumanReadableHeader(writer);

                    GenericDataSource source = new GenericDataSource();
                    source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
                    source.SetConnectionProperty(ConnectionProperty.FileName, model.FileName);
                    // The expected schema file is set before Open, which is when the store is
                    // compared with it and migrated.
                    source.ExpectedSchemaVersionFileName = schemaFile;
                    source.Open();

                    IDomainDataSetType type = source.DomainDataSetType(TestModel.TypeName);
                    // Roughness exists only after the migration, and the existing pipe is checked
                    // for the value asserted below.
                    Assert.True(type.AlternativeType("Physical").FieldTypeExists("Roughness"));
                    IDomainDataSet reopened = source.DomainDataSetManager.DomainDataSets(type.Id)[0];
                    // The data set is read again from the reopened store, so its active scenario
                    // is set back to the original one.
                    reopened.ScenarioManager.ActiveScenarioID = scenarioID;
                    Assert.Equal(120.0, (double)reopened.DomainElementManager("Pipe").DomainElementField("Roughness", "Physical").GetValue(pipeID), 6);
                    source.Close();
                }
            }
            finally
            {
                // The schema file is deleted even if opening or an assertion fails.
                File.Delete(schemaFile);
            }
        }

        [Fact]
        public void SelectionSetKeepsTheElementsGivenIt()
        {
            using (TestModel model = new TestModel())
            {
                int scenarioID, alternativeID;
                IDomainDataSet dataSet = model.NewDataSet(out scenarioID, out alternativeID);
                IDomainElementManager pipes = dataSet.DomainElementManager("Pipe");
                // The collection holds the ids of two new pipes, in the order they were added.
                HmIDCollection members = new HmIDCollection();
                members.Add(pipes.Add());
                members.Add(pipes.Add());

                ISelectionSetManager sets = dataSet.SelectionSetManager;
                int setID = sets.Add();
                ((ISelectionSet)sets.Element(setID)).Label = "Trunk";
                ((IEditField)sets.SelectionSetField("SelectionSetElementIDs")).SetValue(setID, members);

                HmIDCollection stored = (HmIDCollection)sets.SelectionSetField("SelectionSetElementIDs").GetValue(setID);
                Assert.Equal(new[] { members[0], members[1] }, stored.ToArray());
                Assert.Equal("Trunk", sets.Element(setID).Label);
                // Adding one set gives a child count of 1 under 0.
                Assert.Equal(1, sets.ChildCount(0));
            }
        }

        [Fact]
        public void FormulaResultFieldEvaluatesItsExpressionFromTheActiveScenario()
        {
            using (TestModel model = new TestModel())
            {
                int scenarioID, alternativeID;
                IDomainDataSet dataSet = model.NewDataSet(out scenarioID, out alternativeID);
                IDomainElementManager pipes = dataSet.DomainElementManager("Pipe");
                int pipeID = pipes.Add();
                ((IEditField)pipes.DomainElementField("Diameter", "Physical")).SetValue(pipeID, 0.45);

                IDomainDataSetType type = dataSet.DomainDataSetType();
                model.Source.BeginSchemaEdit();
                // A Real result field is added to PipeResults and then attached to both Pipe and
                // NullEngine, so ResultField can find it.
                IResultFieldType formula = (IResultFieldType)type.ResultRecordType("PipeResults").AddFieldType("TwiceDiameter", FieldDataType.Real);
                // Diameter is read in millimetres: 0.45 m gives 450, and 450 * 2 + Sqrt(4) = 902.
                formula.Expression = "[Diameter;Millimeters] * 2 + System.Math.Sqrt(4)";
                formula.ExpressionType = ExpressionType.Expression;
                type.DomainElementType("Pipe").AddResultFieldType(formula.Id);
                type.NumericalEngineType("NullEngine").AddResultFieldType(formula.Id);
                model.Source.EndSchemaEdit();

                Assert.Equal(902.0, (double)pipes.ResultField("TwiceDiameter", "NullEngine", "PipeResults").GetValue(pipeID), 6);

                string message;
                Assert.True(ECEObjectsLibrary.ValidateExpression(formula.Expression, dataSet, type.DomainElementType("Pipe").Id, new List<ECEObjectsLibrary.ECEFieldDescriptor>(), out message));
                // Reading Diameter in Seconds is rejected, and so is an expression on Length.
                Assert.False(ECEObjectsLibrary.ValidateExpression("[Diameter;Seconds] * 2", dataSet, type.DomainElementType("Pipe").Id, new List<ECEObjectsLibrary.ECEFieldDescriptor>(), out message));
                Assert.False(ECEObjectsLibrary.ValidateExpression("[Length] * 2", dataSet, type.DomainElementType("Pipe").Id, new List<ECEObjectsLibrary.ECEFieldDescriptor>(), out message));
            }
        }

        [Fact]
        public void FormulaResultUniqueValuesAreConvertedToTheWorkingUnitOnce()
        {
            using (TestModel model = new TestModel())
            {
                int scenarioID, alternativeID;
                IDomainDataSet dataSet = model.NewDataSet(out scenarioID, out alternativeID);
                IDomainElementManager pipes = dataSet.DomainElementManager("Pipe");
                int pipeID = pipes.Add();
                ((IEditField)pipes.DomainElementField("Diameter", "Physical")).SetValue(pipeID, 0.45);

                IDomainDataSetType type = dataSet.DomainDataSetType();
                model.Source.BeginSchemaEdit();
                IResultFieldType formula = (IResultFieldType)type.ResultRecordType("PipeResults").AddFieldType("TwiceDiameter", FieldDataType.Real);
                // Here Diameter is read in metres and the result is stored in metres: 0.45 * 2 =
                // 0.9 m, which is 900 in the millimetre working unit.
                formula.Expression = "[Diameter;Meters] * 2";
                formula.ExpressionType = ExpressionType.Expression;
                formula.StorageUnit(UnitConversionManager.UnitIndex.Meters);
                type.DomainElementType("Pipe").AddResultFieldType(formula.Id);
                type.NumericalEngineType("NullEngine").AddResultFieldType(formula.Id);
                model.Source.EndSchemaEdit();

                IField field = pipes.ResultField("TwiceDiameter", "NullEngine", "PipeResults");
                ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                Assert.Equal(900.0, (double)field.GetValue(pipeID), 6);
                // The unique values must also be 900. Converting a second time would give 900000.
                double[] unique = (double[])((ECEResultNonTimeVariantUnitizedFieldBase)field).GetUniqueValues(scenarioID);
                // Values are rounded to 6 places before the exact sequence comparison, to absorb
                // floating-point error.
                Assert.Equal(new[] { 900.0 }, System.Linq.Enumerable.Select(unique, value => System.Math.Round(value, 6)));
            }
        }

        [Fact]
        public void SynchronizingSupportElementsCopiesAPlainFieldWhoseNameEndsInCount()
        {
            using (TestModel model = new TestModel())
            {
                int scenarioID, alternativeID;
                IDomainDataSet dataSet = model.NewDataSet(out scenarioID, out alternativeID);
                model.Source.BeginSchemaEdit();
                // StepCount is a Real field on Pattern whose name ends in Count, alongside the
                // existing Multiplier.
                model.DataSetType.SupportElementType("Pattern").AddFieldType("StepCount", FieldDataType.Real);
                model.Source.EndSchemaEdit();

                ISupportElementManager patterns = dataSet.SupportElementManager("Pattern");
                int sourceID = patterns.Add();
                int targetID = patterns.Add();
                ((IEditField)patterns.SupportElementField("Multiplier")).SetValue(sourceID, 1.5);
                ((IEditField)patterns.SupportElementField("StepCount")).SetValue(sourceID, 24.0);

                // The field lists of both patterns are passed in, and matching values go from the
                // source to the target, so the target gets 1.5 and 24.0.
                FieldSynchronizationLibrary.SynchronizeFields(sourceID, ((ISupportElement)patterns.Element(sourceID)).SupportedFields(),
                    targetID, ((ISupportElement)patterns.Element(targetID)).SupportedFields());

                Assert.Equal(1.5, (double)patterns.SupportElementField("Multiplier").GetValue(targetID), 6);
                Assert.Equal(24.0, (double)patterns.SupportElementField("StepCount").GetValue(targetID), 6);
            }
        }
    }
}
