namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  using Syrofen.Calculations.StormSewer;
  using Syrofen.Calculations.StormSewer.Validation;
  using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
  using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
  using Syrofen.Domain;
  using Syrofen.Domain.ModelingObjects.Dynamic;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Framework;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  using Syrofen.Support.User;
  using Syrofen.SwmmInputBuilder;

  /// <summary>
  /// Base adapter that writes one pump element as a row of the PUMPS section, resolving its inlet
  /// and outlet nodes from the model topology. Subclasses supply the element type and the field
  /// that holds the pump definition.
  /// </summary>
  public abstract class BasePumpSwmmInputAdapter : GarvivikElementSwmmInputAdapter
  {
    #region Fields

    /// <summary>The maximum depth (ft) of the junction made at a pump that discharges into a real pipe.</summary>
    private const int SurrogateJunctionMaxDepth = 10;
    private string m_strStartNode = string.Empty;
    private string m_strStopNode = string.Empty;
    /// <summary>
    /// Stays 0 until EstablishUpstream runs; the pump-to-pump check treats 0 as no upstream
    /// element.
    /// </summary>
    private int m_intStartID;
    /// <summary>
    /// -1 means no downstream link has been established; IsLinkVirtual treats -1 as not virtual.
    /// </summary>
    private int m_intDownstreamLinkID = -1;
    private int m_intIncomingLinkID = -1;

    private SwmmPumpsInputAdapter m_PumpSection;
    private SwmmDataHelper.DataChunk _BasePumpData;
    private SwmmDataHelper.DataChunk _LinkData;
    private ArrayList m_PumpControls;
    private bool m_HasNonVirtualPipes;
    private bool m_SuctionIsNode;
    private string m_SuctionNodeLabel;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor 
    /// </summary>
    /// <param name="el">Pump and Pump Station in Garvivik Storm</param>
    /// <param name="domainDataSet">DomainDataSet that Pump and Pump Station Belong To</param>
    /// <param name="file">SWMM file</param>
    /// <param name="hhRunner">HH Runner</param>
    public BasePumpSwmmInputAdapter(IDomainElement el, DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
      : base(el, domainDataSet, file, hhRunner, builder)
    {
      this.InitalizeFields();//For Pump and Pump Station
    }

    /// <summary>
    /// Initalization 
    /// </summary>
    /// <remarks>Called by the constructor above</remarks>
    private void InitalizeFields()
    {
      // Pump fields are read in bulk for the element itself, while link fields are read per link
      // ID because several links are looked up for each pump.
      SwmmDataHelper.DataManager manager = new SwmmDataHelper.DataManager();

      // the items we need to export
      manager.AddEntry("HMIGeometry", DomainElementType.PumpElementManager, AlternativeType.HmiDataSetGeometryAlternative, false, DataChunkletType.Bulk);
      manager.AddEntry("Physical_InvertElevation", DomainElementType.PumpElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
      manager.AddEntry("PumpStatus", DomainElementType.PumpElementManager, AlternativeType.InitialSettingsAlternative, true, DataChunkletType.Bulk);
      manager.AddEntry(this.PumpDefinitionIDLabel, this.PumpType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);

      // our exporter manager will manage our data chunk
      _BasePumpData = SwmmDataHelper.Instance.GetDataChunk(manager);

      //link info
      manager = new SwmmDataHelper.DataManager();
      manager.AddEntry("Physical_IsVirtual", DomainElementType.PressurePipeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
      manager.AddEntry("HMITopologyStartNodeID", DomainElementType.PressurePipeElementManager, AlternativeType.HMIDataSetTopologyAlternative, false,DataChunkletType.Individual);
      manager.AddEntry("HMITopologyStopNodeID", DomainElementType.PressurePipeElementManager, AlternativeType.HMIDataSetTopologyAlternative, false,DataChunkletType.Individual);
      manager.AddEntry("ConduitShape", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false,DataChunkletType.Individual);
      manager.AddEntry("HMIActiveTopologyIsActive", DomainElementType.PressurePipeElementManager, AlternativeType.HMIActiveTopologyAlternative, false, DataChunkletType.Individual);
      this._LinkData = SwmmDataHelper.Instance.GetDataChunk(manager);
    }

    #endregion

    #region Methods

    #region SWMM INI Building

    /// <summary>
    /// Build The Ini Items In SWMM File
    /// </summary>
    public override void BuildSwmmInputSections()
    {
      // The collections are reset here rather than in the constructor, so each build starts
      // without leftover controls or a stale non-virtual-link flag.
      this.m_PumpSection = (SwmmPumpsInputAdapter)this.InputFile.GetSection("PUMPS");
      this.m_PumpControls = new ArrayList();
      this.m_HasNonVirtualPipes = false;
      // The nodes must be resolved before BuildPump, because the row takes its InletNode and
      // OutletNode from StartNode and StopNode.
      InitializeStartAndStopLabels();//For Pump and Pump Station
      BuildPump();
    }

    protected string GetPumpLabel()
    {
      return GetSwmmElementLabel();
    }

    private void BuildPump()
    {
      SwmmInputRow row = this.m_PumpSection.NewInputRow();
      Builder.Pumps.Add(this.IDomainElement.Id);

      row.SetValue("Name", this.GetPumpLabel());
      row.SetValue("InletNode", this.StartNode);
      row.SetValue("OutletNode", this.StopNode);

      // A null definition ID writes "*" as the pump curve instead of a curve name.
      object pumpID = _BasePumpData.GetValue(this.PumpDefinitionIDLabel, this.IDomainElement.Id);
      if (pumpID != null)
      {
        UsedSupportElementManager.Instance.AddSupportElementID((int)pumpID);
        string curveLabel = this.DynamicDomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager).Element((int)pumpID).Label;
        // Spaces become underscores because SWMM input fields are separated by whitespace, so a
        // label like "Pump A" is written as "Pump_A".
        row.SetValue("PumpCurve", curveLabel.Replace(" ", "_"));       
      }
      else
      {
        row.SetValue("PumpCurve", "*");
      }

      
      //Pump Status In Garvivik:
      //"ON", "OFF";
      PumpInitialSettingEnum status = (PumpInitialSettingEnum)_BasePumpData.GetValue("PumpStatus", IDomainElement.Id);
      // Any status other than Off, including an unrecognised value, is written as ON.
      if (status == PumpInitialSettingEnum.On)
      {
        row.SetValue("InitialStatus", "ON");
      }
      else if (status == PumpInitialSettingEnum.PumpInitialOffType)
      {
        row.SetValue("InitialStatus", "OFF");
      }
      else
      {
        row.SetValue("InitialStatus", "ON");
      }
      // The non-virtual-pipe warning comes after the row is written; the row is still emitted with
      // a surrogate outlet junction.
      BuildControls(row);
      //All Links (apart from upstream outgoing link and downstream incoming link) connected to this pump should be virtual links
      if (m_HasNonVirtualPipes)
      {
        AddNonVirtualLinkWarning();
      }
    }

    #endregion

    protected abstract Syrofen.Domain.DomainElementType PumpType { get;} 

    protected virtual void BuildControls(SwmmInputRow row)
    {
    }

    protected abstract string PumpDefinitionIDLabel { get; }

    #region Pump Related

    /// <summary>
    /// Initalizes the StartNode and StopNode
    /// The Start Node is the more Upstream label
    /// The Stop Node is the more downstream label
    /// Called by BuildSwmmInputSections
    /// </summary>
    private void InitializeStartAndStopLabels()
    {
      // When the validator rejects the downstream link, neither node is set and both labels stay
      // empty.
      // A storm pump is a point node (137, 139) without HMITopologyDownstreamLinkID: its downstream link is the link it starts.
      HmIDCollection startedLinks = ((IDomainDataSetSearch)DynamicDomainDataSet).GetOutcomingLinkIDsFromNode(this.IDomainElement.Id);
      int? downstreamLinkID = startedLinks.Count > 0 ? startedLinks[0] : null;
      bool isValid = Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance[
                      MessageKeys.SwmmPumpDownstreamLinkIDInvalid].Validate(this.IDomainElement.Id, this.IDomainElement.DomainElementTypeID, 
                                                                            downstreamLinkID, "domainTopologyDownstreamLinkIDLabel");

      if (isValid)
      {
        // Downstream is resolved first because the incoming-link search excludes this downstream
        // link ID.
        EstablishDownstream(downstreamLinkID.Value);
        int incomingLinkID = this.FindActiveIncomingLinkID(downstreamLinkID.Value);
        // Zero means no active link other than the downstream one, so the pump is reported as
        // disconnected and the start node stays empty.
        if (incomingLinkID == 0)
        {
          AddDisconnectedPumpUserNotification();
          return;
        }

        EstablishUpstream(incomingLinkID);

        #region Check bad case: pump connected to another pump
        int otherID = this.GetNonPumpID(downstreamLinkID.Value);
        // This reports a pump only when its upstream element is not a pump but its downstream
        // element is.
        if (m_intStartID != 0 &&
            this.DynamicDomainDataSet.DomainElementTypeID(m_intStartID) != (int)DomainElementType.PumpElementManager &&
            otherID != 0 &&
            this.DynamicDomainDataSet.DomainElementTypeID(otherID) == (int)DomainElementType.PumpElementManager)
        {
          Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.SwmmPumpToPump].ApplyUserNotificationWithoutValidating
            (this.CurrentID, this.ElementType);
        }
        #endregion
      }
    }

    /// <summary>
    /// Find the upstream active link:
    /// if none active, return 0
    /// if exactly one active, return it
    /// if more than one active, report error and return one of the upstream
    /// 
    /// Note: the exported downstreamID will be excluded
    /// </summary>
    /// <param name="downstreamID"></param>
    private int FindActiveIncomingLinkID(int downstreamID)
    {
      IDomainDataSetSearch ds = DynamicDomainDataSet;
      HmIDCollection inlinks = ds.GetIncomingLinkIDsToNode(this.IDomainElement.Id);
      HmIDCollection outlinks = ds.GetOutcomingLinkIDsFromNode(this.IDomainElement.Id);
      // Both incoming and outgoing links count, because a binding link may be drawn in either
      // direction; the downstream link is skipped.
      List<int> links = new List<int>();
      foreach (int id in inlinks)
      {
        if (id != downstreamID && this.IsLinkActive(id))
        {
          links.Add(id);
        }
      }
      foreach (int id in outlinks)
      {
        if (id != downstreamID && this.IsLinkActive(id))
        {
          links.Add(id);
        }
      }
      if (links.Count == 0)
      {
        return 0;
      }
      else if (links.Count == 1)
      {
        return links[0];
      }
      else
      {
        // With more than one candidate, the first one found is still used after the notification,
        // so the export goes on.
        this.AddTooManyBindingLinksUserNotification();
        return links[0];
        
      }
    }

    /// <summary>
    /// for binding links
    /// called by FindActiveIncomingLinkID
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool IsLinkActive(int id)
    {
      return (bool)this._LinkData.GetValue("HMIActiveTopologyIsActive", id);
    }

    private void AddDisconnectedPumpUserNotification()
    {
      Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.SwmmPumpDisconnected]
        .ApplyUserNotificationWithoutValidating(CurrentID, this.ElementType);
    }

    private void AddTooManyBindingLinksUserNotification()
    {
      Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.SwmmPumpTooManyBindingLinks]
        .ApplyUserNotificationWithoutValidating(CurrentID, this.ElementType);
    }

    private void AddNonVirtualLinkWarning()
    {
      Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.SwmmPumpNonVirtualLink].
        ApplyUserNotificationWithoutValidating(CurrentID, this.ElementType);
    }

    /// <summary>
    /// Determine the upstream structure
    /// </summary>
    /// <param name="incomingLinkID"></param>
    private void EstablishUpstream(int incomingLinkID)
    {
      this.m_intIncomingLinkID = incomingLinkID;

      // we know incomingLink are (STO-F) PIPE/VIRLINK or (PUMPSTATION-F) PIPE/VIRLINK, 
      // so startElement may be STO or PUMPSTATION
      this.m_SuctionIsNode = true;
      this.m_intStartID = this.GetNonPumpID(incomingLinkID);
      if (m_intIncomingLinkID !=0 && !this.IsLinkVirtual(incomingLinkID))
      {
        // user notification
        Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance[MessageKeys.DisconnectedPumpNonVirtualIncomingLink].Validate(
          this.IDomainElement.Id, this.IDomainElement.DomainElementTypeID, -1, GetElementLabel(incomingLinkID, null));

      }
      // When the upstream element is a node or manhole with an upstream pond set, the pond ID
      // replaces it as the start element.
      int elementType = this.DynamicDomainDataSet.DomainElementTypeID(this.m_intStartID);

      if (elementType == (int)DomainElementType.BaseNodeElementManager || elementType == (int)DomainElementType.ManholeElementManager)
      {
        IField upstreamPondIDField = this.DynamicDomainDataSet.FieldManager.DomainElementField("Physical_UpstreamPondID", (int)AlternativeType.PhysicalAlternative, elementType);
        object o = upstreamPondIDField.GetValue(this.m_intStartID);
        if (o != null)
        {
          this.m_intStartID = (int)o;
        }
      }
      // A positive pump ID maps to the upstream element here, while a negative pump ID maps to the
      // downstream element or surrogate.
      Builder.ElementCodes.Add(this.IDomainElement.Id, this.m_intStartID);
      // The label is captured before the start label is overwritten, so it holds the earlier start
      // label, which is empty unless something set it first.
      this.m_SuctionNodeLabel = this.m_strStartNode;
      this.m_strStartNode = Syrofen.SwmmInputBuilder.SwmmExportLibrary.GetSwmmElementLabel(this.m_intStartID, this.DynamicDomainDataSet);
    }

    /// <summary>
    /// initialize the m_strStopNode
    /// </summary>
    /// <param name="downstreamLinkID"></param>
    private void EstablishDownstream(int downstreamLinkID)
    {
      this.m_intDownstreamLinkID = downstreamLinkID;

      // A virtual downstream link lets the pump discharge straight into the real node on the other
      // end. A real pipe instead needs a made-up junction that the pipe can start from.
      if (this.IsLinkVirtual(downstreamLinkID))
      {
        int downstreamID = this.GetNonPumpID(downstreamLinkID);
        this.m_strStopNode = Syrofen.SwmmInputBuilder.SwmmExportLibrary.GetSwmmElementLabel(downstreamID, this.DynamicDomainDataSet);
        Builder.ElementCodes.Add(-this.IDomainElement.Id, downstreamID);
      }
      else
      {
        this.m_HasNonVirtualPipes = true;
        // make up the node
        this.m_strStopNode = this.JunctionLabel.Replace(" ", "_");
        this.ConstructDownstreamSurrogateNode(downstreamLinkID, this.m_strStopNode);
      }
    }

    /// <summary>
    /// .INI and conduit stuff handled elsewhere
    /// </summary>
    /// <param name="concreteLinkID">the non-virtual downstream link</param>
    /// <param name="label">the label of the surrogate node</param>
    private void ConstructDownstreamSurrogateNode(int concreteLinkID, string label)
    {
      // The surrogate junction is keyed by the negated pump ID, which matches the ElementCodes key
      // used for downstream elements.
      double invert = CreateSurrogateJunction(label, -IDomainElement.Id);
      // The node has the junction's invert and maximum depth, so the conduit the pump starts gets no offset from it.
      NetworkNode node = new NetworkNode(CurrentID, label, (DomainElementType)ElementType);
      node.BottomElevation = invert;
      node.TopElevation = invert + SurrogateJunctionMaxDepth;
      SwmmDataHelper.Instance.NetworkMap.AddNode(node);
    }

    /// <summary>
    /// Create a surrogate junction
    /// </summary>
    /// <param name="label"></param>
    /// <param name="id"></param>
    /// <returns>The junction's invert, the pump's.</returns>
    private double CreateSurrogateJunction(string label, int id)
    {
      SwmmJunctionInputSection junctionSec = (SwmmJunctionInputSection)this.InputFile.GetSection("JUNCTIONS");
      SwmmInputRow junctionSecRow = junctionSec.NewInputRow();
      Builder.Manholes.Add(id);
      junctionSecRow.SetValue("Name", label);
      // The junction takes the pump's own invert and position, so it sits where the pump is.
      double invert = (double)_BasePumpData.GetValue("Physical_InvertElevation", this.IDomainElement.Id);
      //Node invert elevation
      junctionSecRow.SetValue("Invert", invert, Unit.Feet, this.InputFile.UnitSystem);
      //Node initial depth
      junctionSecRow.SetValue("InitialDepth", "0");
      //Node maximum depth
      junctionSecRow.SetValue("MaxDepth", SurrogateJunctionMaxDepth.ToString(System.Globalization.CultureInfo.InvariantCulture));
      //Node maximum surcharge depth
      junctionSecRow.SetValue("SurchargeDepth", "100000");
      //Node coordinates
      SwmmCoordinateInputSection coordinatesSec = (SwmmCoordinateInputSection)this.InputFile.GetSection("COORDINATES");
      SwmmInputRow coordinatesSecRow = coordinatesSec.NewInputRow();
      GeometryPoint referencePoint = (GeometryPoint)_BasePumpData.GetValue("HMIGeometry", this.IDomainElement.Id);
      coordinatesSecRow.SetValue("Node", label);
      coordinatesSecRow.SetValue("X-Coord", referencePoint.X, Unit.Feet, this.InputFile.UnitSystem);
      coordinatesSecRow.SetValue("Y-Coord", referencePoint.Y, Unit.Feet, this.InputFile.UnitSystem);
      return invert;
    }

    /// <summary>
    /// Failsafe that assumes a link isn't virtual
    /// </summary>
    /// <param name="linkID"></param>
    /// <returns></returns>
    private bool IsLinkVirtual(int linkID)
    {
      // Both -1 (unset) and 0 (no link) count as not virtual.
      if (linkID == -1 || linkID == 0)
      {
        return false;
      }
      else
      {
        int elementType = this.DynamicDomainDataSet.DomainElementTypeID(linkID);
        switch (elementType)
        {
          case (int)DomainElementType.ConduitElementManager:
            return this.GetConduitIsVirtual(linkID);
          case (int)DomainElementType.PressurePipeElementManager:
            return this.GetPressurePipeIsVirtual(linkID);               
          default:
            return false;
        }
      }
    }

    /// <summary>
    /// A link has two ends; this returns whichever end is not this pump. If the pump is the start
    /// node, the stop node is returned.
    /// </summary>
    private int GetNonPumpID(int linkID)
    {
      int startID = (int)_LinkData.GetValue("HMITopologyStartNodeID", linkID);
      if (startID != this.IDomainElement.Id)
      {
        return startID;
      }
      else
      {
        return (int)_LinkData.GetValue("HMITopologyStopNodeID", linkID);
      }
  
    }

    #endregion

    #endregion 

    #region Properties
    private string JunctionLabel
    {
      get
      {
        // For example, a pump labelled "P-1" gives "P-1_Junction"; spaces are replaced when the
        // label is used.
        return this.GetSwmmElementLabel() + "_Junction";
      }
    }
    /// <summary>
    /// Schedules
    /// </summary>
    public ArrayList Controls
    {
      get
      {
        return this.m_PumpControls;
      }
    }

    public string StartNode
    {
      get
      {
        return this.m_strStartNode;
      }
    }

    public string StopNode
    {
      get
      {
        return this.m_strStopNode;
      }
    }
    public bool IsDownstreamDummyConduit
    {
      get
      {
        return this.IsLinkVirtual(this.m_intDownstreamLinkID);
      }
    }
    /// <summary>
    /// This always returns true, whatever the incoming link is.
    /// </summary>
    public bool IsIncomingDummyConduit
    {
      get
      {
        return true;
      }
    }

    public int DownstreamLinkID
    {
      get
      {
        return this.m_intDownstreamLinkID;
      }
    }

    public int IncomingLinkID
    {
      get
      {
        return this.m_intIncomingLinkID;
      }
    }
    #endregion

    #region The "not so useful methods"
    private bool GetPressurePipeIsVirtual(int linkID)
    {
      return (bool)this._LinkData.GetValue("Physical_IsVirtual", linkID);
    }

    private bool GetConduitIsVirtual(int linkID)
    {
      ConduitShapeEnum shape = (ConduitShapeEnum)_LinkData.GetValue("ConduitShape", linkID);
      return shape == ConduitShapeEnum.Virtual;
    } 
    #endregion

    protected int StartID
    {
      get
      {
        return this.m_intStartID;
      }
    }

    protected bool SuctionIsNode
    {
      get
      {
        return this.m_SuctionIsNode;
      }
    }

    /// <summary>
    /// For Pump Station, this field will be the Pump Station label
    /// </summary>
    protected string SuctionNodeLabel
    {
      get
      {
        return this.m_SuctionNodeLabel;
      }
    }

    public void Validate()
    {
      // Binding links are counted as a valid way to connect the pump to its outlet structure.
      const bool bindingLinkSupported = true;
      
      IModelingElement modelingElement = this.IDomainElement;
      PumpValidation pumpValidation = new PumpValidation(
        modelingElement.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID,
        (IDomainElementManager)modelingElement.Manager,
        this.Notifications,
        modelingElement.Manager.DomainDataSet);
      pumpValidation.ValidatePumpConnectedToOutletStructure(modelingElement.Id, bindingLinkSupported);

    }
  }
}
