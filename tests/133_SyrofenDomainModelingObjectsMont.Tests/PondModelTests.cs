using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Montana;
using Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Domain.ModelingObjects.Montana.Tests
{
    /// <summary>
    /// The storm-derived engine (102), which the pond schema names and the pond data set manager
    /// hands its calculation options retriever to, is not in the build: this engine takes its place.
    /// </summary>
    public sealed class StormDerivedEngineInTest : NullNumericalEngine, IStormDerivedNumericalEngine
    {
        public ICalculationOptionsRetriever Retriever;

        public StormDerivedEngineInTest(IDomainDataSet domainDataSet, string numericalEngineTypeName)
            : base(domainDataSet, numericalEngineTypeName)
        {
        }

        public void SetCalculationOptionsRetriever(ICalculationOptionsRetriever retriever)
        {
            Retriever = retriever;
        }
    }

    /// <summary>
    /// A pond model on SQLite, made and reopened through its data source as the program does;
    /// the rating table works in feet and cubic feet per second.
    /// </summary>
    public class PondModelTests : IDisposable
    {
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model133-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private MontanaDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        private MontanaDomainDataSet NewModel()
        {
            source = new MontanaDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType(MontanaDataSource.DataSetTypeName);
            INumericalEngineType engine = type.NumericalEngineType("StormDerivedEngine");
            engine.CalculationAssemblyName = typeof(StormDerivedEngineInTest).Assembly.GetName().Name;
            engine.CalculationClassName = typeof(StormDerivedEngineInTest).FullName;
            source.EndSchemaEdit();
            return source.MontanaDomainDataSet;
        }

        private MontanaDomainDataSet Reopen()
        {
            source.Close();
            source = new MontanaDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Open();
            return source.MontanaDomainDataSet;
        }

        private static ElevationFlowTailwaterCollectionFieldListManager RatingTable(IDomainDataSet dataSet, int tableID)
        {
            return new ElevationFlowTailwaterCollectionFieldListManager("EQTWInputTable", dataSet,
                new NumericFormatter(1, "elevation", Unit.Feet, "F", 3),
                new NumericFormatter(2, "flow", Unit.CubicFeetPerSecond, "F", 2), tableID, null);
        }

        [Fact]
        public void PondWithATailwaterRatingTableKeepsItWhenReopened()
        {
            MontanaDomainDataSet dataSet = NewModel();
            int pond = dataSet.DomainElementManager((int)DomainElementType.PondElementManager).Add();
            int outlet = dataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager).Add();
            int structure = dataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager).Add();
            ISupportElementManager tables = dataSet.SupportElementManager((int)SupportElementType.EQTWTableElementManager);
            int table = tables.Add();
            ((IEditField)tables.ModelingElementField("Label")).SetValue(table, "Channel below the pond");
            ((IEditField)dataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager).DomainElementField("Physical_UpstreamPondID", "Physical")).SetValue(outlet, pond);
            ((IEditField)dataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager).DomainElementField("PondCompositeOutletType_CompositeOutletStrucuteID", "Physical")).SetValue(outlet, structure);
            ((IEditField)dataSet.FieldManager.SupportElementField("StoreEQTWTableType_EQTWTableID", (int)SupportElementType.CompositeOutletStructureElementManager)).SetValue(structure, table);

            // Tailwater columns are kept in rising order; each row is a pond elevation.
            ElevationFlowTailwaterCollectionFieldListManager rating = RatingTable(dataSet, table);
            IEditField high = (IEditField)rating.AddTailwater(102.0, Guid.NewGuid());
            IEditField low = (IEditField)rating.AddTailwater(100.0, Guid.NewGuid());
            rating.AddHeadwater(101.0);
            rating.AddHeadwater(104.0);
            low.SetValue(0, 5.0);
            low.SetValue(1, 40.0);
            high.SetValue(0, 0.0);
            high.SetValue(1, 25.0);
            rating.Commit();
            // The same tailwater elevation is refused.
            ApplicationException duplicate = Assert.Throws<ApplicationException>(() => rating.HandleTailwaterElevationValidation(100.0, false));
            Assert.Equal("The table already has a tailwater elevation of 100.000 ft.", duplicate.Message);

            dataSet = Reopen();
            Assert.Equal(pond, dataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager).DomainElementField("Physical_UpstreamPondID", "Physical").GetValue(outlet));
            Assert.Equal(table, dataSet.FieldManager.SupportElementField("StoreEQTWTableType_EQTWTableID", (int)SupportElementType.CompositeOutletStructureElementManager).GetValue(structure));
            Assert.Equal("Channel below the pond", dataSet.SupportElementManager((int)SupportElementType.EQTWTableElementManager).ModelingElementField("Label").GetValue(table));

            rating = RatingTable(dataSet, table);
            rating.Load(table);
            FieldCollection columns = rating.Columns();
            Assert.Equal(2, columns.Count);
            Assert.Equal(2, rating.Count);
            Assert.Equal(100.0, ((IEQTWCollectionField)columns[0]).TailwaterElevation, 6);
            Assert.Equal(102.0, ((IEQTWCollectionField)columns[1]).TailwaterElevation, 6);
            IUnitizedField pondElevation = (IUnitizedField)rating.Field("PondElevationFlowCurve_PondElevation");
            Assert.Equal(101.0, pondElevation.GetDoubleValue(0), 6);
            Assert.Equal(104.0, pondElevation.GetDoubleValue(1), 6);
            Assert.Equal(5.0, ((IUnitizedField)columns[0]).GetDoubleValue(0), 6);
            Assert.Equal(40.0, ((IUnitizedField)columns[0]).GetDoubleValue(1), 6);
            Assert.Equal(0.0, ((IUnitizedField)columns[1]).GetDoubleValue(0), 6);
            Assert.Equal(25.0, ((IUnitizedField)columns[1]).GetDoubleValue(1), 6);
        }

        [Fact]
        public void StormDerivedEngineReadsTheScenariosMinimumTcThroughThePondRetriever()
        {
            MontanaDomainDataSet dataSet = NewModel();
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            ICalculationOptionsManager options = dataSet.ScenarioManager.CalculationOptionsManager("PondPackNumericalEngine");
            ((IEditField)options.CalculationOptionsField("PondPackNumericalEngine_MiniumumTc")).SetValue(scenario.CalculationOptionsID("PondPackNumericalEngine"), 300.0);

            ICalculationOptionsRetriever retriever = ((StormDerivedEngineInTest)dataSet.NumericalEngine("StormDerivedEngine")).Retriever;
            Assert.Equal(HmiProductBeta.PondPack, retriever.Product);
            Assert.Equal(5.0, retriever.MinimumTc(UnitConversionManager.UnitIndex.Minutes, scenario.Id), 6);
        }
    }
}
