/*
 * Builds a SQLite storm-sewer model, adds sanitary load and inflow-hydrograph collection fields to
 * its SanitaryLoading alternative, and gives manholes hydrograph loads in two loading alternatives
 * that two scenarios point at. Test-local Comparison and Manager subclasses set up the scenario
 * comparison over a SQLite comparison store. ComputeAlternativeTypeDiffs fills that store, and the
 * alternative-type reader reports which manholes, fields and collection rows differ. Schema edits
 * are finished before the data set is used, and the source is closed in Dispose if a test opened
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.StormSewer.Application.Scenarios;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The scenario comparison's sanitary load comparer: two scenarios of a storm-sewer model (139)
    /// whose sanitary loading alternatives give a manhole hydrographs that differ in one flow are
    /// compared by the storm-sewer comparison, which hands the hydrographs to the sanitary load
    /// comparer; the differing point is stored in the comparison store. The test adds
    /// the sanitary load collections (as 139's SanitaryLoads fields read them) to the model's
    /// SanitaryLoading alternative, which 139's schema table lists without fields.
    /// </summary>
    public class LoadComparerTests : IDisposable
    {
        /// <summary>
        /// Holds both the model file and the comparison store; the constructor creates it and
        /// Dispose deletes it recursively.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202-loads-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Dispose closes it only when IsOpen, so a test that fails before Open still cleans up.
        /// </summary>
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        public LoadComparerTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// Defines two collection fields on the SanitaryLoading alternative and attaches each to
        /// the Manhole element type by its id, so SetHydrographLoad can look them up for manholes.
        /// </summary>
        private static void AddSanitaryLoadFields(IDomainDataSetType dataSetType)
        {
            IAlternativeType sanitaryLoading = dataSetType.AlternativeType("SanitaryLoading");
            IDomainElementType manhole = dataSetType.DomainElementType("Manhole");

            // The loads collection: each row has a load kind and the index of the hydrograph it
            // uses, both defaulting to 0.
            IDomainElementFieldType loads = sanitaryLoading.AddFieldType("SanitaryLoads", FieldDataType.Collection);
            loads.Label = "SanitaryLoads";
            loads.AddCollectionFieldType("LoadDefinition", FieldDataType.Integer).DefaultValue(0);
            loads.AddCollectionFieldType("SanitaryHydrographType_HydrographIndex", FieldDataType.Integer).DefaultValue(0);
            manhole.AddFieldType(loads.Id);

            // The curve collection: rows of hydrograph index, time (stored in hours) and flow
            // (stored in cfs).
            IDomainElementFieldType curve = sanitaryLoading.AddFieldType("SanitaryInflowHydrographCurve", FieldDataType.Collection);
            curve.Label = "SanitaryInflowHydrographCurve";
            curve.AddCollectionFieldType("SanitaryInflowHydrographCurve_SanitaryHydIndex", FieldDataType.Integer).DefaultValue(0);
            IFieldType time = curve.AddCollectionFieldType("SanitaryInflowHydrographCurve_SanitaryHydTime", FieldDataType.Real);
            time.StorageUnit(UnitConversionManager.UnitIndex.Hours);
            time.DefaultValue(0.0);
            IFieldType flow = curve.AddCollectionFieldType("SanitaryInflowHydrographCurve_SanitaryHydFlow", FieldDataType.Real);
            flow.StorageUnit(UnitConversionManager.UnitIndex.CubicFeetPerSecond);
            flow.DefaultValue(0.0);
            manhole.AddFieldType(curve.Id);
        }

        /// <summary>One hydrograph load (hydrograph 1) on the manhole in the alternative, with the given flows at hours 0, 1, 2.</summary>
        private static void SetHydrographLoad(IDomainDataSet dataSet, int alternativeID, int manholeID, params double[] flows)
        {
            // The collection is read, edited and then handed back through SetValue on the same
            // manhole.
            IEditField loadsField = (IEditField)dataSet.FieldManager.AlternativeField("SanitaryLoads", "SanitaryLoading", "Manhole", alternativeID);
            ICollectionFieldListManager loads = (ICollectionFieldListManager)loadsField.GetValue(manholeID);
            // Add returns the new row's index, which the next two SetValue calls address.
            int load = loads.Add();
            ((IEditField)loads.Field("LoadDefinition")).SetValue(load, (int)LoadDefinitionEnum.SanitaryHydrographType);
            ((IEditField)loads.Field("SanitaryHydrographType_HydrographIndex")).SetValue(load, 1);
            loadsField.SetValue(manholeID, loads);

            IEditField curveField = (IEditField)dataSet.FieldManager.AlternativeField("SanitaryInflowHydrographCurve", "SanitaryLoading", "Manhole", alternativeID);
            ICollectionFieldListManager curve = (ICollectionFieldListManager)curveField.GetValue(manholeID);
            // One curve row per flow, with time equal to its position in hours, all tagged
            // hydrograph 1 to match the load; for flows 0, 2, 1 this writes (0 h, 0), (1 h, 2), (2
            // h, 1).
            for (int i = 0; i < flows.Length; i++)
            {
                int row = curve.Add();
                ((IEditField)curve.Field("SanitaryInflowHydrographCurve_SanitaryHydIndex")).SetValue(row, 1);
                ((IEditField)curve.Field("SanitaryInflowHydrographCurve_SanitaryHydTime")).SetValue(row, (double)i);
                ((IEditField)curve.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow")).SetValue(row, flows[i]);
            }
            curveField.SetValue(manholeID, curve);
        }

        /// <summary>The storm-sewer comparison as the product (204) makes it: manholes take sanitary loads.</summary>
        private sealed class Comparison : StormSewerScenarioComparisonBase
        {
            /// <summary>
            /// Passes everything to the base class; only the inflow element types are overridden.
            /// </summary>
            public Comparison(int id, IScenarioComparisonDataBroker broker, IDomainDataSet dataSet)
                : base(id, broker, dataSet)
            {
            }

            /// <summary>
            /// Manholes are the only element type listed as taking inflow.
            /// </summary>
            protected override HmIDCollection GetElementTypesThatSupportInflow()
            {
                HmIDCollection types = new HmIDCollection();
                types.Add((int)DomainElementType.ManholeElementManager);
                return types;
            }
        }

        /// <summary>The comparison manager as the product's (204) makes comparisons, over the comparison store.</summary>
        private sealed class Manager : ScenarioComparisonManagerBase
        {
            /// <summary>
            /// The manager stores comparison results through a SQLite broker.
            /// </summary>
            protected override IScenarioComparisonDataBroker NewScenarioComparisonDataBroker()
            {
                return new SQLiteScenarioComparisonDataBroker();
            }

            /// <summary>
            /// Each comparison is built over the manager's broker and its current data set.
            /// </summary>
            protected override IScenarioComparison NewScenarioComparison(int comparisonID)
            {
                return new Comparison(comparisonID, ScenarioComparisonDataBroker, CurrentDomainDataSet);
            }
        }

        [Fact]
        public void AFlowThatDiffersBetweenTwoScenariosSanitaryLoadsIsStoredForItsManhole()
        {
            // Each test creates a fresh model file, then opens it and edits the schema before any
            // data is written.
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            AddSanitaryLoadFields(m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName));
            m_source.EndSchemaEdit();
            IDomainDataSet dataSet = m_source.StormSewerDomainDataSet;

            IDomainElementManager manholes = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            int manhole = manholes.Add();
            // Scenario 2 is a copy of scenario 1 that is then pointed at a new loading
            // alternative, so the two scenarios differ only in sanitary loading.
            int scenario1 = dataSet.ScenarioManager.ActiveScenarioID;
            int baseLoading = ((IScenario)dataSet.ScenarioManager.Element(scenario1)).AlternativeID("SanitaryLoading");
            int otherLoading = dataSet.AlternativeManager("SanitaryLoading").Add();
            int scenario2 = dataSet.ScenarioManager.Copy(scenario1);
            ((IScenario)dataSet.ScenarioManager.Element(scenario2)).AlternativeID("SanitaryLoading", otherLoading);
            // Flows 0, 2, 1 against 0, 3, 1: only the row at hour 1 differs.
            SetHydrographLoad(dataSet, baseLoading, manhole, 0.0, 2.0, 1.0);
            SetHydrographLoad(dataSet, otherLoading, manhole, 0.0, 3.0, 1.0);

            using (IScenarioComparisonManager manager = new Manager())
            {
                manager.Open(dataSet, Path.Combine(m_directory, "comparisons.sqlite"));
                IScenarioComparison comparison = manager.Comparison(manager.Add(scenario1, scenario2));
                // Computes differences for the sanitary loading alternative type only.
                comparison.ComputeAlternativeTypeDiffs((int)AlternativeType.SanitaryLoadingAlternative, new NullProgressIndicator());

                IScenarioComparisonAlternativeTypeReader reader = comparison.ComparisonResultConnection.GetAlternativeTypeReader((int)AlternativeType.SanitaryLoadingAlternative);
                // The only element recorded as different is the loaded manhole.
                Assert.Equal(new[] { manhole }, reader.GetElementIDs().Cast<int>());
                Assert.True(reader.IsFieldDifferent("SanitaryInflowHydrographCurve", manhole));
                IFieldType flow = dataSet.DomainDataSetType().AlternativeType("SanitaryLoading").FieldType("SanitaryInflowHydrographCurve").CollectionFieldType("SanitaryInflowHydrographCurve_SanitaryHydFlow");
                // Row 1 is the only differing flow row: 2.0 in one scenario against 3.0 in the
                // other.
                Assert.Equal(new[] { 1 }, reader.GetCollectionIndicesDiffs(flow, manhole, 0));
                // The comparison store is closed inside the using block, before the manager is
                // disposed.
                manager.Close();
            }
        }

        [Fact]
        public void AManholeWithTheSameLoadInBothScenariosIsNotDifferentWhenTheOtherGivesAnEarlierManholeALoad()
        {
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            AddSanitaryLoadFields(m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName));
            m_source.EndSchemaEdit();
            IDomainDataSet dataSet = m_source.StormSewerDomainDataSet;

            IDomainElementManager manholes = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            // The first manhole added, which gets a load only in the other loading alternative.
            int earlier = manholes.Add();
            int manhole = manholes.Add();
            int scenario1 = dataSet.ScenarioManager.ActiveScenarioID;
            int baseLoading = ((IScenario)dataSet.ScenarioManager.Element(scenario1)).AlternativeID("SanitaryLoading");
            int otherLoading = dataSet.AlternativeManager("SanitaryLoading").Add();
            int scenario2 = dataSet.ScenarioManager.Copy(scenario1);
            ((IScenario)dataSet.ScenarioManager.Element(scenario2)).AlternativeID("SanitaryLoading", otherLoading);
            // This extra load exists only in scenario 2, on the manhole added first.
            SetHydrographLoad(dataSet, otherLoading, earlier, 0.0, 1.0, 0.0);
            // The later manhole gets the same curve, 0, 2, 1, in both alternatives.
            SetHydrographLoad(dataSet, baseLoading, manhole, 0.0, 2.0, 1.0);
            SetHydrographLoad(dataSet, otherLoading, manhole, 0.0, 2.0, 1.0);

            using (IScenarioComparisonManager manager = new Manager())
            {
                manager.Open(dataSet, Path.Combine(m_directory, "comparisons.sqlite"));
                IScenarioComparison comparison = manager.Comparison(manager.Add(scenario1, scenario2));
                comparison.ComputeAlternativeTypeDiffs((int)AlternativeType.SanitaryLoadingAlternative, new NullProgressIndicator());

                IScenarioComparisonAlternativeTypeReader reader = comparison.ComparisonResultConnection.GetAlternativeTypeReader((int)AlternativeType.SanitaryLoadingAlternative);
                // The earlier manhole's extra rows must not make the later manhole's identical
                // curve read as different.
                Assert.False(reader.IsFieldDifferent("SanitaryInflowHydrographCurve", manhole));
                manager.Close();
            }
        }
    }
}
