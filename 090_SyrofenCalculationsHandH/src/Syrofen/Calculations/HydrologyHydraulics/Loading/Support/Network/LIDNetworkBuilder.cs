/*
 * Builds the solver network for LID elements, whose vertices are parent catchments, underdrain
 * outflow elements and catchment outflow nodes. Each distinct start/stop pair becomes one link.
 * BuildVertexes walks the active LID elements, adds each vertex once and records links in Links.
 * BuildEdges then turns those links into edges, so it adds nothing unless BuildVertexes has
 * already run. Outflow nodes first added as outfalls are collected in OutfallIDs for callers.
 * Underdrain and outflow IDs come from the storm sewer data loader cache of the reader passed to
 * the constructor.
 */
using System;
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Domain;
using Syrofen.NetworkBuilder;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Calculations.HandH.Loading;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyHydraulics.Loading.Support.Network
{
    public class LIDNetworkBuilder : StormSewerNetworkBuilderBase
    {
        /// <summary>
        /// Links and OutfallIDs start empty and are filled only by BuildVertexes.
        /// </summary>
        public LIDNetworkBuilder(IDomainDataSet domainDataSet, IEngineFeedback engineFeedback, IDataReader dataReader)
            : base(domainDataSet)
        {
            Links = new List<AddLink>();
            OutfallIDs = new List<int>();
            DataReader = dataReader;
            EngineFeedback = engineFeedback;
        }

        #region Network building methods

        /// <summary>
        /// Only the catchment element type can start a search; every other type returns false.
        /// </summary>
        public override bool CanSearchStartAtNode(int domainElementTypeId)
        {
            DomainElementType elementType = (DomainElementType)domainElementTypeId;
            if (elementType == DomainElementType.CatchmentElementManager)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds an edge for each entry in the Links list, numbering the
        /// edges consecutively from 1.
        /// </summary>
        public override void BuildEdges()
        {
            int linkID = 1;

            for (int linkIndex = 0; linkIndex < Links.Count; linkIndex++)
            {
                RefreshProgress(linkIndex, Links.Count);

                // The link's OwnerID becomes the edge's start vertex and its ID the stop vertex,
                // the same pair BuildVertexes compares when de-duplicating.
                Network.AddEdge(linkID,
                                Links[linkIndex].OwnerID,
                                Links[linkIndex].ID,
                                (short)HHEdgeType.LIDEdge,
                                true);
                linkID++;
            }
        }

        public override void BuildVertexes()
        {
            // The hydrograph entry of the reader's data queue must be a List<IDataHeader>, or this
            // cast throws.
            List<IDataHeader> catchmentDataQueue = (List<IDataHeader>)DataReader.DataQueue[CalculationType.Hydrograph];

            EngineFeedback.OnEngineLoadStepStarted(TextManager.Current["stsw_CheckingNetwork"]);
            List<IDataHeader> activeLIDs;

          
            activeLIDs = catchmentDataQueue.FindAll(delegate(IDataHeader h) { return (h.FormType != HHSolverForm.ActiveLID); });

            IStormSewerDataLoaderCache dataLoaderCache = DataReader.DataLoaderCache as IStormSewerDataLoaderCache;

            // Tracks vertex IDs already added, so a catchment shared by several LIDs, or an
            // outflow node shared by several catchments, is added once.
            IDictionary<int, int> usedNodeIDs = new Dictionary<int, int>();

            IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.LIDElementManager);
            IField isActiveCatchment = catchmentManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            IField parentCatchmentField = catchmentManager.DomainElementField("LID_ParentCatchment");
            IField lidOutflowElementField = catchmentManager.DomainElementField("Hydrologic_LIDUnderdrainOutflowElementID", "Hydrologic");
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(isActiveCatchment, ComparisonOperator.EqualTo, true);
      
            // The ID collection is disposed when the loop ends or an exception leaves it.
            using (IHmIDDelayedCollection catchmentIDs = catchmentManager.SelectElementIDs(new SortContextCollection(), filter))
            {
                // With no active LID elements, no vertices or links are recorded, and BuildEdges
                // later adds no edges.
                if (catchmentIDs.Count == 0)
                {
                    return;
                }

                // Get LID parent catchments 
                IHmIDToObjectDictionary lidCathcmentDictionary = (IHmIDToObjectDictionary)parentCatchmentField.GetValues((HmIDCollection)catchmentIDs);
                
                for (int i = 0; i < catchmentIDs.Count; i++)
                {
                    RefreshProgress(i, catchmentIDs.Count);
                    int lidID = catchmentIDs[i];
                    // The stored parent value is unboxed, so it has to be a boxed int.
                    int parentCatchmentID = (int) lidCathcmentDictionary[lidID];
                                              
                    int underdrainOutflowElemID = dataLoaderCache.LIDUnderdrainOutflowElementID(lidID);
                    int startNodeID = 0;
                    int stopNodeID = 0;

                    //add vertices to the network
                    if (underdrainOutflowElemID > 0 && underdrainOutflowElemID != parentCatchmentID)
                    {
                        if (!usedNodeIDs.ContainsKey(parentCatchmentID))
                        {
                            Network.AddVertex(parentCatchmentID, (short)StormSewerVertexType.Catchment, true);
                            usedNodeIDs.Add(parentCatchmentID, parentCatchmentID);
                        }

                        if (!usedNodeIDs.ContainsKey(underdrainOutflowElemID))
                        {
                            Network.AddVertex(underdrainOutflowElemID, (short)StormSewerVertexType.Catchment, true);
                            usedNodeIDs.Add(underdrainOutflowElemID, underdrainOutflowElemID);
                        }

                        startNodeID = parentCatchmentID;
                        stopNodeID = underdrainOutflowElemID;
                    }
                    else if( underdrainOutflowElemID == 0 || underdrainOutflowElemID == parentCatchmentID)
                    {
                        if (!usedNodeIDs.ContainsKey(parentCatchmentID))
                        {
                            Network.AddVertex(parentCatchmentID, (short)StormSewerVertexType.Catchment, true);
                            usedNodeIDs.Add(parentCatchmentID, parentCatchmentID);
                        }
                        int outflowNodeID = dataLoaderCache.OutflowNodeID(parentCatchmentID);

                        if (!usedNodeIDs.ContainsKey(outflowNodeID))
                        {
                            Network.AddVertex(outflowNodeID, (short)StormSewerVertexType.Outfall, true);
                            usedNodeIDs.Add(outflowNodeID, outflowNodeID);
                            // An outflow node already added as a catchment vertex through the
                            // first branch is skipped here, so it is neither typed as an outfall
                            // nor listed in OutfallIDs.
                            OutfallIDs.Add(outflowNodeID);
                        }

                        startNodeID = parentCatchmentID;
                        stopNodeID = outflowNodeID;                 
                    }

                    //add to the link list
                    int linkIndex = Links.FindIndex(delegate(Syrofen.Calculations.HHSolver.Domain.Network.Links.AddLink link)
                                                        {return link.OwnerID == startNodeID &&
                                                                link.ID == stopNodeID;});

                    if (linkIndex == -1)
                    {
                        Links.Add(new AddLink(startNodeID, stopNodeID));
                    }

                }
            }
        }

        #endregion

        #region Properties --------------------------------------------

        /// <summary>
        /// Filled only in the outfall branch of BuildVertexes, with one entry per distinct outflow
        /// node.
        /// </summary>
        public IList<int> OutfallIDs { get; private set; }

        private List<AddLink> Links { get; set; }

        private IEngineFeedback EngineFeedback { get; set; }

        private IDataReader DataReader { get; set; }

        #endregion


        #region Helper functions ------------------------------------------------------

        /// <summary>
        /// Reports progress on every fifth index (0, 5, 10, ...), and not at all when no feedback
        /// object was given.
        /// </summary>
        private void RefreshProgress(int i, int count)
        {
            if (EngineFeedback == null)
            {
                return;
            }

            if (i % 5 == 0)
            {
                EngineFeedback.OnEngineLoadProgress(MathLibrary.ComputePercentage(i, count));
            }
        }

        #endregion
    }
}
