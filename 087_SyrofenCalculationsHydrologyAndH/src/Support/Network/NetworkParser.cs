/*
 * Builds the node, link and miscellaneous header lists that a hydrology engine loads, working from
 * the active network, and decides which runoff type the run uses. Parse is the entry point. It
 * checks the catchment runoff-method mix and orphaned nodes, then walks active catchments, LID
 * devices, virtual conduits, other conduits and pond routes in that fixed order. For each element
 * it asks a data loader for headers and files them under the NODES, LINKS and MISC keys of the
 * caller's Headers dictionary. Node active flags are cached once in the constructor, and every
 * step reads that cache. Topology problems become notifications in UserNotifications when
 * validating; many of them throw EngineFatalErrorException otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library.Network;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Rainfall;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Network
{
  
  /// <summary>
  /// Dispose is empty, so disposing an instance releases nothing. The ID collections it selects are
  /// disposed inside the methods that create them.
  /// </summary>
  public class NetworkParser : INetworkParser, IDisposable
  {
    #region Class Constants
    //NOTE: these need to match the keys in the Hydrology calculation form loader blocks
    protected readonly string NODES = "NODES";
    protected readonly string LINKS = "LINKS";
    protected readonly string MISC = "MISC";
    #endregion
    #region Fields
    /// <summary>
    /// Records each composite outlet structure whose headers are already in MISC, so a structure
    /// shared by several pond routes is loaded once. It is created on first use through
    /// OutletStructureMap.
    /// </summary>
    private IDictionary<int, int> m_outletStructureMap = null;
    #endregion

    #region Properties
    /// <summary>
    /// Created as a List in the constructor. Several methods cast it to List for AddRange and
    /// FindIndex, so it must stay a List.
    /// </summary>
    public IList<IUserNotification> UserNotifications { get; private set; }
    /// <summary>
    /// The caller's dictionary, filled in place. Parse casts Headers[MISC] to List for FindAll, and
    /// other methods cast the lists for AddRange, so every list must be a List&lt;IDataHeader&gt;.
    /// </summary>
    public IDictionary<string, IList<IDataHeader>> Headers { get; private set; }
    #endregion
    #region Constructors
    /// <summary>
    /// Stores the collaborators and fills the node active cache, so an instance is ready for Parse
    /// straight after construction.
    /// </summary>
    public NetworkParser(IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, 
      IEngineFeedback engineFeedback, INumericalEngineInput engineInput, IDictionary<string, IList<IDataHeader>> headers)
    {
      DataReader = dataReader;
      DomainDataSet = domainDataSet;
      EngineFeedback = engineFeedback;
      EngineInput = engineInput;
      UserNotifications = new List<IUserNotification>();
      Headers = headers;
      // Starts empty and is filled only by ProcessCatchments through
      // InitializeOutflowNodeReverseMap.
      OutflowNodeReverseMap = new Dictionary<int, int>();
      // Must run after DomainDataSet is assigned because it reads fields through it. Being
      // virtual, an override runs before any subclass constructor body, so it cannot rely on
      // subclass fields set there.
      LoadIsActiveCaches();
    }
    #endregion

    #region Methods

    /// <summary>
    /// Returns -1 when there is no usable network or catchment validation failed, 1 when MISC holds
    /// any unit hydrograph header, and 2 otherwise. With isValidating false, the first topology
    /// error throws EngineFatalErrorException instead of being collected.
    /// </summary>
    public int Parse(bool isValidating)
    {
      // Starts at -1, so a failed catchment mix check returns -1 unless ValidateNullGlobalRainfall
      // changes it.
      int runoffType = -1;

      // IDs come back sorted by label, so catchment add links are built and their headers appended
      // in label order.
      HmIDCollection catchmentIDs = GetActiveElementIDs((int)DomainElementType.CatchmentElementManager);
      // Returns null unless the active catchments mix modified rational with the rational method
      // type.
      IUserNotification notification = ValidateCatchments(catchmentIDs);
      ((List<IUserNotification>)UserNotifications).AddRange(ValidateForOrphanedNodes());

      // A mix error skips all header building, so Parse adds nothing to the header lists in that
      // case.
      if (notification == null)
      {
        if (catchmentIDs.Count > 0)
        {
          // The steps append to the shared lists in this order: catchment links first, then LIDs,
          // virtual links, reaches and pond routes. That order is the order headers appear in
          // NODES, LINKS and MISC.
          ProcessCatchments(catchmentIDs, isValidating);
          ProcessLIDs(isValidating);
          ProcessVirtualLinks(isValidating);
          ProcessReachRoutes(isValidating);
          ProcessPondRoutes(isValidating);
        }
        else
        {
          // With no active catchments, NODES and LINKS are emptied even if the caller pre-filled
          // them, so the check below always reports no network. MISC is left as it is.
          Headers[NODES].Clear();
          Headers[LINKS].Clear();
        }

        // Either list being empty counts as no usable network. A network of reaches whose loaders
        // all failed ends here too, because failed reaches add nothing to LINKS.
        if (Headers[NODES].Count == 0 || Headers[LINKS].Count == 0)
        {
          IUserNotification noNetworkNotification = new CalculationUserNotification(2, NotificationLevel.Error,
            "NetworkNoNodesLinks", "PreCalculationSource", DomainDataSet.ScenarioManager.ActiveScenarioID,
            string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
          UserNotifications.Add(noNetworkNotification);
          runoffType = -1;
        }
        else
        {
          // The runoff type is decided by what the loaders wrote to MISC, not by the catchment
          // settings. One unit hydrograph header of any of the three kinds makes the whole run
          // type 1 (an SCS network, as the solver numbers the runoff types).
          IList<IDataHeader> hydrographHeaders = ((List<IDataHeader>)Headers[MISC]).FindAll(h =>
            h.FormType == DataType.FRMHYDSCS0 ||
            h.FormType == DataType.FRMHYDUH ||
            h.FormType == DataType.FRMHYDGUH);

          // List.FindAll returns an empty list rather than null, so the count decides the branch.
          if (hydrographHeaders != null && hydrographHeaders.Count > 0)
          {
            runoffType = 1;
          }
          else
          {
            runoffType = 2;
          }
        }
      }
      else
      {
        UserNotifications.Add(notification);
      }

      // Runs even when runoffType is -1. In that case neither storm-type check applies, and only
      // the null-rainfall path can change the result.
      ValidateGlobalRainfall(ref runoffType);

      return runoffType;
    }

    public void Dispose()
    {
    }

    #region Helper Methods

    /// <summary>
    /// Copies the active flags of base nodes and then of ponds into one cache. Link ends and
    /// catchment outflow nodes are looked up there, so a pond counts as a node for those checks.
    /// </summary>
    protected virtual void LoadIsActiveCaches()
    {
      IField isActive = DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      // The dictionary returned by GetValues becomes the cache itself. The pond entries below are
      // added straight into it.
      m_cacheNodeIsActive = (IHmIDToObjectDictionary)isActive.GetValues();
      isActive = DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      // Pond flags are walked through a plain IDictionaryEnumerator and added entry by entry.
      IDictionaryEnumerator enumerator = isActive.GetValues().GetEnumerator();
      while (enumerator.MoveNext())
      {
        NodeIsActiveCache.Add(enumerator.Key, enumerator.Value);
      }
    }

    /// <summary>
    /// Returns the IDs of elements of the given type whose active-topology flag is true, sorted by
    /// label ascending.
    /// </summary>
    protected virtual HmIDCollection GetActiveElementIDs(int elementTypeID)
    {
      // This empty collection is replaced inside the using block. It is only returned as is if the
      // selection throws before the replacement.
      HmIDCollection ids = new HmIDCollection();

      IDomainElementManager elementManager = DomainDataSet.DomainElementManager(elementTypeID);
      IField isActive = elementManager.DomainElementField(
          "HMIActiveTopologyIsActive",
          "HMIActiveTopology");


      IField field = elementManager.ModelingElementField("Label");

      FilterContextCollection filters = new FilterContextCollection();
      filters.Add(isActive, ComparisonOperator.EqualTo, true);
      SortContextCollection sorts = new SortContextCollection();
      sorts.Add(field, SortOrder.Ascending);

      // The delayed selection is copied into a plain HmIDCollection, so the delayed one can be
      // disposed here and the copy outlives it.
      using (IHmIDDelayedCollection catchmentIDs = elementManager.SelectElementIDs(sorts, filters))
      {
        ids = new HmIDCollection(catchmentIDs.Count);

        for (int i = 0; i < catchmentIDs.Count; i++)
        {
          ids.Add(catchmentIDs[i]);
        }
      }

      return ids;

    }

    /// <summary>
    /// Counts active modified rational catchments and active catchments of RationalMethodType, adds
    /// the subclass hook's count, and reports a mix error only when both totals are above zero.
    /// </summary>
    protected virtual IUserNotification ValidateCatchments(HmIDCollection catchmentIDs)
    {
      IUserNotification notification = null;

      IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

      IField runoffMethodTypeField = manager.DomainElementField("RunoffMethodType",
          "Hydrologic");
      IField isActiveField = manager.DomainElementField("HMIActiveTopologyIsActive",
          "HMIActiveTopology");

      FilterContextCollection filters = new FilterContextCollection();
      filters.Add(isActiveField, ComparisonOperator.EqualTo, true);
      // Both counts filter on the active flag as well. The catchmentIDs argument is used only by
      // the hook.
      filters.Add(runoffMethodTypeField, ComparisonOperator.EqualTo, (int)RunoffMethodTypeEnum.ModifiedRational);

      int modRatCount = 0;
      // Only the count is needed, so the selection is disposed right after reading it.
      using (HmIDCollection modifiedIds = (HmIDCollection)manager.SelectElementIDs(new SortContextCollection(), filters))
      {
        modRatCount = modifiedIds.Count;
      }

      // The same filter collection is reused: it is cleared and rebuilt for the second count.
      filters.Clear();
      filters.Add(isActiveField, ComparisonOperator.EqualTo, true);
      filters.Add(runoffMethodTypeField, ComparisonOperator.EqualTo, (int)RationalMethodType);
      
      int rationalCount = 0;
      using (HmIDCollection rationalIds = (HmIDCollection)manager.SelectElementIDs(new SortContextCollection(), filters))
      {
        rationalCount = rationalIds.Count;
      }

      // Example: 3 modified rational catchments, 0 rational and a hook result of 0 give no
      // notification. With 1 rational catchment, or a hook result of 1, the mix error is returned.
      rationalCount += ValidateRationalMethodImpl(catchmentIDs);
      
      if(modRatCount > 0 && rationalCount > 0)
      {
        notification = ValidateCatchmentCount();
      }

      return notification;
    }

    /// <summary>
    /// Base hook counts no extra catchments, so only catchments stored with RationalMethodType take
    /// part in the mix check.
    /// </summary>
    protected virtual int ValidateRationalMethodImpl(HmIDCollection catchmentIDs)
    {
      return 0;
    }

    /// <summary>
    /// PondPack only checks whether there is mixture of Modified Rational Method and Rational Method.
    /// Subclass will also have to check mixture of Rational Method and US method(modified Rational Method for US).
    /// </summary>
    protected virtual IUserNotification ValidateCatchmentCount()
    {
      // The notification is the same whatever the counts; it carries no element-specific
      // arguments.
      return new CalculationUserNotification(2,
          NotificationLevel.Error, "NetworkInvalidRunoffMethodMix", "PreCalculationSource",
          DomainDataSet.ScenarioManager.ActiveScenarioID, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
    }

    protected virtual IList<IUserNotification> ValidateForOrphanedNodes()
    {
      // Delegates to NetworkValidationLibrary. Parse adds whatever it returns before any other
      // check.
      return NetworkValidationLibrary.ValidateForOrphanedNodes(DomainDataSet);
    }

    /// <summary>
    /// For each active catchment, reads its outflow node, checks that the node exists, has an
    /// allowed type and is active, and then builds an add-link from catchment to node. Each failing
    /// case records its own notification.
    /// </summary>
    protected virtual void ProcessCatchments(HmIDCollection catchmentIDs, bool isValidating)
    {
      IField outflowNodeIDMap = DomainDataSet.FieldManager.DomainElementField("Hydrologic_OutflowNode",
          "Hydrologic", "Catchment");
      ReferenceField outflowNodeIDReference = new ReferenceField(outflowNodeIDMap as IEditField);
      // Outflow values are read only for the given catchment IDs, so catchments outside that set
      // are absent from the dictionary.
      IHmIDToObjectDictionary outflowNodeIDValues
        = (IHmIDToObjectDictionary)outflowNodeIDMap.GetValues(catchmentIDs);

      // Built before any validity check. It therefore also maps outflow nodes of catchments that
      // are rejected below.
      InitializeOutflowNodeReverseMap(outflowNodeIDValues);

      IField catchmentLabelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.CatchmentElementManager);
      IHmIDToObjectDictionary catchmentLabelValues
        = (IHmIDToObjectDictionary)catchmentLabelField.GetValues(catchmentIDs);

      if (EngineFeedback != null)
      {
        // Feedback is optional; every use of EngineFeedback checks for null first.
        EngineFeedback.OnEngineLoadStepStarted(GetDescription(catchmentIDs.Count));
      }

      string engineTypeName = GetActiveEngineTypeName();
      for (int i = 0; i < catchmentIDs.Count; i++)
      {
        int catchmentID = catchmentIDs[i];

        // Progress is reported for i = 0, 5, 10 and so on. With 12 catchments, updates go out at i
        // = 0, 5 and 10.
        if (EngineFeedback != null && i % 5 == 0)
        {
          EngineFeedback.OnEngineLoadProgress(MathLibrary.ComputePercentage(i, catchmentIDs.Count));
        }

        //PondPack runoff summary optimization: only pass active catchments
        if (IsCatchmentValid(isValidating, catchmentID) && catchmentLabelValues.Contains(catchmentID) && outflowNodeIDValues.Contains(catchmentID))
        {
          // A null outflow reference and a reference to an element that no longer exists both
          // produce the same unassigned-outflow notification.
          if (outflowNodeIDValues[catchmentID] != null)
          {
            if(DomainDataSet.Exists((int)outflowNodeIDValues[catchmentID]))
            {
              int outflowNodeID = (int)outflowNodeIDValues[catchmentID];
              
              // The engine name comes from GetActiveEngineTypeName. The base type check ignores
              // it.
              if(IsValidOutflowType(catchmentID, outflowNodeID, engineTypeName))
              {
                //check if inactive
                if (!NodeIsActiveCache.Contains(outflowNodeID) || (bool)NodeIsActiveCache[outflowNodeID])
                {
                  // Reached when the outflow node has no cache entry or is flagged active, so a
                  // node missing from the cache is treated as active here.
                  string label = (string)catchmentLabelValues[catchmentID];
                  CreateCatchmentAddLink(catchmentID, outflowNodeID, label, isValidating);
                }
                //when outflow node specified for the catchment is not active, validate this catchment
                else
                {
                  // Throws when not validating, which stops the whole parse at the first inactive
                  // outflow node.
                  AddInactiveNodeValidation(isValidating, catchmentID);
                }
              }
              else
              {
                // Passes the catchment ID. This notification is only collected, never thrown, even
                // when isValidating is false.
                AddInvalidOutflowNodeValidation(isValidating, catchmentID);
              }
            }
            else
            {
              // Also only collected, never thrown, in both modes.
              AddUnassignedOutflowNodeValidation(catchmentID);
            }
          }
          else
          {
            AddUnassignedOutflowNodeValidation(catchmentID);
          }
        }

        // Cancellation is checked after every catchment, skipped ones included, and aborts with a
        // localized message.
        if (EngineFeedback != null && EngineFeedback.IsCanceled)
        {
          throw new EngineCancelException(TextManager.Current["UserCancelled"]);
        }

      }
    }

    protected virtual string GetActiveEngineTypeName()
    {
      // Base engine name passed to IsValidOutflowType. Overrides can name another engine for their
      // own type checks.
      return "PondPackNumericalEngine";
    }

    /// <summary>
    /// Base does nothing. Parse calls it after catchments and before virtual links.
    /// </summary>
    protected virtual void ProcessLIDs(bool isValidating)
    {
    }

    protected virtual bool IsCatchmentValid(bool isValidating, int catchmentID)
    {
      // Base accepts every catchment, so only the label, outflow and node checks filter them.
      return true;
    }
    protected virtual bool IsValidOutflowType(int catchmentID, int outflowNodeID, string engineTypeName)
    {
      // Decides by the element type of the outflow node. Catchment-to-catchment flow is allowed
      // only when the source catchment uses the FAA method. Conduits, gutters and lateral links
      // are rejected, and any type not listed falls to the default and is rejected.
      DomainElementType outflowNode = (DomainElementType)DomainDataSet.DomainElementTypeID(outflowNodeID);
      switch (outflowNode)
      {
        case DomainElementType.CatchmentElementManager:
          // The runoff method is read through EngineInput for the source catchment, not for the
          // outflow catchment.
          if (((RunoffMethodTypeEnum)EngineInput.GetDomainElementValue(
              "Hydrologic",
              "Catchment",
              "RunoffMethodType",
              catchmentID) == RunoffMethodTypeEnum.FAAMethod))
          {
            return true;
          }
          return false;

        case DomainElementType.ConduitElementManager:
        case DomainElementType.GutterLinkElementManager:
        case DomainElementType.LateralLinkElementManager:
          return false;

        case DomainElementType.GenericNode:
        case DomainElementType.JunctionChamberElementManager:
        case DomainElementType.ManholeElementManager:
        case DomainElementType.StormVirtualLink:
        case DomainElementType.LIDElementManager:
        case DomainElementType.StormLIDCompositeDevice:
          return true;

        case DomainElementType.OutfallElementManager:
        case DomainElementType.PondElementManager:
        case DomainElementType.WetWellElementManager:
          return true;

        default:
          return false;
      }
    }

    /// <summary>
    /// Selects active conduits whose ConduitType is Virtual, sorted by label. Each one whose two
    /// end nodes are both cached as active gets combine-link headers; every other link is reported
    /// as inactive.
    /// </summary>
    protected virtual void ProcessVirtualLinks(bool isValidating)
    {
      IField conduitTypeMap = DomainDataSet.FieldManager.DomainElementField("ConduitType",
        "Physical", "Conduit");
      
      IField isActive = DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
              "HMIActiveTopology", "Conduit");
      
      IField label = DomainDataSet.FieldManager.ModelingElementField("Label",
        ModelingElementType.DomainElement, (int)DomainElementType.ConduitElementManager);

      FilterContextCollection filters = new FilterContextCollection();
      filters.Add(isActive, ComparisonOperator.EqualTo, true);
      filters.Add(conduitTypeMap, ComparisonOperator.EqualTo, (int)ConduitTypeEnum.Virtual);

      SortContextCollection sorts = new SortContextCollection();
      sorts.Add(label, SortOrder.Ascending);
      // The caller owns this collection; the finally block below disposes it.
      HmIDCollection ids = FilterElementIDs((int)DomainElementType.ConduitElementManager, sorts, filters, DomainDataSet);

      try
      {
        IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
        
        IField startNodeMap = manager.DomainElementField("HMITopologyStartNodeID",
            "HMIDataSetTopology");
        IField stopNodeMap = manager.DomainElementField("HMITopologyStopNodeID",
            "HMIDataSetTopology");
        IHmIDToObjectDictionary startNodeIDMap
          = (IHmIDToObjectDictionary)startNodeMap.GetValues(ids);
        IHmIDToObjectDictionary stopNodeIDMap 
          = (IHmIDToObjectDictionary)stopNodeMap.GetValues(ids);

        // Reset for each link. It becomes true only once a link has been handed to LoadAddLink.
        bool isNetworkValid = false;

        for (int i = 0; i < ids.Count; i++)
        {
          int linkID = ids[i];
          isNetworkValid = false;

          // A missing start or stop node skips the checks, and the link ends up with the inactive
          // notification below.
          if (startNodeIDMap[linkID] != null && stopNodeIDMap[linkID] != null)
          {
            int upstreamNodeID = (int)startNodeIDMap[linkID];
            int downstreamNodeID = (int)stopNodeIDMap[linkID];
            //validate link
            if (NodeIsActiveCache.Contains(upstreamNodeID) && NodeIsActiveCache.Contains(downstreamNodeID))
            {
              if ((bool)NodeIsActiveCache[upstreamNodeID] && (bool)NodeIsActiveCache[downstreamNodeID])
              {
                // Zero means no outfall end. For other node types it stays zero and is passed on
                // unchanged.
                int upstreamOutfallID = 0;
                int downstreamOutfallID = 0;

                DomainElementType node = (DomainElementType)DomainDataSet.DomainElementTypeID(upstreamNodeID);
                switch (node)
                {
                  // Outfalls and pond outlet structures cannot be upstream ends. When validating,
                  // the error is collected and the link is still loaded below.
                  case DomainElementType.OutfallElementManager:
                  case DomainElementType.PondOutletStructureElementManager:
                    {
                      IUserNotification notification = new CalculationUserNotification(
                        (int)DomainElementType.ConduitElementManager, NotificationLevel.Error,
                        "NetworkTopologyInvalidUpstreamNodeType",
                        "PreCalculationSource", linkID, string.Empty,
                        DomainDataSet.ScenarioManager.ActiveScenarioID,
                        new object[] {
                        TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.ConduitElementManager)].ToLower(),
                        TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainDataSet.DomainElementTypeID(upstreamNodeID))].ToLower() },
                        new Unit[] { Unit.None, Unit.None }, new string[2], -1);
                      if (!isValidating)
                      {
                        throw new EngineFatalErrorException(notification);
                      }
                      else
                      {
                        UserNotifications.Add(notification);
                      }

                      break;
                    }
                  // A wet well upstream is passed through as the upstream end.
                  case DomainElementType.WetWellElementManager:
                    {
                      upstreamOutfallID = upstreamNodeID;
                      break;
                    }
                }

                node = (DomainElementType)DomainDataSet.DomainElementTypeID(downstreamNodeID);
                switch (node)
                {
                  case DomainElementType.OutfallElementManager:
                    {
                      // An outfall downstream is resolved through its boundary condition. The
                      // result may be a referenced boundary element, the outfall itself, or 0.
                      downstreamOutfallID = GetOutfallNodeID(downstreamNodeID);

                      break;
                    }
                  case DomainElementType.WetWellElementManager:
                    {
                      downstreamOutfallID = downstreamNodeID;
                      break;
                    }
                  case DomainElementType.PondOutletStructureElementManager:
                    {
                      IUserNotification notification = new CalculationUserNotification(
                        (int)DomainElementType.ConduitElementManager, NotificationLevel.Error,
                        "NetworkTopologyInvalidDownstreamNodeType",
                        "PreCalculationSource", linkID, string.Empty,
                        DomainDataSet.ScenarioManager.ActiveScenarioID,
                        new object[] {
                        TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.ConduitElementManager)].ToLower(),
                        TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainDataSet.DomainElementTypeID(downstreamNodeID))].ToLower() },
                        new Unit[] { Unit.None, Unit.None }, new string[2], -1);
                      if (!isValidating)
                      {
                        throw new EngineFatalErrorException(notification);
                      }
                      else
                      {
                        UserNotifications.Add(notification);
                      }

                      break;
                    }
                }

                // In the base CreateAddLink a positive linkID replaces both node IDs in the
                // header, so the two outfall IDs affect only overrides.
                LoadAddLink(CreateAddLink(linkID, upstreamOutfallID, downstreamOutfallID, isValidating));
                    
                // Set even when the switches above recorded an error. This keeps a second,
                // inactive-node notification off the same link.
                isNetworkValid = true;
              }
            }
          }
          
          // The one notification covers missing end nodes, ends absent from the cache and inactive
          // ends alike.
          if(!isNetworkValid)
          {
            IUserNotification notification = new CalculationUserNotification(
                          (int)DomainElementType.ConduitElementManager, NotificationLevel.Error,
                          "NetworkUpstreamDownstreamNodeInactive",
                          "PreCalculationSource", linkID, string.Empty,
                          DomainDataSet.ScenarioManager.ActiveScenarioID);
            if (!isValidating)
            {
              throw new EngineFatalErrorException(notification);
            }
            else
            {
              UserNotifications.Add(notification);
            }
          }
        }
      }
      finally
      {
        // Runs even when a fatal error is thrown mid-loop.
        DisposeLibrary.SafeDispose<HmIDCollection>(ref ids);
      }
    }

    /// <summary>
    /// Selects active conduits that are not virtual, sorted by label, and loads each valid one as a
    /// reach. Its two node headers go to NODES, its extra headers and the nodes' own headers go to
    /// MISC, and the reach header goes to LINKS.
    /// </summary>
    protected virtual void ProcessReachRoutes(bool isValidating)
    {
      IField conduitTypeMap = DomainDataSet.FieldManager.DomainElementField("ConduitType",
        "Physical", "Conduit");

      IField isActive = DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
              "HMIActiveTopology", "Conduit");

      IField label = DomainDataSet.FieldManager.ModelingElementField("Label",
        ModelingElementType.DomainElement, (int)DomainElementType.ConduitElementManager);

      FilterContextCollection filters = new FilterContextCollection();
      filters.Add(isActive, ComparisonOperator.EqualTo, true);
      filters.Add(conduitTypeMap, ComparisonOperator.NotEqualTo, (int)ConduitTypeEnum.Virtual);

      SortContextCollection sorts = new SortContextCollection();
      sorts.Add(label, SortOrder.Ascending);
      HmIDCollection ids = FilterElementIDs((int)DomainElementType.ConduitElementManager, sorts, filters, DomainDataSet);

      try
      {
        IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
        
        IField startNodeMap = manager.DomainElementField("HMITopologyStartNodeID",
            "HMIDataSetTopology");
        IField stopNodeMap = manager.DomainElementField("HMITopologyStopNodeID",
            "HMIDataSetTopology");
        IHmIDToObjectDictionary startNodeIDMap
          = (IHmIDToObjectDictionary)startNodeMap.GetValues(ids);
        IHmIDToObjectDictionary stopNodeIDMap 
          = (IHmIDToObjectDictionary)stopNodeMap.GetValues(ids);
        // Labels of the selected conduits, used as the reach header's label.
        IHmIDToObjectDictionary labelMap
          = (IHmIDToObjectDictionary)label.GetValues(ids);

        bool isNetworkValid = false;

        for (int i = 0; i < ids.Count; i++)
        {
          int linkID = ids[i];
          isNetworkValid = false;

          if (startNodeIDMap[linkID] != null && stopNodeIDMap[linkID] != null)
          {
            int upstreamNodeID = (int)startNodeIDMap[linkID];
            int downstreamNodeID = (int)stopNodeIDMap[linkID];
            //validate link
            if (NodeIsActiveCache.Contains(upstreamNodeID) && NodeIsActiveCache.Contains(downstreamNodeID))
            {
              if ((bool)NodeIsActiveCache[upstreamNodeID] && (bool)NodeIsActiveCache[downstreamNodeID])
              {
                // Despite the name, this is the conduit's own label from labelMap, not a node
                // label.
                string upstreamNodeLabel = (string)labelMap[linkID];
                
                // Only outfalls and pond outlet structures are rejected upstream. There is no wet
                // well case, so every other upstream type passes without change.
                DomainElementType node = (DomainElementType)DomainDataSet.DomainElementTypeID(upstreamNodeID);
                switch (node)
                {
                  case DomainElementType.OutfallElementManager:
                  case DomainElementType.PondOutletStructureElementManager:
                    {
                      IUserNotification notification = new CalculationUserNotification(
                        (int)DomainElementType.ConduitElementManager, NotificationLevel.Error,
                        "NetworkTopologyInvalidUpstreamNodeType",
                        "PreCalculationSource", linkID, string.Empty,
                        DomainDataSet.ScenarioManager.ActiveScenarioID,
                        new object[] {
                        TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.ConduitElementManager)].ToLower(),
                        TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainDataSet.DomainElementTypeID(upstreamNodeID))].ToLower() },
                        new Unit[] { Unit.None, Unit.None }, new string[2], -1);
                      if (!isValidating)
                      {
                        throw new EngineFatalErrorException(notification);
                      }
                      else
                      {
                        UserNotifications.Add(notification);
                      }
                      break;
                    }

                }
                // Only a pond outlet structure is rejected downstream. Outfalls are not resolved
                // to boundary elements here as they are for virtual links.
                node = (DomainElementType)DomainDataSet.DomainElementTypeID(downstreamNodeID);
                switch (node)
                {
                  case DomainElementType.PondOutletStructureElementManager:
                    {
                      IUserNotification notification = new CalculationUserNotification(
                        (int)DomainElementType.ConduitElementManager, NotificationLevel.Error,
                        "NetworkTopologyInvalidDownstreamNodeType",
                        "PreCalculationSource", linkID, string.Empty,
                        DomainDataSet.ScenarioManager.ActiveScenarioID,
                        new object[] {
                        TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.ConduitElementManager)].ToLower(),
                        TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainDataSet.DomainElementTypeID(downstreamNodeID))].ToLower() },
                        new Unit[] { Unit.None, Unit.None }, new string[2], -1);
                      if (!isValidating)
                      {
                        throw new EngineFatalErrorException(notification);
                      }
                      else
                      {
                        UserNotifications.Add(notification);
                      }
                      break;
                    }
                }

                // Both type arguments are the conduit type and both IDs are the conduit ID. The
                // node headers come back from the loader instead.
                IDataHeader channelHeader = new DataHeader(DataType.FRMLINKREACH, (int)DomainElementType.ConduitElementManager, (int)DomainElementType.ConduitElementManager, linkID, linkID, upstreamNodeLabel, string.Empty);

                IHHDataLoader reader = DataReader.GetDataLoader(channelHeader);
                // The loader returns the upstream node header, the downstream node header and then
                // the reach's own data headers.
                IList<IDataHeader> allHeaders = reader.ReadHeaders( isValidating);

                // More than two headers are needed. Example: 2 headers (nodes only) counts as a
                // failure and only the loader's fatal errors are kept; with 3, headers 0 and 1 go
                // to NODES and header 2 to MISC.
                if(allHeaders.Count > 2)
                {
                  IDataHeader nodeHeaderUp = allHeaders[0];
                  IDataHeader nodeHeaderDown = allHeaders[1];
                  //Top level node references should be put in the NODES block
                  IHHDataLoader nodeUpReader = DataReader.GetDataLoader(nodeHeaderUp);
                  // Each node header gets its own loader, whose headers are appended to MISC after
                  // the reach's extras.
                  IHHDataLoader nodeDownReader = DataReader.GetDataLoader(nodeHeaderDown);
                  Headers[NODES].Add(nodeHeaderUp);
                  Headers[NODES].Add(nodeHeaderDown);
                  for (int j = 2; j < allHeaders.Count; j++)
                  {
                    Headers[MISC].Add(allHeaders[j]);
                  }
                  
                  ((List<IDataHeader>)Headers[MISC]).AddRange(nodeUpReader.ReadHeaders());
                  ((List<IDataHeader>)Headers[MISC]).AddRange(nodeDownReader.ReadHeaders());
                  // The link header is added last, only on success, so LINKS never holds a reach
                  // whose node headers are missing.
                  Headers[LINKS].Add(channelHeader);
                }
                else
                {
                  ((List<IUserNotification>)UserNotifications).AddRange(reader.FatalErrorMessages);
                }

                // Set even when the loader failed, so a failed reach shows only the loader's
                // messages and no inactive-node notification.
                isNetworkValid = true;
              }
            }
          }

          if (!isNetworkValid)
          {
            IUserNotification notification = new CalculationUserNotification(
                          (int)DomainElementType.ConduitElementManager, NotificationLevel.Error,
                          "NetworkUpstreamDownstreamNodeInactive",
                          "PreCalculationSource", linkID, string.Empty,
                          DomainDataSet.ScenarioManager.ActiveScenarioID);
            if (!isValidating)
            {
              throw new EngineFatalErrorException(notification);
            }
            else
            {
              UserNotifications.Add(notification);
            }
          }
        }
      }
      finally
      {
        DisposeLibrary.SafeDispose<HmIDCollection>(ref ids);
      }
    }

    /// <summary>
    /// Validates Pond Routes.
    /// 
    /// If <param name="isValidating"></param> 
    /// then method does not throw exception and just stores Notification in UserNotifications  
    /// </summary>
    protected virtual void ProcessPondRoutes(bool isValidating)
    {
      IField isActive = DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", 
        "HMIActiveTopology", "PondRoute");

      FilterContextCollection filters = new FilterContextCollection();
      filters.Add(isActive, ComparisonOperator.EqualTo, true);

      IField label = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.PondRouteElementManager);
      SortContextCollection sorts = new SortContextCollection();
      sorts.Add(label, SortOrder.Ascending);
      // Unlike the conduit selections, pond routes sort with the library's smart-label option.
      sorts.UseSmartLabels = true;

      HmIDCollection ids = FilterElementIDs((int)DomainElementType.PondRouteElementManager, sorts, filters, DomainDataSet);

      try
      {
        IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.PondRouteElementManager);

        IField startNodeMap = manager.DomainElementField("HMITopologyStartNodeID",
            "HMIDataSetTopology");
        IField stopNodeMap = manager.DomainElementField("HMITopologyStopNodeID",
            "HMIDataSetTopology");

        // Reads the upstream pond referenced by a pond outlet structure. It is looked up with the
        // route's upstream node ID below.
        ReferenceField pondComputationsMap = new ReferenceField(DomainDataSet.FieldManager.DomainElementField("Physical_UpstreamPondID",
          "Physical", "PondOutletStructure") as IEditField);
        
        IHmIDToObjectDictionary startNodeIDMap
          = (IHmIDToObjectDictionary)startNodeMap.GetValues(ids);
        IHmIDToObjectDictionary stopNodeIDMap 
          = (IHmIDToObjectDictionary)stopNodeMap.GetValues(ids);

        bool isNetworkValid = false;

        for (int i = 0; i < ids.Count; i++)
        {
          int pondRouteID = ids[i];
          isNetworkValid = false;
          
          if (startNodeIDMap[pondRouteID] != null && stopNodeIDMap[pondRouteID] != null)
          {
            int upstreamNodeID = (int)startNodeIDMap[pondRouteID];
            int downstreamNodeID = (int)stopNodeIDMap[pondRouteID];
            // Holds the most recent specific error for the route. Each one is also collected or
            // thrown as soon as it is created.
            IUserNotification notification = null;

            // Stays true while no specific error has been reported for the route. Any specific
            // error clears it, and then the route is not loaded.
            bool generateValidationError = true;

            //validate link
            if (NodeIsActiveCache.Contains(upstreamNodeID) && NodeIsActiveCache.Contains(downstreamNodeID))
            {
              if ((bool)NodeIsActiveCache[upstreamNodeID] && (bool)NodeIsActiveCache[downstreamNodeID])
              {
                // Assumed valid once both ends are active. Later checks can clear it again, which
                // adds the general inactive notification.
                isNetworkValid = true;
                
                int upstreamPondID = 0;
                int downstreamOutfallID = 0;
                
                DomainElementType node = (DomainElementType)DomainDataSet.DomainElementTypeID(upstreamNodeID);
                switch (node)
                {
                  // Only a pond outlet structure may be the upstream end. Every other type falls
                  // to the default error.
                  case DomainElementType.PondOutletStructureElementManager:

                    upstreamPondID = (int)pondComputationsMap.GetValue(upstreamNodeID);

                    // A zero or missing pond reference is reported against the outlet structure
                    // rather than the route.
                    if (upstreamPondID == 0 || !DomainDataSet.Exists(upstreamPondID))
                    {
                      notification = new CalculationUserNotification(
                        (int)DomainElementType.PondOutletStructureElementManager, NotificationLevel.Error,
                        "NetworkTopologyPondOutletNoUpstreamPondIsSelected",
                        "PreCalculationSource", upstreamNodeID, string.Empty,
                        DomainDataSet.ScenarioManager.ActiveScenarioID,
                        new object[0], new Unit[0], new string[0], -1);
                      if (!isValidating)
                      {
                        throw new EngineFatalErrorException(notification);
                      }
                      else
                      {
                        UserNotifications.Add(notification);
                      }
                      generateValidationError = false;
                    }
                    else
                    {
                      node = (DomainElementType)DomainDataSet.DomainElementTypeID(upstreamPondID);
                      // The referenced upstream element may not be an outfall, catchment or wet
                      // well. Any other existing element is accepted as the upstream pond.
                      if (node == DomainElementType.OutfallElementManager || node == DomainElementType.CatchmentElementManager || node == DomainElementType.WetWellElementManager)
                      {
                        notification = new CalculationUserNotification(
                          (int)DomainElementType.PondOutletStructureElementManager, NotificationLevel.Error,
                          "NetworkTopologyPondOutletUpstreamNodeInvalid",
                          "PreCalculationSource", upstreamNodeID, string.Empty,
                          DomainDataSet.ScenarioManager.ActiveScenarioID,
                          new object[0], new Unit[0], new string[0], -1);
                        if (!isValidating)
                        {
                          throw new EngineFatalErrorException(notification);
                        }
                        else
                        {
                          UserNotifications.Add(notification);
                        }
                        generateValidationError = false;
                      }
                    }
                    break;
                  default:
                    {
                      // Any other upstream type is reported against the route, with the route type
                      // and the upstream element type as arguments.
                      notification = new CalculationUserNotification(
                          (int)DomainElementType.PondRouteElementManager, NotificationLevel.Error,
                          "NetworkTopologyInvalidDownstreamNodeType",
                          "PreCalculationSource", pondRouteID, string.Empty,
                          DomainDataSet.ScenarioManager.ActiveScenarioID,
                          new object[] {
                          TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.PondRouteElementManager)].ToLower(),
                          TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainDataSet.DomainElementTypeID(upstreamNodeID))].ToLower() },
                          new Unit[] { Unit.None, Unit.None }, new string[2], -1);
                      if (!isValidating)
                      {
                        throw new EngineFatalErrorException(notification);
                      }
                      else
                      {
                        UserNotifications.Add(notification);
                      }
                      generateValidationError = false;
                      break;
                    }
                }

                node = (DomainElementType)DomainDataSet.DomainElementTypeID(downstreamNodeID);
                switch (node)
                {
                  // An outfall downstream end is resolved through its boundary condition before
                  // use.
                  case DomainElementType.OutfallElementManager:
                    {
                      if (!(bool)NodeIsActiveCache[downstreamNodeID])
                      {
                        isNetworkValid = false;
                      }

                      // GetOutfallNodeID returns 0 when a referenced boundary element does not
                      // exist. That result is reported here instead of loading the route.
                      downstreamOutfallID = GetOutfallNodeID(downstreamNodeID);
                      if(isNetworkValid && !DomainDataSet.Exists(downstreamOutfallID))
                      {
                          notification = new CalculationUserNotification(
                             (int)DomainElementType.OutfallElementManager, NotificationLevel.Error,
                             "NetworkOutfallBoundaryElementInvalid",
                             "PreCalculationSource", downstreamNodeID, string.Empty,
                             DomainDataSet.ScenarioManager.ActiveScenarioID,
                             new object[0], new Unit[0], new string[0], -1);
                            if (!isValidating)
                            {
                              throw new EngineFatalErrorException(notification);
                            }
                            else
                            {
                              UserNotifications.Add(notification);
                            }
                          generateValidationError = false;
                      }
                      break;
                    }
                  case DomainElementType.WetWellElementManager:
                    {
                      // A wet well downstream end is used directly, with no boundary lookup.
                      downstreamOutfallID = downstreamNodeID;
                      break;
                    }
                  default:
                    {
                      // Any other downstream type is reported against the route and blocks
                      // loading.
                      notification = new CalculationUserNotification(
                        (int)DomainElementType.PondRouteElementManager, NotificationLevel.Error,
                        "NetworkTopologyInvalidDownstreamNodeType",
                        "PreCalculationSource", pondRouteID, string.Empty,
                        DomainDataSet.ScenarioManager.ActiveScenarioID,
                        new object[] {
                        TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)DomainElementType.PondRouteElementManager)].ToLower(),
                        TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainDataSet.DomainElementTypeID(downstreamNodeID))].ToLower() },
                        new Unit[] { Unit.None, Unit.None }, new string[2], -1);
                      if (!isValidating)
                      {
                        throw new EngineFatalErrorException(notification);
                      }
                      else
                      {
                        UserNotifications.Add(notification);
                      }
                      generateValidationError = false;

                      break;
                    }
                }

                // Entered only when no specific error was reported, so one faulty route never gets
                // both a specific and a general notification.
                if (generateValidationError)
                {
                  // Here the upstream pond and the resolved downstream element are checked as
                  // well. An ID absent from the cache counts as active, and only an explicit false
                  // flag makes the route invalid.
                  if (NodeIsActiveCache.Contains(upstreamPondID) && !(bool)NodeIsActiveCache[upstreamPondID])
                  {
                    isNetworkValid = false;
                  }

                  if (NodeIsActiveCache.Contains(downstreamOutfallID) && !(bool) NodeIsActiveCache[downstreamOutfallID])
                  {
                    isNetworkValid = false;
                  }

                  if (isNetworkValid)
                  {
                    // Only routes passing every check reach the loader, in label order.
                    LoadPondRoute(pondRouteID, upstreamPondID, downstreamOutfallID, isValidating);
                  }
                }
              }
            }
          }

          // Covers missing ends, inactive ends, and an inactive pond or resolved downstream
          // element. When a specific error was already reported, isNetworkValid is still true and
          // this is skipped.
          if (!isNetworkValid)
          {
            IUserNotification notification = new CalculationUserNotification(
                          (int)DomainElementType.PondRouteElementManager, NotificationLevel.Error,
                          "NetworkUpstreamDownstreamNodeInactive",
                          "PreCalculationSource", pondRouteID, string.Empty,
                          DomainDataSet.ScenarioManager.ActiveScenarioID);
            if (!isValidating)
            {
              throw new EngineFatalErrorException(notification);
            }
            else
            {
              UserNotifications.Add(notification);
            }
          }        
        }
      }
      finally
      {
        // Runs even when a fatal error is thrown mid-loop.
        DisposeLibrary.SafeDispose<HmIDCollection>(ref ids);
      }
    }

    /// <summary>
    /// Builds the outlet link header for one pond route and reads its headers. The first two are
    /// node headers for NODES; the rest are outlet data whose use depends on the outlet data type.
    /// The route's link header always goes to LINKS once any header is read.
    /// </summary>
    protected virtual void LoadPondRoute(int id, int upstreamNodeID, int downstreamNodeID, bool isValidating)
    {
      IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.PondRouteElementManager);

      string label = (string)manager.ModelingElementField("Label").GetValue(id);

      //validate and read outfall data
      IField outletDataTypeField = manager.DomainElementField("PondOutletDataType",
          "Physical");
      IField tableTypeField = manager.DomainElementField("PondEQTWTableType",
          "Physical");

      // Uses the conduit type and the pond route type, with the route ID as both IDs.
      IDataHeader mainHeader = new DataHeader(DataType.FRMLINKOTL, (int)DomainElementType.ConduitElementManager, (int)DomainElementType.PondRouteElementManager, id, id);
      mainHeader.Label = label;
      IHHDataLoader reader = DataReader.GetDataLoader(mainHeader);
      IList<IDataHeader> allHeaders = reader.ReadHeaders(isValidating);

      // No headers means the loader failed. Its fatal errors are collected and nothing is added to
      // any list.
      if (allHeaders.Count == 0)
      {
        ((List<IUserNotification>)UserNotifications).AddRange(reader.FatalErrorMessages);
        return;
      }
      else
      {

        IDataHeader nodeHeaderUp = allHeaders[0];
        IDataHeader nodeHeaderDown = allHeaders[1];

        // Node headers are added for every loaded route, even when the outlet data below adds
        // nothing to MISC.
        Headers[NODES].Add(nodeHeaderUp);
        Headers[NODES].Add(nodeHeaderDown);

        IHHDataLoader nodeUpReader = DataReader.GetDataLoader(nodeHeaderUp);
        IHHDataLoader nodeDownReader = DataReader.GetDataLoader(nodeHeaderDown);
        ((List<IDataHeader>)Headers[MISC]).AddRange(nodeUpReader.ReadHeaders());
        ((List<IDataHeader>)Headers[MISC]).AddRange(nodeDownReader.ReadHeaders());

        //load only valid data
        PondOutletDataTypeEnum pondOutletDataType = (PondOutletDataTypeEnum)outletDataTypeField.GetValue(id);

        // Composite adds headers from index 2 on, and tailwater adds at most the header at index
        // 2. Any other outlet data type adds none of the outlet headers.
        switch (pondOutletDataType)
        {
          case PondOutletDataTypeEnum.Composite:
            {
              ReferenceField referenceField = new ReferenceField(manager.DomainElementField("PondCompositeOutletType_CompositeOutletStrucuteID",
                "Physical") as IEditField);

              int compositeStructureID = (int)referenceField.GetValue(id);
              // Each composite structure is loaded once per parse. Example: two routes sharing
              // structure 40 both add node and link headers, but only the first adds headers 2
              // onward and records 40.
              if(compositeStructureID > 0 && DomainDataSet.Exists(compositeStructureID) && !OutletStructureMap.ContainsKey(compositeStructureID))
              {
                for (int i = 2; i < allHeaders.Count; i++)
                {
                  Headers[MISC].Add(allHeaders[i]);
                }
                OutletStructureMap.Add(compositeStructureID, compositeStructureID);
              }
            }
            break;
          case PondOutletDataTypeEnum.Tailwater:
            {
              // Only table type 0 adds the tailwater header. Other table types add nothing to MISC
              // here.
              if ((int)tableTypeField.GetValue(id) == 0)
              {
                Headers[MISC].Add(allHeaders[2]);
              }
            }
            break;
        }

        // The route's link header is added whichever outlet branch ran.
        Headers[LINKS].Add(mainHeader);
      }
    }

    /// <summary>
    /// Selects a storm event from the mix of runoff methods and checks that it suits runoffType.
    /// Type 2 (rational) needs an IDF curve or table, and type 1 (SCS) must not use one. Catchments using only
    /// Horton or Green-Ampt skip the rainfall load.
    /// </summary>
    protected void ValidateGlobalRainfall(ref int runoffType)
    {
      // Catchment counts here are taken from fields bound to the active Hydrologic and
      // HMIActiveTopology alternatives.
      IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

      int hydrologyAltID = EngineInput.GetActiveAlternativeID("Hydrologic");  

      int altTopoId = EngineInput.GetActiveAlternativeID("HMIActiveTopology");

      IField isActive = DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive",
          "HMIActiveTopology", "Catchment", altTopoId);

      IField runoffMethodTypeField = DomainDataSet.FieldManager.AlternativeField("RunoffMethodType",
          "Hydrologic", "Catchment", hydrologyAltID);

      // The base filter counts active modified rational catchments. Overrides can widen it.
      FilterContextCollection filters = GetUnitHydrographFilter(isActive, runoffMethodTypeField);

      int unitHydrographTypeCutOff = 0;
      using (IHmIDDelayedCollection catchmentIDs = catchmentManager.SelectElementIDs(new SortContextCollection(), filters))
      {
        unitHydrographTypeCutOff = catchmentIDs.Count;
      }

      // Clears the extra SQL and the field map too, in case the overridable filter set them, so
      // each later count uses only the two conditions added after it.
      ClearFilter(filters);
      filters.Add(isActive, ComparisonOperator.EqualTo, true);
      filters.Add(runoffMethodTypeField, ComparisonOperator.EqualTo, (int)RunoffMethodTypeEnum.Rational);

      // Sums active Rational and UnitHydrographUSER catchments under this name.
      int unitHydrographTypeSCS = 0;
      using (IHmIDDelayedCollection catchmentIDs = catchmentManager.SelectElementIDs(new SortContextCollection(), filters))
      {
        unitHydrographTypeSCS = catchmentIDs.Count;
      }

      ClearFilter(filters);
      filters.Add(isActive, ComparisonOperator.EqualTo, true);
      filters.Add(runoffMethodTypeField, ComparisonOperator.EqualTo, (int)RunoffMethodTypeEnum.UnitHydrographUSER);

      using (IHmIDDelayedCollection catchmentIDs = catchmentManager.SelectElementIDs(new SortContextCollection(), filters))
      {
        unitHydrographTypeSCS += catchmentIDs.Count;
      }

      ClearFilter(filters);
      filters.Add(isActive, ComparisonOperator.EqualTo, true);
      filters.Add(runoffMethodTypeField, ComparisonOperator.EqualTo, (int)RunoffMethodTypeEnum.Horton);

      // Sums active Horton and GreenAmpt catchments.
      int hortonCount = 0;
      using (IHmIDDelayedCollection catchmentIDs = catchmentManager.SelectElementIDs(new SortContextCollection(), filters))
      {
        hortonCount = catchmentIDs.Count;
      }

      ClearFilter(filters);
      filters.Add(isActive, ComparisonOperator.EqualTo, true);
      filters.Add(runoffMethodTypeField, ComparisonOperator.EqualTo, (int)RunoffMethodTypeEnum.GreenAmpt);

      using (IHmIDDelayedCollection catchmentIDs = catchmentManager.SelectElementIDs(new SortContextCollection(), filters))
      {
        hortonCount += catchmentIDs.Count;
      }

      RainfallDataLoader loader = new RainfallDataLoader(DomainDataSet, EngineInput);
      IRainfallCurve rainfallCurve = null;

      // The storm event comes from the system record, not from any catchment.
      string systemStormEventId = (string)EngineInput.GetSystemRecordValue("RainfallRunoff", "SystemStormEventID");
      bool validateGlobalRainfall = false;

      // Three of the four branches load the same storm event with the same arguments. Only when
      // the first two counts are zero and the Horton/Green-Ampt count is positive is loading
      // skipped. Example: counts 0, 0, 2 skip loading; counts 0, 0, 0 reach the final branch and
      // load.
      if (unitHydrographTypeCutOff > 0 && unitHydrographTypeSCS == 0)
      {
        rainfallCurve = loader.LoadRainfall(systemStormEventId, false, true, (int)StormEventGroupTypeEnum.CutOffRainfall, EngineInput.ActiveScenario, EngineInput.ActiveScenario, "NetworkStormEventNotSpecified");
        validateGlobalRainfall = true;
      }
      else if (unitHydrographTypeCutOff == 0 && unitHydrographTypeSCS > 0)
      {
        rainfallCurve = loader.LoadRainfall(systemStormEventId, false, true, (int)StormEventGroupTypeEnum.CutOffRainfall, EngineInput.ActiveScenario, EngineInput.ActiveScenario, "NetworkStormEventNotSpecified");
        validateGlobalRainfall = true;
      }
      else if (unitHydrographTypeCutOff == 0 && unitHydrographTypeSCS == 0 && hortonCount > 0)
      {
        validateGlobalRainfall = false;
      }
      else
      {
        rainfallCurve = loader.LoadRainfall(systemStormEventId, false, true, (int)StormEventGroupTypeEnum.CutOffRainfall, EngineInput.ActiveScenario, EngineInput.ActiveScenario, "NetworkStormEventNotSpecified");
        validateGlobalRainfall = true;
      }

      // When that message is already collected, the storm type checks are skipped and runoffType
      // is left as it is. The storm event has still been loaded by then.
      bool modifiedIndex = ((List<IUserNotification>)UserNotifications).FindIndex(un => un.MessageKey == "ModifiedRationalUKMethodNotSupported") >= 0;

      if(modifiedIndex)
        return;

      // The error below is reported against the active RainfallRunoff alternative.
      int rainfallAlt = EngineInput.GetActiveAlternativeID("RainfallRunoff");

      if (validateGlobalRainfall && rainfallCurve != null)
      {
        // Type 2 needs an IDF equation or IDF table storm; anything else is an error. A runoffType
        // of -1 matches neither check and passes silently.
        if (runoffType == 2)
        {
          if (rainfallCurve.StormEventGroupType != StormEventGroupTypeEnum.IdfCurveEquationType && rainfallCurve.StormEventGroupType != StormEventGroupTypeEnum.IdfTable)
          {
            UserNotifications.Add(new CalculationUserNotification(
                    1, NotificationLevel.Error,
                    "NetworkWrongStormEventSpecified", "HydrologyValidationSource",
                    rainfallAlt, string.Empty, EngineInput.ActiveScenario,
                    new object[0], new Unit[0], new string[0], -1));
          }
        }
        else if (runoffType == 1 && (rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.IdfCurveEquationType || rainfallCurve.StormEventGroupType == StormEventGroupTypeEnum.IdfTable))
        {
          UserNotifications.Add(new CalculationUserNotification(
                  1, NotificationLevel.Error,
                  "NetworkWrongStormEventSpecified", "HydrologyValidationSource",
                  rainfallAlt, string.Empty, EngineInput.ActiveScenario,
                  new object[0], new Unit[0], new string[0], -1));
        }
      }
      else if (validateGlobalRainfall && rainfallCurve == null)
      {
        // A storm that was expected but not loaded goes to the hook. The base version only copies
        // the loader's notifications.
        runoffType = ValidateNullGlobalRainfall(runoffType, loader);
      }
    }

    protected virtual FilterContextCollection GetUnitHydrographFilter(IField isActiveField, IField runoffMethodTypeField)
    {
      // A new collection is built on every call, so the caller can clear and reuse it freely.
      FilterContextCollection filterContextCollection = new FilterContextCollection();
      filterContextCollection.Add(isActiveField, ComparisonOperator.EqualTo, true);
      filterContextCollection.Add(runoffMethodTypeField, ComparisonOperator.EqualTo, (int)RunoffMethodTypeEnum.ModifiedRational);

      return filterContextCollection;
    }
    protected virtual int ValidateNullGlobalRainfall(int runoffType, RainfallDataLoader rainfallDataLoader)
    {
      ((List<IUserNotification>)UserNotifications).AddRange(rainfallDataLoader.UserNotifications);
      // Base keeps the runoff type unchanged.
      return runoffType;
    }

    /// <summary>
    /// Returns a simple description indicating the number of catchments that will be loaded.
    /// </summary>
    /// <param name="count">The catchment count.</param>
    /// <returns>A formatted string.</returns>
    protected virtual string GetDescription(int count)
    {
      return TextManager.Current["LoadingCatchments", new string[] { count.ToString() }];
    }

    /// <summary>
    /// Builds an add-link from catchment to outflow node. The label argument is not used here.
    /// </summary>
    protected void CreateCatchmentAddLink(int id, int outflowNodeID, string label, bool isValidating)
    {
      // Outflow IDs of zero or below are skipped without a notification.
      if (outflowNodeID > 0)
      {
        // A link ID of 0 makes CreateAddLink use the catchment and outflow node IDs as the
        // header's two IDs.
        LoadAddLink(CreateAddLink(0, id, outflowNodeID, isValidating));
      }
    }

    /// <summary>
    /// Appends the MISC headers of both end nodes of a link that CreateAddLink has just loaded. The
    /// node headers themselves are already in NODES.
    /// </summary>
    protected void LoadAddLink(IList<IDataHeader> linkHeaders)
    {
      // Fewer than two headers means the link load failed, so there are no node ends to read.
      if (linkHeaders.Count < 2)
      {
        return;
      }

      IHHDataLoader reader = null;

      IDataHeader nodeHeaderUp = linkHeaders[0];
      // FRMNONE marks an end with no data of its own, so no loader is asked for it.
      if (nodeHeaderUp.FormType != DataType.FRMNONE)
      {
        reader = DataReader.GetDataLoader(nodeHeaderUp);
        ((List<IDataHeader>)Headers[MISC]).AddRange(reader.ReadHeaders());
      }

      IDataHeader nodeHeaderDown = linkHeaders[1];
      if (nodeHeaderDown.FormType != DataType.FRMNONE)
      {
        reader = DataReader.GetDataLoader(nodeHeaderDown);
        ((List<IDataHeader>)Headers[MISC]).AddRange(reader.ReadHeaders());
      }
    }

    /// <summary>
    /// Builds a combine-link header, asks its loader for all related headers, and appends every
    /// returned header to NODES. The link header itself joins LINKS only when at least two headers
    /// came back.
    /// </summary>
    protected virtual IList<IDataHeader> CreateAddLink(int linkID, int upstreamNodeID, int downstreamNodeID, bool isValidating)
    {
      // Example: linkID 0 with nodes 15 and 22 gives header IDs 15 and 22. linkID 7 gives 7 and 7,
      // whatever node IDs were passed.
      IDataHeader linkHeader = new DataHeader(DataType.FRMLINKCOMBINE, (int)DomainElementType.ConduitElementManager, (int)DomainElementType.BaseLinkElementManager, linkID > 0 ? linkID : upstreamNodeID, linkID > 0 ? linkID : downstreamNodeID);

      if (linkID > 0)
      {
        // A real link takes its label from the loader cache. Catchment add-links get a localized
        // label built from the upstream ID.
        linkHeader.Label = DataReader.DataLoaderCache.GetLabel(linkID);
      }
      else
      {
        linkHeader.Label = TextManager.Current["AddLinkLabel", new string[] { upstreamNodeID.ToString() }];
      }
      linkHeader.Sublabel = string.Empty;

      IHHDataLoader reader = DataReader.GetDataLoader(linkHeader);
      IList<IDataHeader> allHeaders = reader.ReadHeaders( isValidating);

      ((List<IDataHeader>)Headers[NODES]).AddRange(allHeaders);

      if (allHeaders.Count >= 2)
      {
        this.Headers[LINKS].Add(linkHeader);
      }

      return allHeaders;
    }

    /// <summary>
    /// Resolves the element an outfall drains to. A boundary element type returns the referenced
    /// element if it exists, or 0 if it does not; any other condition returns the outfall itself.
    /// Example: outfall 30 referencing existing element 55 returns 55.
    /// </summary>
    protected int GetOutfallNodeID(int id)
    {
      IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
      BoundaryConditionTypeEnum boundaryConditionType
        = (BoundaryConditionTypeEnum)manager.DomainElementField("BoundaryConditionType",
        "BoundaryCondition").GetValue(id);

      switch (boundaryConditionType)
      {
        case BoundaryConditionTypeEnum.BoundaryElementType:
          {
            ReferenceField fieldRef = new ReferenceField(manager.DomainElementField("BoundaryElementType_ElementID",
              "BoundaryCondition") as IEditField);
            int outfallNodeID = (int)fieldRef.GetValue(id);
            if (DomainDataSet.Exists(outfallNodeID))
            {
              return outfallNodeID;
            }

            break;
          }
        default:
          return id;
      }

      return 0;
    }
    #region Private Methods

    /// <summary>
    /// Fills OutflowNodeReverseMap from outflow node to catchment. Non-int and null values are
    /// skipped, and a node shared by several catchments keeps whichever catchment the enumerator
    /// yields first.
    /// </summary>
    private void InitializeOutflowNodeReverseMap(IHmIDToObjectDictionary outflowNodeIDMap)
    {
      IHmIDToObjectDictionaryEnumerator enumerator = outflowNodeIDMap.GetEnumerator();
      while (enumerator.MoveNext())
      {
        object objOutfallID = enumerator.Value;

        if (objOutfallID != null && objOutfallID is int && !OutflowNodeReverseMap.ContainsKey((int)enumerator.Value))
        {
          OutflowNodeReverseMap.Add((int)enumerator.Value, enumerator.Int32Key);
        }
      }
    }

    /// <summary>
    /// Throws when not validating. Otherwise the inactive-node notification is collected against
    /// the catchment.
    /// </summary>
    private void AddInactiveNodeValidation(bool isValidating, int catchmentID)
    {
      IUserNotification notification = new CalculationUserNotification(
        (int)DomainElementType.CatchmentElementManager, NotificationLevel.Error,
        "NetworkUpstreamDownstreamNodeInactive",
        "PreCalculationSource", catchmentID, string.Empty,
        DomainDataSet.ScenarioManager.ActiveScenarioID);
      if (!isValidating)
      {
        throw new EngineFatalErrorException(notification);
      }
      else
      {
        UserNotifications.Add(notification);
      }
    }

    /// <summary>
    /// Always collects the notification, never throws. The key comes from the overridable
    /// InvalidOutflowNodeValidationKey.
    /// </summary>
    private void AddInvalidOutflowNodeValidation(bool isValidating, int outflowNodeID)
    {
      UserNotifications.Add(new CalculationUserNotification(
        (int)DomainElementType.CatchmentElementManager, NotificationLevel.Error,
        InvalidOutflowNodeValidationKey, "PreCalculationSource", outflowNodeID, string.Empty,
        DomainDataSet.ScenarioManager.ActiveScenarioID,
        new object[0], new Unit[0], new string[0], -1));
    }

    /// <summary>
    /// Overridable message key for catchments whose outflow node type is rejected.
    /// </summary>
    protected virtual string InvalidOutflowNodeValidationKey
    {
      get
      {
        return "CatchmentInvalidOutflowNodeType";
      }
    }

    /// <summary>
    /// Always collects the notification, never throws, so an unassigned outflow node never stops
    /// the parse.
    /// </summary>
    private void AddUnassignedOutflowNodeValidation(int catchmentID)
    {
      UserNotifications.Add(new CalculationUserNotification(
        (int)DomainElementType.CatchmentElementManager, NotificationLevel.Error,
        "CatchmentNoOutflowNodeSpecified", "PreCalculationSource", catchmentID, string.Empty,
        DomainDataSet.ScenarioManager.ActiveScenarioID,
        new object[0], new Unit[0], new string[0], -1));
    }

    /// <summary>
    /// The selection result is cast to HmIDCollection and returned to the caller, which must
    /// dispose it.
    /// </summary>
    private HmIDCollection FilterElementIDs(int elementTypeID, SortContextCollection sorts,
      FilterContextCollection filters, IDomainDataSet domainDataSet)
    {
      IDomainElementManager manager = domainDataSet.DomainElementManager(elementTypeID);
      HmIDCollection ids = (HmIDCollection)manager.SelectElementIDs(sorts, filters);

      return ids;
    }

    /// <summary>
    /// Resets the plain conditions, the extra SQL text and its field map, so the next selection
    /// sees only newly added filters.
    /// </summary>
    private void ClearFilter(FilterContextCollection filters)
    {
      filters.Clear();
      filters.AdditionalFilterSQL = string.Empty;
      filters.AdditionalFilterStringToFieldsMap.Clear();
    }

    #endregion
    #endregion
    #endregion

    #region Variables
    /// <summary>
    /// Set by LoadIsActiveCaches and read through NodeIsActiveCache. It is shared by every Process
    /// method.
    /// </summary>
    protected IHmIDToObjectDictionary m_cacheNodeIsActive;
    #endregion
    #region Properties
    protected IDataLoaderFactory DataReader { get; private set; }
    protected IDomainDataSet DomainDataSet { get; private set; }
    protected IEngineFeedback EngineFeedback { get; private set; }
    protected INumericalEngineInput EngineInput { get; private set; }
    /// <summary>
    /// Read-only view of the cache. Contents are still changed through the cache object itself, as
    /// LoadIsActiveCaches does for ponds.
    /// </summary>
    protected IHmIDToObjectDictionary NodeIsActiveCache
    {
      get { return m_cacheNodeIsActive; }
    }

    /// <summary>
    /// Overridable method type counted against modified rational in ValidateCatchments.
    /// </summary>
    protected virtual RunoffMethodTypeEnum RationalMethodType
    {
      get { return RunoffMethodTypeEnum.Rational; }
    }

    /// <summary>
    /// Created on first access, so each parser starts with an empty map and keeps it for the rest
    /// of its life.
    /// </summary>
    protected IDictionary<int, int> OutletStructureMap
    {
      get 
      {
        if (m_outletStructureMap == null)
        {
          m_outletStructureMap = new Dictionary<int, int>();
        }
        return m_outletStructureMap; 
      }
    }

    /// <summary>
    /// Key is the outflow node ID, value is the catchment ID.
    /// </summary>
    protected IDictionary<int, int> OutflowNodeReverseMap { get; private set; }
    #endregion
  }
}
