/*
 * Carries out the editing operations a drawing performs on a network model of nodes, links and
 * polygons: creating, splitting, attaching, merging, morphing, moving, reconnecting, reversing and
 * removing elements, plus selection-set and profile upkeep. Most public entry points convert
 * drawing coordinates to physical ones, get each element type's manager through GetManager, and
 * then build undoable action objects. Those actions run either straight against an undo manager or
 * inside one composite action that is registered once the operation ends. State shared across
 * calls is the application model, which supplies event channels and the current project, a link
 * connectivity manager created on first use that validates link endpoints, and a batch flag that
 * makes morphs use a no-op event channel. Subclasses answer the link and polygon type tests and
 * may override the virtual hooks for split, merge, morph and profile processing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;



namespace Syrofen.Drawing.Domain
{
  public abstract partial class DomainManagerBase : IDomainManager, IBatchDomainManager, ISelectionSetInteraction, IProfileDomainManager, IDomainManagerInteractive
  {
    #region Fields

    /// <summary>
    /// Set once by the constructor. It supplies the DomainElementEventChannel that most undoable
    /// actions here notify, and, through ApplicationModel, the project manager that CurrentProject
    /// reads.
    /// </summary>
    IDomainApplicationModel m_applicationModel;

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Only the application model is stored here. The link connectivity manager is built on first
    /// use by the LinkConnectivityManager property, and batch mode starts off.
    /// </summary>
    public DomainManagerBase(IDomainApplicationModel applicationModel)
    {
      m_applicationModel = applicationModel;
    }

    #endregion Constructor

    /// <summary>
    /// Used by MoveElements to pick the link move action and by CanReverseDirectedNode to test
    /// whether a diversion's upstream element is a link.
    /// </summary>
    protected abstract bool IsLinkElementType(int elementTypeID);

    /// <summary>
    /// Used only by MoveElements. A non-node item whose type passes neither this nor
    /// IsLinkElementType is skipped there and is not moved.
    /// </summary>
    protected abstract bool IsPolygonElementType(int elementTypeID);

    #region IDomainManager Members

    /// <summary>
    /// Only AllowMorphResult.No blocks a morph; PromptWhenInvalid still counts as allowed because
    /// MorphNode can ask the user to override. The base CanMorphNode returns only Yes or
    /// PromptWhenInvalid, so without an override this always returns true.
    /// </summary>
    public bool CanMorph(int newNodeElementTypeID, int previousNodeType, int previousNodeId, ILabeledElementDomainProject project)
    {
      return !(CanMorphNode(newNodeElementTypeID, previousNodeType, previousNodeId, project) == AllowMorphResult.No);
    }

    /// <summary>
    /// Convenience overload that records the creation on the project's own undo manager.
    /// </summary>
    public int CreateNode(int elementTypeID, GeometryPoint point, ILabeledElementDomainProject project)
    {
      return CreateNode(elementTypeID, point, project, project.UndoManager);
    }

    public int CreateNode(int elementTypeID, GeometryPoint point, ILabeledElementDomainProject project, IUndoableActionManager undoManager)
    {
      // The point is converted here and only here. CreateNodeCore takes physical coordinates as
      // given, so a caller going straight to the core with drawing coordinates would place the
      // node elsewhere.
      point = ConvertWorldToPhysicalCoordinate(point);

      return CreateNodeCore(elementTypeID, point, project, undoManager, ApplicationModel.DomainElementEventChannel);
    }

    /// <summary>
    /// Splits a link at an existing node. The split point is read from the node's HMIGeometry field
    /// and is not converted. Passing false means a refused split returns 0 instead of creating a
    /// second, free node.
    /// </summary>
    public int SplitLink(ElementIdentifier nodeIdentifier, ElementIdentifier linkIdentifier, ElementIdentifier startIdentifier, ElementIdentifier stopIdentifier, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project, IUndoableActionManager undoableActionManager)
    {
      IDomainElementManager manager = GetManager(nodeIdentifier.ElementTypeID, project);
      IGeometryPointField geometryField = (IGeometryPointField)manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
      GeometryPoint worldPoint = geometryField.GetPoint(nodeIdentifier.ID);

      return SplitLinkCore(nodeIdentifier, worldPoint, linkIdentifier, startIdentifier, stopIdentifier, messageHandler, project, undoableActionManager, false);
    }

    /// <summary>
    /// Places a node on a target link. For a lateral connecting link dropped on an IdahoPipe,
    /// channel or covered water course, the user may instead attach a new tap node without
    /// splitting. Any other case, or a No answer, splits the target link with a new node of
    /// nodeTypeID.
    /// </summary>
    public int SmartConnect(int nodeTypeID, int connectingLinkTypeID, GeometryPoint point, ElementIdentifier targetLinkID, ElementIdentifier targetLinkStartID, ElementIdentifier targetLinkStopID, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project)
    {
      point = ConvertWorldToPhysicalCoordinate(point);

      if (connectingLinkTypeID == (int)DomainElementType.LateralLinkElementManager)
      {
        if (targetLinkID.ElementTypeID == (int)DomainElementType.IdahoPipeElementManager
          || targetLinkID.ElementTypeID == (int)DomainElementType.ChannelElementManager
          || targetLinkID.ElementTypeID == (int)DomainElementType.CoveredWaterCourse)
        {
          // The prompt names the target link by label, or by type and ID when the label is empty
          // (see GetLinkTypeIDOrName).
          string caption = TextManager.Current["attachToLink"];
          string message = TextManager.Current["promptAttachTapToLink", GetLinkTypeIDOrName(targetLinkID, project)];

          // Shown with MessageBox directly, so it appears even when messageHandler is null. On Yes
          // a null handler is passed on, so AttachToLinkCore does not ask a second time.
          if (MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          {
            return AttachToLinkCore(new ElementIdentifier((int)DomainElementType.TapNodeElementManager,0), point, targetLinkID, connectingLinkTypeID, null, project);
          }
        }
      }

      // An identifier with ID 0 tells SplitLinkCore to create a new node. Passing true lets it
      // fall back to a free node when the split is refused.
      return SplitLinkCore(new ElementIdentifier(nodeTypeID,0), point, targetLinkID, targetLinkStartID, targetLinkStopID, messageHandler, project, project.UndoManager, true);
    }

    /// <summary>
    /// Ties an existing node to a link at the position stored in its HMIGeometry field. Because the
    /// node ID is not 0, AttachToLinkCore neither prompts nor creates a node; it only records the
    /// referenced link.
    /// </summary>
    public int AttachNodeToLink(ElementIdentifier nodeIdentifier, ElementIdentifier linkIdentifier, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project)
    {
      IDomainElementManager manager = GetManager(nodeIdentifier.ElementTypeID, project);
      IGeometryPointField geometryField = (IGeometryPointField)manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
      GeometryPoint worldPoint = geometryField.GetPoint(nodeIdentifier.ID);

      return AttachToLinkCore(nodeIdentifier, worldPoint, linkIdentifier, 0, messageHandler, project);
    }

    /// <summary>
    /// A new node of elementTypeID splits the link at point (a free node where the split is not
    /// allowed).
    /// </summary>
    public int CreateNodeSplit(int elementTypeID, GeometryPoint point, ElementIdentifier linkIdentifier, ElementIdentifier startIdentifier, ElementIdentifier stopIdentifier, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project)
    {
      // Converted once here; SplitLinkCore uses the point as given for the node, the split
      // vertices and any free-node fallback.
      point = ConvertWorldToPhysicalCoordinate(point);

      return SplitLinkCore(new ElementIdentifier(elementTypeID, 0), point, linkIdentifier, startIdentifier, stopIdentifier, messageHandler, project, project.UndoManager, true);
    }

    /// <summary>
    /// A new node of nodeTypeID at point, tied to the target link without splitting it.
    /// </summary>
    public int CreateNodeAttach(int nodeTypeID, GeometryPoint point, ElementIdentifier targetLinkIdentifier, int connectingLinkTypeID, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project)
    {
      // Converted once here. AttachToLinkCore places the new node at this point and records the
      // target link as its reference, leaving the link's geometry unchanged.
      point = ConvertWorldToPhysicalCoordinate(point);

      return AttachToLinkCore(new ElementIdentifier(nodeTypeID, 0), point, targetLinkIdentifier, connectingLinkTypeID, messageHandler, project);
    }

    /// <summary>
    /// Ties an existing node to the link at its own place.
    /// </summary>
    public virtual int AttachToLink(ElementIdentifier isolationValveIdentifier, ElementIdentifier linkIdentifier, IStoredResponseMessageQuestionHandler messageHandler, ILabeledElementDomainProject project)
    {
      // The base version ignores the stored-response nature of the handler and simply forwards to
      // AttachNodeToLink.
      return AttachNodeToLink(isolationValveIdentifier, linkIdentifier, messageHandler, project);
    }

    // Isolation valves and taps belong to the water network: its domain managers (217) give
    // these members; the other networks have none.

    public virtual int CreateIsolationValveAttach(GeometryPoint point, ElementIdentifier linkIdentifier, IStoredResponseMessageQuestionHandler messageHandler, ILabeledElementDomainProject project)
    {
      throw new NotSupportedException();
    }

    public virtual int CreateIsolationValveAttach(GeometryPoint point, ElementIdentifier linkIdentifier, IStoredResponseMessageQuestionHandler messageHandler, ILabeledElementDomainProject project, out bool didAttach)
    {
      throw new NotSupportedException();
    }

    public virtual int CreateTapAttach(GeometryPoint point, ElementIdentifier linkIdentifier, IStoredResponseMessageQuestionHandler messageHandler, ILabeledElementDomainProject project, out bool didAttach)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// This overload, which also takes a collection for added isolation valve IDs, throws in the
    /// base as well. The five-argument CreateLink below is the one implemented here.
    /// </summary>
    public virtual int CreateLink(int linkElementTypeID, GeometryPoint[] points, ElementIdentifier startIdentifier, ElementIdentifier stopIdentifier, HmIDCollection addedIsolationValveIds, ILabeledElementDomainProject project)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Merges the listed nodes into nodeIdentifier. A link between two merged nodes is removed
    /// after one confirmation; every other link is reconnected to the primary node; catchment
    /// outflows and GIS IDs move to the primary; the merged nodes are deleted. Everything runs as
    /// one composite undo step. Returns the primary ID, or 0 if the user declines. Example: primary
    /// A and node B, with link L from B to A and link M from C to B. L is counted twice and
    /// removed, and M's stop is reconnected from B to A.
    /// </summary>
    public int MergeNodes(ElementIdentifier nodeIdentifier,
      ElementIdentifierCollection nodeIdentifiersToMerge,
      IMessageQuestionHandler messageHandler,
      ILabeledElementDomainProject project, IUndoableActionManager undoableActionManager)
    {
      // The element read here supplies the ID and label for the undo description.
      IDomainElementManager primaryNodeManager = GetManager(nodeIdentifier.ElementTypeID, project);
      IDomainElement primaryNode = (IDomainElement)primaryNodeManager.Element(nodeIdentifier.ID);
      // These maps snapshot each node's incoming and outgoing links before anything changes, so
      // reconnections made later do not alter which links are processed.
      IDictionary<int, HmIDCollection> nodeIdToIncomingLinkIds = new Dictionary<int, HmIDCollection>();
      IDictionary<int, HmIDCollection> nodeIdToOutgoingLinkIds = new Dictionary<int, HmIDCollection>();
      // Counts how many times each link ID appears across the incoming and outgoing lists of all
      // nodes involved. A link whose both ends lie in the merge set is seen twice: outgoing from
      // one node, incoming to the other.
      IDictionary<int, int> linkCounts = new Dictionary<int, int>();

      // The primary node is appended for the scan only, so links touching it are counted. The
      // finally block removes the last entry, which is this one, and restores the caller's
      // collection even if a search throws.
      nodeIdentifiersToMerge.Add(nodeIdentifier);
      // Tags the operation with a feature-tracking context; it is reset once the merge has been
      // registered.
      ContextManager.Context = FeatureTrackingGUIDs.MergeNodesInCloseProximity;
      try
      {
        foreach (ElementIdentifier id in nodeIdentifiersToMerge)
        {
          // Every node's links are looked up through the primary node manager's data set search.
          HmIDCollection outgoingLinks = ((IDomainDataSetSearch)primaryNodeManager.DomainDataSet).GetOutcomingLinkIDsFromNode(id.ID);
          HmIDCollection incomingLinks = ((IDomainDataSetSearch)primaryNodeManager.DomainDataSet).GetIncomingLinkIDsToNode(id.ID);
          nodeIdToOutgoingLinkIds[id.ID] = outgoingLinks;
          nodeIdToIncomingLinkIds[id.ID] = incomingLinks;

          foreach (int linkId in outgoingLinks)
          {
            // Increments the count for the link, starting from 0 the first time the ID is seen.
            int linkCount = linkCounts.ContainsKey(linkId) ? linkCounts[linkId] : 0;
            linkCounts[linkId] = ++linkCount;
          }
          foreach (int linkId in incomingLinks)
          {
            int linkCount = linkCounts.ContainsKey(linkId) ? linkCounts[linkId] : 0;
            linkCounts[linkId] = ++linkCount;
          }
        }
      }
      finally
      {
        nodeIdentifiersToMerge.RemoveAt(nodeIdentifiersToMerge.Count - 1);
      }

      // The question is asked at most once: the first link counted more than once triggers it. Yes
      // breaks out and the merge goes on; No returns 0 before any undo action exists, so nothing
      // has changed.
      foreach (KeyValuePair<int, int> pair in linkCounts)
      {
        if (pair.Value > 1)
        {
          string caption = TextManager.Current["hdd.info.MergeNodesInProximityTitle"];
          string message = TextManager.Current["hdd.question.ShouldDeletePipesOnNodeMerging"];

          // The owner window comes from CurrentProject's application model, not from
          // messageHandler, so this question appears even when no handler is given.
          if (MessageBoxLibrary.ShowQuestion(CurrentProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow, message, caption) == DialogResult.Yes)
            break;
          else
            return 0;
        }
      }

      // The undo text names the primary node's type, ID and label; the ID is formatted with the
      // invariant culture.
      string mergeActionDescription = TextManager.Current["actionMergeNodes",
        primaryNodeManager.DomainElementType().Label,
        primaryNode.Id.ToString(CultureInfo.InvariantCulture),
        primaryNode.Label];

      // Every sub-action below is executed into this composite. It is added to the undo manager
      // only at the end, so one undo reverses the whole merge.
      CompositeUndoableAction undoAction = undoableActionManager.NewCompositeUndoableAction(mergeActionDescription);

      // Maps an element type ID to the IDs queued for deletion of that type. The
      // BeforeMergeNodesBasic hook, the shared-link branches and each merged node fill it; the
      // purge loop consumes it after all reconnecting is done.
      IDictionary<int, HmIDCollection> elementTypeIdToElementIdsToRemove = new Dictionary<int, HmIDCollection>();

      // Allow project-specific processing before merging
      BeforeMergeNodesBasic(nodeIdentifier, nodeIdentifiersToMerge, messageHandler, project, undoAction, elementTypeIdToElementIdsToRemove);

      // Process all the links pointing to and from the node being merged
      foreach (ElementIdentifier nodeID in nodeIdentifiersToMerge)
      {
        // The merged node's own manager is passed to the reconnect actions as the manager of the
        // old endpoint.
        IDomainElementManager nodeManager = GetManager(nodeID.ElementTypeID, project);
        IDomainElement node = (IDomainElement)primaryNodeManager.Element(nodeID.ID);
        // Uses the snapshot taken before any change, not a fresh search.
        HmIDCollection outgoingLinks = nodeIdToOutgoingLinkIds[nodeID.ID];

        foreach (int outgoingLinkId in outgoingLinks)
        {
          // Looked up per link, because links of different types can share a node.
          int outgoingLinkTypeID = project.DomainDataSet.DomainElementTypeID(outgoingLinkId);

          // If this node is only connected to a single link,
          // then move that link to point to the new node
          if (linkCounts[outgoingLinkId] < 2)
          {
            // Moves the link's start from the merged node to the primary node; the arguments give
            // the new endpoint (primary ID and manager) before the old one.
            UndoableDomainElementReconnectStartAction undoableReconnectStart = new UndoableDomainElementReconnectStartAction(outgoingLinkId,
              GetManager(outgoingLinkTypeID, project),
              "HMITopologyStartNodeID",
              nodeIdentifier.ID,
              primaryNodeManager,
              nodeID.ID,
              nodeManager,
              m_applicationModel.DomainElementEventChannel,
              project);
            undoableReconnectStart.DoAction(undoAction);
          }
          else
          {
            // Temporarily hold onto this link;
            // it connects nodes being merged, so it will be removed
            if (!elementTypeIdToElementIdsToRemove.ContainsKey(outgoingLinkTypeID))
              elementTypeIdToElementIdsToRemove[outgoingLinkTypeID] = new HmIDCollection();
            // The IndexOf test keeps a link from being queued twice, since a link between two
            // merged nodes is met once as outgoing and once as incoming.
            HmIDCollection elementIdsToRemove = elementTypeIdToElementIdsToRemove[outgoingLinkTypeID];
            if (elementIdsToRemove.IndexOf(outgoingLinkId) == -1)
              elementIdsToRemove.Add(outgoingLinkId);
          }
        }

        // Incoming links get the same treatment, except that it is their stop end that moves to
        // the primary node.
        HmIDCollection incomingLinks = nodeIdToIncomingLinkIds[nodeID.ID];

        foreach (int incomingLinkId in incomingLinks)
        {
          int incomingLinkTypeID = project.DomainDataSet.DomainElementTypeID(incomingLinkId);

          // If this node is only connected to a single link,
          // then move that link to point to the new node
          if (linkCounts[incomingLinkId] < 2)
          {
            // Mirrors the start reconnection above, writing HMITopologyStopNodeID instead.
            UndoableDomainElementReconnectStopAction undoableReconnectStop = new UndoableDomainElementReconnectStopAction(incomingLinkId,
              GetManager(incomingLinkTypeID, project),
              "HMITopologyStopNodeID",
              nodeIdentifier.ID,
              primaryNodeManager,
              nodeID.ID,
              nodeManager,
              m_applicationModel.DomainElementEventChannel,
              project);
            undoableReconnectStop.DoAction(undoAction);
          }
          else
          {
            // Temporarily hold onto this link;
            // it connects nodes being merged, so it will be removed
            if (!elementTypeIdToElementIdsToRemove.ContainsKey(incomingLinkTypeID))
              elementTypeIdToElementIdsToRemove[incomingLinkTypeID] = new HmIDCollection();
            // The same duplicate guard as for outgoing links.
            HmIDCollection elementIdsToRemove = elementTypeIdToElementIdsToRemove[incomingLinkTypeID];
            if (elementIdsToRemove.IndexOf(incomingLinkId) == -1)
              elementIdsToRemove.Add(incomingLinkId);
          }
        }

        // Catchment outflows are retargeted only when the data set type has both a Catchment
        // element type and a Hydrologic alternative type.
        IDomainDataSetType dataSetType = project.DomainDataSet.DomainDataSetType();

        if (dataSetType.DomainElementTypeExists("Catchment")
          && dataSetType.AlternativeTypeExists("Hydrologic"))
        {
          // One filter context (outflow node equals the merged node ID) is built per node and
          // reused for every hydrologic alternative by changing its AlternativeID.
          FilterContextCollection filterContexts = new FilterContextCollection();
          Syrofen.Support.Support.IField outflowNodeField = project.DomainDataSet.FieldManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic", "Catchment");
          HmIDCollection activeSchemaIds = project.DomainDataSet.AlternativeManager("Hydrologic").ElementIDs();

          // For each node in the merge list, every catchment whose hydrologic outflow names that
          // node is collected across all hydrologic alternatives.
          foreach (ElementIdentifier idToMerge in nodeIdentifiersToMerge)
          {
            filterContexts.Clear();
            filterContexts.Add(outflowNodeField, ComparisonOperator.EqualTo, idToMerge.ID);

            // A catchment that points at the node in several alternatives is recorded once, so it
            // is reconnected by a single action.
            Dictionary<int, bool> usedCatchmentIds = new Dictionary<int, bool>();
            HmIDCollection catchmentIds = new HmIDCollection();

            foreach (int schemaId in activeSchemaIds)
            {
              // Selects the alternative whose outflow values the query below reads.
              filterContexts[0].AlternativeID = schemaId;

              // The delayed ID collection is disposed after each alternative's query by the using
              // block.
              using (IHmIDDelayedCollection catchmentsWithNodeAsOutflow = project.DomainDataSet.DomainElementManager("Catchment").SelectElementIDs(new SortContextCollection(), filterContexts))
              {
                for (int catchmentIdIndex = 0; catchmentIdIndex < catchmentsWithNodeAsOutflow.Count; catchmentIdIndex++)
                {
                  int catchmentId = catchmentsWithNodeAsOutflow[catchmentIdIndex];
                  if (!usedCatchmentIds.ContainsKey(catchmentId))
                  {
                    usedCatchmentIds[catchmentId] = true;
                    catchmentIds.Add(catchmentId);
                  }
                }
              }
            }

            // An outflow reconnect action is created only when at least one catchment was found.
            if (catchmentIds.Count > 0)
            {
              // Retargets the outflow of the collected catchments from idToMerge to the primary
              // node.
              UndoableOutflowNodeReconnectAction undoableReconnect = new UndoableOutflowNodeReconnectAction(catchmentIds,
                nodeIdentifier.ID, idToMerge.ID, m_applicationModel.DomainElementEventChannel, project);
              undoableReconnect.DoAction(undoAction);
            }
          }
        }

        // Copies the merged node's GIS IDs onto the primary node before the merged node is
        // removed.
        UndoableDomainElementCopyGISIDsAction undoableCopyGISIDsAction = new UndoableDomainElementCopyGISIDsAction(
          nodeID.ID, nodeIdentifier.ID, (IDomainDataSetGISIDLinks)project.DomainDataSet, true);
        undoableCopyGISIDsAction.DoAction(undoAction);

        // Temporarily hold onto this node;
        // it will be removed after we finish relinking the links to the new node
        if (!elementTypeIdToElementIdsToRemove.ContainsKey(nodeID.ElementTypeID))
          elementTypeIdToElementIdsToRemove[nodeID.ElementTypeID] = new HmIDCollection();
        // The merged node itself is queued; deleting it waits until every link has been moved off
        // it.
        elementTypeIdToElementIdsToRemove[nodeID.ElementTypeID].Add(nodeID.ID);
      }

      // Purge the rest of the unwanted nodes
      foreach (KeyValuePair<int, HmIDCollection> pair in elementTypeIdToElementIdsToRemove)
      {
        // Each queued type is removed in one action holding all its IDs; queued links and nodes of
        // one type share an entry.
        IDomainElementManager manager = GetManager(pair.Key, project);

        // Recursive deletion is enabled only for Point-shaped types, so queued link types are
        // removed with it turned off.
        bool recursivelyDeleteIsEnabled = manager.DomainElementType().DomainElementShapeType() == DomainElementShapeType.Point;

        UndoableDomainElementRemoveAction undoableDomainElementRemove = new UndoableDomainElementRemoveAction(pair.Key,
          manager,
          m_applicationModel.DomainElementEventChannel,
          project,
          pair.Value,
          recursivelyDeleteIsEnabled);
        undoableDomainElementRemove.DoAction(undoAction);
      }

      // Registering the composite makes the whole merge a single undo step.
      undoableActionManager.AddAction(undoAction);

      ContextManager.ResetContext();

      // The primary node survives the merge, so its ID is returned.
      return nodeIdentifier.ID;
    }

    /// <summary>
    /// Replaces a node with a new node of nodeElementTypeID at the old node's stored position.
    /// Every link is moved to the new node, common field values are copied, and the old node is
    /// removed. When the morph is refused, a non-batch call creates a plain node at point instead
    /// and a batch call returns -1. Cancel returns 0.
    /// </summary>
    public int MorphNode(int nodeElementTypeID, ElementIdentifier previousNodeIdentifier, GeometryPoint point, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project, IUndoableActionManager undoableActionManager, bool batchMorph)
    {
      // This converted point is used only for the fallback node; a real morph places the new node
      // at the previous node's stored geometry.
      GeometryPoint newNodePoint = ConvertWorldToPhysicalCoordinate(point);

      DomainElementEventChannel domainElementEventChannel;

      // In batch mode a NoOpDomainElementEventChannel is used, so the individual morph actions
      // send no element notifications.
      if (BatchMode == true)
      {
        domainElementEventChannel = new NoOpDomainElementEventChannel();
      }
      else
      {
        domainElementEventChannel = ApplicationModel.DomainElementEventChannel;
      }

      bool doMorph = true;
      IDomainElementManager previousNodeManager = null;
      string previousNodeLabel = string.Empty;
      IDomainElementManager newNodeManager = null;


      // Yes goes straight on; PromptWhenInvalid can still morph if the user overrides; any other
      // result, or an invalid morph with no handler, refuses the morph.
      AllowMorphResult allowMorph = this.CanMorphNode(nodeElementTypeID, previousNodeIdentifier.ElementTypeID, previousNodeIdentifier.ID, project);

      if (allowMorph != AllowMorphResult.Yes)
      {
        // With no handler an invalid morph is refused without asking.
        if (allowMorph == AllowMorphResult.PromptWhenInvalid && messageHandler != null)
        {
          // The managers are fetched here because the prompt needs both type labels.
          // previousNodeLabel stays empty on this path, so the undo description carries an empty
          // label.
          previousNodeManager = GetManager(previousNodeIdentifier.ElementTypeID, project);
          newNodeManager = GetManager(nodeElementTypeID, project);

          doMorph = true;

          // A stored-response message box keyed by PromptKey.OverrideInvalidMorph; only a No
          // answer refuses the morph.
          DialogResult response = MessageBoxLibrary.ShowStoredResponseMessageBox(PromptKey.OverrideInvalidMorph
            , DialogResult.Yes, null
            , TextManager.Current["OverrideInvalidMorph_Prompt",
              previousNodeManager.DomainElementType().Label,
              newNodeManager.DomainElementType().Label]
            , TextManager.Current["OverrideInvalidMorph_Caption"]
            , MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1);

          if (response == DialogResult.No)
          {
            doMorph = false;
          }
        }
        else
        {
          doMorph = false;
        }
      }
      else
      {
        // On the valid path both managers and the old label are read up front for the prompt and
        // the undo description.
        previousNodeManager = GetManager(previousNodeIdentifier.ElementTypeID, project);
        previousNodeLabel = previousNodeManager.Element(previousNodeIdentifier.ID).Label;
        newNodeManager = GetManager(nodeElementTypeID, project);

        if (messageHandler != null)
        {
          string message = TextManager.Current["promptMorphNode",
            previousNodeManager.DomainElementType().Label,
            previousNodeLabel,
            newNodeManager.DomainElementType().Label];
          string caption = TextManager.Current["MorphNode"];

          // Cancel abandons the call entirely, while No still creates a plain node (or returns -1
          // in batch).
          MessageHandlerResult result = messageHandler.ShowQuestion(message, caption, false);

          if (result == MessageHandlerResult.Cancel)
          {
            // Returns before any element or undo action is created.
            return 0;
          }
          else if (result == MessageHandlerResult.No)
          {
            doMorph = false;
          }
        }
      }

      // if we are not to morph just add it
      if (doMorph == false)
      {
        // Non-batch callers get a free node at the converted point; batch callers get -1, so they
        // can tell a refused morph from a created node.
        if (batchMorph == false)
        {
          return CreateNodeCore(nodeElementTypeID, newNodePoint, project, project.UndoManager, domainElementEventChannel);
        }
        else
        {
          return -1;
        }
      }


      // Built only on the morphing path, where both managers are known.
      string actionDescription = TextManager.Current["actionMorphNode",
        previousNodeManager.DomainElementType().Label,
        previousNodeLabel,
        newNodeManager.DomainElementType().Label];

      // The composite is created from project.UndoManager but registered with the
      // undoableActionManager passed in.
      CompositeUndoableAction undoAction = project.UndoManager.NewCompositeUndoableAction(actionDescription);
      // The new node takes the previous node's stored point, so the morph does not move the node.
      IGeometryPointField previousGeometryField = (IGeometryPointField)previousNodeManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
      GeometryPoint previousNodePoint = previousGeometryField.GetPoint(previousNodeIdentifier.ID);

      // The old node's GIS IDs are handed to the new node when it is added.
      StringCollection gisids = ((IDomainDataSetGISIDLinks)project.DomainDataSet).GetGISIDsForElementID(previousNodeIdentifier.ID);
      // The generated label is written again after the field copy, so if Label is among the common
      // fields the new label still wins.
      string newElementLabel = NextElementLabel(nodeElementTypeID, project);

      UndoableActionBase undoableAddAction = new UndoableDomainElementAddNodeAction(nodeElementTypeID, newNodeManager, domainElementEventChannel, project, newElementLabel, previousNodePoint, gisids);
      undoableAddAction.DoAction(undoAction);
      // The added node's ID is needed as the new endpoint for every reconnection below.
      int newNodeId = ((UndoableDomainElementAddNodeAction)undoableAddAction).ElementId;

      // Each link ending at the old node has its stop moved to the new node. A null search result
      // counts as no links.
      HmIDCollection incomingLinkIdsToSplit = ((IDomainDataSetSearch)project.DomainDataSet).GetIncomingLinkIDsToNode(previousNodeIdentifier.ID);
      int linkCount = incomingLinkIdsToSplit != null ? incomingLinkIdsToSplit.Count : 0;

      for (int linkIndex = 0; linkIndex < linkCount; linkIndex++)
      {
        int linkTypeId = project.DomainDataSet.DomainElementTypeID(incomingLinkIdsToSplit[linkIndex]);
        IDomainElementManager linkManager = GetManager(linkTypeId, project);

        undoableAddAction = new UndoableDomainElementReconnectStopAction(incomingLinkIdsToSplit[linkIndex],
          linkManager,
          "HMITopologyStopNodeID", newNodeId,
          newNodeManager,
          previousNodeIdentifier.ID,
          previousNodeManager,
          domainElementEventChannel, project);
        undoableAddAction.DoAction(undoAction);
      }

      // Each link starting at the old node has its start moved to the new node.
      HmIDCollection outgoingLinkIdsToSplit = ((IDomainDataSetSearch)project.DomainDataSet).GetOutcomingLinkIDsFromNode(previousNodeIdentifier.ID);
      linkCount = outgoingLinkIdsToSplit != null ? outgoingLinkIdsToSplit.Count : 0;

      for (int linkIndex = 0; linkIndex < linkCount; linkIndex++)
      {
        int linkTypeId = project.DomainDataSet.DomainElementTypeID(outgoingLinkIdsToSplit[linkIndex]);
        IDomainElementManager linkManager = GetManager(linkTypeId, project);

        undoableAddAction = new UndoableDomainElementReconnectStartAction(outgoingLinkIdsToSplit[linkIndex],
          linkManager,
          "HMITopologyStartNodeID",
          newNodeId,
          newNodeManager,
          previousNodeIdentifier.ID,
          previousNodeManager,
          domainElementEventChannel, project);
        undoableAddAction.DoAction(undoAction);
      }


      // Only the fields the two node types share can be copied. The filter drops the modeling GIS
      // ID fields, since the GIS IDs were already given to the new node when it was added.
      IModelingElementManager[] nodeManagerArray = new IModelingElementManager[] { previousNodeManager, newNodeManager };
      FieldDescriptor[] commonFieldDescriptors = FieldLibrary.GetCommonFieldDescriptors(nodeManagerArray, false, new FieldDescriptorFilterCallback(GISIDFieldDescriptorFilter));

      // Values are copied from the old node to the new node, then the virtual hook may adjust
      // type-specific fields.
      FieldLibrary.CopyFieldValues(commonFieldDescriptors, previousNodeManager, newNodeManager, previousNodeIdentifier.ID, newNodeId);
      PostProcessCommonFieldDescriptors(commonFieldDescriptors, previousNodeManager, newNodeManager, previousNodeIdentifier.ID, newNodeId);

      //set the label
      IEditField labelField = (IEditField)newNodeManager.ModelingElementField("Label");
      labelField.SetValue(newNodeId, newElementLabel);

      // Notifies a change of every copied field except the X and Y coordinates.
      NotifyAttributeChangesOnMorph(nodeElementTypeID, newNodeManager, newNodeId, commonFieldDescriptors, domainElementEventChannel);

      //since we are updating the HMITopologyDownstreamLinkID on newNode, we should fire off UndoableDirectedNodeSetDownstreamLink using
      //the copied downstream link id value, if the new node shape type is directed node
      if (newNodeManager.DomainElementType().DomainElementShapeType() == DomainElementShapeType.DirectedNode)
      {
        // Reads the value that was just copied from the old node; null means no downstream link is
        // set.
        Syrofen.Support.Support.IField downstreamLinkIdField = newNodeManager.DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
        object downstreamLinkIdValue = downstreamLinkIdField.GetValue(newNodeId);
        if (downstreamLinkIdValue != null)
        {
          undoableAddAction = new UndoableDirectedNodeSetDownstreamLink(nodeElementTypeID, newNodeId, (int)downstreamLinkIdValue, GetManager(nodeElementTypeID, project), domainElementEventChannel, project);
          undoableAddAction.DoAction(undoAction);
        }
      }

      // Read before the old node is removed, since the value cannot be fetched afterwards.
      Syrofen.Support.Support.IField isActiveField = previousNodeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      bool wasActive = (bool)isActiveField.GetValue(previousNodeIdentifier.ID);

      // The old node is removed with recursive deletion off; its links already point at the new
      // node.
      undoableAddAction = new UndoableDomainElementRemoveAction(previousNodeIdentifier.ElementTypeID, previousNodeManager, domainElementEventChannel, project, new HmIDCollection(new int[] { previousNodeIdentifier.ID }), false);
      undoableAddAction.DoAction(undoAction);

      // The collection is passed in the first argument position, which UpdateFeaturesIsActive uses
      // for elements to turn off, so the new node is made inactive to match the old one.
      if (!wasActive)
      {
        HmIDCollection localIds = new HmIDCollection(new int[] { newNodeId });
        SelectionSetItemCollection itemsToTurnOn = new SelectionSetItemCollection();
        itemsToTurnOn.Add(new SelectionSetItem(nodeElementTypeID, localIds));

        undoableAddAction = new UndoableUpdateIsActiveAction(itemsToTurnOn, new SelectionSetItemCollection(), domainElementEventChannel, project);
        undoableAddAction.DoAction(undoAction);
      }

      // Registers the whole morph as one undo step.
      undoableActionManager.AddAction(undoAction);

      return newNodeId;
    }

    /// <summary>
    /// Replaces a link with a new link of linkElementTypeID between the same nodes and along the
    /// same path, copies the common fields, and removes the old link. Unlike MorphNode it runs no
    /// validity check and shows no prompts.
    /// </summary>
    public int MorphLink(int linkElementTypeID, ElementIdentifier previousLinkIdentifier, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project, IUndoableActionManager undoableActionManager)
    {
      DomainElementEventChannel domainElementEventChannel;
      // As in MorphNode, batch mode suppresses notifications by using a no-op channel.
      if (BatchMode == true)
      {
        domainElementEventChannel = new NoOpDomainElementEventChannel();
      }
      else
      {
        domainElementEventChannel = ApplicationModel.DomainElementEventChannel;
      }

      // The old link's label appears in the undo description.
      IDomainElementManager previousLinkManager = this.GetManager(previousLinkIdentifier.ElementTypeID, project);
      string previousElementLabel = previousLinkManager.Element(previousLinkIdentifier.ID).Label;

      IDomainElementManager newLinkManager = GetManager(linkElementTypeID, project);

      string actionDescription = TextManager.Current["actionMorphLink",
        previousLinkManager.DomainElementType().Label,
        previousElementLabel,
        newLinkManager.DomainElementType().Label];

      // The composite is both created from and registered with the undoableActionManager passed
      // in.
      CompositeUndoableAction undoAction = undoableActionManager.NewCompositeUndoableAction(actionDescription);

      StringCollection gisids = ((IDomainDataSetGISIDLinks)project.DomainDataSet).GetGISIDsForElementID(previousLinkIdentifier.ID);
      string newElementLabel = NextElementLabel(linkElementTypeID, project);

      // Start, stop and geometry fields are looked up on the base link element type, so they serve
      // whichever link type is being morphed.
      Syrofen.Support.Support.IField startNodeIdField = project.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, (int)DomainElementType.BaseLinkElementManager);
      Syrofen.Support.Support.IField stopNodeIdField = project.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, (int)DomainElementType.BaseLinkElementManager);
      Syrofen.Support.Support.IField pointsField = project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, (int)DomainElementType.BaseLinkElementManager);

      // The new link reuses these endpoints and points unchanged.
      int startNodeId = (int)startNodeIdField.GetValue(previousLinkIdentifier.ID);
      int stopNodeId = (int)stopNodeIdField.GetValue(previousLinkIdentifier.ID);
      GeometryPoint[] points = (GeometryPoint[])pointsField.GetValue(previousLinkIdentifier.ID);

      // Incoming and outgoing links at the stop node are added together; null results count as 0.
      // The old link is still attached at this point, so it is included. Example: the old link
      // arriving plus one link leaving gives 2.
      HmIDCollection linksAttachedToStop = ((IDomainDataSetSearch)project.DomainDataSet).GetIncomingLinkIDsToNode(stopNodeId);
      int stopNodeAttachedLinkCount = linksAttachedToStop != null ? linksAttachedToStop.Count : 0;
      linksAttachedToStop = ((IDomainDataSetSearch)project.DomainDataSet).GetOutcomingLinkIDsFromNode(stopNodeId);
      stopNodeAttachedLinkCount += linksAttachedToStop != null ? linksAttachedToStop.Count : 0;

      // Built directly rather than through GetUndoableDomainElementAddLinkAction, so an override
      // of that factory does not change what a morph creates.
      UndoableActionBase undoableAddAction = new UndoableDomainElementAddLinkAction(
        linkElementTypeID, newLinkManager,
        domainElementEventChannel, project, newElementLabel,
        points, startNodeId, stopNodeId,
        project.DomainDataSet.DomainElementManager(project.DomainDataSet.DomainElementTypeID(startNodeId)),
        project.DomainDataSet.DomainElementManager(project.DomainDataSet.DomainElementTypeID(stopNodeId)),
        stopNodeAttachedLinkCount);
      undoableAddAction.DoAction(undoAction);
      // The new link's ID is the target of the field copy, label, downstream-link and active-state
      // steps below.
      int newLinkId = ((UndoableDomainElementAddLinkAction)undoableAddAction).ElementId;

      IModelingElementManager[] linkManagerArray = new IModelingElementManager[] { previousLinkManager, newLinkManager };
      // The same GIS ID filter as for node morphs applies.
      FieldDescriptor[] commonFieldDescriptors = FieldLibrary.GetCommonFieldDescriptors(linkManagerArray, false, new FieldDescriptorFilterCallback(GISIDFieldDescriptorFilter));

      FieldLibrary.CopyFieldValues(commonFieldDescriptors, previousLinkManager, newLinkManager, previousLinkIdentifier.ID, newLinkId);
      // Hook for subclasses to adjust link fields after the copy; the base does nothing.
      PostProcessCommonLinkFieldDescriptors(commonFieldDescriptors, previousLinkManager, newLinkManager, previousLinkIdentifier.ID, newLinkId);

      //set the label
      IEditField labelField = newLinkManager.ModelingElementField("Label") as IEditField;
      // Written after the copy so the generated label replaces any copied one.
      labelField.SetValue(newLinkId, newElementLabel);

      // Notifies the copied fields of the new link, leaving out the X and Y coordinates.
      NotifyAttributeChangesOnMorph(linkElementTypeID, newLinkManager, newLinkId, commonFieldDescriptors, domainElementEventChannel);

      Syrofen.Support.Support.IField isActiveField = previousLinkManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      // Read before the old link is deleted.
      bool wasActive = (bool)isActiveField.GetValue(previousLinkIdentifier.ID);

      //delete old element
      undoableAddAction = new UndoableDomainElementRemoveAction(previousLinkIdentifier.ElementTypeID, previousLinkManager, domainElementEventChannel, project, new HmIDCollection(new int[] { previousLinkIdentifier.ID }), false);
      // Removed with recursive deletion off; the endpoint nodes stay.
      undoableAddAction.DoAction(undoAction);

      // If the start node is a directed node with any non-null downstream link, that value is
      // pointed at the new link without comparing it to the old link's ID, unlike
      // SwitchDownstreamLinkIdIfApplicable.
      int startNodeTypeId = project.DomainDataSet.DomainElementTypeID(startNodeId);
      IDomainElementManager manager = project.DomainDataSet.DomainElementManager(startNodeTypeId);
      if (manager.DomainElementType().DomainElementShapeType() == DomainElementShapeType.DirectedNode)
      {
        Syrofen.Support.Support.IField downstreamLinkIdField = manager.DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
        object downstreamLinkIdValue = downstreamLinkIdField.GetValue(startNodeId);
        if (downstreamLinkIdValue != null)
        {
          undoableAddAction = new UndoableDirectedNodeSetDownstreamLink(startNodeTypeId, startNodeId, newLinkId, manager, domainElementEventChannel, project);
          undoableAddAction.DoAction(undoAction);
        }
      }


      // As in MorphNode, the first argument is the turn-off set, so an inactive old link yields an
      // inactive new link.
      if (!wasActive)
      {
        HmIDCollection localIds = new HmIDCollection(new int[] { newLinkId });
        SelectionSetItemCollection itemsToTurnOn = new SelectionSetItemCollection();
        itemsToTurnOn.Add(new SelectionSetItem(linkElementTypeID, localIds));

        undoableAddAction = new UndoableUpdateIsActiveAction(itemsToTurnOn, new SelectionSetItemCollection(), domainElementEventChannel, project);
        undoableAddAction.DoAction(undoAction);
      }

      // The morph becomes one undo step.
      undoableActionManager.AddAction(undoAction);

      return newLinkId;
    }

    public int MorphLink(int linkElementTypeID, ElementIdentifier previousLinkIdentifier, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project)
    {
      // Records the morph on the project's undo manager.
      return MorphLink(linkElementTypeID, previousLinkIdentifier, messageHandler, project, project.UndoManager);
    }

    public int MorphNode(int nodeElementTypeID, ElementIdentifier previousNodeIdentifier, GeometryPoint point, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project)
    {
      // batchMorph is false, so a refused morph creates a free node instead of returning -1.
      return MorphNode(nodeElementTypeID, previousNodeIdentifier, point, messageHandler, project, project.UndoManager, false);
    }


    public int CreateLink(int linkElementTypeID, GeometryPoint[] points, ElementIdentifier startIdentifier, ElementIdentifier stopIdentifier, ILabeledElementDomainProject project)
    {
      // Records the creation on the project's undo manager.
      return this.CreateLink(linkElementTypeID, points, startIdentifier, stopIdentifier, project, project.UndoManager);
    }

    public int CreateLink(int linkElementTypeID, GeometryPoint[] points, ElementIdentifier startIdentifier, ElementIdentifier stopIdentifier, ILabeledElementDomainProject project, IUndoableActionManager undoManager)
    {
      // Every vertex is converted; the input array is left unchanged.
      points = ConvertWorldToPhysicalCoordinates(points);

      // An invalid connection throws an Exception with a localized message instead of asking the
      // user; the count test is not applied.
      if (!AllowLinkCreation(linkElementTypeID, startIdentifier, stopIdentifier, false, project))
      {
        throw (new Exception(TextManager.Current["hdd.error.ExceptionItIsNotPossibleToConnectTheseTwoNodesWithThisLink"]));
      }

      IDomainElementManager newLinkManager = GetManager(linkElementTypeID, project);
      IDomainElementManager startNodeManager = GetManager(startIdentifier.ElementTypeID, project);
      IDomainElementManager stopNodeManager = GetManager(stopIdentifier.ElementTypeID, project);


      // The stop node's incoming and outgoing link counts are added together before the new link
      // exists, and passed to the add action.
      HmIDCollection linksAttachedToStop = ((IDomainDataSetSearch)project.DomainDataSet).GetIncomingLinkIDsToNode(stopIdentifier.ID);
      int stopNodeAttachedLinkCount = linksAttachedToStop != null ? linksAttachedToStop.Count : 0;
      linksAttachedToStop = ((IDomainDataSetSearch)project.DomainDataSet).GetOutcomingLinkIDsFromNode(stopIdentifier.ID);
      stopNodeAttachedLinkCount += linksAttachedToStop != null ? linksAttachedToStop.Count : 0;

      // Created through the virtual factory, so subclasses can substitute their own add-link
      // action.
      UndoableDomainElementAddLinkAction undoableAddAction = GetUndoableDomainElementAddLinkAction(linkElementTypeID, newLinkManager, m_applicationModel.DomainElementEventChannel, project
        , NextElementLabel(linkElementTypeID, project), points, startIdentifier.ID, stopIdentifier.ID, startNodeManager, stopNodeManager, stopNodeAttachedLinkCount);
      undoableAddAction.DoAction(undoManager);

      // The ID is known only after DoAction has added the element.
      return undoableAddAction.ElementId;
    }

    /// <summary>
    /// Each ring is converted before the add action is built, and the element gets the next label
    /// for its type.
    /// </summary>
    public int CreatePolygonElement(int elementTypeID, GeometryPoint[][] rings, ILabeledElementDomainProject project)
    {
      rings = ConvertWorldToPhysicalCoordinates(rings);
      IDomainElementManager manager = GetManager(elementTypeID, project);

      UndoableDomainElementAddPolygonElementAction undoableAddAction = new UndoableDomainElementAddPolygonElementAction(elementTypeID, manager, m_applicationModel.DomainElementEventChannel, project, NextElementLabel(elementTypeID, project), rings);
      undoableAddAction.DoAction(project.UndoManager);

      return undoableAddAction.ElementId;
    }

    /// <summary>
    /// Builds a default five-sided polygon. The second point lies straight above the centre, offset
    /// in Y by the value shown, and is passed with the centre to MathLibrary.BuildPolygon. The
    /// vertices stay in drawing coordinates until the ring overload converts them.
    /// </summary>
    public int CreatePolygonElement(int elementTypeID, GeometryPoint centerPoint, ILabeledElementDomainProject project)
    {
      // Make a default size pentagon around the center point
      GeometryPoint point2 = new GeometryPoint(centerPoint.X, centerPoint.Y + 135.354);
      GeometryPoint[] rings = MathLibrary.BuildPolygon(centerPoint, point2, 5);

      return CreatePolygonElement(elementTypeID, new GeometryPoint[][] { rings }, project);
    }

    /// <summary>
    /// Removes each selected item's IDs, grouped by element type, inside one composite. A
    /// caller-supplied composite is reused; otherwise one is created. In both cases it is added to
    /// the project's undo manager here.
    /// </summary>
    public virtual void RemoveElements(SelectionSetItemCollection ssetItems, CompositeUndoableAction acompositeAction, ILabeledElementDomainProject project)
    {
      int count = 0;

      for (int i = 0; i < ssetItems.Count; i++)
      {
        // The total ID count decides whether any work is done and appears in the undo description.
        count += ssetItems[i].Ids.Count;
      }

      //Don't do an undoable action if nothing is being removed.
      if (count == 0)
      {
        return;
      }

      // The count is formatted with the invariant culture.
      string actionDescription = TextManager.Current["deleteXXElements", count.ToString(CultureInfo.InvariantCulture)];

      if (acompositeAction == null)
      {
        acompositeAction = project.UndoManager.NewCompositeUndoableAction(actionDescription);
      }

      for (int itemCount = 0; itemCount < ssetItems.Count; itemCount++)
      {
        int elementTypeId = ssetItems[itemCount].ElementTypeId;

        // Negative type IDs are skipped, because GetManager throws InvalidOperationException for
        // them.
        if (elementTypeId < 0)
        {
          continue;
        }

        IDomainElementManager manager = GetManager(elementTypeId, project);
        // This overload does not state the recursive flag that other removals here pass
        // explicitly.
        UndoableDomainElementRemoveAction undoableDomainElementRemove = new UndoableDomainElementRemoveAction(elementTypeId, manager, m_applicationModel.DomainElementEventChannel, project, ssetItems[itemCount].Ids);
        undoableDomainElementRemove.DoAction(acompositeAction);
      }

      // Registered even when the caller supplied the composite.
      project.UndoManager.AddAction(acompositeAction);
    }

    public void MoveElements(SelectionSetItemCollection nodeItems, SelectionSetItemCollection nonNodeItems, GeometryPoint offset, IList actionIndices, ILabeledElementDomainProject project)
    {
      MoveElements(nodeItems, nonNodeItems, offset, actionIndices, null, project);
    }

    /// <summary>
    /// Moves nodes and non-node items by offset as one composite undo step, with drawing refresh
    /// held off during the moves. actionIndices is indexed in step with nonNodeItems, and each
    /// entry must be an int[] for link and polygon items.
    /// </summary>
    public void MoveElements(SelectionSetItemCollection nodeItems, SelectionSetItemCollection nonNodeItems, GeometryPoint offset, IList actionIndices, CompositeUndoableAction aundoableAction, ILabeledElementDomainProject project)
    {
      IGraphicalProject graphicProject = project as IGraphicalProject;

      if (graphicProject != null && graphicProject.Drawing != null)
      {
        // Without this, every individual move could refresh the drawing.
        graphicProject.Drawing.AllowRefresh = false;
      }

      int count = 0;

      for (int i = 0; i < nodeItems.Count; i++)
      {
        count += nodeItems[i].Ids.Count;
      }

      for (int i = 0; i < nonNodeItems.Count; i++)
      {
        count += nonNodeItems[i].Ids.Count;
      }

      // The description counts node and non-node IDs together; it is used only when a new
      // composite is created.
      string actionDescription = TextManager.Current["moveElements", count.ToString(CultureInfo.InvariantCulture)];

      CompositeUndoableAction undoableAction;

      if (aundoableAction != null)
      {
        undoableAction = aundoableAction;
      }
      else
      {
        undoableAction = project.UndoManager.NewCompositeUndoableAction(actionDescription);
      }

      for (int i = 0; i < nodeItems.Count; i++)
      {
        IDomainElementManager manager = GetManager(nodeItems[i].ElementTypeId, project);
        // Node moves go through the virtual factory so subclasses can supply a different move
        // action.
        UndoableDomainElementMoveNodeAction undoableMove = GetUndoableDomainElementMoveNodeAction(nodeItems[i].ElementTypeId, nodeItems[i].Ids, manager, m_applicationModel.DomainElementEventChannel, project, offset);
        undoableMove.DoAction(undoableAction);
      }

      for (int i = 0; i < nonNodeItems.Count; i++)
      {
        IDomainElementManager manager = GetManager(nonNodeItems[i].ElementTypeId, project);
        IUndoableAction undoableMove = null;

        if (IsLinkElementType(nonNodeItems[i].ElementTypeId))
        {
          // Link moves are built directly with the per-item index array, not through
          // GetUndoableDomainElementMoveLinkAction, which takes no indices. The cast throws if
          // actionIndices[i] is not an int[].
          undoableMove = new UndoableDomainElementMoveLinkAction(nonNodeItems[i].ElementTypeId, nonNodeItems[i].Ids, manager, m_applicationModel.DomainElementEventChannel, project, offset, (int[])actionIndices[i]);
        }
        else if (IsPolygonElementType(nonNodeItems[i].ElementTypeId))
        {
          undoableMove = new UndoableDomainElementMovePolygonElementAction(nonNodeItems[i].ElementTypeId, nonNodeItems[i].Ids, manager, m_applicationModel.DomainElementEventChannel, project, offset, (int[])actionIndices[i]);
        }

        if (undoableMove != null)
        {
          undoableMove.DoAction(undoableAction);
        }
      }

      // Added to the project's undo manager even when the caller passed the composite in.
      project.UndoManager.AddAction(undoableAction);

      if (graphicProject != null && graphicProject.Drawing != null)
      {
        // Refresh is turned back on and one drawing-changed notification follows all the moves.
        graphicProject.Drawing.AllowRefresh = true;
        graphicProject.Drawing.NotifyDrawingChanged(false);
      }
    }

    public void UpdateNodeFeatureGeometry(int elementTypeID, int id, GeometryPoint point, ILabeledElementDomainProject project)
    {
      // Stores the node at a new physical position as its own undo step: the action runs on the
      // project's undo manager and is then added to it.
      point = ConvertWorldToPhysicalCoordinate(point);

      IDomainElementManager manager = GetManager(elementTypeID, project);
      IUndoableAction undoableMove = new UndoableDomainElementUpdateNodeGeometryAction(elementTypeID, id, manager, m_applicationModel.DomainElementEventChannel, project, point);
      undoableMove.DoAction(project.UndoManager);
      project.UndoManager.AddAction(undoableMove);
    }

    public void UpdateLinkFeatureGeometry(int elementTypeID, int id, GeometryPoint[] points, ILabeledElementDomainProject project)
    {
      // Vertices are converted the same way and the link's whole path is replaced.
      points = ConvertWorldToPhysicalCoordinates(points);
      IDomainElementManager manager = GetManager(elementTypeID, project);
      IUndoableAction undoableMove = new UndoableDomainElementUpdateLinkGeometryAction(elementTypeID, id, manager, m_applicationModel.DomainElementEventChannel, project, points);
      undoableMove.DoAction(project.UndoManager);
      project.UndoManager.AddAction(undoableMove);
    }

    public void UpdatePolygonFeatureGeometry(int elementTypeID, int id, GeometryPoint[][] rings, ILabeledElementDomainProject project)
    {
      // Each ring is converted, then the polygon's geometry is replaced.
      rings = ConvertWorldToPhysicalCoordinates(rings);
      IDomainElementManager manager = GetManager(elementTypeID, project);
      IUndoableAction undoableMove = new UndoableDomainElementUpdatePolygonGeometryAction(elementTypeID, id, manager, m_applicationModel.DomainElementEventChannel, project, rings);
      undoableMove.DoAction(project.UndoManager);
      project.UndoManager.AddAction(undoableMove);
    }


    #region Reconnect links to nodes

    public void ReconnectStart(ElementIdentifier linkIdentifier, ElementIdentifier oldStartIdentifier, ElementIdentifier newStartIdentifier, ElementIdentifier existingStopIdentifier, ILabeledElementDomainProject project)
    {
      // Null points pass no explicit geometry to the reconnect action.
      ReconnectStart(linkIdentifier, oldStartIdentifier, newStartIdentifier, existingStopIdentifier, project, null, null);
    }

    /// <summary>
    /// Moves a link's start to a new node. Reconnecting to the same node does nothing. If the new
    /// pairing is not a valid connection, a stored-response box can override it, and only a No
    /// answer cancels.
    /// </summary>
    public void ReconnectStart(ElementIdentifier linkIdentifier, ElementIdentifier oldStartIdentifier, ElementIdentifier newStartIdentifier, ElementIdentifier existingStopIdentifier, ILabeledElementDomainProject project, GeometryPoint? newPoint, GeometryPoint? oldPoint)
    {
      // if new start and old start are the same then get out
      if (oldStartIdentifier.ElementTypeID == newStartIdentifier.ElementTypeID && oldStartIdentifier.ID == newStartIdentifier.ID)
        return;

      // Validity is checked for the new start together with the unchanged stop.
      if (!AllowLinkCreation(linkIdentifier.ElementTypeID, newStartIdentifier, existingStopIdentifier, false, project))
      {
        DialogResult response = MessageBoxLibrary.ShowStoredResponseMessageBox(PromptKey.OverrideInvalidReconnectStart
          , DialogResult.Yes
          , null
          , TextManager.Current["OverrideInvalidReconnectStart_Prompt"]
          , TextManager.Current["OverrideInvalidReconnectStart_Caption"]);

        if (response == DialogResult.No)
          return;
      }

      // The trace is written at Debug2 level.
      TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Link: " + linkIdentifier.ID.ToString() + " OldStart: " + oldStartIdentifier.ID.ToString() + " NewStart: " + newStartIdentifier.ID.ToString());

      // Built through the virtual factory; newPoint and oldPoint pass through to the action.
      UndoableDomainElementReconnectStartAction undoableReconnect = NewUndoableReconnectStartAction(linkIdentifier, oldStartIdentifier, newStartIdentifier, project, newPoint, oldPoint);
      undoableReconnect.DoAction(project.UndoManager);
    }

    public void ReconnectStop(ElementIdentifier linkIdentifier, ElementIdentifier oldStopIdentifier, ElementIdentifier newStopIdentifier, ElementIdentifier existingStartIdentifier, ILabeledElementDomainProject project)
    {
      // The short overload passes no geometry points.
      ReconnectStop(linkIdentifier, oldStopIdentifier, newStopIdentifier, existingStartIdentifier, project, null, null);
    }

    /// <summary>
    /// Mirror of ReconnectStart for the stop end, checking the existing start against the new stop.
    /// </summary>
    public void ReconnectStop(ElementIdentifier linkIdentifier, ElementIdentifier oldStopIdentifier, ElementIdentifier newStopIdentifier, ElementIdentifier existingStartIdentifier, ILabeledElementDomainProject project, GeometryPoint? newPoint, GeometryPoint? oldPoint)
    {
      // if new stop and old stop are the same then get out
      if (oldStopIdentifier.ElementTypeID == newStopIdentifier.ElementTypeID && oldStopIdentifier.ID == newStopIdentifier.ID)
        return;

      if (!AllowLinkCreation(linkIdentifier.ElementTypeID, existingStartIdentifier, newStopIdentifier, false, project))
      {
        DialogResult response = MessageBoxLibrary.ShowStoredResponseMessageBox(PromptKey.OverrideInvalidReconnectStop
          , DialogResult.Yes, null
          , TextManager.Current["OverrideInvalidReconnectStop_Prompt"]
          , TextManager.Current["OverrideInvalidReconnectStop_Caption"]);

        if (response == DialogResult.No)
          return;
      }

      // The trace is written at Debug2 level.
      TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Link: " + linkIdentifier.ID.ToString() + " OldStop: " + oldStopIdentifier.ID.ToString() + " NewStop: " + newStopIdentifier.ID.ToString());

      // Built through the virtual factory so subclasses can substitute the action.
      UndoableDomainElementReconnectStopAction undoableReconnect = NewUndoableReconnectStopAction(linkIdentifier, oldStopIdentifier, newStopIdentifier, project, newPoint, oldPoint);
      undoableReconnect.DoAction(project.UndoManager);
    }

    /// <summary>
    /// Swaps a link's start and stop. It returns false without prompting if the link would not be
    /// valid in the reversed direction, and true once the reverse action has run.
    /// </summary>
    public bool ReverseStartStopNodes(ElementIdentifier linkIdentifier, ElementIdentifier StartIdentifier, ElementIdentifier StopIdentifier, ILabeledElementDomainProject project)
    {
      if (!AllowLinkCreation(linkIdentifier.ElementTypeID, StopIdentifier, StartIdentifier, false, project))
      {
        return false;
      }

      TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Link: " + linkIdentifier.ID.ToString() + ", OldStart: " + StartIdentifier.ID.ToString() + ", OldStop: " + StopIdentifier.ID.ToString());

      // The factory passes the old stop as the new value of HMITopologyStopNodeID's counterpart
      // and the old start as the other end.
      UndoableDomainElementReverseAction undoableReconnect = NewUndoableReverseAction(linkIdentifier, StartIdentifier, StopIdentifier, project);
      undoableReconnect.DoAction(project.UndoManager);

      return true;
    }

    /// <summary>
    /// Reverses a directed node, passing the IDs of the upstream and downstream links.
    /// </summary>
    public void ReverseDirectedNode(ElementIdentifier nodeIdentifier, ElementIdentifier upstreamLinkIdentifier, ElementIdentifier downstreamLinkIdentifier, ILabeledElementDomainProject project)
    {
      TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Reverse Directed Node: " + nodeIdentifier.ID.ToString());

      UndoableDirectedNodeReverseAction undoableReverse = new UndoableDirectedNodeReverseAction(nodeIdentifier.ElementTypeID, nodeIdentifier.ID,
        GetManager(nodeIdentifier.ElementTypeID, project), m_applicationModel.DomainElementEventChannel, project, upstreamLinkIdentifier.ID, downstreamLinkIdentifier.ID);
      undoableReverse.DoAction(project.UndoManager);
    }

    /// <summary>
    /// Stores downstreamLinkId as the node's downstream link through an undoable action on the
    /// project's undo manager.
    /// </summary>
    public void SetDownstreamLink(ElementIdentifier nodeIdentifier, int downstreamLinkId, ILabeledElementDomainProject project)
    {
      TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Set Downstream Link: " + nodeIdentifier.ID.ToString() + " = " + downstreamLinkId.ToString());

      UndoableDirectedNodeSetDownstreamLink undoable = new UndoableDirectedNodeSetDownstreamLink(nodeIdentifier.ElementTypeID, nodeIdentifier.ID, downstreamLinkId,
        GetManager(nodeIdentifier.ElementTypeID, project), m_applicationModel.DomainElementEventChannel, project);
      undoable.DoAction(project.UndoManager);
    }

    /// <summary>
    /// This overload passes no link IDs to the reverse action.
    /// </summary>
    public void ReverseDirectedNode(ElementIdentifier nodeIdentifier, ILabeledElementDomainProject project)
    {
      TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Reverse Directed Node: " + nodeIdentifier.ID.ToString());

      UndoableDirectedNodeReverseAction undoableReverse = new UndoableDirectedNodeReverseAction(nodeIdentifier.ElementTypeID, nodeIdentifier.ID,
        GetManager(nodeIdentifier.ElementTypeID, project), m_applicationModel.DomainElementEventChannel, project);
      undoableReverse.DoAction(project.UndoManager);
    }

    /// <summary>
    /// Diversions holding a Physical_SuctionElementID field follow their own rule; any other node
    /// can be reversed only when exactly two links are attached to it.
    /// </summary>
    public bool CanReverseDirectedNode(ElementIdentifier nodeIdentifier, ILabeledElementDomainProject project)
    {
      IDomainElementManager domainElementManager = GetManager(nodeIdentifier.ElementTypeID, project);

      // diversions keep their upstream element in the Physical_SuctionElementID field
      if (nodeIdentifier.ElementTypeID == (int)DomainElementType.Diversion
        && project.DomainDataSet.DomainDataSetType().AlternativeType("Physical").FieldTypeExists("Physical_SuctionElementID"))
      {
        // Either field missing on the manager means no reversal.
        Syrofen.Support.Support.IField downstreamLinkIdField = domainElementManager.DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
        Syrofen.Support.Support.IField suctionElementIdField = domainElementManager.DomainElementField("Physical_SuctionElementID", "Physical");

        if (downstreamLinkIdField == null || suctionElementIdField == null)
        {
          return false;
        }

        object downstreamElementId = downstreamLinkIdField.GetValue(nodeIdentifier.ID);
        object upstreamElementId = suctionElementIdField.GetValue(nodeIdentifier.ID);

        // Cases: both values null gives false; no upstream but a downstream gives true; otherwise
        // the result is true only when the upstream element's type is a link type.
        if (downstreamElementId == null && upstreamElementId == null)
        {
          return false;
        }

        if (upstreamElementId == null)
        {
          return true;
        }

        int elementTypeId = project.DomainDataSet.DomainElementTypeID((int)upstreamElementId);

        return IsLinkElementType(elementTypeId);
      }

      // Incoming and outgoing links are added together. Example: one in and one out gives 2, so
      // true; a third link gives 3, so false.
      int linkCount = GetAttachedLinkCountOfDirectedNode(nodeIdentifier.ID, domainElementManager);

      return linkCount == 2;
    }

    #endregion

    /// <summary>
    /// Applies active-state changes in one undo step on the project's undo manager.
    /// </summary>
    public void UpdateFeaturesIsActive(SelectionSetItemCollection elementsToTurnOff, SelectionSetItemCollection elementsToTurnOn, ILabeledElementDomainProject project)
    {
      TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Update Features Is Active");

      // The context is set before the argument checks below.
      ContextManager.Context = FeatureTrackingGUIDs.ToolsActiveTopologySelection;

      // Nothing happens for a null project or when both sets are null; a single null set is passed
      // on to the action.
      if (project == null || (elementsToTurnOff == null && elementsToTurnOn == null))
      {
        return;
      }

      UndoableUpdateIsActiveAction undoableIsActive = new UndoableUpdateIsActiveAction(elementsToTurnOff, elementsToTurnOn,
        m_applicationModel.DomainElementEventChannel, project);
      undoableIsActive.DoAction(project.UndoManager);

      ContextManager.ResetContext();
    }

    #endregion

    #region ISelectionSetInteraction Members

    /// <summary>
    /// The current project is cast to ILabeledElementDomainProject, so a project of another kind
    /// throws InvalidCastException.
    /// </summary>
    public ILabeledElementDomainProject CurrentProject
    {
      get
      {
        return (ILabeledElementDomainProject)ApplicationModel.ProjectManager.CurrentProject;
      }
    }

    /// <summary>
    /// Asks for a new selection set name (up to 255 characters) and, on OK, creates the set with
    /// the given IDs sorted and without duplicates. The editor model is disposed whatever the
    /// dialog result.
    /// </summary>
    public void CreateDomainSelectionSet(HmIDCollection aids, IDomainProject project)
    {
      SelectionSetElementEditorModel editorModel = NewSelectionSetElementEditorModel(project);
      // The help file comes from the application description; the form receives it with its help
      // topic key.
      HelpProviderBinder helpProvider = new HelpProviderBinder(ApplicationModel.Description.HelpFile);

      // Create the SelectionSet Input Dialog
      InputBoxForm newSelectionSetForm =
        new InputBoxForm(
          TextManager.Current["createselectionsetformtitle"],  // Title
          TextManager.Current["createnewselectionsetnameboxlabel"],  // Name
          editorModel.NextSelectionSetName,  // The initial value
          255,  // Max length
          null,  // Validation delegate
          true, true,
          "35124",
          helpProvider);

      // Cancelling the dialog creates nothing.
      if (FormLibrary.ShowDialog(newSelectionSetForm, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
      {
        // Initialize a new empty selection set
        editorModel.AddNew(newSelectionSetForm.InputText);
        // Marking the model dirty makes the following EndEdit save the new set.
        editorModel.MakeDirty();

        // Add the selected elements to that new selection set
        IBindingFieldDefinition selectionSetElementIdsTableEditor = editorModel.FieldDefinitionNamed("SelectionSetElementIDs");
        // Sorting comes first; RemoveDuplicates then keeps first occurrences in order, so the
        // stored list stays sorted.
        aids.Sort();
        aids = RemoveDuplicates(aids);
        selectionSetElementIdsTableEditor.Value = aids;
        editorModel.EndEdit(); // Save changes
        editorModel.BeginEdit(); // Start a new changes-ignorable session
        editorModel.FullRefresh(); // Refresh the UI
      }

      editorModel.Dispose();
    }

    /// <summary>
    /// Lets the user pick an existing selection set and adds the given IDs to it, producing a
    /// sorted union without duplicates.
    /// </summary>
    public void AddToDomainSelectionSet(HmIDCollection aids, IDomainProject project)
    {
      // The chooser is built over the project's selection set manager.
      AddToSelectionSetForm selectionSetChooser = new AddToSelectionSetForm(new AddToSelectionSetFormModel("AddToSelectionSetFormModel", ApplicationModel), project.SelectionSetManager); ;

      if (FormLibrary.ShowDialog(selectionSetChooser, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
      {
        int selectedSet = selectionSetChooser.SelectedSet;
        // The editor model is created only after OK and is disposed inside the same branch.
        SelectionSetElementEditorModel editorModel = NewSelectionSetElementEditorModel(project);

        IBindingFieldDefinition selectionSetElementIdsTableEditor = editorModel.FieldDefinitionNamed("SelectionSetElementIDs");
        // The chosen value from the dialog is used as the editor model's position.
        editorModel.Position = selectedSet;

        SelectionSetElementCollectionEditorModel setElements = (SelectionSetElementCollectionEditorModel)selectionSetElementIdsTableEditor.Value;
        // The set's live ID collection is cleared and refilled below with the union.
        HmIDCollection setIds = setElements.HmIDCollection;

        // build a hashset to store the items
        Hashset set = new Hashset(setIds.Count + aids.Count + 1);
        // The hash set merges the existing and new IDs, and duplicates collapse there.
        set.AddAll(setIds);
        set.AddAll(aids);

        // clear the current collections
        setIds.Clear();

        // add back the items to the collections
        foreach (int id in set)
        {
          setIds.Add(id);
        }

        // Hash set order is not the set's order, so the refilled list is sorted before it is
        // stored.
        setIds.Sort();
        setIds = RemoveDuplicates(setIds);
        selectionSetElementIdsTableEditor.Value = setIds;
        editorModel.MakeDirty();
        editorModel.EndEdit();
        editorModel.BeginEdit();
        editorModel.Dispose();
      }

      selectionSetChooser.Dispose();
    }

    public void RemoveFromDomainSelectionSet(HmIDCollection aids, IDomainProject project)
    {
      // The extra true argument opens the chooser in the mode used for removal.
      AddToSelectionSetForm selectionSetChooser = new AddToSelectionSetForm(new AddToSelectionSetFormModel("AddToSelectionSetFormModel", ApplicationModel), project.SelectionSetManager, true);

      if (FormLibrary.ShowDialog(selectionSetChooser, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
      {
        int selectedSet = selectionSetChooser.SelectedSet;
        // Only after OK is the editor model created, positioned and disposed.
        SelectionSetElementEditorModel editorModel = NewSelectionSetElementEditorModel(project);

        IBindingFieldDefinition selectionSetElementIdsTableEditor = editorModel.FieldDefinitionNamed("SelectionSetElementIDs");
        editorModel.Position = selectedSet;

        SelectionSetElementCollectionEditorModel setElements = (SelectionSetElementCollectionEditorModel)selectionSetElementIdsTableEditor.Value;
        HmIDCollection setIds = setElements.HmIDCollection;

        // build a hashtable to store the items to be removed
        IHmIDToObjectDictionary removeItems = new HmIDToObjectHashtable(aids.Count);
        for (int aidIndex = 0; aidIndex < aids.Count; aidIndex++)
        {
          if (!removeItems.Contains(aids[aidIndex]))
            removeItems.Add(aids[aidIndex], aids[aidIndex]);
        }

        // build a new selection ID collection without the removed items
        HmIDCollection newSetIds = new HmIDCollection(setIds.Count);
        for (int setIndex = 0; setIndex < setIds.Count; setIndex++)
        {
          if (!removeItems.Contains(setIds[setIndex]))
            newSetIds.Add(setIds[setIndex]);
        }
        newSetIds.Sort();
        selectionSetElementIdsTableEditor.Value = newSetIds;
        editorModel.MakeDirty();
        editorModel.EndEdit();
        editorModel.BeginEdit();
        editorModel.Dispose();
      }

      selectionSetChooser.Dispose();
    }

    /// <summary>
    /// Counts the selection sets that are not query-based. A null project gives 0, and a project
    /// that is not a DomainProjectBase throws InvalidCastException at the cast.
    /// </summary>
    public int GetNonQuerySetBasedSelectionSetCount(IDomainProject project)
    {
      int nonQuerySetBasedSelectionSetCount = 0;

      if (project == null)
      {
        return nonQuerySetBasedSelectionSetCount;
      }

      // The query set manager decides, per set ID, whether a set is query-based.
      QuerySetElementManager querySetElementManager = ((DomainProjectBase)project).QuerySetElementManager;
      HmIDCollection selectionSetIds = project.SelectionSetManager.ElementIDs();

      for (int i = 0; i < selectionSetIds.Count; i++)
      {
        if (!querySetElementManager.IsQuerySelectionSet(selectionSetIds[i]))
        {
          nonQuerySetBasedSelectionSetCount++;
        }
      }

      return nonQuerySetBasedSelectionSetCount;
    }

    #endregion

    #region IProfileDomainManager Members

    /// <summary>
    /// Creates a profile holding elementids in their given order (no sort or duplicate removal,
    /// unlike selection sets), then runs the waypoint and station hooks. Returns the new profile's
    /// ID.
    /// </summary>
    public int CreateDomainProfile(HmIDCollection elementids, IDomainProject project)
    {
      ISelectionSetManager profileManager = project.DomainDataSet.ProfileManager;

      string title = TextManager.Current["createProfileFormTitle"];
      string label = TextManager.Current["createProfileNameFieldText"];
      // The suggested name is a new untitled label built from the localized word for profile and
      // the profile manager.
      string input = UntitledNameLibrary.NewElementLabel(TextManager.Current["Profile"], profileManager);
      
      int profileElementTypeId;
      DomainElementEventChannel eventChannel;
      string helpTopicId;

      // Subclasses supply the profile type, event channel and help topic; the base gives the
      // Profile type, the modeling event channel and an empty topic.
      GetCreateDomainProfileData(out profileElementTypeId, out eventChannel, out helpTopicId);

      HelpProviderBinder helpProvider = new HelpProviderBinder(ApplicationModel.Description.HelpFile);
      InputBoxForm createProfileForm = new InputBoxForm(title, label, input, 255, null, true, true, helpTopicId, helpProvider);

      int newProfileId = -1;
      DialogResult result = DialogResult.OK;

      if (TestUnitPermission.IsTestUnitRunning() || (result == DialogResult.OK))
      {
        // Create a new profile
        UndoableDomainElementAddAction resultAddUndoableAction = new UndoableDomainElementAddAction(profileElementTypeId, profileManager, eventChannel, project, createProfileForm.InputText);
        // Runs the add action on the project's undo manager; its ElementId is valid only
        // afterwards.
        resultAddUndoableAction.DoAction(project.UndoManager);

        newProfileId = resultAddUndoableAction.ElementId;

        IEditField profileIdsField = profileManager.SelectionSetField("SelectionSetElementIDs") as IEditField;
        // The element list is written after the profile exists, and both hooks below run once it
        // is stored.
        profileIdsField.SetValue(resultAddUndoableAction.ElementId, elementids);

        AssignProfileWaypoints(project, newProfileId, elementids);
        UpdateProfileStationData(profileManager.DomainDataSet, resultAddUndoableAction.ElementId);
      }

      return newProfileId;
    }


    /// <summary>
    /// Same as CreateDomainProfile, but the profile is named profileLabel and no form is involved.
    /// </summary>
    public int CreateDomainProfileUsingLabel(HmIDCollection elementids, string profileLabel, IDomainProject project)
    {
      ISelectionSetManager profileManager = project.DomainDataSet.ProfileManager;

      string title = TextManager.Current["createProfileFormTitle"];
      string label = TextManager.Current["createProfileNameFieldText"];
      string input = UntitledNameLibrary.NewElementLabel(TextManager.Current["Profile"], profileManager);

      int profileElementTypeId;
      DomainElementEventChannel eventChannel;
      string helpTopicId;

      GetCreateDomainProfileData(out profileElementTypeId, out eventChannel, out helpTopicId);

      HelpProviderBinder helpProvider = new HelpProviderBinder(ApplicationModel.Description.HelpFile);

      int newProfileId = -1;

      // Uses profileLabel as the new profile's name.
      UndoableDomainElementAddAction resultAddUndoableAction = new UndoableDomainElementAddAction(profileElementTypeId, profileManager, eventChannel, project, profileLabel);
      resultAddUndoableAction.DoAction(project.UndoManager);

      newProfileId = resultAddUndoableAction.ElementId;

      IEditField profileIdsField = profileManager.SelectionSetField("SelectionSetElementIDs") as IEditField;
      // Stores the element IDs as given, before the waypoint and station hooks run.
      profileIdsField.SetValue(resultAddUndoableAction.ElementId, elementids);

      AssignProfileWaypoints(project, newProfileId, elementids);
      UpdateProfileStationData(profileManager.DomainDataSet, resultAddUndoableAction.ElementId);


      return newProfileId;
    }

    #endregion

    #region IBatchDomainManager Members

    /// <summary>
    /// Batch mode only changes the event channel used by MorphNode and MorphLink. The flag is not
    /// counted, so one EndBatch ends any number of BeginBatch calls.
    /// </summary>
    public void BeginBatch()
    {
      m_batchmode = true;
    }

    public void EndBatch()
    {
      // Ends batch mode; later morphs notify through the application model's channel again.
      m_batchmode = false;
    }

    public bool BatchMode
    {
      get
      {
        return m_batchmode;
      }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Runs after common node fields are copied during a morph; the base does nothing.
    /// </summary>
    protected virtual void PostProcessCommonFieldDescriptors(FieldDescriptor[] commonFieldDescriptors, IDomainElementManager apreviousNodeManager, IDomainElementManager anewNodeManager, int previousID, int anewNodeId)
    {
    }

    /// <summary>
    /// Runs after common link fields are copied during a morph; the base does nothing.
    /// </summary>
    protected virtual void PostProcessCommonLinkFieldDescriptors(FieldDescriptor[] commonFieldDescriptors, IDomainElementManager previousLinkManager, IDomainElementManager newLinkManager, int previousID, int newLinkID)
    {
    }

    /// <summary>
    /// Called by both profile creators after the element IDs are stored; the base does nothing.
    /// </summary>
    protected virtual void AssignProfileWaypoints(IDomainProject project, int profileElementId, HmIDCollection elementIds)
    {
    }

    /// <summary>
    /// Runs before any link is reconnected during a merge. Overrides may add actions to the
    /// composite and queue IDs in elementTypeIdToElementIdsToRemove for deletion.
    /// </summary>
    protected virtual void BeforeMergeNodesBasic(ElementIdentifier nodeIdentifier, ElementIdentifierCollection nodeIdentifiersToMerge, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project, CompositeUndoableAction acompositeAction, IDictionary<int, HmIDCollection> elementTypeIdToElementIdsToRemove)
    {
    }

    /// <summary>
    /// Called last by both profile creators; the base does nothing.
    /// </summary>
    protected virtual void UpdateProfileStationData(IDomainDataSet domainDataSet, int id)
    {
    }

    /// <summary>
    /// Every caller in this class passes includeLinkCountTest as false, so only the endpoint types
    /// decide the result here.
    /// </summary>
    protected virtual bool AllowLinkCreation(int linkElementTypeID, ElementIdentifier startElement, ElementIdentifier stopElement, bool includeLinkCountTest, ILabeledElementDomainProject project)
    {
      return LinkConnectivityManager.IsLinkConnectionValid(linkElementTypeID, startElement, stopElement, includeLinkCountTest, project);
    }

    /// <summary>
    /// Called once, on first use, by the LinkConnectivityManager property.
    /// </summary>
    protected virtual LinkConnectivityManager NewLinkConnectivityManager()
    {
      return new LinkConnectivityManager();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Uses the project's undo manager and the application's event channel; point must already be
    /// physical.
    /// </summary>
    protected int CreateNodeCore(int elementTypeID, GeometryPoint point, ILabeledElementDomainProject project)
    {
      return CreateNodeCore(elementTypeID, point, project, project.UndoManager, this.ApplicationModel.DomainElementEventChannel);
    }

    /// <summary>
    /// Adds a labelled node at a physical point through the virtual add-node factory and returns
    /// its ID.
    /// </summary>
    protected int CreateNodeCore(int elementTypeID, GeometryPoint point, ILabeledElementDomainProject project, IUndoableActionManager undoManager, DomainElementEventChannel domainElementEventChannel)
    {
      IDomainElementManager manager = GetManager(elementTypeID, project);

      UndoableDomainElementAddNodeAction undoableAddAction = GetUndoableDomainElementAddNodeAction(elementTypeID, manager, domainElementEventChannel, project, NextElementLabel(elementTypeID, project), point);
      undoableAddAction.DoAction(undoManager);

      return undoableAddAction.ElementId;
    }

    /// <summary>
    /// Subclasses can return a specialised add-node action; the base builds the plain one.
    /// </summary>
    protected virtual UndoableDomainElementAddNodeAction GetUndoableDomainElementAddNodeAction(int elementTypeID, IDomainElementManager amanager, DomainElementEventChannel domainElementEventChannel, ILabeledElementDomainProject project, String label, GeometryPoint point)
    {
      return new UndoableDomainElementAddNodeAction(elementTypeID, amanager, domainElementEventChannel, project, label, point);
    }

    /// <summary>
    /// Intended to be overridden in projects that need to be able to create variant types of UndoableActions.
    /// </summary>
    /// <param name="elementTypeID">The type of the element to move</param>
    /// <param name="elementIds">The id's of the elements</param>
    /// <param name="manager">The manager for the elements</param>
    /// <param name="channel">The event channel to notify of changes</param>
    /// <param name="project">The project</param>
    /// <param name="offset">The offset to move the elements by</param>
    /// <returns>An UndoableDomainElementMoveNodeAction</returns>
    protected virtual UndoableDomainElementMoveNodeAction GetUndoableDomainElementMoveNodeAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset)
    {
      // The base builds the standard move action for these IDs.
      return new UndoableDomainElementMoveNodeAction(elementTypeID, elementIds, manager, channel, project, offset);
    }

    /// <summary>
    /// Intended to be overridden in projects that need to be able to create variant types of UndoableActions.
    /// </summary>
    /// <param name="linkElementTypeID">The type of the link element to create</param>
    /// <param name="amanager">The element manager to manage the element</param>
    /// <param name="domainElementEventChannel">The event channel to notify of changes</param>
    /// <param name="project">The project</param>
    /// <param name="label">The label of the new element</param>
    /// <param name="points">The path of the new element</param>
    /// <param name="startNodeID">The id of the start node</param>
    /// <param name="stopNodeID">The id of the stop node</param>
    /// <param name="startNodeManager">The element manager of the start node</param>
    /// <param name="stopNodeManager">The element manager of the stop node</param>
    /// <param name="stopNodeAttachedLinkCount">The number of links attached to the stop node</param>
    /// <returns>An UndoableDomainElementAddLinkAction</returns>
    protected virtual UndoableDomainElementAddLinkAction GetUndoableDomainElementAddLinkAction(int linkElementTypeID, IDomainElementManager amanager, DomainElementEventChannel domainElementEventChannel
      , ILabeledElementDomainProject project, string label, GeometryPoint[] points, int startNodeID, int stopNodeID, IDomainElementManager startNodeManager, IDomainElementManager stopNodeManager, int stopNodeAttachedLinkCount)
    {
      // The base builds the standard add-link action from the given arguments.
      return new UndoableDomainElementAddLinkAction(linkElementTypeID, amanager, domainElementEventChannel, project, label, points
        , startNodeID, stopNodeID, startNodeManager, stopNodeManager, stopNodeAttachedLinkCount);
    }

    /// <summary>
    /// Intended to be overridden in projects that need to be able to create variant types of UndoableActions.
    /// </summary>
    /// <param name="elementTypeID">The type of the element to move</param>
    /// <param name="elementIds">The id's of the elements</param>
    /// <param name="manager">The manager for the elements</param>
    /// <param name="channel">The event channel to notify of changes</param>
    /// <param name="project">The project</param>
    /// <param name="offset">The offset to move the elements by</param>
    /// <returns>An UndoableDomainElementMoveLinkAction</returns>
    protected virtual UndoableDomainElementMoveLinkAction GetUndoableDomainElementMoveLinkAction(int elementTypeID, HmIDCollection elementIds, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, GeometryPoint offset)
    {
      // The base builds the standard link move action without per-item index arrays.
      return new UndoableDomainElementMoveLinkAction(elementTypeID, elementIds, manager, channel, project, offset);
    }

    /// <summary>
    /// Returns incoming plus outgoing links; CanReverseDirectedNode needs exactly 2.
    /// </summary>
    protected int GetAttachedLinkCountOfDirectedNode(int nodeId, IDomainElementManager manager)
    {
      IDomainDataSetSearch search = (IDomainDataSetSearch)manager.DomainDataSet;

      HmIDCollection incomingIDCollection = search.GetIncomingLinkIDsToNode(nodeId);
      HmIDCollection outgoingIDCollection = search.GetOutcomingLinkIDsFromNode(nodeId);

      // Both search results are used without a null test.
      return incomingIDCollection.Count + outgoingIDCollection.Count;
    }

    protected string NextElementLabel(int elementTypeID, ILabeledElementDomainProject project)
    {
      // Takes the next label from the label generator registered for the type in the project.
      return project.ElementLabelGeneratorManager[elementTypeID].NextElementLabel();
    }

    /// <summary>
    /// Intended to be overridden in projects that have these attributes in their data model.
    /// </summary>
    /// <param name="linkElementManager">The element manager for the link element type</param>
    /// <param name="upstreamLinkInvertField">Return the upstream link invert field if present, null otherwise</param>
    /// <param name="downstreamLinkInvertField">Return the downstream link invert field if present, null otherwise</param>
    protected virtual void GetLinkInvertElevationFields(IDomainElementManager linkElementManager, out IUnitizedField upstreamLinkInvertField, out IUnitizedField downstreamLinkInvertField)
    {
      // Both outputs start null and stay null unless the data set defines the field and the link
      // type supports it.
      upstreamLinkInvertField = null;
      downstreamLinkInvertField = null;

      // The Physical alternative type must define Physical_UpstreamInvert, and the element type
      // must support it, before the field is returned.
      if (linkElementManager.DomainDataSet.DomainDataSetType().AlternativeType((int)AlternativeType.PhysicalAlternative).FieldTypeExists("Physical_UpstreamInvert"))
      {
        Syrofen.Support.Support.IField upstreamInvertField = linkElementManager.DomainElementField("Physical_UpstreamInvert", "Physical");
        if (linkElementManager.DomainElementType().SupportsFieldType(upstreamInvertField.Id, true))
        {
          upstreamLinkInvertField = upstreamInvertField as IUnitizedField;
        }
      }

      // The same test for Physical_DownstreamInvert.
      if (linkElementManager.DomainDataSet.DomainDataSetType().AlternativeType((int)AlternativeType.PhysicalAlternative).FieldTypeExists("Physical_DownstreamInvert"))
      {
        Syrofen.Support.Support.IField downstreamInvertField = linkElementManager.DomainElementField("Physical_DownstreamInvert", "Physical");
        if (linkElementManager.DomainElementType().SupportsFieldType(downstreamInvertField.Id, true))
        {
          downstreamLinkInvertField = downstreamInvertField as IUnitizedField;
        }
      }
    }

    /// <summary>
    /// Intended to be overridden in projects that need to set the invert elevations of start and stop nodes of the link.
    /// </summary>
    /// <param name="startInvert">the invert field of link's start node</param>
    /// <param name="stopInvert">the invert field of link's stop node</param>
    /// <param name="link">link element identifier</param>
    /// <param name="start">start node element identifier</param>
    /// <param name="stop">stop node element identifier</param>
    protected virtual void SetStartandStopInvertForLinks(IUnitizedField startInvert, IUnitizedField stopInvert, ElementIdentifier link, ElementIdentifier start, ElementIdentifier stop)
    {
    }

    /// <summary>
    /// Intended to be overridden in projects that need to have additional logic executed when a link is split.
    /// </summary>
    /// <param name="newNodeID">id of new node</param>
    /// <param name="oldLinkID">id of link is being split</param>
    /// <param name="newLink1ID">id of new link 1</param>
    /// <param name="newLink2ID">id of new link 2</param>
    /// <param name="acompositeAction">composite undoable action</param>
    /// <param name="project">project interface</param>
    protected virtual void PerformAppSpecificSplitLink(int newNodeID, int oldLinkID, int newLink1ID, int newLink2ID, CompositeUndoableAction acompositeAction, ILabeledElementDomainProject project)
    {
      // set the calculated invert elevation of the newly created node
      int oldLinkTypeId = CurrentProject.DomainDataSet.DomainElementTypeID(oldLinkID);
      IDomainElementManager linkElementManager = CurrentProject.DomainDataSet.DomainElementManager(oldLinkTypeId);
      IUnitizedField upstreamLinkInvertField;
      IUnitizedField downstreamLinkInvertField;
      GetLinkInvertElevationFields(linkElementManager, out upstreamLinkInvertField, out downstreamLinkInvertField);

      // Both invert fields must exist; otherwise no invert is computed.
      if (upstreamLinkInvertField != null & downstreamLinkInvertField != null)
      {
        // Any exception in this block is written to the trace at Debug2 and the split goes on
        // without an invert.
        try
        {
          // Switching the working unit to feet means the values read here are in feet, which is
          // what SetInvertElevationOfNodeSplitNode expects.
          upstreamLinkInvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
          downstreamLinkInvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

          double upstreamInvert = upstreamLinkInvertField.GetDoubleValue(newLink1ID);
          double downstreamInvert = downstreamLinkInvertField.GetDoubleValue(newLink2ID);

          Syrofen.Domain.IUnitizedField upstreamLinkLengthField = null;

          // The unified length field is looked up through the old link and then read for both new
          // halves.
          upstreamLinkLengthField = StandardFieldNameLibrary.GetUnifiedLengthField(project.DomainDataSet, oldLinkID);

          if (upstreamLinkLengthField != null)
          {
            upstreamLinkLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            double upstreamLinkLength = upstreamLinkLengthField.GetDoubleValue(newLink1ID);
            double downstreamLinkLength = upstreamLinkLengthField.GetDoubleValue(newLink2ID);

            // Both lengths must be positive before interpolating, which keeps the denominator
            // above zero.
            if (upstreamLinkLength > 0 & downstreamLinkLength > 0)
            {
              SetInvertElevationOfNodeSplitNode(newNodeID, upstreamInvert, downstreamInvert, upstreamLinkLength, downstreamLinkLength);
            }

            // The modified notice for the node's invert field is sent whenever the node type has
            // one, whether or not a value was written above.
            int newNodeTypeId = CurrentProject.DomainDataSet.DomainElementTypeID(newNodeID);
            IUnitizedField invertField = GetInvertElevationFieldForElementType(newNodeTypeId);
            if (invertField != null)
            {
              ((IDomainApplicationModel)CurrentProject.ProjectManager.ApplicationModel).DomainElementEventChannel.NotifyElementsModified(CurrentProject.DomainDataSet.DomainElementTypeID(newNodeID),
                new HmIDCollection(new int[] { newNodeID }),
                new HmIDCollection(new int[] { invertField.Id }),
                CurrentProject);
            }
          }
        }
        catch (Exception ex)
        {
          TraceLibrary.WriteLine(HmTraceLevel.Debug2, ex.Message);
        }
      }
    }

    /// <summary>
    /// Worked case: upstream 100, downstream 90, lengths 30 and 70 give 100 - 10 * 30 / 100 = 97
    /// ft.
    /// </summary>
    protected void SetInvertElevationOfNodeSplitNode(int nodeId, double upstreamInvertInFeet, double downstreamInvertInFeet, double upstreamLinkLength, double downstreamLinkLength)
    {
      int newNodeTypeId = CurrentProject.DomainDataSet.DomainElementTypeID(nodeId);
      double newNodeInvertInFeet = upstreamInvertInFeet - (upstreamInvertInFeet - downstreamInvertInFeet) * upstreamLinkLength / (upstreamLinkLength + downstreamLinkLength);

      IUnitizedField invertField = GetInvertElevationFieldForElementType(newNodeTypeId);
      if (invertField != null)
      {
        // Setting the working unit to feet before SetValue makes the value be read as feet.
        invertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
        ((IEditField)invertField).SetValue(nodeId, newNodeInvertInFeet);
      }
    }

    /// <summary>
    /// The base returns null, so the base split hook computes an invert but writes none.
    /// </summary>
    protected virtual IUnitizedField GetInvertElevationFieldForElementType(int nodeDomainElementType)
    {
      return null;
    }

    /// <summary>
    /// Checks each link at the old node against the new node type: for incoming links, the link's
    /// start type to the new type; for outgoing links, the new type to the link's stop type. The
    /// first invalid pairing returns PromptWhenInvalid; if none, Yes. The base never returns No.
    /// </summary>
    protected virtual AllowMorphResult CanMorphNode(int newNodeElementTypeID, int previousNodeType, int previousNodeId, ILabeledElementDomainProject project)
    {
      HmIDCollection previousNodeIDCollection = ((IDomainDataSetSearch)project.DomainDataSet).GetIncomingLinkIDsToNode(previousNodeId);
      int count = previousNodeIDCollection != null ? previousNodeIDCollection.Count : 0;

      for (int index = 0; index < count; index++)
      {
        int inComingLinkElementTypeID = project.DomainDataSet.DomainElementTypeID(previousNodeIDCollection[index]);
        IDomainElementManager inComingLinkManager = project.DomainDataSet.DomainElementManager(inComingLinkElementTypeID);

        Syrofen.Support.Support.IField startNodeField = inComingLinkManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
        // The link's start node ID is read so its element type can be tested.
        int startNodeID = (int)startNodeField.GetValue(previousNodeIDCollection[index]);
        int startElementTypeID = project.DomainDataSet.DomainElementTypeID(startNodeID);

        if (LinkConnectivityManager.IsLinkConnectionValidForElementType(inComingLinkElementTypeID, startElementTypeID, newNodeElementTypeID, project) == false)
        {
          return AllowMorphResult.PromptWhenInvalid;
        }
      }

      previousNodeIDCollection = ((IDomainDataSetSearch)project.DomainDataSet).GetOutcomingLinkIDsFromNode(previousNodeId);
      count = previousNodeIDCollection != null ? previousNodeIDCollection.Count : 0;

      for (int index = 0; index < count; index++)
      {
        int outGoingLinkElementTypeID = project.DomainDataSet.DomainElementTypeID(previousNodeIDCollection[index]);
        IDomainElementManager outGoingLinkManager = project.DomainDataSet.DomainElementManager(outGoingLinkElementTypeID);

        Syrofen.Support.Support.IField stopNodeField = outGoingLinkManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
        // The outgoing link's stop node type is the other end of the test.
        int stopNodeID = (int)stopNodeField.GetValue(previousNodeIDCollection[index]);
        int stopElementTypeID = project.DomainDataSet.DomainElementTypeID(stopNodeID);

        if (LinkConnectivityManager.IsLinkConnectionValidForElementType(outGoingLinkElementTypeID, newNodeElementTypeID, stopElementTypeID, project) == false)
        {
          return AllowMorphResult.PromptWhenInvalid;
        }
      }

      return AllowMorphResult.Yes;
    }

    protected virtual UndoableDomainElementReconnectStartAction NewUndoableReconnectStartAction(ElementIdentifier linkIdentifier, ElementIdentifier oldStartIdentifier, ElementIdentifier newStartIdentifier, ILabeledElementDomainProject project)
    {
      // Passes no geometry points.
      return NewUndoableReconnectStartAction(linkIdentifier, oldStartIdentifier, newStartIdentifier, project, null, null);
    }

    protected virtual UndoableDomainElementReconnectStartAction NewUndoableReconnectStartAction(ElementIdentifier linkIdentifier, ElementIdentifier oldStartIdentifier, ElementIdentifier newStartIdentifier, ILabeledElementDomainProject project, GeometryPoint? newPoint, GeometryPoint? oldPoint)
    {
      // The link's manager and both endpoint managers come from GetManager, and the application's
      // event channel is used.
      return new UndoableDomainElementReconnectStartAction(linkIdentifier.ID
        , GetManager(linkIdentifier.ElementTypeID, project)
        , "HMITopologyStartNodeID"
        , newStartIdentifier.ID, GetManager(newStartIdentifier.ElementTypeID, project)
        , oldStartIdentifier.ID, GetManager(oldStartIdentifier.ElementTypeID, project)
        , ApplicationModel.DomainElementEventChannel
        , project
        , newPoint
        , oldPoint);
    }

    protected virtual UndoableDomainElementReconnectStopAction NewUndoableReconnectStopAction(ElementIdentifier linkIdentifier, ElementIdentifier oldStopIdentifier, ElementIdentifier newStopIdentifier, ILabeledElementDomainProject project)
    {
      // Passes no geometry points.
      return NewUndoableReconnectStopAction(linkIdentifier, oldStopIdentifier, newStopIdentifier, project, null, null);
    }

    protected virtual UndoableDomainElementReconnectStopAction NewUndoableReconnectStopAction(ElementIdentifier linkIdentifier, ElementIdentifier oldStopIdentifier, ElementIdentifier newStopIdentifier, ILabeledElementDomainProject project, GeometryPoint? newPoint, GeometryPoint? oldPoint)
    {
      // Mirrors the start factory for HMITopologyStopNodeID.
      return new UndoableDomainElementReconnectStopAction(linkIdentifier.ID
        , GetManager(linkIdentifier.ElementTypeID, project)
        , "HMITopologyStopNodeID"
        , newStopIdentifier.ID, GetManager(newStopIdentifier.ElementTypeID, project)
        , oldStopIdentifier.ID, GetManager(oldStopIdentifier.ElementTypeID, project)
        , ApplicationModel.DomainElementEventChannel
        , project
        , newPoint
        , oldPoint);
    }

    protected virtual UndoableDomainElementReverseAction NewUndoableReverseAction(ElementIdentifier linkIdentifier, ElementIdentifier StartIdentifier, ElementIdentifier StopIdentifier, ILabeledElementDomainProject project)
    {
      // The stop node is given as the new endpoint and the start as the old, in the order the
      // reverse action takes them.
      return new UndoableDomainElementReverseAction(linkIdentifier.ID
        , GetManager(linkIdentifier.ElementTypeID, project)
        , "HMITopologyStopNodeID"
        , StopIdentifier.ID
        , GetManager(StopIdentifier.ElementTypeID, project)
        , StartIdentifier.ID
        , GetManager(StartIdentifier.ElementTypeID, project)
        , ApplicationModel.DomainElementEventChannel
        , project);
    }

    /// <summary>
    /// With no graphical project or drawing, the point is returned unchanged; otherwise the current
    /// project's drawing converts it.
    /// </summary>
    protected virtual GeometryPoint ConvertWorldToPhysicalCoordinate(GeometryPoint drawingCoordinate)
    {
      IGraphicalProject graphicalProject = CurrentProject as IGraphicalProject;
      if (graphicalProject == null || graphicalProject.Drawing == null)
      {
        return drawingCoordinate;
      }

      return graphicalProject.Drawing.ConvertWorldToPhysicalCoordinate(drawingCoordinate);
    }

    /// <summary>
    /// Returns a new array, so the caller's array is not modified; null gives null.
    /// </summary>
    protected virtual GeometryPoint[] ConvertWorldToPhysicalCoordinates(GeometryPoint[] drawingCoordinates)
    {
      if (drawingCoordinates == null)
      {
        return null;
      }

      GeometryPoint[] physicalArray = new GeometryPoint[drawingCoordinates.Length];

      for (int index = 0; index < physicalArray.Length; index++)
      {
        physicalArray[index] = ConvertWorldToPhysicalCoordinate(drawingCoordinates[index]);
      }

      return physicalArray;
    }

    /// <summary>
    /// Rings are converted one by one through the array overload; a null ring stays null.
    /// </summary>
    protected virtual GeometryPoint[][] ConvertWorldToPhysicalCoordinates(GeometryPoint[][] drawingCoordinates)
    {
      if (drawingCoordinates == null)
      {
        return null;
      }

      GeometryPoint[][] physicalArray = new GeometryPoint[drawingCoordinates.Length][];

      for (int index = 0; index < physicalArray.Length; index++)
      {
        physicalArray[index] = ConvertWorldToPhysicalCoordinates(drawingCoordinates[index]);
      }

      return physicalArray;
    }

    /// <summary>
    /// Base values for profile creation, which subclasses can override.
    /// </summary>
    protected virtual void GetCreateDomainProfileData(out int profileElementTypeId, out DomainElementEventChannel eventChannel, out string helpTopicId)
    {
      profileElementTypeId = (int)DomainElementType.Profile;
      eventChannel = ApplicationModel.ModelingElementEventChannel;
      helpTopicId = string.Empty;
    }

    /// <summary>
    /// Repoints a directed node's downstream link from oldLinkId to newLinkId when it currently
    /// holds oldLinkId. Returns true only when that change was made. Example: downstream 12, old
    /// 12, new 40 → set to 40, true; downstream 15 → unchanged, false.
    /// </summary>
    protected bool SwitchDownstreamLinkIdIfApplicable(IDomainElementManager nodeManager, ElementIdentifier nodeIdentifier, 
      int oldLinkId, int newLinkId, DomainElementEventChannel domainElementEventChannel, IDomainProject domainProject, IUndoableActionManager undoManager)
    {
      IDomainElementType nodeType = nodeManager.DomainElementType();
      if (nodeType.DomainElementShapeType() == DomainElementShapeType.DirectedNode)
      {
        IEditField inletLinkIdField = (IEditField)nodeManager.DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");

        // A directed node type without the downstream field is left alone.
        if (inletLinkIdField != null)
        {
          object inletIdValue = inletLinkIdField.GetValue(nodeIdentifier.ID);

          if (inletIdValue != null && (int)inletIdValue == oldLinkId)
          {
            UndoableDirectedNodeSetDownstreamLink undoableSetLinkId =
              new UndoableDirectedNodeSetDownstreamLink(nodeIdentifier.ElementTypeID,
              nodeIdentifier.ID,
              newLinkId, nodeManager,
              domainElementEventChannel,
              domainProject);

            // Runs against the given undo manager; SplitLinkCore passes its composite.
            undoableSetLinkId.DoAction(undoManager);

            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Negative type IDs throw InvalidOperationException; any other value is looked up in the
    /// project's data set.
    /// </summary>
    protected virtual IDomainElementManager GetManager(int elementTypeID, ILabeledElementDomainProject project)
    {
      if (elementTypeID < 0)
      {
        throw (new InvalidOperationException("Unrecognized Element Type ID"));
      }

      return project.DomainDataSet.DomainElementManager(elementTypeID);
    }

    #region merge logic

    /// <summary>
    /// Reference nodes on the old link are redistributed between the two new links. The rule
    /// compares each node's distance from its referenced end point with the length of the new
    /// link at that end (newLink1 for the start point, newLink2 for the stop point).
    /// </summary>
    protected void ReassignReferenceNodes(int newNodeID, int oldLinkID, int newLink1ID, int newLink2ID, CompositeUndoableAction acompositeAction, ILabeledElementDomainProject project, IDomainElementManager linkManager, DomainElementType nodeType)
    {
      // Nothing is done when the reference node type has no elements at all.
      IDomainElementManager referenceNodeManager = GetManager((int)nodeType, project);
      if (referenceNodeManager.Count > 0)
      {
        HmIDCollection linkIds = new HmIDCollection();
        linkIds.Add(oldLinkID);

        // Gathers the reference nodes whose referenced link is the old link.
        HmIDCollection referenceNodeIds = GetAttachedReferenceNodeIDs(project, nodeType, linkIds);

        Syrofen.Support.Support.IField distanceField =
          referenceNodeManager.DomainElementField(
            "HMIGeometryReferenceNodeDistanceFromEndPoint", "HmiDataSetGeometry");
        Syrofen.Support.Support.IField isStartField =
          referenceNodeManager.DomainElementField
          (
            "HMIGeometryReferenceNodeIsRefStartPoint", "HmiDataSetGeometry");

        // get the scaled length of the first half of the pipe
        Syrofen.Support.Support.IField linkLengthField =
          linkManager.DomainElementField(
            "HMIGeometryScaledLength", "HmiDataSetGeometry");
        // The length read here is the scaled length of newLink1, the start-side half, not of the
        // whole old link.
        double originalLinkLength = (double)linkLengthField.GetValue(newLink1ID);

        for (int index = 0; index < referenceNodeIds.Count; index++)
        {
          int elementId = referenceNodeIds[index];
          HmIDCollection updateElementIDs = new HmIDCollection();
          updateElementIDs.Add(elementId);

          double distanceFromEndPoint = (double)distanceField.GetValue(elementId);
          bool isReferencedToStartPoint = (bool)isStartField.GetValue(elementId);

          int desiredLinkId = newLink1ID;

          // A node that is closer than the length of the half at its referenced end stays on that
          // half: newLink1 for start-referenced nodes, otherwise newLink2. Nodes at or beyond that
          // distance go to the opposite half.
          double referencedHalfLength = isReferencedToStartPoint ? originalLinkLength : (double)linkLengthField.GetValue(newLink2ID);
          if (distanceFromEndPoint < referencedHalfLength)
          {
            desiredLinkId = isReferencedToStartPoint ? newLink1ID : newLink2ID;
          }
          else
          {
            desiredLinkId = isReferencedToStartPoint ? newLink2ID : newLink1ID;
          }

          // Example: halves of 40 and 60. A start-referenced node at 25 stays on newLink1, one at
          // 50 moves to newLink2, and a stop-referenced node at 70 goes to newLink1.
          UndoableActionBase setLinkAction = new UndoableSetReferencedLinkAction(updateElementIDs, desiredLinkId, ApplicationModel.DomainElementEventChannel, project);
          setLinkAction.DoAction(acompositeAction);
        }
      }
    }

    /// <summary>
    /// Returns the reference nodes of the given type that reference any of the links, running one
    /// query per IN clause and appending the results. Null or empty link IDs give an empty
    /// collection.
    /// </summary>
    protected virtual HmIDCollection GetAttachedReferenceNodeIDs(ILabeledElementDomainProject project, DomainElementType referenceNodeType, HmIDCollection linkIds)
    {
      HmIDCollection attachedReferenceNodeIDs = new HmIDCollection();

      string[] inClauses = BuildInClauses("ReferencedPipeID", linkIds);
      if (inClauses == null)
      {
        return attachedReferenceNodeIDs;
      }

      ISelectableManager referenceNodeManager = GetManager((int)referenceNodeType, project);
      Syrofen.Support.Support.IField referencedLinkField = project.DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", 2, (int)referenceNodeType);
      // The placeholder name ReferencedPipeID in each clause is mapped to the real referenced-link
      // field of the reference node type.
      Hashtable hash = new Hashtable(1);
      hash.Add("ReferencedPipeID", referencedLinkField);

      FilterContextCollection filterCollection = new FilterContextCollection();
      filterCollection.AdditionalFilterStringToFieldsMap = hash;

      SortContextCollection sorts = new SortContextCollection();
      for (int inClauseIndex = 0; inClauseIndex < inClauses.Length; inClauseIndex++)
      {
        filterCollection.AdditionalFilterSQL = inClauses[inClauseIndex];
        using (IHmIDDelayedCollection ids = referenceNodeManager.SelectElementIDs(sorts, filterCollection))
        {
          // The delayed result is copied into the accumulated collection before the using block
          // disposes it.
          attachedReferenceNodeIDs.AddRange((HmIDCollection)ids);
        }
      }

      return attachedReferenceNodeIDs;
    }

    #endregion merge logic

    /// <summary>
    /// Every field that is not a modeling element field passes; among modeling fields only the GIS
    /// ID list and its count are dropped.
    /// </summary>
    private static bool GISIDFieldDescriptorFilter(FieldDescriptor descriptor)
    {
      if (descriptor.DomainFieldType != DomainFieldType.ModelingElementField)
      {
        return true;
      }

      return !(descriptor.FieldName == "HMIModelingElementGISIDs" || descriptor.FieldName == "HMIModelingElementGISIDsCount");
    }

    /// <summary>
    /// Reports a change of every copied field except X and Y coordinates, for the one element, in
    /// the current project.
    /// </summary>
    private void NotifyAttributeChangesOnMorph(int elementTypeID, IDomainElementManager manager, int id, FieldDescriptor[] commonFieldDescriptors, DomainElementEventChannel domainElementEventChannel)
    {
      HmIDCollection fieldIds = new HmIDCollection(commonFieldDescriptors.Length);

      for (int index = 0; index < commonFieldDescriptors.Length; index++)
      {
        // removes "Geometry" change notice
        if (commonFieldDescriptors[index].FieldName == "HMIGeometryXCoordinate"
          || commonFieldDescriptors[index].FieldName == "HMIGeometryYCoordinate")
        {
          continue;
        }

        // The field object is looked up on the target manager so its ID matches the new element's
        // field.
        Syrofen.Support.Support.IField tempField = FieldLibrary.GetFieldFromPersistantData(manager, commonFieldDescriptors[index]);
        fieldIds.Add(tempField.Id);
      }

      domainElementEventChannel.NotifyElementsModified(elementTypeID, new HmIDCollection(new int[] { id }), fieldIds, CurrentProject);
    }

    /// <summary>
    /// Builds two warnings, one for each new link: newLinks must hold at least two IDs. A scenario
    /// ID of -1 gives the duplicated-rules warning with the alternative name; any other ID gives
    /// the scenario-copied warning. The only caller here passes -1.
    /// </summary>
    private ArrayList GetUserNotificationListForSplitPipes(int scenarioId, string alternativeName, int elementTypeID, int[] newLinks)
    {
      StandardUserNotification seriesUserNotification = null;
      StandardUserNotification secondaryUserNotification = null;

      if (scenarioId == -1)
      {
        // -1 is the base scenario
        string key = MessageKeys.SplitPipeMinorLossRulesDuplicated.ToString();
        seriesUserNotification = new StandardUserNotification(elementTypeID, NotificationLevel.Warning, key, "ProjectFileSource", newLinks[0], null, scenarioId, new object[] { alternativeName });
        secondaryUserNotification = new StandardUserNotification(elementTypeID, NotificationLevel.Warning, key, "ProjectFileSource", newLinks[1], null, scenarioId, new object[] { alternativeName });
      }
      else
      {
        string key = MessageKeys.SplitPipeMinorLossScenarioCopied.ToString();
        seriesUserNotification = new StandardUserNotification(elementTypeID, NotificationLevel.Warning, key, "ProjectFileSource", newLinks[0], null, scenarioId);
        secondaryUserNotification = new StandardUserNotification(elementTypeID, NotificationLevel.Warning, key, "ProjectFileSource", newLinks[1], null, scenarioId);
      }

      ArrayList notifications = new ArrayList();
      notifications.Add(seriesUserNotification);
      notifications.Add(secondaryUserNotification);

      return notifications;
    }

    /// <summary>
    /// A split pipe's halves keep its minor losses: each Physical alternative in which the pipe had
    /// one gets a warning for both halves in the project's user notifications.
    /// </summary>
    private void DisplayUserNotificationsForPipesWithMinorLoss(ILabeledElementDomainProject project, ElementIdentifier linkIdentifier, int[] newLinks)
    {
      // Only pressure pipes have the minor loss fields read here.
      if (linkIdentifier.ElementTypeID != (int)DomainElementType.IdahoPipeElementManager)
      {
        return;
      }

      // Alternatives with a minor loss each add two warnings; nothing is added when none qualify.
      ArrayList notifications = new ArrayList();
      IAlternativeManager physicalAlternatives = project.DomainDataSet.AlternativeManager("Physical");
      HmIDCollection alternativeIds = physicalAlternatives.ElementIDs();
      for (int i = 0; i < alternativeIds.Count; i++)
      {
        if (IsMinorLossSpecifiedForPipeInAlternative(project, alternativeIds[i], linkIdentifier))
        {
          string alternativeName = ((ILabeled)physicalAlternatives.Element(alternativeIds[i])).Label;
          notifications.AddRange(GetUserNotificationListForSplitPipes(-1, alternativeName, linkIdentifier.ElementTypeID, newLinks));
        }
      }

      if (notifications.Count > 0)
      {
        project.UserNotificationManager.AddRange(notifications);
      }
    }

    /// <summary>
    /// True when a local minor loss is enabled and non-zero, or when the coefficient collection is
    /// non-empty and the calculated coefficient is non-zero. Example: local enabled with 0.5 gives
    /// true; local enabled with 0 and an empty collection gives false.
    /// </summary>
    private bool IsMinorLossSpecifiedForPipeInAlternative(ILabeledElementDomainProject project, int alternativeId, ElementIdentifier linkIdentifier)
    {
      // returns true if the minor loss is specified for a link in an alternative
      Syrofen.Support.Support.IField userDefinedMinorLoss = project.DomainDataSet.FieldManager.AlternativeField("Physical_CompositeMinorLoss", "Physical", "IdahoPipe", alternativeId);
      Syrofen.Support.Support.IField specifyLocalMinorLoss = project.DomainDataSet.FieldManager.AlternativeField("Physical_SpecifyLocalMinorLoss", "Physical", "IdahoPipe", alternativeId);
      Syrofen.Support.Support.IField calculatedMinorLoss = project.DomainDataSet.FieldManager.AlternativeField("Physical_CalculatedMinorLossCoefficient", "Physical", "IdahoPipe", alternativeId);
      Syrofen.Support.Support.IField minorLossCoefficientCollectionCount = project.DomainDataSet.FieldManager.AlternativeField("MinorLossCoefficientCollectionCount", "Physical", "IdahoPipe", alternativeId);

      if (((bool)specifyLocalMinorLoss.GetValue(linkIdentifier.ID)) && Math.Abs(((double)userDefinedMinorLoss.GetValue(linkIdentifier.ID))) > double.Epsilon)
      {
        return true;
      }

      if ((int)minorLossCoefficientCollectionCount.GetValue(linkIdentifier.ID) > 0 && Math.Abs((double)calculatedMinorLoss.GetValue(linkIdentifier.ID)) > double.Epsilon)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Splits a link at worldPoint into two copies joined by a node and removes the original, all
    /// inside one composite undo action. A node ID of 0 means a new node of
    /// nodeIdentifier.ElementTypeID is created at worldPoint; otherwise that existing node becomes
    /// the middle node. If either half would be an invalid connection and no handler is given, or
    /// the user declines, only a standalone node is created when the caller allows it.
    /// </summary>
    private int SplitLinkCore(ElementIdentifier nodeIdentifier, GeometryPoint worldPoint, ElementIdentifier linkIdentifier, ElementIdentifier startIdentifier, ElementIdentifier stopIdentifier, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project, IUndoableActionManager undoableActionManager, bool allowCreationOfNewNodeIfSplitNotAllowed)
    {
      // Cleared when the user overrides an invalid split; the split still happens, but without the
      // confirmation question below.
      bool attemptSplit = true;

      // Both halves keep the old link's type, so the old start to the node and the node to the old
      // stop must both be valid.
      if (!AllowLinkCreation(linkIdentifier.ElementTypeID, startIdentifier, nodeIdentifier, false, project)
        || !AllowLinkCreation(linkIdentifier.ElementTypeID, nodeIdentifier, stopIdentifier, false, project))
      {
        bool displayOverridePrompt = true;

        if (messageHandler != null)
        {
          // messageHandler only decides whether this stored-response box is shown; the box itself
          // comes from MessageBoxLibrary.
          DialogResult response = MessageBoxLibrary.ShowStoredResponseMessageBox(PromptKey.OverrideInvalidLinkSplit
            , DialogResult.Yes
            , null
            , TextManager.Current["OverrideInvalidLinkSplit_Prompt"]
            , TextManager.Current["OverrideInvalidLinkSplit_Caption"]);

          if (response == DialogResult.Yes)
          {
            displayOverridePrompt = false;
            attemptSplit = false;
          }
        }


        // Reached when there is no message handler or the user refused the override. The link
        // stays as it is and only a free node is placed, when the caller allows it.
        if (displayOverridePrompt)
        {
          // With no override, the link is kept and, if the caller allows it, only a free node is
          // placed.
          if (!allowCreationOfNewNodeIfSplitNotAllowed)
            return 0;
          return CreateNodeCore(nodeIdentifier.ElementTypeID, worldPoint, project, project.UndoManager, this.ApplicationModel.DomainElementEventChannel);
        }
      }

      IDomainElementManager manager = GetManager(linkIdentifier.ElementTypeID, project);
      // The link's label feeds the prompt, the undo description and the "(1)" and "(2)" labels of
      // the halves.
      string linkLabel = manager.Element(linkIdentifier.ID).Label;

      // The split is confirmed only for a new node, with a handler, and when no override was
      // needed.
      if (attemptSplit && nodeIdentifier.ID == 0 && messageHandler != null)
      {
        string message = string.Empty;

        // A blank label is replaced by the link ID in the prompt.
        if (linkLabel == string.Empty)
        {
          message = TextManager.Current["promptSplitLinkBlankLabel",
            manager.DomainElementType().Label,
            linkIdentifier.ID.ToString(CultureInfo.InvariantCulture)];
        }
        else
        {
          message = TextManager.Current["promptSplitLink",
            manager.DomainElementType().Label,
            linkLabel];
        }

        string caption = TextManager.Current["splitLink"];

        MessageHandlerResult result = messageHandler.ShowQuestion(message, caption, false);

        // Cancel returns 0. No places a free node whatever allowCreationOfNewNodeIfSplitNotAllowed
        // says.
        if (result == MessageHandlerResult.Cancel)
        {
          return 0;
        }
        else if (result == MessageHandlerResult.No)
        {
          return CreateNodeCore(nodeIdentifier.ElementTypeID, worldPoint, project, project.UndoManager, this.ApplicationModel.DomainElementEventChannel);
        }
      }

      IDomainElementManager nodeManager = GetManager(nodeIdentifier.ElementTypeID, project);

      string actionDescription = TextManager.Current["actionSplitLink",
        manager.DomainElementType().Label,
        linkIdentifier.ID.ToString(CultureInfo.InvariantCulture),
        linkLabel];

      // All split steps go into this composite, created from the project's undo manager and
      // registered with undoableActionManager.
      CompositeUndoableAction undoAction = project.UndoManager.NewCompositeUndoableAction(actionDescription);

      // Tags the split with a feature-tracking context until it is reset at the end.
      ContextManager.Context = FeatureTrackingGUIDs.SplitPipe;

      IGeometryPolylineField polylineField =
        (IGeometryPolylineField)manager.DomainElementField(
        "HMIGeometry", "HmiDataSetGeometry");

      // The link's points are read in feet.
      polylineField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

      GeometryPoint[] points = polylineField.GetPoints(linkIdentifier.ID);

      int pathIndex;
      // pathIndex is the index of the segment closest to worldPoint. Example: with vertices P0..P3
      // and segment 1 closest, the first half is P0, P1, W and the second is W, P2, P3.
      MathLibrary.CalculatePolylineClosestSegment(points, worldPoint, out pathIndex);

      // The first half holds vertices 0..pathIndex followed by the split point, so its length is
      // pathIndex + 2.
      GeometryPoint[] firstPoints = new GeometryPoint[pathIndex + 2];
      Array.Copy(points, 0, firstPoints, 0, pathIndex + 1);
      firstPoints[firstPoints.Length - 1] = worldPoint;

      // The second half starts at the split point and continues with vertices pathIndex + 1 to the
      // end, so its length is points.Length - pathIndex.
      GeometryPoint[] secondPoints = new GeometryPoint[points.Length - pathIndex];
      secondPoints[0] = worldPoint;
      Array.Copy(points, pathIndex + 1, secondPoints, 1, secondPoints.Length - 1);

      UndoableActionBase undoableNodeAdd;
      int newNodeID = nodeIdentifier.ID;

      // A new node is created only when no existing node was given; with an elevation field, its
      // elevation is interpolated per alternative.
      if (newNodeID == 0)
      {
        IHmIDToDoubleDictionary newNodeInvertElevations = null;
        IFieldType nodeElevationType = null;

        // Interpolation needs the Physical_NodeElevation field type and a node type that supports
        // it.
        if (nodeManager.DomainDataSet.DomainDataSetType().AlternativeType("Physical").FieldTypeExists("Physical_NodeElevation"))
          nodeElevationType = nodeManager.DomainDataSet.DomainDataSetType().AlternativeType("Physical").FieldType("Physical_NodeElevation");

        if (nodeElevationType != null && nodeManager.DomainElementType().SupportsFieldType(nodeElevationType.Id, true))
        {
          newNodeInvertElevations = new HmIDToDoubleHashtable();

          Syrofen.Support.Support.IField startNodeIdField = manager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
          Syrofen.Support.Support.IField stopNodeIdField = manager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

          object startNodeIdObject = startNodeIdField.GetValue(linkIdentifier.ID);
          object stopNodeIdObject = stopNodeIdField.GetValue(linkIdentifier.ID);

          // Both endpoint values must be ints; otherwise no elevations are set and the dictionary
          // stays empty.
          if (startNodeIdObject is int && stopNodeIdObject is int)
          {
            int startNodeId = (int)startNodeIdObject;
            int startElementTypeId = manager.DomainDataSet.DomainElementTypeID(startNodeId);
            int stopNodeId = (int)stopNodeIdObject;
            int stopElementTypeId = manager.DomainDataSet.DomainElementTypeID(stopNodeId);

            IAlternativeField startNodeInvertElevationField = (IAlternativeField)nodeManager.DomainDataSet.FieldManager.DomainDataSet.FieldManager.AlternativeField("Physical_NodeElevation", 4, startElementTypeId, 0);
            IAlternativeField stopNodeInvertElevationField = (IAlternativeField)nodeManager.DomainDataSet.FieldManager.DomainDataSet.FieldManager.AlternativeField("Physical_NodeElevation", 4, stopElementTypeId, 0);

            ((IUnitizedField)startNodeInvertElevationField).WorkingUnitIndex = ((IUnitizedField)stopNodeInvertElevationField).WorkingUnitIndex = ((IUnitizedField)startNodeInvertElevationField).StorageUnitIndex;

            // The fraction is taken from the two half paths. Example: 30 and 70 give 0.3.
            double firstLength = MathLibrary.CalculatePolylineLength(firstPoints);
            double secondLength = MathLibrary.CalculatePolylineLength(secondPoints);
            double percentageOfLengthAtNewNode = firstLength / (firstLength + secondLength);

            IAlternativeManager alternativeManageer = manager.DomainDataSet.AlternativeManager(4);
            ModelingElementCollection alternatives = alternativeManageer.Elements();

            for (int i = 0; i < alternatives.Count; i++)
            {
              IAlternative alternative = (IAlternative)alternatives[i];
              IAlternativeRecord startNodeAlternativeRecord = alternative.AlternativeRecord(startElementTypeId);
              IAlternativeRecord stopNodeAlternativeRecord = alternative.AlternativeRecord(stopElementTypeId);

              // Only alternatives in which either endpoint has a local record get an entry; the
              // rest receive no value here.
              if (startNodeAlternativeRecord.IsLocal(startNodeId) || stopNodeAlternativeRecord.IsLocal(stopNodeId))
              {
                int alternativeId;
                startNodeInvertElevationField.ActiveAlternativeID = stopNodeInvertElevationField.ActiveAlternativeID = alternativeId = alternative.Id;
                double startNodeInvertElevationInFeet = (double)startNodeInvertElevationField.GetValue(startNodeId);
                double stopNodeInvertElevationInFeet = (double)stopNodeInvertElevationField.GetValue(stopNodeId);

                // Example: start 100, stop 90, fraction 0.3 gives (90 - 100) * 0.3 + 100 = 97.
                double newNodeInvertElevationInFeet = ((stopNodeInvertElevationInFeet - startNodeInvertElevationInFeet) * percentageOfLengthAtNewNode) + startNodeInvertElevationInFeet;

                newNodeInvertElevations[alternative.Id] = newNodeInvertElevationInFeet;
              }
            }
          }
        }

        // The null argument sits where MorphNode passes GIS IDs, so the new node gets none; the
        // elevation dictionary may be null or empty.
        undoableNodeAdd = new UndoableDomainElementAddNodeAction(nodeIdentifier.ElementTypeID, nodeManager,
          m_applicationModel.DomainElementEventChannel,
          project,
          NextElementLabel(nodeIdentifier.ElementTypeID, project),
          worldPoint,
          null, newNodeInvertElevations);

        undoableNodeAdd.DoAction(undoAction);
        newNodeID = ((UndoableDomainElementAddNodeAction)undoableNodeAdd).ElementId;
      }

      // Maps an alternative ID to a user-defined length for each half; they stay empty when the
      // link has no user-defined length.
      IHmIDToDoubleDictionary link1ScenarioIdToLengthMap = new HmIDToDoubleHashtable();
      IHmIDToDoubleDictionary link2ScenarioIdToLengthMap = new HmIDToDoubleHashtable();

      IDomainDataSetType dataSetType = manager.DomainDataSet.DomainDataSetType();
      if (dataSetType.AlternativeType("Physical").FieldTypeExists("Physical_IsUserDefinedLength"))
      {
        IFieldType isUserDefinedLengthType = dataSetType.AlternativeType("Physical").FieldType("Physical_IsUserDefinedLength");
        // The link type must support Physical_IsUserDefinedLength before any alternative is
        // examined.
        if (manager.DomainElementType().SupportsFieldType(isUserDefinedLengthType.Id, true))
        {
          IAlternativeField isUserDefinedLength = null;
          IAlternativeField userDefinedLengthField = null;
          IAlternativeManager alternativeManager = manager.DomainDataSet.AlternativeManager(4);
          ModelingElementCollection alternatives = alternativeManager.Elements();

          for (int alternativeCount = 0; alternativeCount < alternatives.Count; ++alternativeCount)
          {
            IAlternative alternative = (IAlternative)alternatives[alternativeCount];
            int alternativeId = alternative.Id;
            IAlternativeRecord alternativeRecord = alternative.AlternativeRecord(linkIdentifier.ElementTypeID);

            // The two fields are fetched once on the first alternative and then switched per
            // alternative through ActiveAlternativeID.
            if (alternativeCount == 0)
            {
              isUserDefinedLength = (IAlternativeField)manager.DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength", 4, linkIdentifier.ElementTypeID, alternativeId);
              userDefinedLengthField = (IAlternativeField)manager.DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength", 4, linkIdentifier.ElementTypeID, alternativeId);
            }

            // Only alternatives in which the link has a local record are scaled.
            bool isLocal = alternativeRecord.IsLocal(linkIdentifier.ID);

            if (isLocal)
            {
              isUserDefinedLength.ActiveAlternativeID = alternativeId;
              userDefinedLengthField.ActiveAlternativeID = alternativeId;

              bool userDefinedLength = (bool)isUserDefinedLength.GetValue(linkIdentifier.ID);

              if (userDefinedLength)
              {
                // scale the length
                double length = MathLibrary.CalculatePolylineLength(points);
                double partLength1 = MathLibrary.CalculatePolylineLength(firstPoints);
                double partLengthRatio1 = partLength1 / length;

                double originalUserDefinedLength = (double)userDefinedLengthField.GetValue(linkIdentifier.ID);

                // The user-defined length is split in proportion to the geometric halves. Example:
                // 500 with a first half of 40 % of the path gives 200 and 300.
                double userDefinedLength1 = originalUserDefinedLength * partLengthRatio1;
                double userDefinedLength2 = originalUserDefinedLength * (1 - partLengthRatio1);

                link1ScenarioIdToLengthMap[alternativeId] = userDefinedLength1;
                link2ScenarioIdToLengthMap[alternativeId] = userDefinedLength2;
              }
            }
          }
        }
      }

      Syrofen.Support.Support.IField isActiveField = manager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      // Read before the old link is removed.
      bool wasActive = (bool)isActiveField.GetValue(linkIdentifier.ID);

      IDomainElementManager startNodeManager = GetManager(startIdentifier.ElementTypeID, project);
      IDomainElementManager middleNodeManager = GetManager(nodeIdentifier.ElementTypeID, project);
      IDomainElementManager stopNodeManager = GetManager(stopIdentifier.ElementTypeID, project);

      // The stop node's counts are taken before the halves exist and passed only to the second
      // half; the first half passes 0.
      HmIDCollection incomingLinksAttachedToStop = ((IDomainDataSetSearch)project.DomainDataSet).GetIncomingLinkIDsToNode(stopIdentifier.ID);
      int incomingStopNodeAttachedLinkCount = incomingLinksAttachedToStop != null ? incomingLinksAttachedToStop.Count : 0;

      HmIDCollection outgoingLinksAttachedToStop = ((IDomainDataSetSearch)project.DomainDataSet).GetOutcomingLinkIDsFromNode(stopIdentifier.ID);
      int outgoingStopNodeAttachedLinkCount = outgoingLinksAttachedToStop != null ? outgoingLinksAttachedToStop.Count : 0;

      // An empty label gives "(1)" and "(2)".
      string label1 = linkLabel + "(1)";
      string label2 = linkLabel + "(2)";

      // The first half copies the old link, identified by its ID, from the old start to the middle
      // node, along with any scaled user-defined lengths.
      UndoableDomainElementCopyLinkAction undoableAddLinkAction = new UndoableDomainElementCopyLinkAction(
        linkIdentifier.ElementTypeID, manager, m_applicationModel.DomainElementEventChannel, project, label1, firstPoints, startIdentifier.ID, newNodeID, startNodeManager,
        middleNodeManager, 0, linkIdentifier.ID, link1ScenarioIdToLengthMap);
      undoableAddLinkAction.DoAction(undoAction);
      int newLinkId1 = undoableAddLinkAction.LinkElementID;

      undoableAddLinkAction = new UndoableDomainElementCopyLinkAction(
        linkIdentifier.ElementTypeID, manager, m_applicationModel.DomainElementEventChannel, project, label2, secondPoints, newNodeID, stopIdentifier.ID, middleNodeManager,
        stopNodeManager, incomingStopNodeAttachedLinkCount + outgoingStopNodeAttachedLinkCount, linkIdentifier.ID, link2ScenarioIdToLengthMap);
      // The second half runs from the middle node to the old stop.
      undoableAddLinkAction.DoAction(undoAction);
      int newLinkId2 = undoableAddLinkAction.LinkElementID;
      DisplayUserNotificationsForPipesWithMinorLoss(project, linkIdentifier, new int[] { newLinkId1, newLinkId2 });

      // Directed endpoint nodes whose downstream link was the old link are pointed at the adjacent
      // half.
      SwitchDownstreamLinkIdIfApplicable(startNodeManager, startIdentifier, linkIdentifier.ID, newLinkId1, m_applicationModel.DomainElementEventChannel, project, undoAction);
      SwitchDownstreamLinkIdIfApplicable(stopNodeManager, stopIdentifier, linkIdentifier.ID, newLinkId2, m_applicationModel.DomainElementEventChannel, project, undoAction);

      // The first argument is the turn-off set, so the halves of an inactive link are also
      // inactive.
      if (!wasActive)
      {
        HmIDCollection localIds = new HmIDCollection(new int[] { newLinkId1, newLinkId2 });
        SelectionSetItemCollection itemsToTurnOn = new SelectionSetItemCollection();
        itemsToTurnOn.Add(new SelectionSetItem(linkIdentifier.ElementTypeID, localIds));

        undoableNodeAdd = new UndoableUpdateIsActiveAction(itemsToTurnOn, new SelectionSetItemCollection(), m_applicationModel.DomainElementEventChannel, project);
        undoableNodeAdd.DoAction(undoAction);
      }

      // The old link is removed with recursive deletion on, after the halves and downstream links
      // are in place.
      undoableNodeAdd = new UndoableDomainElementRemoveAction(linkIdentifier.ElementTypeID, manager, m_applicationModel.DomainElementEventChannel, project, new HmIDCollection(new int[] { linkIdentifier.ID }), true);
      undoableNodeAdd.DoAction(undoAction);

      // The base hook writes the node invert through IEditField.SetValue, not through an action
      // added to the composite.
      PerformAppSpecificSplitLink(newNodeID, linkIdentifier.ID, newLinkId1, newLinkId2, undoAction, project);

      undoableActionManager.AddAction(undoAction);

      ContextManager.ResetContext();

      // Returns the middle node's ID, whether it was created here or given.
      return newNodeID;
    }

    /// <summary>
    /// Ties a node to a link by recording the link as its reference, leaving the link unsplit. A
    /// node ID of 0 creates a new node at worldPoint; the prompts appear only in that case and only
    /// with a handler. connectingLinkTypeID is not read here.
    /// </summary>
    private int AttachToLinkCore(ElementIdentifier nodeIdentifier, GeometryPoint worldPoint, ElementIdentifier targetLinkIdentifier, int connectingLinkTypeID, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project)
    {
      IDomainElementManager linkManger = GetManager(targetLinkIdentifier.ElementTypeID, project);
      string linkLabel = linkManger.Element(targetLinkIdentifier.ID).Label;
      
      if (nodeIdentifier.ID == 0 && messageHandler != null)
      {
        string caption = TextManager.Current["attachToLink"];

        // For profile, lateral or covered water course targets, a stored-response box asks whether
        // to place the node without attaching. No returns 0; any other answer creates a free node.
        if (targetLinkIdentifier.ElementTypeID == (int)DomainElementType.Profile
          || targetLinkIdentifier.ElementTypeID == (int)DomainElementType.LateralLinkElementManager
          || targetLinkIdentifier.ElementTypeID == (int)DomainElementType.CoveredWaterCourse)
        {
          DialogResult response = MessageBoxLibrary.ShowStoredResponseMessageBox(PromptKey.LayoutTapsWithoutAttachingToInvalidLinks
            , DialogResult.Yes
            , null, TextManager.Current["LayoutTapsWithoutAttachingToInvalidLinks_Prompt"], caption);

          if (response == DialogResult.No)
          {
            return 0;
          }
          else
          {
            return CreateNodeCore(nodeIdentifier.ElementTypeID, worldPoint, project, project.UndoManager, this.ApplicationModel.DomainElementEventChannel);
          }
        }
        else
        {
          string message = TextManager.Current["promptAttachToLink", GetLinkTypeIDOrName(targetLinkIdentifier, project)];

          // Only No creates a free node instead; any other answer goes on to attach.
          if (messageHandler.ShowQuestion(message, caption, false) == MessageHandlerResult.No)
          {
            return CreateNodeCore(nodeIdentifier.ElementTypeID, worldPoint, project, project.UndoManager, this.ApplicationModel.DomainElementEventChannel);
          }
        }
      }

      string actionDescription = TextManager.Current["actionAttachToLink",
        linkManger.DomainElementType().Label,
        targetLinkIdentifier.ID.ToString(CultureInfo.InvariantCulture),
        linkLabel];

      // Node creation and the reference update form one undo step on the project's undo manager.
      CompositeUndoableAction undoAction = project.UndoManager.NewCompositeUndoableAction(actionDescription);

      int newNodeID = nodeIdentifier.ID;
      if (newNodeID == 0)
      {
        IDomainElementManager nodeManager = GetManager(nodeIdentifier.ElementTypeID, project);

        // The null argument sits where MorphNode passes GIS IDs, so the new node starts without
        // any.
        UndoableActionBase undoableNodeAdd = new UndoableDomainElementAddNodeAction(nodeIdentifier.ElementTypeID,
          nodeManager,
          m_applicationModel.DomainElementEventChannel,
          project,
          NextElementLabel(nodeIdentifier.ElementTypeID, project),
          worldPoint,
          null);

        undoableNodeAdd.DoAction(undoAction);
        newNodeID = ((UndoableDomainElementAddNodeAction)undoableNodeAdd).ElementId;
      }

      HmIDCollection ids = new HmIDCollection(1);
      ids.Add(newNodeID);

      // Records the target link as the node's referenced link.
      UndoableActionBase undoableSetLink = new UndoableSetReferencedLinkAction(ids,
        targetLinkIdentifier.ID, ApplicationModel.DomainElementEventChannel, project);
      undoableSetLink.DoAction(undoAction);

      project.UndoManager.AddAction(undoAction);

      return newNodeID;
    }

    /// <summary>
    /// Gives "type + label", or "type + ID" when the label is empty, for prompts.
    /// </summary>
    private string GetLinkTypeIDOrName(ElementIdentifier linkID, ILabeledElementDomainProject project)
    {
      IDomainElementManager domainElementManager = GetManager(linkID.ElementTypeID, project);
      string linkLabel = domainElementManager.Element(linkID.ID).Label;

      if (linkLabel == string.Empty)
      {
        return TextManager.Current["LinkTypeWithID",
          domainElementManager.DomainElementType().Label,
          linkID.ID.ToString(CultureInfo.InvariantCulture)];
      }

      return TextManager.Current["LinkTypeLinkName",
        domainElementManager.DomainElementType().Label,
        linkLabel];
    }

    private SelectionSetElementEditorModel NewSelectionSetElementEditorModel(IDomainProject project)
    {
      // The editor model works on the project's selection set manager, with the modeling element
      // channel and the project's undo manager.
      return new SelectionSetElementEditorModel(null, project.SelectionSetManager, project.NumericPresentationManager, ApplicationModel.ModelingElementEventChannel, project.UndoManager, ApplicationModel.ProjectManager, ApplicationModel);
    }

    /// <summary>
    /// Keeps the first occurrence of each ID in its original order. Example: 3, 3, 5 gives 3, 5.
    /// </summary>
    private HmIDCollection RemoveDuplicates(HmIDCollection aids)
    {
      // To filter out duplicate items, we keep track of every item that
      // we have added to the final collection
      IDictionary<int, int> addedIds = new Dictionary<int, int>(aids.Count);
      HmIDCollection filteredIds = new HmIDCollection(aids.Count);

      for (int aidIndex = 0; aidIndex < aids.Count; ++aidIndex)
      {
        if (!addedIds.ContainsKey(aids[aidIndex]))
        {
          addedIds.Add(aids[aidIndex], aids[aidIndex]);
          filteredIds.Add(aids[aidIndex]);
        }
      }

      return filteredIds;
    }

    /// <summary>
    /// Splits the IDs into "field IN (...)" strings, starting a new clause once the text reaches
    /// the cutoff length. Example: field F with IDs 7 and 9 gives one clause, "F IN (7,9)". Null or
    /// empty IDs give null.
    /// </summary>
    protected string[] BuildInClauses(string fieldName, HmIDCollection ids)
    {
      if (ids == null || ids.Count == 0)
      {
        return null;
      }

      ArrayList filters = new ArrayList();
      StringBuilder filterBuilder = new StringBuilder();
      filterBuilder.AppendFormat("{0} IN (", fieldName);

      int inClauseLength = 0;
      for (int i = 0; i < ids.Count; i++)
      {
        if (inClauseLength == 0)
        {
          // The first ID of each clause is written without a leading comma.
          filterBuilder.Append(ids[i]);
        }
        else
        {
          filterBuilder.AppendFormat(",{0}", ids[i]);
        }

        // If the length is too long, then go with a different set of ids, 
        // otherwise increase the id count
        if (filterBuilder.Length >= IN_CLAUSE_LENGTH_CUTOFF)
        {
          // The length check comes after an ID is appended, so a clause can go past the cutoff by
          // one ID and the closing parenthesis.
          filterBuilder.Append(")");
          filters.Add(filterBuilder.ToString());

          filterBuilder = new StringBuilder();
          filterBuilder.AppendFormat("{0} IN (", fieldName);
          inClauseLength = 0;
        }
        else
        {
          inClauseLength++;
        }
      }

      // A clause is added at the end only if it holds IDs, so no empty "IN ()" is produced when
      // the last ID closed a clause.
      if (inClauseLength > 0)
      {
        filterBuilder.Append(")");
        filters.Add(filterBuilder.ToString());
      }

      return (string[])filters.ToArray(typeof(string));

    }


    #endregion

    protected virtual LinkConnectivityManager LinkConnectivityManager
    {
      get
      {
        // The connectivity manager is created on first access through the virtual factory, then
        // reused.
        if (m_linkConnectivityManager == null)
          m_linkConnectivityManager = NewLinkConnectivityManager();

        return m_linkConnectivityManager;
      }
    }

    protected IDomainApplicationModel ApplicationModel
    {
      get
      {
        // Returns the model given to the constructor.
        return m_applicationModel;
      }
    }

    /// <summary>
    /// Filled lazily by the LinkConnectivityManager property.
    /// </summary>
    private LinkConnectivityManager m_linkConnectivityManager;
    /// <summary>
    /// Set by BeginBatch and cleared by EndBatch; read through BatchMode.
    /// </summary>
    private bool m_batchmode;

    // For databases that generate statements that 
    // have lots of IN clauses, the length of the statement
    // may cause SQL Server to timeout when parsing.
    //
    // Limit the length of the IN CLAUSE to something easily handled
    private const int IN_CLAUSE_LENGTH_CUTOFF = 60000;
  }
}
