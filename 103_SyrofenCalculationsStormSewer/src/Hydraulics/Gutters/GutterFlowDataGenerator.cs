/*
 * Builds and caches a linear flow profile for each gutter in one scenario. The constructor looks
 * up three time-variant result fields: gutter start flow, catch basin total surface inflow, and
 * outfall total flow out. GetFlowDataForGutter returns a cached profile by gutter ID when there is
 * one. Otherwise it reads the gutter's start-flow series and, depending on what kind of element
 * the gutter stops at, the stop-flow series of that catch basin or outfall. It then wraps both
 * series and the gutter length in a GutterFlowData. Gutters that stop at any other element type
 * throw.
 */
using System.Collections.Generic;
using System;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters
{
    public class GutterFlowDataGenerator : IGutterFlowGenerator
    {
        #region Private Fields 

        IResultTimeVariantField _GutterFlowField; 
        IResultTimeVariantField _CatchBasinFlowField;
        IResultTimeVariantField _OutfallFlowField;
        int _ScenarioID;
        IDomainDataSet _DataSet;
        /// <summary>
        /// Profiles keyed by gutter ID. Entries are never removed, so the series read for a gutter
        /// the first time are reused for as long as this generator lives.
        /// </summary>
        Dictionary<int, IGutterFlowData> _GutterFlowMap = new Dictionary<int, IGutterFlowData>();

        #endregion 

        #region Constructors 

        public GutterFlowDataGenerator(IDomainDataSet dataSet, int scenarioID)
        {
            _ScenarioID = scenarioID;
            _DataSet = dataSet;
            // Each cast throws InvalidCastException if the returned field is not time-variant, so
            // construction fails before any gutter is processed.
            _GutterFlowField = (IResultTimeVariantField)dataSet.FieldManager.ResultField("GutterFlowResults_StartFlow", "IxsalioProductEngine", "GutterFlowResults");
            _CatchBasinFlowField = (IResultTimeVariantField)dataSet.FieldManager.ResultField("SurfaceInflowNodeResult_TotalSurfaceInflow", "IxsalioProductEngine", "SurfaceInflowNodeResult");
            _OutfallFlowField = (IResultTimeVariantField)dataSet.FieldManager.ResultField("FlowOutResults_TotalFlowOut", "IxsalioProductEngine", "FlowOutResults");
        }

        #endregion 

        #region Interface Implementation 

        public IGutterFlowData GetFlowDataForGutter(IGutter gutter)
        {
            // Cache hit: no result values are read again.
            if (_GutterFlowMap.ContainsKey(gutter.ID))
            {
                return _GutterFlowMap[gutter.ID];
            }
            var result = CreateGutterData(gutter);
            _GutterFlowMap.Add(gutter.ID, result);

            return result;
        }

        #endregion 

        #region Private Methods

        private IGutterFlowData CreateGutterData(IGutter gutter)
        {
            // GutterFlowData indexes the start and stop arrays with the same time-step index, so
            // the two series are expected to cover the same time steps.
            return new GutterFlowData(GetGutterFlows(gutter.ID),GetStopFlows(gutter),gutter.Length);
        }

        private double[] GetGutterFlows(int gutterID)
        {
            // The cast assumes the series comes back as a double array, one value per time step.
            return (double[]) _GutterFlowField.GetValuesOverTime(gutterID, _ScenarioID);
           
        }
        private double[] GetStopFlows(IGutter gutter)
        {
            // The element type of the gutter's stop ID decides which result field supplies the
            // stop flows.
            Syrofen.Domain.DomainElementType stopElementType = (Domain.DomainElementType)_DataSet.DomainElementTypeID(gutter.StopID);
            switch (stopElementType)
            {
                case Domain.DomainElementType.CatchBasinElementManager:
                    return GetSurfaceFlow(gutter.StopID);

                case Domain.DomainElementType.OutfallElementManager:
                    return GetOutfallFlow(gutter.StopID);
                default:
                    // Raised for a stop element that is neither a catch basin nor an outfall, and
                    // it is not caught here.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private double[] GetSurfaceFlow(int cbID)
        {
            return (double[]) _CatchBasinFlowField.GetValuesOverTime(cbID, _ScenarioID);        
        }

        private double[] GetOutfallFlow(int outfallID)
        {
            return (double[])_OutfallFlowField.GetValuesOverTime(outfallID, _ScenarioID);
        }
        #endregion 
    }
}
