using System;
using System.Collections.Generic;
using Syrofen.Calculations.HandH.Loading.Network.Nodes;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Xunit;

namespace Syrofen.Calculations.HandH.Tests
{
    /// <summary>
    /// A storm-sewer pond as the H&amp;H network's pond node (090's pond node loader): the node asks for
    /// the volume data of the pond's volume kind before the run.
    /// </summary>
    public class StormSewerPondNodeDataLoaderTests : IDisposable
    {
        private readonly StormSewerModel m_model = new StormSewerModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        /// <summary>
        /// A stage-storage pond (the product's elevation-volume kind, as 137 numbers it) asks for the elevation-volume table form, as the pond's own storage data.
        /// </summary>
        [Fact]
        public void AStageStoragePondAsksForItsElevationVolumeTable()
        {
            int pond = m_model.AddElement(DomainElementType.PondElementManager, "PO-1");
            m_model.Set(DomainElementType.PondElementManager, "Physical", "VolumeType", pond, (int)global::VolumeTypeEnum.ElevationVolumeType);
            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, false);
            input.SetActiveScenario(m_model.ScenarioID, null);
            // Asking for the volume data names no other loader, so the node is read without the loader factory.
            StormSewerPondNodeDataLoader loader = new StormSewerPondNodeDataLoader(pond, pond, m_model.DataSet, input, null, new DataLoaderCache(input));

            IList<IDataHeader> headers = loader.ReadHeaders();

            IDataHeader volume = Assert.Single(headers);
            Assert.Equal(DataType.FRMVOLTBL, volume.FormType);
            Assert.Equal(NodeDataCategory.Storage, volume.ElementTypeID);
            Assert.Equal(pond, volume.OwnerID);
            Assert.Equal(pond, volume.ID);
        }
    }
}
