/*
 * Copies imported MX network nodes into the storm-sewer domain data set by writing each node's
 * values into modeling fields keyed by the node's HMId. The two batch SetData overloads walk
 * either every value in the project's node map or the node names of one network, and pass each
 * node to SetData(MXNetworkNode). That method writes the fields common to all nodes, then
 * dispatches to a type-specific writer chosen by the domain element type already stored for that
 * id. Every SetData overload calls InitializeFields(true) while Initialized is false, so fields
 * are resolved on first use. The catch-basin writer may also create a gutter link to a bypass
 * target node, which needs the target to already have a positive HMId.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.MX.Base;
using static Syrofen.MX.Base.DRN;
using Syrofen.MX.Data;
using Syrofen.MX.Import;

namespace Syrofen.MX.Importers
{
  /// <summary>
  /// Class <c>MXNodeImporter</c>
  /// </summary>
  public class MXNodeImporter : MXNodeProcessor
  {
    #region constructors-destructor

    /// <summary>
    /// Default constructor
    /// </summary>
    public MXNodeImporter() { }
    /// <summary>
    /// Project processor class constructor
    /// </summary>
    public MXNodeImporter(MXProjectImporter proj) : base(proj) { }
    #endregion
    /// <summary>
    /// Method returns the numeric ID of the DomainElement related to node objects
    /// </summary>
    /// <returns> An integer corresponding to the DomainElementType </returns>
    public override int DomainElementRefType()
    {
      // Reports the base node element manager as this processor's element type; the concrete type
      // of each imported id is looked up separately in SetData(MXNetworkNode).
      return (int)DomainElementType.BaseNodeElementManager;
    }

    /// <summary>
    /// Method that populates fields in the node domain when they are imported from the Datafile
    /// </summary>    
    public void SetData()
    {

      // Fields are resolved on first use, so this entry point needs no separate setup call; the
      // per-node overload makes the same check.
      if (!Initialized)
      {
        this.InitializeFields(true);
      }
      System.Collections.IDictionaryEnumerator nodeEnum = ProjectData.NodeMap.GetEnumerator();
      if (nodeEnum == null)
        return;
      while(nodeEnum.MoveNext())
      {

        // Map values that are not MXNetworkNode become null through the as cast and are then
        // ignored by the null check in SetData(MXNetworkNode).
        MXNetworkNode node = nodeEnum.Value as MXNetworkNode;
        SetData(node);

      }
    }

    /// <summary>
    /// Method that populates fields in the link domain when they are imported from the Datafile
    /// </summary>
    /// <param name="network">The network to be imported </param>
    public void SetData(MXNetwork network)
    {
      // A null network imports nothing; otherwise each name in Nodes is resolved to its node
      // through the project importer.
      if (network == null)
        return;
      if (!Initialized)
      {
        this.InitializeFields(true);
      }
      for (Int32 i = 0; i < network.Nodes.Count; i++)
      {
        // Entries of Nodes that are not strings are skipped; a null node returned by Node is
        // ignored by the per-node overload.
        String nodeName = network.Nodes[i] as String;
        if (nodeName != null)
        {
          MXNetworkNode node = ((MXProjectImporter)this.ProjectData).Node(nodeName);
          this.SetData(node);
        }
      }
    }

    /// <summary>
    /// Method that populates fields in the node domain when they are imported from the Datafile
    /// </summary>
    /// <param name="node">The node to be imported </param>
    public void SetData(MXNetworkNode node)
    {      

      if (!Initialized)
      {
        this.InitializeFields(true);
      }
      // A tap node is swapped for a junction node before anything is written: its HMId is replaced
      // by the id from MorphTapNodeIntoJunctionNode, so every later write and the element type
      // lookup below use the new id.
      if (node != null && node.DomainElementType() == (int)DomainElementType.TapNodeElementManager)
      {
        node.HMId = ((MXProjectImporter)ProjectData).MorphTapNodeIntoJunctionNode(node.HMId);
      }
      if (node != null)
      {
        int CurrentId = node.HMId;
        SetValue(NetworkField, CurrentId, node.NetworkName);
        SetValue(PointField, CurrentId, node.Point);
        String combinedLabel;
        // With more than one network in the project, the network name is appended so labels stay
        // distinct; node MH1 in network North becomes "MH1 [North]", while a single-network
        // project keeps "MH1".
        if (ProjectData.NetworkMap.Count > 1)
        {
          combinedLabel = node.Label + " [" + node.NetworkName + "]"; 
        }
        else
        {
          combinedLabel = node.Label;
        }
        SetValue(LabelField, CurrentId, combinedLabel);
        if (!String.IsNullOrEmpty(node.Notes))
        {
          // Notes go through the localized text table: non-empty node notes are passed into the
          // MXImportedNodeM entry, otherwise the plain MXImportedNode entry is used.
          SetValue(NotesField, CurrentId, TextManager.Current["MXImportedNodeM", node.Notes]);
        }
        else
        {
          SetValue(NotesField, CurrentId, TextManager.Current["MXImportedNode"]);
        }
        SetValue(this.ActiveTopologyField, CurrentId, true);
        SetValue(NetworkField, CurrentId, node.NetworkName);
        SetValue(this.LibraryField, CurrentId, node.LibraryItem);
        SetValue(this.LibraryDescriptionField, CurrentId, MxEnumHelper.MxNodeTypeToLabel((NodeType)node.MXType));
        SetValue(this.FeatureDefinitionField, CurrentId, node.LibraryItem);
        // Rotation is written only when it is above -998.00; at or below that value the field is
        // left unchanged.
        if (node.NodeRotation > -998.00)
        {
          SetValue(this.NodeRotationField, CurrentId, node.NodeRotation);
        }
        // The branch is chosen from the element type stored in the domain data set for this id,
        // not from the MX node type, so a morphed tap node is handled under whatever type its new
        // id has.
        DomainElementType domElementType = (DomainElementType)DomainDataSet.DomainElementTypeID(CurrentId);
        switch (domElementType) //Conditionally sets data based on the type of node
        {
          case DomainElementType.CatchBasinElementManager:
            {
              SetCatchBasinData(node, CurrentId);
              break;
            }
          case DomainElementType.OutfallElementManager:
            {
              SetOutfallData(node, CurrentId);
              break;
            }
          case DomainElementType.ManholeElementManager:
            {
              SetManholeData(node, CurrentId);
              break;
            }
          case DomainElementType.JunctionChamberElementManager:
            {
              SetJunctionChamberData(node, CurrentId);
              break;
            }
          // Inlet junctions and generic nodes receive only the common fields written above.
          case DomainElementType.InletJunction:
            {
              break;
            }
          case DomainElementType.GenericNode:
            {
              break;
            }
          case DomainElementType.Headwall:
            {
              SetHeadwallData(node, CurrentId);
              break;
            }
        }

        //Additional Flow and Known Flow
        if (node.HasAdditionalFlow)
        {
          // Additional and known flows are written as a pair, and only when the node reports
          // additional flow; otherwise neither field is touched.
          SetValue(this.AdditionFlowField, CurrentId, node.AdditionFlow);
          SetValue(this.KnownFlowField, CurrentId, node.KnownFlow);
        }
      }

    }

    /// <summary>
    /// Populates ManHole specific data
    /// </summary>
    /// <param name="node"></param>
    /// <param name="CurrentId"></param>
    public void SetManholeData(MXNetworkNode node, int CurrentId)
    {
      // Top Properties
      if (node.MXType == (int)Syrofen.MX.Base.DRN.NodeType.J_CHAMBER || node.MXType == (int)Syrofen.MX.Base.DRN.NodeType.J_DROP)
      {
        // Chamber and drop junction MX types get no rim or plan shape: the top is tied to ground
        // and given the ground elevation, and the structure type is set to none.
        SetValue(this.GroundField, CurrentId, node.GroundElevation);
        SetValue(this.SetTopToGroundField, CurrentId, true);
        SetValue(this.TopField, CurrentId, node.GroundElevation);
        SetValue(this.StructureType, CurrentId, GravityStructureType.NoStructureType);
      }
      else
      {
        // Shape 1 maps to a circular structure sized by diameter; any other shape value becomes a
        // box sized by length and width.
        if (node.Shape == 1)//Circular
        {
          SetValue(this.DiameterField, CurrentId, node.Diameter);
          SetValue(this.StructureType, CurrentId, GravityStructureType.Circular);
        }
        else
        {
          SetValue(this.LengthField, CurrentId, node.Length);
          SetValue(this.WidthField, CurrentId, node.Width);
          SetValue(this.StructureType, CurrentId, GravityStructureType.Box);
        }
        SetValue(this.RimField, CurrentId, node.RimElevation);
        SetValue(this.SetRimToGroundField, CurrentId, node.SetRimToGroundElevation);
        SetValue(this.GroundField, CurrentId, node.GroundElevation);
      }
      // Invert, Sump Depth, Drop and Crown Offset
      SetValue(this.DesignStructureElevationField, CurrentId, node.DesignInvert);
      SetValue(this.InvertField, CurrentId, node.Invert);
      SetValue(this.SumpDepthField, CurrentId, node.SumpDepth);
      // The drop is written to the matchline offset only when the node has one; otherwise that
      // field keeps its existing value.
      if (node.HasDrop)
      {
        SetValue(this.DesignLocalMatchlineOffsetField, CurrentId, node.Drop);
      }
      if (node.MatchCrowns)
      {
        SetValue(this.LocalPipeMatchingField, CurrentId, TrueFalse.TRUE);
      }
      else 
      {
        SetValue(this.LocalPipeMatchingField, CurrentId, TrueFalse.FALSE);
      }

      //Junction loss Method
      switch (node.JunctionLossType)
      {
        // SELECTED and SPECIFIED both map to the standard headloss method with the node's loss
        // value; HEC22 selects the HEC-22 manhole method, and any other loss type leaves the
        // headloss fields untouched.
        case( (int)JunctionLoss.SELECTED ):
          {
            SetValue(this.HeadlossType, CurrentId, HeadlossMethodType.Standard);
            SetValue(this.StandardHeadloss, CurrentId, node.JunctionLossValue);
            break;
          }
        case( (int)JunctionLoss.SPECIFIED ):
          {
            SetValue(this.HeadlossType, CurrentId, HeadlossMethodType.Standard);
            SetValue(this.StandardHeadloss, CurrentId, node.JunctionLossValue);
            break;
          }
        case( (int)JunctionLoss.HEC22 ):
          {
            SetValue(this.HeadlossType, CurrentId, HeadlossMethodType.Manhole_HEC22);
            switch (node.Hec22BenchType)
            {
              case( (int)Hec22Bench.FULL ):
                {
                  SetValue(this.Hec22BenchMethod, CurrentId, Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.FullBench);
                  break;
                }
              case( (int)Hec22Bench.HALF ):
                {
                  SetValue(this.Hec22BenchMethod, CurrentId, Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.HalfBench);
                  break;
                }
              case( (int)Hec22Bench.FLAT ):
                {
                  // A flat bench counts as a depressed floor only with a positive sump depth, so
                  // 0.5 gives DepressedFloor while 0 gives None; bench types other than full, half
                  // and flat set no benching method.
                  if (node.SumpDepth > 0)
                  {
                    SetValue(this.Hec22BenchMethod, CurrentId, Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.DepressedFloor);
                  }
                  else
                  {
                    SetValue(this.Hec22BenchMethod, CurrentId, Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.None);
                  }
                  break;
                }
            }
            break;
          }
      }



    }


    /// <summary>
    /// Populates Outfall specific data
    /// </summary>
    /// <param name="node"></param>
    /// <param name="CurrentId"></param>
    public void SetOutfallData(MXNetworkNode node, int CurrentId)
    {
      // Boundary Conditions
      if (node.HasUserDefinedTailwater)
      {
        // A user-defined tailwater sets that boundary type together with the tailwater value;
        // otherwise the outfall gets the normal boundary type and no tailwater is written.
        SetValue(this.BoundaryConditionField, CurrentId, BoundaryConditionTypeEnum.UserDefinedTwType);
        SetValue(this.TailwaterField, CurrentId, node.Tailwater);
      }
      else //No Boundary Conditions
      {
        SetValue(this.BoundaryConditionField, CurrentId, BoundaryConditionTypeEnum.BoundaryNormalType);
      }
      // Top Properties
      SetValue(this.OutfallRimField, CurrentId, node.RimElevation);
      if (node.SetRimToGroundElevation)
      {
        SetValue(this.OutfallSetRimToGroundField, CurrentId, true);
      }
      else
      {
        SetValue(this.OutfallSetRimToGroundField, CurrentId, false);
      }
      SetValue(this.GroundField, CurrentId, node.GroundElevation);
      // Invert Properties
      SetValue(this.DesignStructureElevationField, CurrentId, node.DesignInvert);
      SetValue(this.InvertField, CurrentId, node.Invert);
    }


    /// <summary>
    /// Populates Headwall Spefic Data
    /// </summary>
    /// <param name="node"></param>
    /// <param name="CurrentId"></param>
    public void SetHeadwallData(MXNetworkNode node, int CurrentId)
    {
      // Headwalls store point, invert and ground in headwall-specific fields, in addition to the
      // shared point field already written in SetData(MXNetworkNode).
      SetValue(this.HeadwallPointField, CurrentId, node.Point);
      SetValue(this.InvertHeadwallField, CurrentId, node.Invert);
      SetValue(this.GroundHeadwallField, CurrentId, node.GroundElevation);
    }

    /// <summary>
    /// Populates Junction Chamber Specific Data
    /// </summary>
    /// <param name="node"></param>
    /// <param name="CurrentId"></param>
    public void SetJunctionChamberData(MXNetworkNode node, int CurrentId)
    {
      /*Differs from other node types, ground and top are different field types for this node*/
      SetValue(this.GroundField, CurrentId, node.GroundElevation);
      SetValue(this.SetTopToGroundField, CurrentId, true); //Set The Top to Ground first 
      // Unlike the chamber branch of SetManholeData, no explicit top elevation or structure type
      // is written here.
      SetValue(this.InvertField, CurrentId, node.Invert);
    }
    /// <summary>
    /// Method that finds or sets the necessary ModelingElementFields for a specific object type
    /// </summary>
    protected override void InitializeModelingElementFields()
    {
      //Label and Notes are shared accross the modeling domain, so we need to get the fields different
      this.LabelField = this.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 20);
      this.NotesField = this.DomainDataSet.FieldManager.ModelingElementField("Notes", ModelingElementType.DomainElement, 20);
      // Active topology is an alternative field, so it is bound to the id of the HMI active
      // topology alternative, and writes through ActiveTopologyField land in that alternative.
      Int32 stormCriteriaAlt = GetAlternativeId(AlternativeType.HMIActiveTopologyAlternative);
      this.ActiveTopologyField = this.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", 3, 20, stormCriteriaAlt);
    }

    /// <summary>
    /// Creates a gutter link from a catch basin to its bypass target when that target is a catch
    /// basin or an outfall. The target is found by ByPassTargetId converted to a string key; if it
    /// exists but its HMId is not positive, the method returns without a gutter or a notification,
    /// leaving GutterHasBeenCreated false so a later call can try again. A missing target, or one
    /// of any other element type, raises an MXInvalidTargetNode error instead.
    /// </summary>
    public void BuildGutter(MXNetworkNode node, int CurrentId)
    {
      Int32 TargetIndex = -1;
      Int32 theGuy = node.ByPassTargetId;
      Boolean HasTarget = ProjectData.NodeExists(theGuy.ToString());
      // Defaults for the no-target case: a blank node and the manhole type, which makes the gutter
      // condition below fail.
      MXNetworkNode TargetNode = new MXNetworkNode();
      DomainElementType targetElemType = DomainElementType.ManholeElementManager; 

      if (HasTarget)
      {
        TargetNode = ProjectData.Node(theGuy.ToString());
        if (TargetNode.HMId <= 0)
          return;
        else
        {
          TargetIndex = TargetNode.HMId;
          targetElemType = (DomainElementType)DomainDataSet.DomainElementTypeID(TargetIndex);
        }
      }
      if ((HasTarget) && ((targetElemType == DomainElementType.CatchBasinElementManager) ||(targetElemType == DomainElementType.OutfallElementManager)))
      {
        String NodeLabel = String.Empty; //used for description
        String TargetNodeLabel = String.Empty; //used for description
        Int32 GutterIndex = this.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager).Add();
        // The flag is set as soon as the gutter element exists, so SetCatchBasinData will not
        // build a second gutter for this node.
        node.GutterHasBeenCreated = true;
        Int32 InitialNode = CurrentId;
        GeometryPoint P1 = node.Point;
        GeometryPoint P3 = TargetNode.Point;

        if (ProjectData.NetworkMap.Count > 1)
        {
          NodeLabel = node.Label + " [" + node.NetworkName + "]"; 
          TargetNodeLabel = TargetNode.Label + " [" + TargetNode.NetworkName + "]"; 
        }
        else
        {
          NodeLabel = node.Label;
          TargetNodeLabel = TargetNode.Label;
        }

        // For example, node labels CB1 and CB2 give the gutter label "CB1-CB2 Gutter".
        String Description = string.Format("{0}-{1} Gutter", NodeLabel, TargetNodeLabel);
        SetValue(GutterLabelField, GutterIndex, Description);
      
        // The gutter's active topology field is resolved on every call, with 21 in place of the 20
        // used for the node fields, and kept in GutterActiveTopologyField.
        Int32 stormCriteriaAlt = GetAlternativeId(AlternativeType.HMIActiveTopologyAlternative); 
        this.GutterActiveTopologyField = this.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", 3, 21, stormCriteriaAlt);
        SetValue(GutterActiveTopologyField, GutterIndex, true);
      
      
        GeometryPoint midPoint = new GeometryPoint();
        Double deltaX = 0;
        Double slope = 2; //slope or arbitrary perpendicular is arbitrary
        // The middle vertex is moved off the straight line between the two nodes: deltaX becomes
        // the perpendicular slope, -1 over the segment's slope, except that a nearly flat segment
        // (slope magnitude at most 0.1) uses 1, and a vertical one (|dX| at most 0.0001) uses 0.
        Double dX = P3.X - P1.X;
        if (Math.Abs(dX) > 0.0001)
        {
          deltaX = (P3.Y - P1.Y) / dX;
          if (Math.Abs(deltaX) <= 0.1)
            deltaX = 1;
          else
            deltaX = -1 / deltaX;
        }
        else
        {
          deltaX = 0; //Perpendicular Slope 0
        }

        // Worked example: P1 (0,0) and P3 (10,10) give a segment slope of 1, so deltaX is -1; the
        // midpoint (5,5) moves by 2 in X and by 2 * -1 / 4 = -0.5 in Y, ending at (7, 4.5). A
        // vertical segment from (0,0) to (0,10) gives (2,5).
        midPoint.X = (P1.X + P3.X) / 2;
        midPoint.Y = (P1.Y + P3.Y) / 2;
        midPoint.X += slope;
        midPoint.Y += slope * (deltaX / 4);

        GeometryPoint[] points = new GeometryPoint[3] { P1, midPoint, P3 };
      
        // All three points, including the midpoint already offset by the fixed 2, go through
        // Unit.Feet.ConvertFrom with meters as the other unit in a metric project, or with US
        // survey feet when those are in use; otherwise they are stored as they are.
        if (ProjectData.IsMetric)
        {
          for(Int32 i = 0; i < points.Length; i++)
          {
            points[i].x = Unit.Feet.ConvertFrom(points[i].x, Unit.Meters);
            points[i].y = Unit.Feet.ConvertFrom(points[i].y, Unit.Meters);
          }
        }
        else if (ProjectData.Units.SurveyFeet)
        {
          for (Int32 i = 0; i < points.Length; i++)
          {
            points[i].x = Unit.Feet.ConvertFrom(points[i].x, Unit.USSurveyFoot);
            points[i].y = Unit.Feet.ConvertFrom(points[i].y, Unit.USSurveyFoot);
          }
        }
        SetValue(GutterGeometryField, GutterIndex, points);
        // The catch basin becomes the upstream end of the gutter and the bypass target its
        // downstream end.
        SetValue(GutterUpstreamField, GutterIndex, InitialNode);
        SetValue(GutterDownstreamField, GutterIndex, TargetIndex);
        return;
       }
      // Reached when the target does not exist or is neither a catch basin nor an outfall; the
      // error is filed under the catch basin element type for the current id.
      ProjectData.AddNotification((int)DomainElementType.CatchBasinElementManager, CurrentId, NotificationLevel.Error, "MXInvalidTargetNode");
    }

    /// <summary>
    /// Sets CatchBasin specific domian data
    /// </summary>
    /// <param name="node"></param>
    /// <param name="CurrentId"></param>
    public void SetCatchBasinData(MXNetworkNode node, int CurrentId)
    {
      // Configuration
      if (node.Shape == 1)
      {
        // Shape 1 is circular and sized by diameter; any other shape is a box sized by length and
        // width. The same size fields are written again under the top properties below.
        SetValue(this.DiameterField, CurrentId, node.Diameter);
        SetValue(this.StructureType, CurrentId, GravityStructureType.Circular);
      }
      else
      {
        SetValue(this.LengthField, CurrentId, node.Length);
        SetValue(this.WidthField, CurrentId, node.Width);
        SetValue(this.StructureType, CurrentId, GravityStructureType.Box);
      }
      // Inlet Properties
      if (node.DisableInletCalculation)
      {
        // With inlet calculation disabled, the inlet becomes generic with a fixed maximum
        // capacity; otherwise only the capture efficiency percentage is written.
        SetValue(this.InletTypeField, CurrentId, Syrofen.Domain.LibraryObjects.InletType.Generic);
        SetValue(this.MaximumCapacityField, CurrentId, node.Capacity); 
      }
      else
      {
        SetValue(this.PercentCaptureEfficiency, CurrentId, node.CaptureEfficiency);
      }
      SetValue(this.OnGradeManningsN, CurrentId, node.OnGradeManningsN);
      SetValue(this.GrateCloggingFactorField, CurrentId, node.BlockageFactor);
      // Gutter Properties
      SetValue(this.ProfileTypeField, CurrentId, node.InletLocationType);
      SetValue(this.DepressedGutterField, CurrentId, node.DepressedGutter);
      SetValue(this.GutterCrossSlopeField, CurrentId, node.GutterCrossSlope);
      SetValue(this.GutterWidthField, CurrentId, node.GutterWidth);
      SetValue(this.GutterMaxDepthField, CurrentId, node.MaximumGutterDepth); 
      if (node.InletLocationType == 0) //One-Sag
      {
        // Longitudinal slope and the bypass gutter apply only to location type 0. The gutter is
        // attempted only when none exists yet for this node and a bypass target is set; because
        // BuildGutter leaves the flag false while the target has no HMId, a later call can still
        // create it.
        SetValue(this.LongitudinalSlopeField, CurrentId, node.LongitudinalSlope);
        if (!node.GutterHasBeenCreated && node.HasByPassTarget)
        {
          BuildGutter(node, CurrentId);
        }
      }
      // A road cross slope of exactly 0 is not written, so the field keeps its existing value.
      if (node.RoadCrossSlope != 0)
      {
        SetValue(this.RoadCrossSlopeField, CurrentId, node.RoadCrossSlope);
      }
      
      // Local Inlet Constraints
      if (node.PondedDepth > 0 || node.PondedWidth > 0)
      {
        // Ponded values take precedence: each is written only when positive, and the
        // local-constraint flag is set when either one is. Only when both are at most 0 does a
        // positive allowable gutter flow width become the spread in sag. For example, width 0 and
        // depth 0.3 write only the sag depth, while both at 0 with an allowable width of 2 write a
        // spread of 2. When none is positive, the flag is not set.
        if (node.PondedWidth > 0)
        {
          SetValue(this.SpreadInSagField, CurrentId, node.PondedWidth); 
        }
        if (node.PondedDepth > 0)
        {
          SetValue(this.DepthInSagField, CurrentId, node.PondedDepth);
        }
        SetValue(this.SpecifyLocalInletConstraintsField, CurrentId, true);
      }
      else if (node.AllowableGutterFlowWidth > 0)
      {
        SetValue(this.SpreadInSagField, CurrentId, node.AllowableGutterFlowWidth);
        SetValue(this.SpecifyLocalInletConstraintsField, CurrentId, true); 
      }

      // Grate & Curb properties
      switch (node.MXType)
      {
        // Grated types write grate length, side-entry and interceptor types write curb length, and
        // the combined type writes both; any other MX type writes neither.
        case ((int)NodeType.GRATED): //Catch Basin With Grate
          {
            SetValue(this.GrateLengthField, CurrentId, node.GrateLength);
            break;
          }
        case ((int)NodeType.SIDEENTRY): //Catch Basin With Curb
          {
            SetValue(this.CurbLengthField, CurrentId, node.CurbLength);
            break;
          }
        case ((int)NodeType.GRATEDSIDEENTRY): //CatchBasin With Curb and Grate
          {
            SetValue(this.CurbLengthField, CurrentId, node.CurbLength);
            SetValue(this.GrateLengthField, CurrentId, node.GrateLength);
            break;
          }
        case ((int)NodeType.INTERCEPTOR):
          {
            SetValue(this.CurbLengthField, CurrentId, node.CurbLength);
            break;
          }
      }
      // Top Properties
      if(node.Shape == 1) //Circular
      {
        SetValue(this.DiameterField, CurrentId, node.Diameter);
      }
      else
      {
        SetValue(this.LengthField, CurrentId, node.Length);
        SetValue(this.WidthField, CurrentId, node.Width);
      }
      SetValue(this.RimField, CurrentId, node.RimElevation);
      if (node.SetRimToGroundElevation)
      {
        SetValue(this.SetRimToGroundField, CurrentId, true);
      }
      else
      {
        SetValue(this.SetRimToGroundField, CurrentId, false);
      }
      SetValue(this.GroundField, CurrentId, node.GroundElevation);
      // Invert, Sump Depth, Drop and Crown Offset
      SetValue(this.DesignStructureElevationField, CurrentId, node.DesignInvert);
      // Invert, sump depth and drop are handled as in SetManholeData, but no pipe-matching field
      // is written for catch basins.
      SetValue(this.InvertField, CurrentId, node.Invert);
      SetValue(this.SumpDepthField, CurrentId, node.SumpDepth);
      if (node.HasDrop)
      {
        SetValue(this.DesignLocalMatchlineOffsetField, CurrentId, node.Drop);
      }

      //Junction Loss Method
      switch (node.JunctionLossType)
      {
        // Junction loss and HEC-22 benching map exactly as in SetManholeData, including a flat
        // bench that becomes a depressed floor only with a positive sump depth.
        case ((int)JunctionLoss.SELECTED):
          {
            SetValue(this.HeadlossType, CurrentId, HeadlossMethodType.Standard);
            SetValue(this.StandardHeadloss, CurrentId, node.JunctionLossValue);
            break;
          }
        case ((int)JunctionLoss.SPECIFIED):
          {
            SetValue(this.HeadlossType, CurrentId, HeadlossMethodType.Standard);
            SetValue(this.StandardHeadloss, CurrentId, node.JunctionLossValue);
            break;
          }
        case ((int)JunctionLoss.HEC22):
          {
            SetValue(this.HeadlossType, CurrentId, HeadlossMethodType.Manhole_HEC22);
            switch (node.Hec22BenchType)
            {
              case ((int)Hec22Bench.FULL):
                {
                  SetValue(this.Hec22BenchMethod, CurrentId, Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.FullBench);
                  break;
                }
              case ((int)Hec22Bench.HALF):
                {
                  SetValue(this.Hec22BenchMethod, CurrentId, Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.HalfBench);
                  break;
                }
              case ((int)Hec22Bench.FLAT):
                {
                  if (node.SumpDepth > 0)
                  {
                    SetValue(this.Hec22BenchMethod, CurrentId, Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.DepressedFloor);
                  }
                  else
                  {
                    SetValue(this.Hec22BenchMethod, CurrentId, Syrofen.Hydraulics.HeadLossMethods.Hec22BenchingType.None);
                  }
                  break;
                }
            }
            break;
          }
      }
      // Local Design Data
      SetValue(this.DesignInletDesignField, CurrentId, false);

    }
  }
}
