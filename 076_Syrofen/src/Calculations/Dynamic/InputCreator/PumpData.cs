/*
 * Answers pump questions for dynamic input creation: how many pumps are active, a pump's invert
 * elevation and operating settings, its pump curve ids, and which node and link feed its suction
 * side. Suction lookups check two lazily created Hashtables first; CreatePumpIdSuctionNodeIdMap or
 * the Add methods fill them. A pump without an entry falls back to a topology search, which takes
 * the first link other than the downstream one and returns the node at its far end. Running
 * CreatePumpIdSuctionNodeIdMap before any lookups lets its scan, which skips inactive links, take
 * precedence over that fallback.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class PumpData : ElementInputDataBase
	{
		private const int HeadwallAsOutfallElementTypeId = 800;

		/// <summary>
		/// The pump manager is captured once in the constructor, and every pump element lookup goes
		/// through it.
		/// </summary>
		private StandardPumpElementManager m_pumpManager;
    private IDictionary pumpIdSuctionNodeIdMap;
    private IDictionary pumpIdSuctionLinkIdMap;
    private HmIDCollection pumpCurveIDs;

    public PumpData(int scenarioId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, 
      InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool validateDetailedData): 
				base(scenarioId, networkinput, supportinput, inputData, userNotificationList, numericFormatterMap, validateDetailedData)
		{
			m_pumpManager = NetworkInput.DomainDataSet.StandardPumpElementManager;
		}

    #region Operating Properties
    /// <summary>
    /// Counts only pumps active in the current topology, so the result can be lower than the number
    /// of pump elements.
    /// </summary>
    public int GetTotalNumberOfPumps()
		{
			HmIDCollection collection = StandardPumpElementManager.ElementIDs();

		  int totalPumpNumbers = 0;
			foreach (int id in collection)
			{
        StandardPumpElement element = (StandardPumpElement) StandardPumpElementManager.Element(id);
        if (element.HMIActiveTopologyIsActive)
          totalPumpNumbers ++;
			}
			return totalPumpNumbers;
		}

		/// <summary>
		/// Each pump is reported as a single unit at its node's invert elevation.
		/// </summary>
		public void GetPumpData(int pumpId, out double elevation, out int numOfPumps)
		{
			elevation = NetworkInput.BaseDirectedNodeInput().Physical_InvertElevation(pumpId);
			numOfPumps = 1;
		}

	  public void GetSinglePumpData(int pumpId, out PumpInitialSettingEnum initialSetting, 
      out double onElevation, out double offElevation, out int pumpDefId)
	  {			
      StandardPumpElement element = (StandardPumpElement) StandardPumpElementManager.Element(pumpId);
      initialSetting = element.PumpStatus;
      onElevation = element.Operational_OnElevation;
      offElevation = element.Operational_OffElevation;
      pumpDefId = element.Physical_PumpDefinitionID;
		}
    #endregion

    #region Private Properties
    private StandardPumpElementManager StandardPumpElementManager
    {
      get
      {
        return m_pumpManager;
      }
    }

    #endregion


		/// <summary>
		/// The curve id collection is read on first access, and the same collection is returned on
		/// every later call.
		/// </summary>
		public HmIDCollection PumpCurveIDs
		{
			get
			{
        if (pumpCurveIDs == null)
          pumpCurveIDs = NetworkInput.DomainDataSet.IdahoPumpDefinitionElementManager.ElementIDs();
				return pumpCurveIDs;
			}
		}


    /// <summary>
    /// Maps pump id to suction node id; the getter creates the map empty on first use, so callers
    /// never see a null map.
    /// </summary>
    private IDictionary PumpIdSuctionNodeIdMap
    {
      get
      {
        if (pumpIdSuctionNodeIdMap == null)
        {
          pumpIdSuctionNodeIdMap = new Hashtable();
        }
        return pumpIdSuctionNodeIdMap;
      }
    }

    private IDictionary PumpIdSuctionLinkIdMap
    {
      get
      {
        if (pumpIdSuctionLinkIdMap == null)
        {
          pumpIdSuctionLinkIdMap = new Hashtable();
        }
        return pumpIdSuctionLinkIdMap;
      }
    }

    /// <summary>
    /// A later call for the same pump overwrites the earlier node id.
    /// </summary>
    public void AddPumpIdSuctionNodeIdMap(int pumpId, int suctionNodeId)
    {
      PumpIdSuctionNodeIdMap[pumpId] = suctionNodeId;
    }

    /// <summary>
    /// A mapped value wins. Otherwise the suction node is derived from the topology, giving 0 when
    /// the pump has no link other than its downstream one, and the derived value is not stored in
    /// the map.
    /// </summary>
    public int GetPumpSuctionNodeId(int pumpId)
    {
      if (PumpIdSuctionNodeIdMap.Contains(pumpId))
        return (int)PumpIdSuctionNodeIdMap[pumpId];
      else
      {
        int downstreamLinkId = GetPumpDownstreamLinkId(pumpId);
        int upstreamLinkId = GetPumpUpstreamLinkId(pumpId, downstreamLinkId);
        return GetPumpUpstreamDownstreamNode(pumpId, upstreamLinkId);
      }
    }

    public void AddPumpIdSuctionLinkIdMap(int pumpId, int suctionLinkId)
    {
      PumpIdSuctionLinkIdMap[pumpId] = suctionLinkId;
    }

    /// <summary>
    /// Without a mapped value, the suction link is the first link other than the downstream link,
    /// or 0 if there is none.
    /// </summary>
    public int GetPumpSuctionLinkId(int pumpId)
    {
      if (PumpIdSuctionLinkIdMap.Contains(pumpId))
        return (int)PumpIdSuctionLinkIdMap[pumpId];
      else
      {
        int downstreamLinkId = GetPumpDownstreamLinkId(pumpId);
        return GetPumpUpstreamLinkId(pumpId, downstreamLinkId);
      }
    }

    /// <summary>
    /// A storm model's pump (137's and 139's Pump, a point node) holds no HMITopologyDownstreamLinkID: its downstream
    /// link is the link it starts (0 for none).
    /// </summary>
    public int GetPumpDownstreamLinkId(int pumpId)
    {
      if (InputData.GetDomainElementType(pumpId) != DomainElementType.PumpElementManager)
        return NetworkInput.StandardPumpElementInput().HMITopologyDownstreamLinkID(pumpId);
      // A point-node pump with several outgoing links uses the first one the data set returns.
      HmIDCollection startedLinkIds = NetworkInput.DomainDataSet.GetOutcomingLinkIDsFromNode(pumpId);
      return startedLinkIds.Count > 0 ? startedLinkIds[0] : 0;
    }

    /// <summary>
    /// For each pump, outgoing links other than its stored downstream link are tried first, then
    /// incoming ones; the first active link that ends at the pump sets the entry. Pumps with no
    /// such link get no entry and later use the fallback search.
    /// </summary>
    public void CreatePumpIdSuctionNodeIdMap()
    {
      HmIDCollection collection = StandardPumpElementManager.ElementIDs();
      foreach (int pumpId in collection)
      {
        HmIDCollection outcomingLinkIds = NetworkInput.DomainDataSet.GetOutcomingLinkIDsFromNode(pumpId);
        HmIDCollection incomingLinkIds = NetworkInput.DomainDataSet.GetIncomingLinkIDsToNode(pumpId);
        // Reads the stored downstream link field for every pump, including point-node pumps.
        int downstreamLinkId = NetworkInput.StandardPumpElementInput().HMITopologyDownstreamLinkID(pumpId);
        bool foundSuctionNode = false;
        for (int i = 0; i < outcomingLinkIds.Count; i++)
        {
          int linkId = outcomingLinkIds[i];
          if (linkId != downstreamLinkId)
          {
            foundSuctionNode = SetPumpSuctionNodeForOnePump(pumpId, linkId);
            if (foundSuctionNode)
              break;
          }
        }

        if (!foundSuctionNode)
        {
          for (int i = 0; i < incomingLinkIds.Count; i++)
          {
            int linkId = incomingLinkIds[i];
            if (linkId != downstreamLinkId)
            {
              foundSuctionNode = SetPumpSuctionNodeForOnePump(pumpId, linkId);
              if (foundSuctionNode)
                break;
            }
          }
        }
      }
    }


    /// <summary>
    /// Outgoing links are preferred over incoming ones, and the first id that differs from
    /// downstreamLinkId is returned; 0 means there is no candidate. Example: outgoing {5, 8},
    /// incoming {3} and downstream 5 give 8.
    /// </summary>
    private int GetPumpUpstreamLinkId(int pumpId, int downstreamLinkId)
    {
      IDomainDataSetSearch dataSetSearch = NetworkInput.DomainDataSet;
      HmIDCollection incomingLinkIDs = dataSetSearch.GetIncomingLinkIDsToNode(pumpId);
      HmIDCollection outcomingLinkIDs = dataSetSearch.GetOutcomingLinkIDsFromNode(pumpId);
      foreach (int outcomingLinkId in outcomingLinkIDs)
      {
        if (outcomingLinkId != downstreamLinkId)
          return outcomingLinkId;
      }
      foreach (int incomingLinkId in incomingLinkIDs)
      {
        if (incomingLinkId != downstreamLinkId)
          return incomingLinkId;
      }
      return 0;
    }

    /// <summary>
    /// Returns the node at the other end of the upstream link from the pump. That node is replaced
    /// by an upstream pond id when it is an inline basin or a headwall holding an int pond id. A
    /// link id of 0, or a link missing from the data set, gives 0.
    /// </summary>
    private int GetPumpUpstreamDownstreamNode(int pumpId, int upstreamLinkId)
    {
      if (upstreamLinkId > 0 && NetworkInput.DomainDataSet.Exists(upstreamLinkId))
      {
        int upstreamStartNodeId = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(upstreamLinkId);
        int upstreamStopNodeId = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(upstreamLinkId);
        int upstreamDownstreamNodeId;
        // Link direction is not assumed: if the pump is the stop node the start node is taken,
        // otherwise the stop node is taken.
        if (pumpId == upstreamStopNodeId)
          upstreamDownstreamNodeId = upstreamStartNodeId;
        else
          upstreamDownstreamNodeId = upstreamStopNodeId;
        if (InputData.GetDomainElementType(upstreamDownstreamNodeId) == DomainElementType.INLINE_BASIN)
        {
          int upstreamPondId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(upstreamDownstreamNodeId);
          return upstreamPondId;
        }
        else if ((int)InputData.GetDomainElementType(upstreamDownstreamNodeId) == HeadwallAsOutfallElementTypeId)
        {
          IDomainElementManager elems = NetworkInput.DomainDataSet.DomainElementManager(HeadwallAsOutfallElementTypeId);
          IField field = elems.DomainElementField("Physical_UpstreamPondID", "Physical");
          object pondId = field.GetValue(upstreamDownstreamNodeId);
          // A missing or non-int pond id leaves the headwall node itself as the answer.
          if (pondId != null && pondId is int)
          {
            return (int)pondId;
          }
          return upstreamDownstreamNodeId;
        }
        else
          return upstreamDownstreamNodeId;
      }
      return 0;
    }

    /// <summary>
    /// Records the node at the other end of linkId as the pump's suction node when the link touches
    /// the pump, and reports whether it did. Only conduits and combination basins are read, and
    /// inactive links return false without touching the map.
    /// </summary>
    private bool SetPumpSuctionNodeForOnePump(int pumpId, int linkId)
    {
      int startNodeId = 0;
      int stopNodeId = 0;

      if (InputData.GetDomainElementType(linkId) == DomainElementType.ConduitElementManager)
      {
        if (!NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive(linkId))
          return false;
        startNodeId = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(linkId);
        stopNodeId = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(linkId);
      }
      else
        if (InputData.GetDomainElementType(linkId) == DomainElementType.COMBINATION_BASIN)
      {
        // Combination basins are read through the generic field manager, by group and element
        // type, instead of a typed input accessor.
        IField field = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
          (int)DomainElementGroupType.HMIActiveTopologyGroup, (int)DomainElementType.COMBINATION_BASIN);
        if (!(bool)field.GetValue(linkId))
            return false;
        IField startNodeIdField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID",
          (int)DomainElementGroupType.HMITopologyGroup, (int)DomainElementType.COMBINATION_BASIN);
        IField stopNodeIdField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID",
          (int)DomainElementGroupType.HMITopologyGroup, (int)DomainElementType.COMBINATION_BASIN);
        startNodeId = (int)startNodeIdField.GetValue(linkId);
        stopNodeId = (int)stopNodeIdField.GetValue(linkId);
      }

      // For any other link type both ends stay 0, so no entry is made unless the pump id itself is
      // 0.
      if (startNodeId == pumpId)
      {
        PumpIdSuctionNodeIdMap[pumpId] = stopNodeId;
        return true;
      }
      else 
        if (stopNodeId == pumpId)
      {
        PumpIdSuctionNodeIdMap[pumpId] = startNodeId;
        return true;
      }
      return false;
    }
  }
}
