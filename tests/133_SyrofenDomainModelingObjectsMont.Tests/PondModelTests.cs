/*
 * Drives a pond model through its data source, stored in a temporary SQLite file. NewModel creates
 * and opens the source and adds the data set type in a schema edit. It keeps the source in a field
 * so that Reopen and Dispose can close it. Reopen closes the source and opens the same file with a
 * new data source, so later reads come from disk. RatingTable builds the manager over a tailwater
 * rating table: one column for each tailwater elevation, one row for each headwater elevation.
 * Further tests cover copying fields between ponds with the alternator and reading a scenario's
 * calculation option through the storm derived engine.
 */
using System;
using System.IO;
using Syrofen.Calculations.StormDerivedEngine;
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
    /// A pond model on SQLite, made and reopened through its data source as the program does;
    /// the rating table works in feet and cubic feet per second.
    /// </summary>
    public class PondModelTests : IDisposable
    {
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model133-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Shared by NewModel, Reopen and Dispose; it stays null in a test that never calls
        /// NewModel.
        /// </summary>
        private MontanaDataSource source;

        public void Dispose()
        {
            // An open source is closed before its file is deleted; the null check covers tests
            // where no source was made.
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
            // Create makes the file and Open connects to it; the schema edit below needs the
            // source open.
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(MontanaDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            return source.MontanaDomainDataSet;
        }

        private MontanaDomainDataSet Reopen()
        {
            source.Close();
            source = new MontanaDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            // No Create here: the file written by the first source is opened as it is.
            source.Open();
            return source.MontanaDomainDataSet;
        }

        private static ElevationFlowTailwaterCollectionFieldListManager RatingTable(IDomainDataSet dataSet, int tableID)
        {
            // The elevation formatter shows fixed-point feet with 3 decimals and the flow
            // formatter cubic feet per second with 2, which is why the duplicate message below
            // reads "100.000 ft"; the trailing null is passed as it stands.
            return new ElevationFlowTailwaterCollectionFieldListManager("EQTWInputTable", dataSet,
                new NumericFormatter(1, "elevation", Unit.Feet, "F", 3),
                new NumericFormatter(2, "flow", Unit.CubicFeetPerSecond, "F", 2), tableID, null);
        }

        [Fact]
        public void PondWithATailwaterRatingTableKeepsItWhenReopened()
        {
            MontanaDomainDataSet dataSet = NewModel();
            // The links made below: the outlet points to the pond and to the composite structure,
            // and the structure points to the rating table.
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
            // The 102 ft column is added before the 100 ft one; after reload the order is 100 then
            // 102, so the columns are sorted by elevation and not by insertion.
            IEditField high = (IEditField)rating.AddTailwater(102.0, Guid.NewGuid());
            IEditField low = (IEditField)rating.AddTailwater(100.0, Guid.NewGuid());
            // Row 0 is headwater 101 ft and row 1 is headwater 104 ft; the SetValue row indexes
            // below refer to these rows.
            rating.AddHeadwater(101.0);
            rating.AddHeadwater(104.0);
            low.SetValue(0, 5.0);
            low.SetValue(1, 40.0);
            high.SetValue(0, 0.0);
            high.SetValue(1, 25.0);
            // Commit writes the edited table into the table element, so the data exists before the
            // reopen.
            rating.Commit();
            // The same tailwater elevation is refused.
            ApplicationException duplicate = Assert.Throws<ApplicationException>(() => rating.HandleTailwaterElevationValidation(100.0, false));
            Assert.Equal("The table already has a tailwater elevation of 100.000 ft.", duplicate.Message);

            dataSet = Reopen();
            // The links are read back through the reopened data set, by the same element IDs and
            // field names.
            Assert.Equal(pond, dataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager).DomainElementField("Physical_UpstreamPondID", "Physical").GetValue(outlet));
            Assert.Equal(table, dataSet.FieldManager.SupportElementField("StoreEQTWTableType_EQTWTableID", (int)SupportElementType.CompositeOutletStructureElementManager).GetValue(structure));
            Assert.Equal("Channel below the pond", dataSet.SupportElementManager((int)SupportElementType.EQTWTableElementManager).ModelingElementField("Label").GetValue(table));

            rating = RatingTable(dataSet, table);
            // A new manager starts empty, and Load fills it from the stored table.
            rating.Load(table);
            FieldCollection columns = rating.Columns();
            // Columns counts tailwater elevations (2) and Count counts headwater rows (2).
            Assert.Equal(2, columns.Count);
            Assert.Equal(2, rating.Count);
            // The last argument makes xUnit compare the doubles to 6 decimal places.
            Assert.Equal(100.0, ((IEQTWCollectionField)columns[0]).TailwaterElevation, 6);
            Assert.Equal(102.0, ((IEQTWCollectionField)columns[1]).TailwaterElevation, 6);
            // The pond elevation column is fetched by name; it is not among Columns.
            IUnitizedField pondElevation = (IUnitizedField)rating.Field("PondElevationFlowCurve_PondElevation");
            Assert.Equal(101.0, pondElevation.GetDoubleValue(0), 6);
            Assert.Equal(104.0, pondElevation.GetDoubleValue(1), 6);
            // Column 0, at 100 ft, holds 5 and 40 cfs for headwaters 101 and 104; column 1, at 102
            // ft, holds 0 and 25.
            Assert.Equal(5.0, ((IUnitizedField)columns[0]).GetDoubleValue(0), 6);
            Assert.Equal(40.0, ((IUnitizedField)columns[0]).GetDoubleValue(1), 6);
            Assert.Equal(0.0, ((IUnitizedField)columns[1]).GetDoubleValue(0), 6);
            Assert.Equal(25.0, ((IUnitizedField)columns[1]).GetDoubleValue(1), 6);
        }

        [Fact]
        public void EditingATailwaterElevationMovesItsFlowsAndKeepsTheOtherColumns()
        {
            MontanaDomainDataSet dataSet = NewModel();
            int table = dataSet.SupportElementManager((int)SupportElementType.EQTWTableElementManager).Add();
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

            // The 102 ft column is moved below the 100 ft one.
            rating.EditTailwater(1, 99.0);
            FieldCollection columns = rating.Columns();
            Assert.Equal(2, columns.Count);
            Assert.Equal(99.0, ((IEQTWCollectionField)columns[0]).TailwaterElevation, 6);
            Assert.Equal(100.0, ((IEQTWCollectionField)columns[1]).TailwaterElevation, 6);
            // Row 1 carries the check: 25 cfs came from the old 102 ft column and 40 cfs from the
            // 100 ft one.
            Assert.Equal(25.0, ((IUnitizedField)columns[0]).GetDoubleValue(1), 6);
            Assert.Equal(40.0, ((IUnitizedField)columns[1]).GetDoubleValue(1), 6);

            // An elevation edited to the value it has already keeps its column and flows.
            rating.EditTailwater(1, 100.0);
            columns = rating.Columns();
            Assert.Equal(2, columns.Count);
            Assert.Equal(100.0, ((IEQTWCollectionField)columns[1]).TailwaterElevation, 6);
            Assert.Equal(40.0, ((IUnitizedField)columns[1]).GetDoubleValue(1), 6);
        }

        [Fact]
        public void ACurveStoredOutOfOrderLoadsEachFlowIntoItsHeadwatersRow()
        {
            MontanaDomainDataSet dataSet = NewModel();
            ISupportElementManager tables = dataSet.SupportElementManager((int)SupportElementType.EQTWTableElementManager);
            int table = tables.Add();
            ElevationFlowTailwaterCollectionFieldListManager rating = RatingTable(dataSet, table);
            // This time the low column is added first; the low curve gets 1, 2, 3 cfs and the high
            // curve 10, 20, 30 at headwaters 101, 104 and 107.
            IEditField low = (IEditField)rating.AddTailwater(100.0, Guid.NewGuid());
            IEditField high = (IEditField)rating.AddTailwater(102.0, Guid.NewGuid());
            rating.AddHeadwater(101.0);
            rating.AddHeadwater(104.0);
            rating.AddHeadwater(107.0);
            for (int row = 0; row < 3; row++)
            {
                low.SetValue(row, row + 1.0);
                high.SetValue(row, (row + 1) * 10.0);
            }
            rating.Commit();

            // The 102 ft curve is stored as (107 ft, 30 cfs), (104 ft, 20 cfs): out of order, and
            // without the 101 ft point.
            IEditField tableField = (IEditField)tables.SupportElementField("EQTWInputTable");
            // The table element's stored value is a collection with one PondElevationFlowCurve for
            // each tailwater; entry 1 is the 102 ft curve.
            ICollectionFieldListManager stored = (ICollectionFieldListManager)tableField.GetValue(table);
            ICollectionFieldListManager curve = (ICollectionFieldListManager)stored.Field("PondElevationFlowCurve").GetValue(1);
            IEditField headwater = (IEditField)curve.Field("PondElevationFlowCurve_PondElevation");
            IEditField flow = (IEditField)curve.Field("PondElevationFlowCurve_Flow");
            ((IUnitizedField)headwater).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)flow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
            // Rows 0 and 1 are overwritten with (107, 30) and (104, 20), and row 2, which held
            // (107, 30), is deleted, so the stored curve lacks 101 ft and runs downward.
            headwater.SetValue(0, 107.0);
            flow.SetValue(0, 30.0);
            headwater.SetValue(1, 104.0);
            flow.SetValue(1, 20.0);
            curve.Delete(2);
            ((IEditField)stored.Field("PondElevationFlowCurve")).SetValue(1, curve);
            // The edited curve is written back into its entry and the whole collection into the
            // table element.
            tableField.SetValue(table, stored);

            rating = RatingTable(dataSet, table);
            // A fresh manager loads the edited table from storage.
            rating.Load(table);
            IUnitizedField loaded = (IUnitizedField)rating.Columns()[1];
            // Three rows remain, one for each headwater of the table, even though the 102 ft curve
            // now has two points.
            Assert.Equal(3, rating.Count);
            // Flows are placed by headwater, not by position: 20 cfs lands in the 104 ft row (row
            // 1) and 30 cfs in the 107 ft row (row 2).
            Assert.Equal(20.0, loaded.GetDoubleValue(1), 6);
            Assert.Equal(30.0, loaded.GetDoubleValue(2), 6);
        }

        [Fact]
        public void AlternatorSkipsAMapWhoseTargetFieldIsMissing()
        {
            MontanaDomainDataSet dataSet = NewModel();
            IDomainElementManager ponds = dataSet.DomainElementManager((int)DomainElementType.PondElementManager);
            int from = ponds.Add();
            int to = ponds.Add();
            ((IEditField)ponds.DomainElementField("Physical_VoidSpace", "Physical")).SetValue(from, 40.0);

            PondAlternator alternator = new PondAlternator(dataSet, 4, 4);
            // A map to a field that does not exist, added before a valid map.
            alternator.AddFieldMap("Physical_UseVoidSpace", "NoSuchField");
            alternator.AddFieldMap("Physical_VoidSpace", "Physical_VoidSpace");
            // GetData reads the mapped fields from the source pond, and SetData writes them to the
            // target pond.
            alternator.GetData((int)DomainElementType.PondElementManager, new HmIDCollection(new[] { from }));
            alternator.SetData(new HmIDCollection(new[] { from }), (int)DomainElementType.PondElementManager, new HmIDCollection(new[] { to }));

            // The valid map is applied and the run ends without an exception, so the map with the
            // missing target is passed over.
            Assert.Equal(40.0, (double)ponds.DomainElementField("Physical_VoidSpace", "Physical").GetValue(to), 6);
        }

        [Fact]
        public void StormDerivedEngineReadsTheScenariosMinimumTcThroughThePondRetriever()
        {
            MontanaDomainDataSet dataSet = NewModel();
            // The active scenario is the one whose calculation options ID is used below to write
            // the value.
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            ICalculationOptionsManager options = dataSet.ScenarioManager.CalculationOptionsManager("PondPackNumericalEngine");
            ((IEditField)options.CalculationOptionsField("PondPackNumericalEngine_MiniumumTc")).SetValue(scenario.CalculationOptionsID("PondPackNumericalEngine"), 300.0);

            // The retriever comes from the storm derived engine's result connection, not from the
            // options manager the value was written through.
            ICalculationOptionsRetriever retriever = ((StormDerivedResultDataConnection)dataSet.NumericalEngine("StormDerivedEngine").ResultDataConnection).CalculationOptionsRetriever;
            Assert.Equal(HmiProductBeta.Montana, retriever.Product);
            // The 300 written into the field comes back as 5 minutes, so the stored value is read
            // as seconds: 300 / 60 = 5.
            Assert.Equal(5.0, retriever.MinimumTc(UnitConversionManager.UnitIndex.Minutes, scenario.Id), 6);
        }
    }
}
