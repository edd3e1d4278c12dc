/*
 * Answers storm-sewer drawing queries by returning collections of element IDs for the drawing
 * layer, handling five query types itself and passing every other type to the base class. The
 * network-wide checks read topology and physical fields through the domain data set, filter catch
 * basins or taps, and collect the matching IDs. Upstream and downstream traces are reshaped before
 * the base trace runs: ponds, pond outlet structures and headwalls jump to the element their
 * fields reference, laterals are replaced by a non-tap end node, and inactive start nodes give an
 * empty result. Loop detection builds a network graph, takes gravity loops from a subnetwork
 * analysis and then probes each active tap separately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Application;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.NetworkBuilder;
using Syrofen.Network;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.Drawing;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Network.Algorithm;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.Support.Drawing
{
  /// <summary>
  /// Class which executes drawing queries.
  /// </summary>
  public class StormPredefinedQueries : StormSewerPredefinedQueries
  {
    #region Constructors
    public StormPredefinedQueries() : base()
    {
    }
    #endregion

    #region Methods
    public override HmIDCollection ExecuteQuery(DrawingQueryType queryType, IDomainProject project, int scenarioId,
                                                IQueryParameter[] queryParameters, IMessageHandler messageHandler, IProgressIndicator progressIndicator,
                                                out string errorMessage)
    {
      // The out parameter has to be assigned on every path before returning; the five branches
      // here leave it empty, and only the default branch hands it on to the base call.
      errorMessage = string.Empty;

      // scenarioId, queryParameters, the message handler and the progress indicator are not used
      // by these five branches and are only passed on in the default branch.
      switch (queryType)
      {
        case DrawingQueryType.LoopsInNetwork:
          return FindLoops(project, ref errorMessage);
        case DrawingQueryType.TapsWithoutReferenceLink:
          return FindTapsWithoutReferenceLink(project.DomainDataSet);
        case DrawingQueryType.InletsInSagWithBypassGutters:
          return FindInletsInSagWithBypassGutters(project.DomainDataSet);
        case DrawingQueryType.InletsOnGradeWithoutBypassGutters:
          return FindInletsOnGradeWithoutBypassGutters(project.DomainDataSet);
        case DrawingQueryType.InletsWithoutAttachedCatchment:
          return FindInletsWithoutAttachedCatchment(project.DomainDataSet);
        default:
          return base.ExecuteQuery(queryType, project, scenarioId, queryParameters, messageHandler, progressIndicator, out errorMessage);
      }
    }

    /// <summary>
    /// Reshapes an upstream trace for start elements that are redirected first. A pond, or a
    /// headwall whose derived boundary type is pond outlet, continues from its upstream pond; a
    /// pond outlet structure, or an outlet-type headwall, whose boundary condition names a boundary
    /// element continues from that element; a lateral is swapped for its non-tap end node. Any
    /// other start falls through to the active-node check and the base trace.
    /// </summary>
    protected override HmIDCollection GetFindTraceUpstream(IDomainDataSet domainDataSet, NetworkBuilderBase builder, INetworkFactory factory, int downstreamElementId)
    {
      int downstreamTypeId = domainDataSet.DomainElementTypeID(downstreamElementId);
      bool isGenericHeadwall = false;
      bool isDetailedHeadwall = false;

      if (downstreamTypeId == (int)DomainElementType.Headwall)
      {
        // A headwall's boundary type is read as a result field from the derived-results group
        // rather than as an input field; the value must be non-null for the unboxing cast to int.
        IField boundaryTypeField = domainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
        int boundaryType = (int)boundaryTypeField.GetValue(downstreamElementId);

        // Pond-outlet headwalls take the pond branch below and outlet headwalls take the
        // outlet-structure branch; any other boundary type leaves both flags false and the
        // headwall is traced like an ordinary node.
        if (boundaryType == (int)HeadwallNetworkConnectionType.PondOutlet)
        {
          isGenericHeadwall = true;
        }

        if (boundaryType == (int)HeadwallNetworkConnectionType.Outlet)
        {
          isDetailedHeadwall = true;
        }
      }

      if (downstreamTypeId == (int)DomainElementType.PondElementManager || isGenericHeadwall)
      {
        IField upstreamPondField = domainDataSet.DomainElementManager(downstreamTypeId).DomainElementField("Physical_UpstreamPondID", "Physical");
        object o = upstreamPondField.GetValue(downstreamElementId);

        // A missing upstream pond reference ends the query with an empty collection rather than
        // tracing from the element itself.
        if (o == null)
        {
          return new HmIDCollection();
        }
        
        // The trace is run from the referenced upstream pond and the original element is put
        // first, so the result starts with the picked element followed by the base trace from the
        // pond.
        HmIDCollection pondTrace = base.GetFindTraceUpstream(domainDataSet, builder, factory, (int)o);
        pondTrace.Insert(0, downstreamElementId);

        return pondTrace;
      }

      if (downstreamTypeId == (int)DomainElementType.PondOutletStructureElementManager || isDetailedHeadwall)
      {
        IField boundaryConditionTypeField = domainDataSet.DomainElementManager(downstreamTypeId).DomainElementField("BoundaryConditionType", "BoundaryCondition");
        BoundaryConditionTypeEnum boundaryConditionType = (BoundaryConditionTypeEnum)boundaryConditionTypeField.GetValue(downstreamElementId);

        // Only the boundary-element condition redirects the trace; any other boundary condition
        // falls through to the general path below.
        if (boundaryConditionType == BoundaryConditionTypeEnum.BoundaryElementType)
        {
          IField upstreamStructureField = domainDataSet.DomainElementManager(downstreamTypeId).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
          object o = upstreamStructureField.GetValue(downstreamElementId);
                    
          if (o == null)
          {
            return new HmIDCollection();
          }
          
          HmIDCollection outletTrace = base.GetFindTraceUpstream(domainDataSet, builder, factory, (int)o);
          // The referenced boundary element is dropped from its own trace and the start element
          // put in front; e.g. if the base trace from element 50 is [50, 61, 72] and the start is
          // outlet 33, the result is [33, 61, 72].
          outletTrace.Remove((int)o);
          outletTrace.Insert(0, downstreamElementId);          

          return outletTrace;
        }
      }
      

      // A lateral is replaced by its first end that is neither a tap nor a pond outlet structure;
      // when both ends are excluded FindLateralNonTapEndNode gives 0, and that ID goes into the
      // active check as it is.
      if (domainDataSet.DomainElementTypeID(downstreamElementId) == (int)DomainElementType.LateralLinkElementManager)
      {
        downstreamElementId = FindLateralNonTapEndNode(domainDataSet, downstreamElementId);
      }

      // An inactive start element produces an empty trace instead of a base trace.
      if (!CheckIfNodeIsActive(domainDataSet, downstreamElementId))
      {
        return new HmIDCollection();
      }

      return base.GetFindTraceUpstream(domainDataSet, builder, factory, downstreamElementId);
    }

    /// <summary>
    /// Counterpart of GetFindTraceUpstream for downstream traces: headwalls, ponds, pond outlet
    /// structures and laterals are redirected, the redirected trace comes from the base class, and
    /// the original start element is placed first.
    /// </summary>
    protected override HmIDCollection GetFindTraceDownstream(IDomainDataSet domainDataSet, NetworkBuilderBase builder, INetworkFactory factory, int upstreamElementId)
    {
      int upstreamTypeId = domainDataSet.DomainElementTypeID(upstreamElementId);
      bool isGenericHeadwall = false;
      bool isDetailedHeadwall = false;

      if (upstreamTypeId == (int)DomainElementType.Headwall)
      {
        IField boundaryTypeField = domainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
        int boundaryType = (int)boundaryTypeField.GetValue(upstreamElementId);

        if (boundaryType == (int)HeadwallNetworkConnectionType.PondOutlet)
        {
          isGenericHeadwall = true;
        }

        if (boundaryType == (int)HeadwallNetworkConnectionType.Outlet)
        {
          isDetailedHeadwall = true;
        }

        // Outlet-type headwalls go straight to the element in their boundary-element field,
        // whatever boundary condition type is set, and return here; an empty reference gives an
        // empty trace.
        if (boundaryType == (int)HeadwallNetworkConnectionType.Outlet)
        {
          IField boundaryElementField = domainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
          object o = boundaryElementField.GetValue(upstreamElementId);

          if (o == null)
          {
            return new HmIDCollection();
          }

          // The boundary element is kept in this trace, so the result is the headwall followed by
          // the full base trace from that element.
          HmIDCollection boundaryTrace = base.GetFindTraceDownstream(domainDataSet, builder, factory, (int)o);
          boundaryTrace.Insert(0, upstreamElementId);

          return boundaryTrace;
        }
      }

      // A pond or pond-outlet headwall traces downstream from the element in its upstream-pond
      // field, the same field the upstream trace follows.
      if (upstreamTypeId == (int)DomainElementType.PondElementManager || isGenericHeadwall)
      {
        IField upstreamPondField = domainDataSet.DomainElementManager(upstreamTypeId).DomainElementField("Physical_UpstreamPondID", "Physical");
        object o = upstreamPondField.GetValue(upstreamElementId);
          
        if (o == null)
        {
          return new HmIDCollection();
        }

        HmIDCollection pondTrace = base.GetFindTraceDownstream(domainDataSet, builder, factory, (int)o);
        // The referenced pond is removed and the start element put first; e.g. a base trace [12,
        // 20, 25] from pond 12 started at headwall 9 becomes [9, 20, 25].
        pondTrace.Remove((int)o);
        pondTrace.Insert(0, upstreamElementId);

        return pondTrace;
      }

      if (upstreamTypeId == (int)DomainElementType.PondOutletStructureElementManager || isDetailedHeadwall)
      {
        IField boundaryConditionTypeField = domainDataSet.DomainElementManager(upstreamTypeId).DomainElementField("BoundaryConditionType", "BoundaryCondition");
        BoundaryConditionTypeEnum boundaryConditionType = (BoundaryConditionTypeEnum)boundaryConditionTypeField.GetValue(upstreamElementId);

        if (boundaryConditionType == BoundaryConditionTypeEnum.BoundaryElementType)
        {
          IField downstreamStructureField = domainDataSet.DomainElementManager(upstreamTypeId).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
          object o = downstreamStructureField.GetValue(upstreamElementId);

          if (o == null)
          {
            return new HmIDCollection();
          }

          // Here the boundary element stays in the trace: start 33 with base trace [50, 61] gives
          // [33, 50, 61], whereas the upstream counterpart drops element 50.
          HmIDCollection outletTrace = base.GetFindTraceDownstream(domainDataSet, builder, factory, (int)o);
          outletTrace.Insert(0, upstreamElementId);

          return outletTrace;
        }
      }

      // Same lateral substitution and active-node check as in the upstream trace.
      if (domainDataSet.DomainElementTypeID(upstreamElementId) == (int)DomainElementType.LateralLinkElementManager)
      {
        upstreamElementId = FindLateralNonTapEndNode(domainDataSet, upstreamElementId);
      }

      if (!CheckIfNodeIsActive(domainDataSet, upstreamElementId))
      {
        return new HmIDCollection();
      }

      return base.GetFindTraceDownstream(domainDataSet, builder, factory, upstreamElementId);

    }

    /// <summary>
    /// Returns the lateral's start node when it is neither a tap nor a pond outlet structure,
    /// otherwise its stop node under the same test, otherwise 0. E.g. a lateral from tap 12 to node
    /// 40 gives 40; a lateral whose ends are tap 12 and pond outlet structure 14 gives 0.
    /// </summary>
    private int FindLateralNonTapEndNode(IDomainDataSet domainDataSet, int lateralId)
    {
      IField tableField = domainDataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager).DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
      object o = tableField.GetValue(lateralId);

      if (o != null)
      {
        // The start node is tried first, so when neither end is excluded the start node wins.
        if (domainDataSet.DomainElementTypeID((int)o) != (int)DomainElementType.TapNodeElementManager
            && domainDataSet.DomainElementTypeID((int)o) != (int)DomainElementType.PondOutletStructureElementManager)
        {
          return (int)o;
        }
      }

      tableField = domainDataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager).DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
      o = tableField.GetValue(lateralId);

      if (o != null)
      {
        if (domainDataSet.DomainElementTypeID((int)o) != (int)DomainElementType.TapNodeElementManager
            && domainDataSet.DomainElementTypeID((int)o) != (int)DomainElementType.PondOutletStructureElementManager)
        {
          return (int)o;
        }
      }

      // 0 means both ends are empty or excluded; the trace methods pass it on unchanged.
      return 0;
    }

    /// <summary>
    /// Lists every tap whose reference-link field is empty or holds an ID that no longer exists in
    /// the data set; all taps are checked, active or not, and the field values are fetched once as
    /// a dictionary keyed by tap ID.
    /// </summary>
    private HmIDCollection FindTapsWithoutReferenceLink(IDomainDataSet domainDataSet)
    {
      HmIDCollection resultsList = new HmIDCollection();
      HmIDCollection tapIdList = domainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager).ElementIDs();
      IField topologyField = domainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.TapNodeElementManager);
      IDictionary topologyDictionary = topologyField.GetValues();

      foreach (int tapId in tapIdList)
      {
        // A null value is treated like a reference to a deleted link: the tap is reported.
        object referenceNode = topologyDictionary[tapId];

        if (referenceNode != null)
        {
          int linkId = (int)referenceNode;

          if (!domainDataSet.Exists(linkId))
          {
            resultsList.Add(tapId);
          }
        }
        else
        {
          resultsList.Add(tapId);
        }
      }

      return resultsList;
    }

    /// <summary>
    /// Reports active catch basins whose inlet location is in sag and that have at least one active
    /// conduit starting at them. Only conduits among the node's links are examined, and the
    /// Contains check keeps a node from being added twice when several such conduits start there.
    /// </summary>
    private HmIDCollection FindInletsInSagWithBypassGutters(IDomainDataSet domainDataSet)
    {
      HmIDCollection resultsList = new HmIDCollection();

      IField inletLocationField = domainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField("InletLocation", "Physical");
      IField activeTopologyField = domainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

      // Select all active sags with inlets
      FilterContextCollection fcc1 = new FilterContextCollection();
      fcc1.Add(inletLocationField, ComparisonOperator.EqualTo, (int)InletLocation.InSag);
      fcc1.Add(activeTopologyField, ComparisonOperator.EqualTo, true);

      IField referenceNodeField = domainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.TapNodeElementManager);
      IDictionary referenceNodeValues = referenceNodeField.GetValues();
      DomainReferenceField startNodeField = new DomainReferenceField(domainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager) as IEditField);
      DomainReferenceField stopNodeField = new DomainReferenceField(domainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager) as IEditField);
      DomainReferenceField attachedToReferenceLinkField = new DomainReferenceField(domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.ConduitElementManager) as IEditField);

      // SelectElementIDs applies both filters (in sag, active); the returned collection is
      // disposed when the block ends, so all reading of idList happens inside it.
      using (IHmIDDelayedCollection sagIdList = domainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).SelectElementIDs(new SortContextCollection(), fcc1))
      {
        HmIDCollection idList = (HmIDCollection)sagIdList;

        for (int x = 0; x < idList.Count; x++)
        {
          int sagId = idList[x];

          // Select all links incoming or outgoing from nodeId
          HmIDCollection outgoingIdList = ((IDomainDataSetSearch)domainDataSet).GetOutcomingLinkIDsFromNode(sagId);
          HmIDCollection incomingIdList = ((IDomainDataSetSearch)domainDataSet).GetIncomingLinkIDsToNode(sagId);
          HmIDCollection linkIdList = new HmIDCollection();
          // Links from both lists are gathered so every conduit touching the node is tested; only
          // the stored start node, not the list a link came from, decides a match.
          linkIdList.AddRange(outgoingIdList);
          linkIdList.AddRange(incomingIdList);

          // Check each active conduit for whether it starts at the node
          foreach (int linkId in linkIdList)
          {
            if (domainDataSet.DomainElementTypeID(linkId) == (int)DomainElementType.ConduitElementManager)
            {
              // The flag read here is the conduit's active-topology value, so inactive conduits
              // are ignored.
              bool isAttached = (bool)attachedToReferenceLinkField.GetValue(linkId);

              if (isAttached)
              {
                int referenceNode = (int)startNodeField.GetValue(linkId);

                if (referenceNode == sagId && !resultsList.Contains(referenceNode))
                {
                  resultsList.Add(referenceNode);
                }
              }
            }
          }
        }
      }

      return resultsList;
    }

    /// <summary>
    /// Reports active on-grade catch basins with no active conduit starting at them, the complement
    /// of the in-sag check. Each node starts as a result and any single active conduit whose start
    /// node is the node clears it, so a node with no links at all is reported.
    /// </summary>
    private HmIDCollection FindInletsOnGradeWithoutBypassGutters(IDomainDataSet domainDataSet)
    {
      HmIDCollection resultsList = new HmIDCollection();

      IField inletLocationField = domainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField("InletLocation", "Physical");
      IField activeTopologyField = domainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

      // Select all active onGrade nodes with inlets
      FilterContextCollection fcc1 = new FilterContextCollection();
      fcc1.Add(inletLocationField, ComparisonOperator.EqualTo, (int)InletLocation.OnGrade);
      fcc1.Add(activeTopologyField, ComparisonOperator.EqualTo, true);

      IField referenceNodeField = domainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.TapNodeElementManager);
      IDictionary referenceNodeValues = referenceNodeField.GetValues();
      DomainReferenceField startNodeField = new DomainReferenceField(domainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager) as IEditField);
      DomainReferenceField stopNodeField = new DomainReferenceField(domainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager) as IEditField);
      DomainReferenceField attachedToReferenceLinkField = new DomainReferenceField(domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.ConduitElementManager) as IEditField);

      using (IHmIDDelayedCollection onGradeIdList = domainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).SelectElementIDs(new SortContextCollection(), fcc1))
      {
        HmIDCollection idList = (HmIDCollection)onGradeIdList;

        for (int x = 0; x < idList.Count; x++)
        {
          int onGradeId = idList[x];

          // Select all links incoming or outgoing from nodeId
          HmIDCollection outgoingIdList = ((IDomainDataSetSearch)domainDataSet).GetOutcomingLinkIDsFromNode(onGradeId);
          HmIDCollection incomingIdList = ((IDomainDataSetSearch)domainDataSet).GetIncomingLinkIDsToNode(onGradeId);
          HmIDCollection linkIdList = new HmIDCollection();
          linkIdList.AddRange(outgoingIdList);
          linkIdList.AddRange(incomingIdList);

          // addResult starts true and only a matching conduit clears it; the loop does not stop
          // early, so later links are still read but cannot set it back.
          bool addResult = true;
          foreach (int linkId in linkIdList)
          {
            // Check each active conduit for whether it starts at the node
            if (domainDataSet.DomainElementTypeID(linkId) == (int)DomainElementType.ConduitElementManager)
            {
              bool isAttached = (bool)attachedToReferenceLinkField.GetValue(linkId);

              if (isAttached)
              {
                int referenceNode = (int)startNodeField.GetValue(linkId);

                if (referenceNode == onGradeId)
                {
                  addResult = false;
                }
              }
            }
          }

          if (addResult)
          {
            resultsList.Add(onGradeId);
          }
        }
      }

      return resultsList;
    }

    /// <summary>
    /// Reports every active catch basin that no active catchment names as its hydrologic outflow
    /// node. One filtered catchment query runs per catch basin.
    /// </summary>
    private HmIDCollection FindInletsWithoutAttachedCatchment(IDomainDataSet domainDataSet)
    {
      HmIDCollection resultsList = new HmIDCollection();

      IField catchmentReferenceNodeField = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
      IField nodeActiveField = domainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      IField catchmentActiveField = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

      // Step 1: Select all active inlet nodes
      FilterContextCollection fcc1 = new FilterContextCollection();
      fcc1.Add(nodeActiveField, ComparisonOperator.EqualTo, true);

      using (IHmIDDelayedCollection idList = domainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).SelectElementIDs(new SortContextCollection(), fcc1))
      {
        HmIDCollection nodeIdList = (HmIDCollection)idList;

        for (int x = 0; x < nodeIdList.Count; x++)
        {
          int nodeId = nodeIdList[x];

          // Step 2: Check if each node is attached to a catchment
          bool addResult = false;

          // The filter combines the catchment's active flag with an outflow node equal to this
          // catch basin's ID; any match means the node has an attached catchment and is left out.
          FilterContextCollection fcc2 = new FilterContextCollection();
          fcc2.Add(catchmentActiveField, ComparisonOperator.EqualTo, true);
          fcc2.Add(catchmentReferenceNodeField, ComparisonOperator.EqualTo, nodeId);

          HmIDCollection catchmentIdList = (HmIDCollection)domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).SelectElementIDs(new SortContextCollection(), fcc2);
          if (catchmentIdList.Count > 0)
          {
            addResult = true;
          }

          if (!addResult)
          {
            resultsList.Add(nodeId);
          }

          fcc2 = null;
        }
      }

      return resultsList;
    }

    /// <summary>
    /// Collects the nodes and links of gravity loops found by a subnetwork analysis, then probes
    /// each active tap for a loop through it.
    /// </summary>
    private HmIDCollection FindLoops(IDomainProject project, ref string errorMessage)
    {
      
      // The network graph is built once from the whole data set and shared by the gravity analysis
      // and every tap search below.
      StormNetworkBuilder gravityBuilder = new StormNetworkBuilder(project.DomainDataSet);
      Syrofen.Network.HmiNetwork network = gravityBuilder.CreateNetwork();

      HmiZendadexSubNetworks subNetworks = new HmiZendadexSubNetworks(network);
      subNetworks.CreateGravitySubNetworksAndFindGravityLoops();

      HmIDCollection returnIdList = new HmIDCollection();

      HmIDCollection loopedJuncIds = subNetworks.GravityNodesInLoops;
      // Only positive IDs are copied; zero or negative entries from the analysis are dropped.
      for (int i = 0; i < loopedJuncIds.Count; i++)
      {
        if (loopedJuncIds[i] > 0)
        {
          returnIdList.Add(loopedJuncIds[i]);
        }
      }

      HmIDCollection loopedConduitIds = subNetworks.GravityLinksInLoops;
      for (int i = 0; i < loopedConduitIds.Count; i++)
      {
        if (loopedConduitIds[i] > 0)
        {
          returnIdList.Add(loopedConduitIds[i]);
        }
      }

      // Check taps for loop
      IDomainElementManager tapElementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);
      HmIDCollection tapIds = tapElementManager.ElementIDs();
      IField topologyActiveField = tapElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      // For each tap, the edge joining it to the network is hidden and a directed path is sought
      // from the edge's far end back to the tap; finding one means the tap is reachable without
      // that edge, so it lies on a loop. E.g. tap 7 on edge 30 to node 15: with 30 hidden, a path
      // 15 → 22 → 7 marks 15, 22, 7, the path's edges and edge 30.
      for (int i = 0; i < tapIds.Count; ++i)
      {
        int tapId = tapIds[i];

        // Skip inactive Taps
        if((bool)topologyActiveField.GetValue(tapId) == false)
        {
          continue;
        }

        IDirectedVertexData tapData = network.GetVertexData(tapId);

        // Skip unconnected Tap
        if(tapData.OutgoingEdge <= 0)
        {
          continue;
        }

        int fromId = network.GetEdgeStartId(tapData.OutgoingEdge);
        int toId = network.GetEdgeStopId(tapData.OutgoingEdge);
        int nodeId;

        // The edge may be stored in either direction, so the far end is whichever endpoint is not
        // the tap.
        if(tapId == fromId)
        {
          nodeId = toId;
        }
        else
        {
          nodeId = fromId;
        }

        // Hiding the tap's own edge keeps the search from reaching the tap directly over that
        // edge.
        network.HideEdge(tapData.OutgoingEdge);
        
        HmiGarvivikShortestDirectedPathSearch search = new HmiGarvivikShortestDirectedPathSearch(network);
        // Unit weights make the search return a path with the fewest edges.
        search.SetAllWeightTo1();
        search.SourceVertex = nodeId;
        search.TargetVertex = tapId;
        search.Run(true);

        // Vertices, edges and the tap's own edge are added with Contains checks because the same
        // loop can be found from several taps or already be in the gravity results.
        if(search.PathFound())
        {
          HmIDCollection vertexIds = search.GetVertexesInPath();

          for(int j = 0; j < vertexIds.Count; j++)
          {
            int vertexId = vertexIds[j];

            if(returnIdList.Contains(vertexId) == false)
            {
              returnIdList.Add(vertexId);
            }
          }

          HmIDCollection edgeIds = search.GetEdgesInPath();

          for(int j = 0; j < edgeIds.Count; j++)
          {
            int edgeId = edgeIds[j];

            if(returnIdList.Contains(edgeId) == false)
            {
              returnIdList.Add(edgeId);
            }
          }

          int tapConnectedLinkId = tapData.OutgoingEdge;

          if(returnIdList.Contains(tapConnectedLinkId) == false)
          {
            returnIdList.Add(tapConnectedLinkId);
          }
        }

        // The edge is restored after every searched tap, path found or not, so each later search
        // runs on the full network.
        network.RestoreEdge(tapData.OutgoingEdge);
      }

      return returnIdList;
    }
    #endregion
  }
}
