/*
 * Each test makes a new WaterModel, edits its network through the IdahoDomainDataSet element
 * managers and fields, and checks what is stored or derived. One test builds a small network,
 * closes the source and reopens the file. It then compares IDs, a unitized elevation, the pump's
 * definition and the pipe topology. Two tests check the cached minor loss, the sum of quantity
 * times coefficient over a pipe's list, in the base and in a child physical alternative. One
 * checks a demand row saved with no pattern.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Domain.ModelingObjects.Water.Tests
{
    public class WaterModelTests
    {
        [Fact]
        public void WaterNetworkIsKeptAcrossCloseAndReopen()
        {
            using (WaterModel model = new WaterModel())
            {
                IdahoDomainDataSet dataSet = model.Source.IdahoDomainDataSet;
                // Two pipes make reservoir to junction1 and junction2 to tank; the pump is given
                // no topology, only a pump definition.
                int reservoir = dataSet.IdahoReservoirElementManager.Add();
                int junction1 = dataSet.IdahoJunctionElementManager.Add();
                int junction2 = dataSet.IdahoJunctionElementManager.Add();
                int tank = dataSet.IdahoTankElementManager.Add();
                int pump = dataSet.StandardPumpElementManager.Add();
                int pipe1 = dataSet.IdahoPipeElementManager.Add();
                int pipe2 = dataSet.IdahoPipeElementManager.Add();
                int definition = dataSet.IdahoPumpDefinitionElementManager.Add();

                IEditField elevation = (IEditField)dataSet.IdahoJunctionElementManager.DomainElementField("Physical_NodeElevation", "Physical");
                ((IUnitizedField)elevation).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                elevation.SetValue(junction2, 42.5);
                ((IEditField)dataSet.StandardPumpElementManager.DomainElementField("Physical_PumpDefinitionID", "Physical")).SetValue(pump, definition);
                Connect(dataSet, pipe1, reservoir, junction1);
                Connect(dataSet, pipe2, junction2, tank);
                // Kept so the reopened data set can be put back on the same scenario.
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                // The first source is closed before the file is opened again by a separate source
                // object.
                model.Source.Close();

                IdahoDataSource reopened = WaterModel.NewSource(model.FileName);
                reopened.Open();
                try
                {
                    // A new model is at the current schema: opening it runs no version upgrade.
                    Assert.Equal("99.99.99.99", reopened.SchemaVersionBeforeUpdate.ToVersion().ToString());
                    IdahoDomainDataSet again = reopened.IdahoDomainDataSet;
                    // Restored before any field of the reopened data set is read.
                    again.ScenarioManager.ActiveScenarioID = scenarioID;
                    // IDs are expected back in the order they were added.
                    Assert.Equal(new[] { reservoir }, again.IdahoReservoirElementManager.ElementIDs().ToArray());
                    Assert.Equal(new[] { junction1, junction2 }, again.IdahoJunctionElementManager.ElementIDs().ToArray());
                    Assert.Equal(new[] { pipe1, pipe2 }, again.IdahoPipeElementManager.ElementIDs().ToArray());
                    Assert.Equal(new[] { tank }, again.IdahoTankElementManager.ElementIDs().ToArray());
                    Assert.Equal((int)DomainElementType.StandardPumpElementManager, again.DomainElementTypeID(pump));
                    Assert.Equal(42.5, ((IUnitizedField)again.IdahoJunctionElementManager.DomainElementField("Physical_NodeElevation", "Physical")).GetDoubleValue(junction2), 6);
                    Assert.Equal(definition, again.StandardPumpElementManager.DomainElementField("Physical_PumpDefinitionID", "Physical").GetValue(pump));
                    // Found by type ID, these are the same pipes as through the named manager;
                    // pipe2's topology must run from junction2 to tank.
                    IDomainElementManager pipes = again.GetDomainManager((int)DomainElementType.IdahoPipeElementManager);
                    Assert.Equal(junction2, pipes.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology").GetValue(pipe2));
                    Assert.Equal(tank, pipes.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(pipe2));
                }
                finally
                {
                    reopened.Close();
                }
                // The test closed the first source itself, and Dispose calls Source.Close, so
                // Dispose is handed a new source on the same file instead.
                model.Source = WaterModel.NewSource(model.FileName);
            }
        }

        [Fact]
        public void CachedMinorLossFollowsTheCoefficientsThePipeLists()
        {
            using (WaterModel model = new WaterModel())
            {
                IdahoDomainDataSet dataSet = model.Source.IdahoDomainDataSet;
                // One coefficient of 0.5, used three times on one pipe.
                int coefficient = dataSet.MinorLossCoefficientElementManager.Add();
                IEditField coefficientField = (IEditField)dataSet.MinorLossCoefficientElementManager.SupportElementField("HmiMinorLossCoefficient");
                coefficientField.SetValue(coefficient, 0.5);
                int pipe = dataSet.IdahoPipeElementManager.Add();
                IEditField minorLosses = (IEditField)dataSet.IdahoPipeElementManager.DomainElementField("MinorLossCoefficientCollection", "Physical");
                ICollectionFieldListManager list = (ICollectionFieldListManager)minorLosses.GetValue(pipe);
                int row = list.Add();
                ((IEditField)list.Field("MinorLossCoefficientCollection_Quantity")).SetValue(row, 3);
                ((IEditField)list.Field("MinorLossCoefficientCollection_MinorLossCoefficientID")).SetValue(row, coefficient);
                minorLosses.SetValue(pipe, list);
                IField cached = dataSet.IdahoPipeElementManager.DomainElementField("Physical_CalculatedMinorLossCoefficient", "Physical");
                // The cached value is already set once the list is saved: 3 × 0.5 = 1.5.
                Assert.Equal(1.5, (double)cached.GetValue(pipe), 6);

                // After the coefficient changes, UpdateAllCachedMinorlosses recomputes the cache:
                // 3 × 0.25 = 0.75.
                coefficientField.SetValue(coefficient, 0.25);
                model.Source.UpdateAllCachedMinorlosses();
                Assert.Equal(0.75, (double)cached.GetValue(pipe), 6);
            }
        }

        [Fact]
        public void CachedMinorLossOfAChildAlternativeFollowsItsOwnList()
        {
            using (WaterModel model = new WaterModel())
            {
                IdahoDomainDataSet dataSet = model.Source.IdahoDomainDataSet;
                int coefficient = dataSet.MinorLossCoefficientElementManager.Add();
                ((IEditField)dataSet.MinorLossCoefficientElementManager.SupportElementField("HmiMinorLossCoefficient")).SetValue(coefficient, 0.5);
                int pipe = dataSet.IdahoPipeElementManager.Add();
                IEditField minorLosses = (IEditField)dataSet.IdahoPipeElementManager.DomainElementField("MinorLossCoefficientCollection", "Physical");
                // The base alternative's list has three fittings of 0.5.
                minorLosses.SetValue(pipe, MinorLossList((ICollectionFieldListManager)minorLosses.GetValue(pipe), 3, coefficient));

                // A child of the active physical alternative gets its own list of one fitting.
                int parent = ((IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID)).AlternativeID("Physical");
                int child = dataSet.AlternativeManager("Physical").Add(parent);
                IEditField childMinorLosses = (IEditField)dataSet.FieldManager.AlternativeField("MinorLossCoefficientCollection", "Physical", "IdahoPipe", child);
                // The child list starts from an empty list rather than the base list, so it holds
                // only one fitting.
                childMinorLosses.SetValue(pipe, MinorLossList(((ICollectionField)childMinorLosses).GetEmptyCollectionFieldListManager(), 1, coefficient));

                model.Source.UpdateAllCachedMinorlosses();
                IField childCached = dataSet.FieldManager.AlternativeField("Physical_CalculatedMinorLossCoefficient", "Physical", "IdahoPipe", child);
                // The child's cache follows its own list, 1 × 0.5 = 0.5, while the base keeps 3 ×
                // 0.5 = 1.5.
                Assert.Equal(0.5, (double)childCached.GetValue(pipe), 6);
                IField cached = dataSet.IdahoPipeElementManager.DomainElementField("Physical_CalculatedMinorLossCoefficient", "Physical");
                Assert.Equal(1.5, (double)cached.GetValue(pipe), 6);
            }
        }

        /// <summary>
        /// Appends one row of quantity and coefficient ID to the given list and returns that same
        /// list, for the caller to save through its field.
        /// </summary>
        private static ICollectionFieldListManager MinorLossList(ICollectionFieldListManager list, int quantity, int coefficient)
        {
            int row = list.Add();
            ((IEditField)list.Field("MinorLossCoefficientCollection_Quantity")).SetValue(row, quantity);
            ((IEditField)list.Field("MinorLossCoefficientCollection_MinorLossCoefficientID")).SetValue(row, coefficient);
            return list;
        }

        [Fact]
        public void DemandRowLeftOnTheFixedPatternIsSavedAndReadBackWithNoPattern()
        {
            using (WaterModel model = new WaterModel())
            {
                IdahoDomainDataSet dataSet = model.Source.IdahoDomainDataSet;
                int junction = dataSet.IdahoJunctionElementManager.Add();
                IEditField demands = (IEditField)dataSet.IdahoJunctionElementManager.DomainElementField("DemandCollection", "Demand");
                ICollectionFieldListManager list = (ICollectionFieldListManager)demands.GetValue(junction);
                // Only a base flow is set; the pattern field is left untouched.
                int row = list.Add();
                ((IEditField)list.Field("DemandCollection_BaseFlow")).SetValue(row, 0.01);
                demands.SetValue(junction, list);

                // Read again through the field after the list was saved.
                ICollectionFieldListManager saved = (ICollectionFieldListManager)demands.GetValue(junction);
                Assert.Equal(1, saved.Count);
                // Rows read back are numbered from 0.
                Assert.Equal(0, saved.Field("DemandCollection_DemandPattern").GetValue(0));
            }
        }

        /// <summary>
        /// Sets a pipe's start and stop nodes through the topology alternative's fields.
        /// </summary>
        private static void Connect(IdahoDomainDataSet dataSet, int pipe, int start, int stop)
        {
            ((IEditField)dataSet.IdahoPipeElementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology")).SetValue(pipe, start);
            ((IEditField)dataSet.IdahoPipeElementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology")).SetValue(pipe, stop);
        }
    }
}
