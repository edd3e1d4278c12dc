/*
 * Splits every link on the shortest path between two chosen nodes into a chain of new, evenly
 * spaced nodes and pipes, and removes each original link. Interpolate finds the path and walks it
 * one link at a time. For each link it rewrites the shared Element's upstream, downstream and pipe
 * IDs, reloads its data and length, and calls InterpolateImpl to build the new elements. It then
 * runs InterpolateExistingPathCalculator over the new chain and merges its messages. The new IDs
 * are collected for one modification event and the statistics summary.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.Tools
{
  /// <summary>
  /// InterpolateNewElementsCalculator
  /// </summary>
  public class InterpolateNewElementsCalculator : InterpolationCalculatorBase
  {
    /// <summary>
    /// Message type passed with every error this calculator adds to the status manager.
    /// </summary>
    private const int RecommendationMessageType = 8;
    /// <summary>
    /// Element type IDs, compared against DomainDataSet.DomainElementTypeID results to tell node
    /// and link kinds apart.
    /// </summary>
    private const int StandardNodeTypeID = 1;
    private const int ConduitTypeID = 3;
    private const int ChannelTypeID = 4;
    private const int CrossSectionNodeTypeID = 9;
    /// <summary>
    /// Geometry element type IDs used to look up the point field for nodes and the polyline field
    /// for links.
    /// </summary>
    private const int NodeGeometryTypeID = 20;
    private const int LinkGeometryTypeID = 21;
    private const int GeometryFieldDataType = 1;
    private const int ValueFieldDataType = 4;
    /// <summary>
    /// Values of the CrossSectionType and CxDataType fields that
    /// IsIrregularRiverSectionToInterpolate requires on both end nodes.
    /// </summary>
    private const int IrregularCrossSectionType = 0;
    private const int SectionCrossSectionDataType = 1;

    public InterpolateNewElementsCalculator(IDomainProject domainProject, int scenarioID, int alternativeID, 
      InterpolationToolElementBase interpolationElement, IFeatureManager featureManager, IDomainManager domainManager)
      : base(domainProject, scenarioID, alternativeID, interpolationElement, featureManager, domainManager)
    {
    }

    /// <summary>
    /// Returns the status manager in every case, so callers read errors and statistics from it
    /// rather than from an exception.
    /// </summary>
    public override IStatusManager Interpolate(IProgressIndicator progressIndicator, CompositeUndoableAction compositeUndoableAction)
    {
      #region <build statusManager>
      //create a status manager that we will return after the calc so that the UI can inspect the results of the calculation.
      StatusManager statusManager = new StatusManager(TextManager.Current["NewElementInterpolation"],
                                                      TextManager.Current["NewElementInterpolationDescription"],
                                                      progressIndicator);
      #endregion
      // 1. Get list of links between upstreamNodeID and downstreamNodeID
      HmIDCollection interiorNodeIDs;
      HmIDCollection linkIDs;
      // Finds the chain of nodes from Element.UpstreamNodeID to Element.DownstreamNodeID and the
      // links joining them, in path order.
      bool foundPath = Element.GetFindShortestPath(Element.UpstreamNodeID, Element.DownstreamNodeID, out interiorNodeIDs, out linkIDs);

      // A valid path has exactly one fewer link than nodes; for example 4 nodes need 3 links.
      // Anything else, or no path or no links, is reported as an invalid path before any element
      // is touched.
      if (!foundPath || linkIDs.Count == 0 || linkIDs.Count != interiorNodeIDs.Count - 1)
      {
        statusManager.MessageManager.AddErrorMessage(RecommendationMessageType,
          TextManager.Current["InvalidDownstreamPipePath"]);
        return statusManager;
      }

      HmIDCollection nodeIdsAll = new HmIDCollection();
      HmIDCollection pipeIdsAll = new HmIDCollection();

      bool success = true;
      // Each pass handles link i, which runs from path node i to path node i+1. Element is
      // overwritten on every pass, so GetElementData and ComputeTotalLength below always see the
      // current segment.
      for (int i = 0; i < linkIDs.Count; i++)
      {
        Element.UpstreamNodeID = interiorNodeIDs[i];
        Element.DownstreamNodeID = interiorNodeIDs[i+1];
        Element.DownstreamPipeID = linkIDs[i];

        // The far end of the whole path, not of this segment; IsIrregularRiverSectionToInterpolate
        // uses it as the section to interpolate toward.
        Element.DownstreamMostNodeID = interiorNodeIDs[interiorNodeIDs.Count - 1];

        int nodeType = DomainDataSet.DomainElementTypeID(Element.UpstreamNodeID);
        int pipeType = DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID);

        // A cross-section node may not feed a conduit, and a standard node may not feed a channel.
        // Breaking here stops later segments, but elements already created for earlier segments
        // remain in compositeUndoableAction.
        if (nodeType == CrossSectionNodeTypeID && pipeType == ConduitTypeID)
        {
          statusManager.AddErrorMessage(RecommendationMessageType, 
            TextManager.Current["interpolation_InvalidUpstreamNodeTypeToDownstreamPipeType_Conduit"]);
          success = false;
          break;
        }
        if (nodeType == StandardNodeTypeID && pipeType == ChannelTypeID)
        {
          statusManager.AddErrorMessage(RecommendationMessageType,
            TextManager.Current["interpolation_InvalidUpstreamNodeTypeToDownstreamPipeType_Channel"]);
          success = false;
          break;
        }

        // Loads data for the segment just written into Element; it must run after the three ID
        // assignments above.
        GetElementData();

        // Sets TotalLength to the current segment link's length in feet, which InterpolateImpl
        // uses to space the new nodes.
        ComputeTotalLength();

        #region <perform the interpolation calculation to create and reposition the elements>
        //********************************************
        // perform the interpolation calculation to create and reposition the elements
        //********************************************
        HmIDCollection nodeIds;
        HmIDCollection pipeIds;
        HmIDCollection pathIds;
        // Creates the new nodes and pipes for this one link and removes the link. It returns empty
        // lists when the segment is too short for any new node.
        InterpolateImpl(progressIndicator, compositeUndoableAction, Element.DeltaX, TotalLength, Element.NumberOfNodes, Element.UpstreamNodeID, Element.DownstreamNodeID, Element.DownstreamPipeID, out nodeIds, out pipeIds, out pathIds);
        #endregion

        //existing path code can handle a link case so call it
        InterpolateExistingPathCalculator interpolateExistingPathCalculator = new InterpolateExistingPathCalculator(DomainProject, ScenarioID, AlternativeID, Element, FeatureManager, DomainManager, nodeIds, pipeIds, pathIds);
        // Both flags are set before Interpolate is called so that the run over the freshly built
        // chain takes its post-layout path. Its messages are appended to this calculator's status
        // manager.
        interpolateExistingPathCalculator.IgnoreValidation = true;
        interpolateExistingPathCalculator.ExecutingPostNewElementLayout = true;
        StatusManager sm = (StatusManager)interpolateExistingPathCalculator.Interpolate(progressIndicator, compositeUndoableAction);
        for (int j = 0; j < sm.MessageManager.Messages.Count; j++)
        {
          statusManager.MessageManager.Messages.Add(sm.MessageManager.Messages[j]);
        }

        //remove the last node because it is actually the upstreamNodeID node which already exists.  
        //also remove the first node because it is the Element.DownstreamMostNodeID node (an existing downstreamMostNode) which already exists.  
        //also we don't want to overwrite the junctions that exist between different sections.
        if (nodeIds.Count > 2)
        {
          // nodeIds arrives as [upstream, new nodes..., downstream], so dropping both ends leaves
          // only created nodes; for example 5 IDs become 3. When there are 2 or fewer, nothing was
          // created and the segment adds nothing to the totals.
          nodeIds.RemoveAt(nodeIds.Count - 1); 
          nodeIds.RemoveAt(0);
          nodeIdsAll.AddRange(nodeIds);
          pipeIdsAll.AddRange(pipeIds);
        }

      }//end of single link loop

      // Only reached with success still true when no segment was rejected by the node/pipe type
      // checks.
      if (success)
      {
        //Generate a pipe modification event
        int modifiedElementTypeID = DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID);
        ((IDomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).DomainElementEventChannel.NotifyElementsModified(modifiedElementTypeID, pipeIdsAll, GetLinkAttributeIDs(modifiedElementTypeID), DomainProject);

        #region <update user status >
        // Counts reflect only the created elements gathered in nodeIdsAll and pipeIdsAll, never
        // the existing end nodes.
        StatisticsSection summarySection = statusManager.StatisticsManager.GetSection(TextManager.Current["InterpolationTool_NewLayoutStatistics"]);
        summarySection.SetItemCount(TextManager.Current["InterpolationTool_NodesCreated"], nodeIdsAll.Count);
        summarySection.SetItemCount(TextManager.Current["InterpolationTool_PipesCreated"], pipeIdsAll.Count);
        #endregion
      }

      return statusManager;
    }

    /// <summary>
    /// Decides whether a new node also gets an interpolated irregular river section. This returns
    /// false unless the named file exists or TestUnitPermission reports a test unit running. Even
    /// then, both nodes must be cross-section nodes whose CrossSectionType and CxDataType fields
    /// match the irregular and section constants.
    /// </summary>
    protected bool IsIrregularRiverSectionToInterpolate(int upstreamNodeID, int downstreamMostNodeID)
    {
      bool testMode = System.IO.File.Exists("c:\\temp\\Cx_Interpolation.txt") || TestUnitPermission.IsTestUnitRunning();
      if (!testMode)
      {
        return false;
      }
      int upstreamNodeElemID = DomainDataSet.DomainElementTypeID(upstreamNodeID);
      int downstreamNodeElemID = DomainDataSet.DomainElementTypeID(downstreamMostNodeID);
      if (upstreamNodeElemID == CrossSectionNodeTypeID &&
          downstreamNodeElemID == CrossSectionNodeTypeID)
      {
          // Both values are read from the same field so the two nodes are compared on equal terms.
          // The casts assume the field holds an int.
          IField fieldCxType = DomainDataSet.FieldManager.DomainElementField("CrossSectionType",
              ValueFieldDataType,
              CrossSectionNodeTypeID);
          int upstreamCxType = (int)fieldCxType.GetValue(upstreamNodeID);
          int downstreamCxType = (int)fieldCxType.GetValue(downstreamMostNodeID);
          if (upstreamCxType == IrregularCrossSectionType &&
              downstreamCxType == IrregularCrossSectionType)
          {
            IField fieldCxDataType = DomainDataSet.FieldManager.DomainElementField("CxDataType",
              ValueFieldDataType,
              CrossSectionNodeTypeID);
            int upstreamCxDataType = (int)fieldCxDataType.GetValue(upstreamNodeID);
            int downstreamCxDataType = (int)fieldCxDataType.GetValue(downstreamMostNodeID);

            if (upstreamCxDataType == SectionCrossSectionDataType &&
                downstreamCxDataType == SectionCrossSectionDataType)
            {
              return true;
            }
          }
      }

      return false;
    }
    //--------------------------------------------------------------------------------------
    protected void InterpolateImpl(IProgressIndicator progressIndicator,
                                   CompositeUndoableAction compositeUndoableAction,
                                   double deltaX, double totalLength, int numberOfNodes, 
                                   int upstreamNodeID,
                                   int downstreamNodeID,
                                   int downtreamPipeID,
                                   out HmIDCollection nodeIds,
                                   out HmIDCollection pipeIds,
                                   out HmIDCollection pathIds)
    {
      nodeIds = new HmIDCollection();
      pipeIds = new HmIDCollection();
      pathIds = new HmIDCollection();

      //*******************************************
      // compute deltaX and number of ducts 
      //*******************************************
      double delta = 0.0;
      int numNodes = 0;

      // With a spacing target, the count is rounded down and the spacing is then evened out. For
      // example, a length of 100 with deltaX 30 gives (int)3.33 - 1 = 2 nodes and delta = 100/3 ≈
      // 33.33. With a fixed count of 4 and a length of 100, delta is 100/5 = 20.
      if (Element.IsUsingDeltaX)
      {
        numNodes = (int)(totalLength / deltaX) - 1;

        delta = totalLength / (numNodes + 1);
      }
      else
      {
        delta = totalLength / (numberOfNodes + 1);
        numNodes = numberOfNodes;
      }

      // Too short for any interior node, for example a length of 50 with deltaX 30 gives 0. The
      // out lists stay empty and the link is left in place.
      if (numNodes <= 0)
      {
        return;
      }

      //common settings
      int upstreamNodeElemID = DomainDataSet.DomainElementTypeID(upstreamNodeID);
      IScenario scenario = DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario;
      int defaultAltID = scenario.AlternativeID("HmiDataSetGeometry");
      int physicalAltID = scenario.AlternativeID("Physical");

      IGeometryPointField activeTopology = DomainDataSet.FieldManager.AlternativeField("HMIGeometry",
                                                                          GeometryFieldDataType,
                                                                          NodeGeometryTypeID,
                                                                          defaultAltID) as IGeometryPointField;
      // Points are read and written in feet, matching TotalLength, which ComputeTotalLength takes
      // in feet.
      activeTopology.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      GeometryPoint upNodePoint = GetGeometryPoint(upstreamNodeID, defaultAltID);
      GeometryPoint dnNodePoint = GetGeometryPoint(downstreamNodeID, defaultAltID);

      #region <manual pipe endpoints>
      IGeometryPolylineField pipeGeometryField = DomainDataSet.FieldManager.DomainElementField("HMIGeometry",
                                                                            GeometryFieldDataType,
                                                                            LinkGeometryTypeID) as IGeometryPolylineField;
      pipeGeometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      IDomainElementManager nodeManager = DomainDataSet.DomainElementManager(upstreamNodeElemID);

      //init our node IDs here
      nodeIds = new HmIDCollection(numNodes + 1);
      progressIndicator.AddTask(TextManager.Current["InterpolationTool_CreatingNewElements"]);
      progressIndicator.IncrementTask();
      progressIndicator.BeginTask(numNodes);

      //make a list of the fields to copy, without the PK or Type ID field
      FieldCollection fieldsToCopyNodes = CreateNodeFieldList(upstreamNodeElemID);

      //make a list of field IDs to supply to notifyElementsModified.
      HmIDCollection idsOfChangedFieldsNodes = new HmIDCollection(fieldsToCopyNodes.Count);
      for (int i = 0; i < fieldsToCopyNodes.Count; i++)
      {
        idsOfChangedFieldsNodes.Add(fieldsToCopyNodes[i].Id);
      }
      // The label and geometry fields change on every node too, so their IDs join the copied-field
      // IDs reported in the modification event below.
      idsOfChangedFieldsNodes.Add(LabelField.Id); // for the "-i suffix mod
      idsOfChangedFieldsNodes.Add(activeTopology.Id);

      int nodeCount = nodeManager.Count;
      for (int ncounter = 0; ncounter < numNodes; ncounter++)
      {
        double xn = 0;
        double yn = 0;
        if (Element.IsUsingDeltaX)
        {
          // The position index is ncounter + 1, so the first new node lies one step from the
          // upstream point rather than on it. The last one lies one step short of the downstream
          // point.
          xn = this.ComputeXCoordinateGivenDelta(ncounter + 1, upNodePoint, dnNodePoint, delta);
          yn = this.ComputeYCoordinateGivenDelta(ncounter + 1, upNodePoint, dnNodePoint, delta);
        }
        else
        {
          xn = this.ComputeXCoordinateGivenNumberOfNodes(ncounter + 1, upNodePoint, dnNodePoint, numNodes);
          yn = this.ComputeYCoordinateGivenNumberOfNodes(ncounter + 1, upNodePoint, dnNodePoint, numNodes);
        }

        GeometryPoint newPoint = new GeometryPoint(xn, yn);
        newPoint = ConvertPhysicalToWorld(newPoint);

        //create a new node
        nodeIds.Add(DomainManager.CreateNode(upstreamNodeElemID, 
                                             newPoint,
                                             DomainProject as ILabeledElementDomainProject, 
                                             compositeUndoableAction));
        //copy node fields
        FieldLibrary.CopyFieldValues(DomainDataSet, fieldsToCopyNodes, upstreamNodeID, nodeIds[nodeIds.Count - 1]);

        if (IsIrregularRiverSectionToInterpolate(upstreamNodeID, this.Element.DownstreamMostNodeID))
        {
          RiverSection upstreamSection = RiverSectionHelper.InitRiverSection(DomainDataSet, upstreamNodeID);
          RiverSection dnMostSection = RiverSectionHelper.InitRiverSection(DomainDataSet, this.Element.DownstreamMostNodeID);

          // Fraction of the way along this segment. For example, with delta 20 and totalLength
          // 100, the first node gets 0.2 and the fourth gets 0.8. The section is blended between
          // this segment's upstream node and the path's far end.
          double interpRatio = (ncounter + 1) * (delta / totalLength);

          int[] upstreamBankStationIndices = new int[] { };
          int[] downstreamBankStationIndices = new int[] { };

          int upstreamLeftStationIndex = 0;
          int downstreamLeftStationIndex = 0;
          int upstreamRightStationIndex = 0;
          int downstreamRightStationIndex = 0;

          //don't compute bank stations if there aren't any in the pipe schema.
          this.GetBankStationsFromSchema(upstreamNodeID, upstreamSection, ref upstreamLeftStationIndex, ref upstreamRightStationIndex);
          this.GetBankStationsFromSchema(this.Element.DownstreamMostNodeID, dnMostSection, ref downstreamLeftStationIndex, ref downstreamRightStationIndex);

          // Bank stations are passed only when both left indices are above 0. Otherwise the empty
          // arrays are passed.
          if (upstreamLeftStationIndex > 0 && downstreamLeftStationIndex > 0)
          {
            upstreamBankStationIndices = new int[] { upstreamLeftStationIndex, upstreamRightStationIndex };
            downstreamBankStationIndices = new int[] { downstreamLeftStationIndex, downstreamRightStationIndex };
          }

          RiverSection interpolatedSect = RiverSectionInterpolator.ComputeInterpolatedSection(upstreamSection,
                                                                                              upstreamBankStationIndices,
                                                                                              dnMostSection,
                                                                                              downstreamBankStationIndices,
                                                                                              interpRatio);
          // The interpolated section is keyed to the node just created before it is committed, so
          // it is stored on that node.
          interpolatedSect.ID = nodeIds[nodeIds.Count - 1];

          RiverSectionHelper.CommitRiverSection(DomainDataSet, interpolatedSect);
        }

        // New nodes are labelled after the segment's upstream node, for example "J-1" gives
        // "J-1-1", "J-1-2" and so on.
        string iuString = (string)LabelField.GetValue(this.Element.UpstreamNodeID);
        LabelField.SetValue(nodeIds[nodeIds.Count - 1], iuString + "-" + (ncounter + 1).ToString());


                // Ground and invert elevations of each new node are set with 0 in the physical
                // alternative.
                SetGroundElevation(nodeIds[nodeIds.Count - 1], physicalAltID, 0);
        SetInvertElevation(nodeIds[nodeIds.Count - 1], physicalAltID, 0);

        progressIndicator.IncrementStep();
        // On abort the loop stops after the current node, and the check below returns before the
        // endpoints are added or any pipe is built.
        if (progressIndicator.IsAborted) break;
      }
      progressIndicator.EndTask();

      if (progressIndicator.IsAborted) return;

      //add the start node ID to the front of nodeIds
      nodeIds.Insert(0, upstreamNodeID);

      //add the stop node ID to the end of nodeIds
      nodeIds.Add(downstreamNodeID);

      int pipeElemID = DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID);
      IDomainElementManager pipeManager = DomainDataSet.DomainElementManager(pipeElemID);
      IGeometryPolylineField pipeLinkGeometryField = pipeManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry") as IGeometryPolylineField;
      IEditField topStartNode = pipeManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology") as IEditField;
      IEditField topStopNode = pipeManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology") as IEditField;

      #endregion
      progressIndicator.AddTask(TextManager.Current["InterpolationTool_CreatingNewConduits"]);
      progressIndicator.IncrementTask();
      progressIndicator.BeginTask(nodeIds.Count);
      //make a list of the fields to copy, without the PK or Type ID field
      FieldCollection fieldsToCopyLinks = CreateLinkFieldList(pipeElemID);
      int pipeCount = pipeManager.Count;

      GeometryPoint[] geomPtsUp = null;
      // Starts from the whole polyline of the link being replaced, so the new pipes follow its
      // shape.
      GeometryPoint[] geomPtsDown = pipeGeometryField.GetPoints(this.Element.DownstreamPipeID);
      pipeGeometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
      double downPipeLength = MathLibrary.CalculatePolylineLength(geomPtsDown);
      // Scales the spacing from straight-line feet to the polyline's own length. For example,
      // delta 20 with TotalLength 100 on a polyline of 110 gives 22.
      double delLength = delta * (downPipeLength / this.TotalLength);
      // Pass ncounter builds the link from nodeIds[ncounter-1] to nodeIds[ncounter].
      for (int ncounter = 1; ncounter < nodeIds.Count; ncounter++)
      {
        GeometryPoint[] thePipePath = null;
        GeometryPoint ptNode = new GeometryPoint();

        // The last link takes whatever remains of the polyline, so it ends at the downstream node.
        if (ncounter == nodeIds.Count - 1)
        {
          thePipePath = ConvertPhysicalToWorld(geomPtsDown);
        }
        else
        {
          // Splits the remaining polyline at the next point. geomPtsUp receives the piece before
          // it and geomPtsDown is reassigned to the rest for the next pass. The new node is moved
          // onto that point, replacing the straight-line position set earlier.
          ptNode = ComputePtGivenDelta(ncounter, geomPtsDown, delLength, out geomPtsUp, out geomPtsDown);
          ((IEditField)activeTopology).SetValue(nodeIds[ncounter], ptNode);
          thePipePath = ConvertPhysicalToWorld(geomPtsUp);
        }

        pipeIds.Add(DomainManager.CreateLink(pipeElemID,
                                             thePipePath,
                                             new ElementIdentifier(DomainDataSet.DomainElementTypeID(nodeIds[ncounter - 1]), nodeIds[ncounter - 1]),
                                             new ElementIdentifier(DomainDataSet.DomainElementTypeID(nodeIds[ncounter]), nodeIds[ncounter]),
                                             DomainProject as ILabeledElementDomainProject,
                                             compositeUndoableAction));

        progressIndicator.IncrementStep();
        if (progressIndicator.IsAborted) break;

      }
      ((IDomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).DomainElementEventChannel.NotifyElementsModified(upstreamNodeElemID, nodeIds, idsOfChangedFieldsNodes, DomainProject);
      progressIndicator.EndTask();

      if (progressIndicator.IsAborted) return;

      #region <copy all of the fields from the downstream pipe to all of the new links>
      pipeElemID = DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID);

      int activeAltID = scenario.AlternativeID("Physical");
      IField lengthField = DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength",
                                                                       ValueFieldDataType,
                                                                       pipeElemID,
                                                                       activeAltID);
      // If the original link used a user-defined length, each new link is given delta, the spacing
      // in feet, as its override length.
      bool lengthIsUserDefined = (bool)lengthField.GetValue(this.Element.DownstreamPipeID);
      IUnitizedField lengthOverrideField = DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength",
                                                                       ValueFieldDataType,
                                                                       pipeElemID,
                                                                       activeAltID) as IUnitizedField;

      progressIndicator.AddTask(TextManager.Current["InterpolationTool_Conduits_CopyFieldValues"]);
      progressIndicator.IncrementTask();
      progressIndicator.BeginTask(pipeIds.Count);
      // Read once before the loop; new pipes are labelled label-1, label-2 and so on in path
      // order.
      string labelValue = (string)LabelField.GetValue(this.Element.DownstreamPipeID);
      for (int ncounter = 0; ncounter < pipeIds.Count; ncounter++)
      {
        //copy link fields
        FieldLibrary.CopyFieldValues(DomainDataSet,
                                     fieldsToCopyLinks,
                                     this.Element.DownstreamPipeID,
                                     pipeIds[ncounter]);

        if (lengthIsUserDefined)
        {
          ((IEditField)lengthOverrideField).SetValue(pipeIds[ncounter], delta);
        }

        progressIndicator.IncrementStep();
        // On abort the label of the current pipe is not set.
        if (progressIndicator.IsAborted) break;

        LabelField.SetValue(pipeIds[ncounter], labelValue + "-" + (ncounter + 1).ToString());
      }
      #endregion

      // On abort the original link is kept and pathIds stays empty.
      if (progressIndicator.IsAborted)
      {
        progressIndicator.EndTask();
        return;
      }

      //remove the existing link
      SelectionSetItemCollection sets = new SelectionSetItemCollection();
      // The original link is removed only after its fields were copied to the new links, because
      // the copy reads from it.
      SelectionSetItem set = new SelectionSetItem(pipeElemID, new HmIDCollection(new int[] { this.Element.DownstreamPipeID }));
      sets.Add(set);
      DomainManager.RemoveElements(sets, compositeUndoableAction, this.DomainProject as ILabeledElementDomainProject);
      ((IDomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).DomainElementEventChannel.NotifyElementsRemoved(pipeElemID, new HmIDCollection(new int[] { this.Element.DownstreamPipeID }), DomainProject);

      progressIndicator.EndTask();

      if (progressIndicator.IsAborted) return;

      // Interleaves nodes and pipes in path order. For example, 4 nodes and 3 pipes give n0 p0 n1
      // p1 n2 p2 n3, 7 entries.
      pathIds = new HmIDCollection(nodeIds.Count + pipeIds.Count);
      int pindex = 0;
      for (int i = 0; i < nodeIds.Count; i++)
      {
        pathIds.Add(nodeIds[i]);
        if (pindex < pipeIds.Count)
        {
          pathIds.Add(pipeIds[pindex]);
          pindex = pindex + 1;
        }
      }
    }

    #region <helper methods>
    protected override void ComputeTotalLength()
    {
      // Uses the single link being replaced, not the whole path, so spacing is per segment.
      TotalLength = this.GetLinkLengthInFeetImpl(this.Element.DownstreamPipeID);
    }
    #endregion

    /// <summary>
    /// Turns the node's left and right bank station values into positions in the section's relative
    /// elevations.
    /// </summary>
    protected void GetBankStationsFromSchema(int crossSectionNodeID, RiverSection riverSection, ref int leftStationIndex, ref int rightStationIndex)
    {
      // Resets both outputs first, so earlier values held by the caller are never kept.
      leftStationIndex = 0;
      rightStationIndex = 0;

      //'*** Left Bank Station ***
      IUnitizedField bankStationLeftField = DomainDataSet.DomainElementManager(CrossSectionNodeTypeID).DomainElementField("IrregularChannelType_LeftBankStation", "Physical") as IUnitizedField;

      // Both bank values and RelElevs_Meters are in meters, so they compare directly.
      bankStationLeftField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
      double bankElevationLeft = bankStationLeftField.GetDoubleValue(crossSectionNodeID);

      //'*** Right Bank Station ***
      IUnitizedField bankStationRightField = DomainDataSet.DomainElementManager(CrossSectionNodeTypeID).DomainElementField("IrregularChannelType_RightBankStation", "Physical") as IUnitizedField;

      bankStationRightField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
      double bankElevationRight = bankStationRightField.GetDoubleValue(crossSectionNodeID);

      double[] elevations = riverSection.RelElevs_Meters;

      int left = 0;
      // Scans for the first entry not below the left value, then continues from there to the first
      // entry not below the right value. Each result is that position minus 1. For example, with
      // [0,1,2,3,4], a left of 1.5 and a right of 3, left is 2 and right is 3, giving 1 and 2. If
      // the first entry already reaches the left value, the left index is -1.
      while (elevations[left] < bankElevationLeft)
      {
        left = left + 1;
      }

      int right = left;
      while (elevations[right] < bankElevationRight)
      {
        right = right + 1;
      }

      leftStationIndex = left - 1;
      rightStationIndex = right - 1;
    }
  }
}
