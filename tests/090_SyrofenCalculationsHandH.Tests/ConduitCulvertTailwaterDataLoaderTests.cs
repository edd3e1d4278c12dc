using System;
using Syrofen.Calculations.HandH.Loading.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.HandH.Tests
{
    /// <summary>
    /// The tailwater of a conduit computed as a culvert (the storm-sewer domain's culvert loaders), on a
    /// pond model: the culvert ends in a pond, so its tailwater runs over the pond's stages.
    /// </summary>
    public class ConduitCulvertTailwaterDataLoaderTests : IDisposable
    {
        private readonly PondModel m_model = new PondModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        /// <summary>
        /// A culvert into a pond whose elevation-volume table is given out of order (103, 100, 106 ft)
        /// gets a tailwater range from the pond's lowest to its highest stage.
        /// </summary>
        [Fact]
        public void ACulvertIntoAPondTakesThePondsStagesAsItsTailwaterRange()
        {
            int start = m_model.AddElement(DomainElementType.OutfallElementManager, "Upstream");
            int pond = m_model.AddElement(DomainElementType.PondElementManager, "Pond");
            int culvert = m_model.AddElement(DomainElementType.ConduitElementManager, "Culvert");
            m_model.Connect(DomainElementType.ConduitElementManager, culvert, start, pond);

            // An elevation-volume pond (139's volume kind 1).
            m_model.Set(DomainElementType.PondElementManager, "Physical", "VolumeType", pond, 1);
            IEditField tableField = (IEditField)m_model.DataSet.DomainElementManager((int)DomainElementType.PondElementManager).DomainElementField("ElevationVolumeListItem", "Physical");
            ICollectionFieldListManager table = (ICollectionFieldListManager)tableField.GetValue(pond);
            double[] elevations = { 103.0, 100.0, 106.0 };
            for (int row = 0; row < elevations.Length; row++)
            {
                table.Add();
                ((IEditField)table.Field("ElevationVolumeListItem_PondElevation")).SetValue(row, elevations[row]);
                ((IEditField)table.Field("ElevationVolumeListItem_PondVolume")).SetValue(row, 1000.0 * (row + 1));
            }
            tableField.SetValue(pond, table);

            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, false);
            input.SetActiveScenario(m_model.ScenarioID, null);
            IOutletStructureTopologyData topology = new OutletStructureTopologyData(true, true, -1, culvert, culvert,
                DomainElementType.ConduitElementManager, -1, start, pond);
            ConduitCulvertTailwaterDataLoader loader = new ConduitCulvertTailwaterDataLoader(culvert, culvert, m_model.DataSet, input, topology, new DataLoaderCache(input));

            // Read as the validation does (no range checks).
            Tailwater tailwater = (Tailwater)loader.ReadData(true);

            Assert.Equal(TailwaterTypeEnum.ConstantTailwater, tailwater.TailwaterType);
            Assert.Equal(100.0, tailwater.Minimum, 6);
            Assert.Equal(106.0, tailwater.Maximum, 6);
        }
    }
}
