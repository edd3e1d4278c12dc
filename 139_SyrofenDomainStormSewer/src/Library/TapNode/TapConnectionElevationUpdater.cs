/*
 * Recomputes one tap's connection elevation by loading its data and handing the loaded elevation
 * to the derived engine, which is set up for single-elevation updates on the active scenario.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using System;

namespace Syrofen.Domain.StormSewer.Library.TapNode
{
    public class TapConnectionElevationUpdater
    {
        private TapNodeDataLoader _TapNodeDataLoader;
        private DerivedTapEngineRunner _EngineRunner;



        public TapConnectionElevationUpdater(IDomainDataSet dataSet)
        {
            // The loader gets no DTM reader and no factory, and reads one element at a time.
            _TapNodeDataLoader = new TapNodeDataLoader(null, LoaderReadMethod.Single, null);
            _EngineRunner = new DerivedTapEngineRunner(dataSet, TapScenario.TapScenarioUpdateType.ComputeOneElevation);
        }


        public void UpdateElevation(int tapID)
        {
            var elementData = _TapNodeDataLoader.GetElement(tapID);
            ComputeAndUpdateElev(tapID, elementData);
        }


        private void ComputeAndUpdateElev(int tapID, ITapNodeData tapNode)
        {
           _EngineRunner.LoadTap(tapID, tapNode.Elevation);
           _EngineRunner.RunUpdate();
        }
    }

}
