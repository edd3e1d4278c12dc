using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.ScenarioComparison.Domain;
using Syrofen.StormSewer.ScenarioComparison.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The scenario comparison's sanitary load comparer: two sanitary loading alternatives of a
    /// storm-sewer model (139) whose manhole hydrographs differ in one flow are walked side by
    /// side, and the differing point is handed to the comparison's result writer. The test adds
    /// the sanitary load collections (as 139's SanitaryLoads fields read them) to the model's
    /// SanitaryLoading alternative, which 139's schema table lists without fields.
    /// </summary>
    public class LoadComparerTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202-loads-" + Guid.NewGuid().ToString("N"));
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

        /// <summary>What the comparison is handed: per call, the field and the element's differing rows.</summary>
        private sealed class Writer : IScenarioComparisonResultWriterCallback
        {
            public readonly List<string> Written = new List<string>();

            public void WriteAlternativeResults(IList<KeyValuePair<ElementIdentifier, IList<int>>> elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IDictionary<int, bool> collectionFieldDiffWrittenMap, int? indexAtParentCollection, IFieldType parentCollectionFieldType, IProgressIndicator progress)
            {
                Written.Add(fieldType.Name + ":" + string.Join(";", elementIdentifiers.Select(pair => pair.Key.ID + "=" + string.Join(",", pair.Value))));
            }

            public void WriteAlternativeResults(IList<KeyValuePair<ElementIdentifier, IList<int>>> elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IDictionary<int, bool> collectionFieldDiffWrittenMap, int? indexAtParentCollection, IProgressIndicator progress)
            {
                Written.Add(fieldType.Name + "@" + indexAtParentCollection + ":" + string.Join(";", elementIdentifiers.Select(pair => pair.Key.ID + "=" + string.Join(",", pair.Value))));
            }

            public void WriteAlternativeResults(ElementIdentifierCollection elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IProgressIndicator progress)
            {
                Written.Add(fieldType.Name + ":" + string.Join(",", elementIdentifiers.Cast<ElementIdentifier>().Select(element => element.ID)));
            }
        }

        private static void AddSanitaryLoadFields(IDomainDataSetType dataSetType)
        {
            IAlternativeType sanitaryLoading = dataSetType.AlternativeType("SanitaryLoading");
            IDomainElementType manhole = dataSetType.DomainElementType("Manhole");

            IDomainElementFieldType loads = sanitaryLoading.AddFieldType("SanitaryLoads", FieldDataType.Collection);
            loads.Label = "SanitaryLoads";
            loads.AddCollectionFieldType("LoadDefinition", FieldDataType.Integer).DefaultValue(0);
            loads.AddCollectionFieldType("SanitaryHydrographType_HydrographIndex", FieldDataType.Integer).DefaultValue(0);
            manhole.AddFieldType(loads.Id);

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
            IEditField loadsField = (IEditField)dataSet.FieldManager.AlternativeField("SanitaryLoads", "SanitaryLoading", "Manhole", alternativeID);
            ICollectionFieldListManager loads = (ICollectionFieldListManager)loadsField.GetValue(manholeID);
            int load = loads.Add();
            ((IEditField)loads.Field("LoadDefinition")).SetValue(load, (int)LoadDefinitionEnum.SanitaryHydrographType);
            ((IEditField)loads.Field("SanitaryHydrographType_HydrographIndex")).SetValue(load, 1);
            loadsField.SetValue(manholeID, loads);

            IEditField curveField = (IEditField)dataSet.FieldManager.AlternativeField("SanitaryInflowHydrographCurve", "SanitaryLoading", "Manhole", alternativeID);
            ICollectionFieldListManager curve = (ICollectionFieldListManager)curveField.GetValue(manholeID);
            for (int i = 0; i < flows.Length; i++)
            {
                int row = curve.Add();
                ((IEditField)curve.Field("SanitaryInflowHydrographCurve_SanitaryHydIndex")).SetValue(row, 1);
                ((IEditField)curve.Field("SanitaryInflowHydrographCurve_SanitaryHydTime")).SetValue(row, (double)i);
                ((IEditField)curve.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow")).SetValue(row, flows[i]);
            }
            curveField.SetValue(manholeID, curve);
        }

        [Fact]
        public void AFlowThatDiffersBetweenTwoSanitaryLoadingAlternativesIsWrittenForItsManhole()
        {
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            AddSanitaryLoadFields(m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName));
            m_source.EndSchemaEdit();
            IDomainDataSet dataSet = m_source.StormSewerDomainDataSet;

            IDomainElementManager manholes = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            int manhole = manholes.Add();
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            int baseLoading = scenario.AlternativeID("SanitaryLoading");
            int otherLoading = dataSet.AlternativeManager("SanitaryLoading").Add();
            SetHydrographLoad(dataSet, baseLoading, manhole, 0.0, 2.0, 1.0);
            SetHydrographLoad(dataSet, otherLoading, manhole, 0.0, 3.0, 1.0);

            Writer writer = new Writer();
            IDomainElementFieldType curveType = (IDomainElementFieldType)dataSet.DomainDataSetType().AlternativeType("SanitaryLoading").FieldType("SanitaryInflowHydrographCurve");
            new SanitaryLoadComparer(dataSet, writer).CompareLoadHydrographsForElementType((int)DomainElementType.ManholeElementManager, curveType,
                baseLoading, otherLoading, new NullProgressIndicator());

            Assert.Equal(new[]
            {
                "SanitaryInflowHydrographCurve_SanitaryHydTime@0:" + manhole + "=",
                "SanitaryInflowHydrographCurve_SanitaryHydFlow@0:" + manhole + "=1",
                "SanitaryLoads:" + manhole,
                "SanitaryInflowHydrographCurve:" + manhole + "=0",
            }, writer.Written);
        }
    }
}
