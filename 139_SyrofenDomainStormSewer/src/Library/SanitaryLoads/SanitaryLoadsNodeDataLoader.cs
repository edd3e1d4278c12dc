/*
 * Reads the sanitary loads of one node element and attaches them to the current load node.
 * ApplyLoads relies on the count that GetEntryCapacity caches for the same id, so GetEntryCapacity
 * must run first. SetNodeData walks each load row and sends it by its load definition to pattern,
 * unit-as-pattern or hydrograph handling. Hydrograph curves are built from the in-memory point
 * table on the first hydrograph row and kept in a map that is cleared once the node is finished.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer.Library.SanitaryLoads
{
    public class SanitaryLoadsNodeDataLoader : SanitaryLoadsDataLoaderBase
    {
        /// <summary>
        /// Set by GetEntryCapacity and read by ApplyLoads, so the value always belongs to the last
        /// id passed to GetEntryCapacity.
        /// </summary>
        private int _CurrentLoadCount;
        /// <summary>
        /// Maps a hydrograph index to its curve; it is null between nodes, built on demand inside
        /// SetNodeData and reset at its end so one node's curves never leak into the next.
        /// </summary>
        private Dictionary<int, ICurve> _HydrographMap;

        #region Constructor

        public SanitaryLoadsNodeDataLoader(DomainElementType domType, LoaderReadMethod method, SanitaryLoadsNodeDataFactory factory)
            : base(domType, method, factory)
        {
        }

        #endregion

        #region Protected Members

        protected override void InitializeFields()
        {
            AddFieldsToDataMap(AlternativeType.SanitaryLoadingAlternative, DomType, LoaderReadMethod.All,
                               "SanitaryLoadsCount", "SanitaryInflowHydrographCurveCount");

            AddFieldsToDataMap(AlternativeType.SanitaryLoadingAlternative, DomType, LoaderReadMethod.Single,
                               "SanitaryLoads");

            AddFieldsToDataMap(AlternativeType.SanitaryLoadingAlternative, DomType, LoaderReadMethod.Single,
                               "SanitaryInflowHydrographCurve");
        }

        protected override void ApplyLoads(int id)
        {
            // A count of zero or below skips reading the loads collection altogether.
            if (_CurrentLoadCount > 0)
            {
                SetNodeData(id, _CurrentLoadCount);
            }
        }

        protected override int GetEntryCapacity(int id)
        {
            // The cast assumes the field value is a boxed int; any other type throws
            // InvalidCastException.
            _CurrentLoadCount = (int) GetFieldValue(id, DomType, "SanitaryLoadsCount");
            return _CurrentLoadCount;
        }

        #endregion

        #region Private Members

        private void SetNodeData(int nodeID, int count)
        {
            ICollectionFieldListManager loads = (ICollectionFieldListManager) GetFieldValue(nodeID, DomType, "SanitaryLoads");

            IField loadDefField = loads.Field("LoadDefinition");
            for (int i = 0; i < count; i++)
            {
                // Load definitions not listed here fall through without adding anything to the
                // node.
                switch ((LoadDefinitionEnum) loadDefField.GetValue(i))
                {
                    case LoadDefinitionEnum.SanitaryHydrographType:
                        // The map is built only once per node: with three hydrograph rows, the
                        // first builds it and all three look up their index in it.
                        if (_HydrographMap == null)
                        {
                            ConstructHydrographs(nodeID, count);
                        }
                        ApplyHydrographData(i, loads);
                        break;
                    case LoadDefinitionEnum.SanitaryPatternLoadType:
                        ApplyPatternLoad(i, loads);
                        break;
                    case LoadDefinitionEnum.SanitaryUnitLoadType:
                        ApplyUnitLoadAsPattern(i, loads);
                        break;
                }
            }
            // Cleared so the next node rebuilds its own hydrographs rather than reusing these.
            _HydrographMap = null;
        }

        private void ConstructHydrographs(int elementID, int loadCount)
        {
            // loadCount is only a capacity hint; keys are hydrograph indices taken from the point
            // rows.
            _HydrographMap = new Dictionary<int, ICurve>(loadCount);

            int curveCount = (int)GetFieldValue(elementID, DomType, "SanitaryInflowHydrographCurveCount");

            // With no curves the map stays empty, so ApplyHydrographData finds no index and adds
            // no time series.
            if (curveCount > 0)
            {
                ICollectionFieldListManager hydPoints = (ICollectionFieldListManager)GetFieldValue(elementID, DomType, "SanitaryInflowHydrographCurve");
                InitializeHydrographs(hydPoints);
            }
        }

        private void InitializeHydrographs(ICollectionFieldListManager hydPoints)
        {
            // The cast requires the in-memory implementation; any other manager throws
            // InvalidCastException here.
            InMemoryCollectionFieldListManagerBase memCollectionFieldListManager = (InMemoryCollectionFieldListManagerBase)hydPoints;
            DataTable dataTable = memCollectionFieldListManager.DataTable;

            foreach (DataRow row in dataTable.Rows)
            {
                // Rows with a null DomainElementID are skipped and contribute no point.
                if (!(row["DomainElementID"] is DBNull))
                {
                    int hydIndex = (int)row["SanitaryInflowHydrographCurve_SanitaryHydIndex"];
                    double time = (double)row["SanitaryInflowHydrographCurve_SanitaryHydTime"];
                    double flow = (double)row["SanitaryInflowHydrographCurve_SanitaryHydFlow"];

                    // Time is converted from seconds to hours to match the curve's x-axis, so 7200
                    // becomes 2; flow is passed on unconverted.
                    ApplyHydrographPoint(hydIndex, Unit.Hours.ConvertFrom(time, Unit.Seconds), flow);
                }
            }
        }

        private void ApplyHydrographPoint(int hydIndex, double time, double flow)
        {
            // Points are grouped by index in row order, and the first point seen for an index
            // creates that index's curve.
            if (_HydrographMap.ContainsKey(hydIndex))
            {
                _HydrographMap[hydIndex].AddPoint(time, flow);
            }
            else
            {
                // The x-axis is in hours and the y-axis in cubic meters per second.
                ICurve newHydrograph = new Curve(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.CubicMetersPerSecond);
                newHydrograph.AddPoint(time, flow);
                _HydrographMap.Add(hydIndex, newHydrograph);
            }
        }

        private void ApplyUnitLoad(int index, ICollectionFieldListManager loads)
        {
            IField unitField = loads.Field("SanitaryUnitLoadType_LoadingUnitNumber");
            IField unitIDField = loads.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");

            CurrentNode.AddUnitLoad((double)unitField.GetValue(index), (int?)unitIDField.GetValue(index));
        }

        private void ApplyUnitLoadAsPattern(int index, ICollectionFieldListManager loads)
        {
            IField unitField = loads.Field("SanitaryUnitLoadType_LoadingUnitNumber");
            IField unitIDField = loads.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");

            // A row without a unit load id is skipped, so its loading unit number has no effect.
            int? nullId = (int?)unitIDField.GetValue(index);
            if (nullId.HasValue)
            {
                double unitLoad = (double)unitField.GetValue(index);
                ApplyUnitLoadAsPattern(nullId.Value, unitLoad);
            }
        }

        private void ApplyPatternLoad(int index, ICollectionFieldListManager loads)
        {
            IField patternIDField = loads.Field("SanitaryPatternLoadType_PatternID");
            IField baseFlowField = loads.Field("SanitaryPatternLoadType_SanitaryBaseFlow");

            CurrentNode.AddPatternLoad((double)baseFlowField.GetValue(index), (int?)patternIDField.GetValue(index));
        }

        private void ApplyHydrographData(int index, ICollectionFieldListManager loads)
        {
            IField hydrographIndexField = loads.Field("SanitaryHydrographType_HydrographIndex");
            int hydIndex = (int)hydrographIndexField.GetValue(index);
            // A hydrograph index that has no points in the map is ignored rather than throwing.
            if (_HydrographMap.ContainsKey(hydIndex))
            {
                CurrentNode.AddTimeSeries(_HydrographMap[hydIndex]);
            }
        }

        /// <summary>
        /// Merges into the current node the load nodes laterally connected to this node, then those
        /// laterally connected to each of its outgoing non-lateral links.
        /// </summary>
        private void ApplyLaterallyConnectedSanitaryLoads(int id)
        {
            IList<int> connections = SanFactory.LateralConnectionFinder.GetAllLaterallyConnectedNodesForNode(id);
            foreach (int nodeID in connections)
            {
                CurrentNode.MergeNode(GetSanitaryLoadNodeForID(nodeID));
            }

            IList<int> outgoingLinks = SanFactory.LateralConnectionFinder.GetAllOutgoingNonLateralLinksForNode(id);
            foreach (int linkID in outgoingLinks)
            {
                ApplyLaterallyConnectedSanitaryLoadsFromOutgoingLink(linkID);
            }
        }

        private void ApplyLaterallyConnectedSanitaryLoadsFromOutgoingLink(int linkID)
        {
            IList<int> connections = SanFactory.LateralConnectionFinder.GetAllLaterallyConnectedNodesForLink(linkID);
            foreach (int nodeID in connections)
            {
                CurrentNode.MergeNode(GetSanitaryLoadNodeForID(nodeID));
            }
        }

        /// <summary>
        /// The load node comes from the factory, which owns the mapping from element id to load
        /// node.
        /// </summary>
        private SanitaryLoadsNode GetSanitaryLoadNodeForID(int id)
        {
            return SanFactory.GetLoadNodeForElement(id);
        }

        #endregion
    }
}
