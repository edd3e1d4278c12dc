/*
 * For each node in a node layer, finds the nearest link in a link layer and records a map from
 * node ID to link ID. Both InitializeNodeLayer and InitializeLinkLayer must be called before the
 * engine is initialized and run. The validation delegates are optional, and without them every ID
 * passes. The run searches node by node, reports one progress step per node and stops with false
 * on cancel. ProcessResultsImpl then hands the map to the result and calls a virtual hook for
 * derived engines. The engine disposes both layers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.LoadBuilder.Calculations
{
   public class NearestLinkEngine : LoadBuildEngineMethodBase
   {
      private IDictionary<int, int> m_dicNodeIdToNearestPipeIdMap;

      public NearestLinkEngine()
      {}

      /// <summary>
      /// Disposes the layers handed to the initialize methods and clears the fields, so a second
      /// call does nothing.
      /// </summary>
      public override void Dispose()
      {
         if (null != m_linkLayer)
         {
            m_linkLayer.Dispose();
            m_linkLayer = null;
         }
         if (null != m_nodeLayer)
         {
            m_nodeLayer.Dispose();
            m_nodeLayer = null;
         }
      }


      #region Public Methods

      /// <summary>
      /// The assertions act only in debug builds; release builds store whatever is passed.
      /// </summary>
      public void InitializeLinkLayer(IDataLayer linkLayer, string linkIDField, HmIDCollection validLinkTypeIDs)
      {
         Debug.Assert(null != linkLayer);
         Debug.Assert(false == string.IsNullOrEmpty(linkIDField));
         Debug.Assert((null != validLinkTypeIDs) && (validLinkTypeIDs.Count > 0));

         m_linkLayer = linkLayer;
         m_linkIDField = linkIDField;
         m_validLinkTypeIDs = validLinkTypeIDs;
      }

      public void InitializeNodeLayer(IDataLayer nodeLayer, string nodeIDField, HmIDCollection validNodeTypeIDs)
      {
         Debug.Assert(null != nodeLayer);
         Debug.Assert(false == string.IsNullOrEmpty(nodeIDField));
         Debug.Assert((null != validNodeTypeIDs) && (validNodeTypeIDs.Count > 0));

         m_nodeLayer = nodeLayer;
         m_nodeIDField = nodeIDField;
         m_validNodeTypeIDs = validNodeTypeIDs;
      }

      /// <summary>
      /// Without this delegate IsLinkIdValid accepts every link.
      /// </summary>
      public void SetLinkLayerValidation(IsValidIDDelegate linkIdValidation)
      {
         Debug.Assert(null != linkIdValidation);
         m_delegateLinkIdValidation = linkIdValidation;
      }

      /// <summary>
      /// Without this delegate every node with a non-null ID is searched.
      /// </summary>
      public void SetNodeLayerValidation(IsValidIDDelegate nodeIdValidation)
      {
         Debug.Assert(null != nodeIdValidation);
         m_delegateNodeIdValidation = nodeIdValidation;
      }
      #endregion

      #region Protected Methods

      protected override bool RunImpl(LoadBuildResult loadBuildResult)
      {
         // A result of another type becomes null here and trips the assertion in Run in debug
         // builds.
         LoadBuildNearestLinkResults nearestLinkResults = loadBuildResult as LoadBuildNearestLinkResults;
         return Run(nearestLinkResults);
      }

      protected virtual bool Run(LoadBuildNearestLinkResults loadBuildResult)
      {
         Debug.Assert(null != loadBuildResult);

         var hasSucceeded = false;

         // Progress is sized by the node count, matching one step per node in RunSpatialSearch.
         CalculationStarted(m_nodeLayer.FeatureCount);
         loadBuildResult.Begin();

         // End and CalculationFinished still run when the search was cancelled and returned false.
         hasSucceeded = RunSpatialSearch(loadBuildResult);


         loadBuildResult.End();
         CalculationFinished();

         return hasSucceeded;
      }

      
      /// <summary>
      /// Registers the ID field of each layer. Both initialize methods must have run before this,
      /// or the layer fields are null.
      /// </summary>
      protected override void InitializeEngineImp()
      {
         m_linkLayer.InitializeDataLater(m_linkIDField);
         m_nodeLayer.InitializeDataLater(m_nodeIDField);
      }

      /// <summary>
      /// The map is handed to the result first. The derived-engine hook runs only if that
      /// succeeded.
      /// </summary>
      protected override bool ProcessResultsImpl(LoadBuildResult loadBuildResult)
      {
         Debug.Assert(null != loadBuildResult);
         bool hasSucceeded = false;
         hasSucceeded = ProcessResults(loadBuildResult as LoadBuildNearestLinkResults);

         if (hasSucceeded)
         {
            hasSucceeded = ProcessNearestLinkResultsImpl(loadBuildResult as LoadBuildNearestLinkResults);
         }

         return hasSucceeded;

      }

      /// <summary>
      /// Hook for derived engines that runs after the map reaches the result. The default reports
      /// success.
      /// </summary>
      virtual protected bool ProcessNearestLinkResultsImpl(LoadBuildNearestLinkResults loadBuildResult)
      {
         return true;
      }

      /// <summary>
      /// Used as the spatial filter's link predicate, and virtual so derived engines can add their
      /// own check in front of the delegate.
      /// </summary>
      virtual protected bool IsLinkIdValid(int linkId)
      {
         IsValidIDDelegate delDelegate = m_delegateLinkIdValidation;
         if (null != delDelegate)
         {
            return delDelegate(linkId);
         }

         return true;
      }
      #endregion

      #region Private Methods

      private bool RunSpatialSearch(LoadBuildNearestLinkResults loadBuildResult)
      {
         Debug.Assert(null != loadBuildResult);
         // Each run builds a new map, so a later run does not add to an earlier run's entries.
         IDictionary<int, int> nodeIdToNearestPipeIdMap = new Dictionary<int, int>(m_nodeLayer.FeatureCount);
         m_dicNodeIdToNearestPipeIdMap = nodeIdToNearestPipeIdMap;

         // Built once over the node layer with the Nearest relation and IsLinkIdValid as its link
         // predicate. The same filter is reused for every node as MoveNext advances that layer.
         var linkFilter = new SpatialFilterContext(m_nodeLayer, SpatialFilterRelationType.Nearest,
                                                   IsLinkIdValid);


         while (m_nodeLayer.MoveNext())
         {
            bool calcStopped = false;
            CalculationUpdateStep(ref calcStopped);
            if (calcStopped)
            {
               return false;
            }

            // Nodes whose ID value is null are skipped without a lookup.
            object nodeIDValue = m_nodeLayer.GetObjectValue(m_nodeIDField);

            if (null != nodeIDValue)
            {
               int nodeID = Convert.ToInt32(nodeIDValue);
               var delDelegate = m_delegateNodeIdValidation;

               if ((null == delDelegate) || delDelegate(nodeID))
               {
                  m_linkLayer.BeginFilter(linkFilter, true);
                  int nearestPipeId = 0;
                  try
                  {
                     // If the filter yields several links, the last one read is kept. If it yields
                     // none, the ID stays 0.
                     while (m_linkLayer.MoveNext())
                     {
                        nearestPipeId = m_linkLayer.GetInt32Value(m_linkIDField);
                     }
                  }
                  finally
                  {
                     // Ends the filter even when reading throws, so the link layer is not left
                     // filtered for the next node.
                     m_linkLayer.EndFilter();
                  }

                  // Nodes with no link found are left out of the map. Dictionary.Add throws if the
                  // same node ID comes up twice.
                  if (0 != nearestPipeId)
                  {
                     m_dicNodeIdToNearestPipeIdMap.Add(nodeID, nearestPipeId);
                  }
               }
            }
         }

         return true;
      }
      /// <summary>
      /// Hands the map that the search found to the result.
      /// </summary>
      private bool ProcessResults(LoadBuildNearestLinkResults loadBuildResult)
      {
         loadBuildResult.NodeIDToNearestLinkIDMap = NodeIdToNearestPipeIdMap;
         return true;
      }

      private bool IsNodeIdValid(int nodeId)
      {
         IsValidIDDelegate delDelegate = m_delegateNodeIdValidation;
         if (null != delDelegate)
         {
            return delDelegate(nodeId);
         }

         return true;
      }

      #endregion

      #region Private Data Members

      /// <summary>
      /// Layers and ID fields set by the initialize methods. Dispose releases the two layers.
      /// </summary>
      private IDataLayer m_linkLayer;
      private string m_linkIDField;
      private HmIDCollection m_validLinkTypeIDs;
      private IDataLayer m_nodeLayer;
      private string m_nodeIDField;
      private HmIDCollection m_validNodeTypeIDs;
      private IsValidIDDelegate m_delegateLinkIdValidation;
      private IsValidIDDelegate m_delegateNodeIdValidation;


      #endregion

      #region Private Properties
      private IDictionary<int, int> NodeIdToNearestPipeIdMap
      {
         get { return m_dicNodeIdToNearestPipeIdMap; }
         set { m_dicNodeIdToNearestPipeIdMap = value; }
      }
      #endregion
   }
}
