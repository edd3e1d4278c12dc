/*
 * Collects the result-mapped links attached to a network node and the active catchments that drain
 * to it. GetConnectingLinkData first stores the scenario and result connection in fields, then
 * reads incoming and then outgoing links into a fresh list. So incoming entries come before
 * outgoing ones. Every call replaces this state, so a single instance should not serve overlapping
 * calls. GetCatchmentsForNode works only from its arguments and returns catchment IDs with no
 * values filled.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
  internal class SwmmNetworkHelper
  {
    /// <summary>
    /// These three fields are set per call in GetConnectingLinkData and read by ApplyLinks, which
    /// has no parameters for them.
    /// </summary>
    int _ScenarioID;
    SWMMResultDataConnection _ResultDataConnection = null;
    List<LinkData> _CurrentLinkList;
    IDomainDataSet _DataSet;
    IDomainDataSetSearch _Searcher;

    internal SwmmNetworkHelper(IDomainDataSet dataSet)
    {
      _DataSet = dataSet;
      // The data set must also implement IDomainDataSetSearch, or this cast throws in the
      // constructor.
      _Searcher = (IDomainDataSetSearch)_DataSet;
    }

    internal List<LinkData> GetConnectingLinkData(int nodeID, int scenarioID, SWMMResultDataConnection resultDataConnection)
    {
      _ScenarioID = scenarioID;
      _ResultDataConnection = resultDataConnection;

      // A new list for each call means lists returned earlier are not changed by later calls.
      _CurrentLinkList = new List<LinkData>();

      ApplyIncomingLinks(nodeID);
      ApplyOutgoingLinks(nodeID);

      return _CurrentLinkList;
    }

    private void ApplyIncomingLinks(int nodeID)
    {
      ApplyLinks(nodeID, _Searcher.GetIncomingLinkIDsToNode(nodeID), true);
    }

    private void ApplyOutgoingLinks(int nodeID)
    {
      ApplyLinks(nodeID, _Searcher.GetOutcomingLinkIDsFromNode(nodeID), false);
    }

    private void ApplyLinks(int nodeID, HmIDCollection linkIDs, bool isIncoming)
    {
      // The loop variable holds a link ID for either direction; isIncoming is what records the
      // direction.
      foreach (int incomingLinkID in linkIDs)
      {
        DomainElementType linkType = (DomainElementType)_DataSet.DomainElementTypeID(incomingLinkID);

        // Links with no entry in the SWMM output are dropped, so the list may hold fewer links
        // than are attached to the node.
        if (_ResultDataConnection.IsMappedLink(incomingLinkID, _ScenarioID))
        {
          int linkIndex = _ResultDataConnection.LinkIndex(incomingLinkID, _ScenarioID);
          // Vals is not set here and stays null until a caller fills it.
          _CurrentLinkList.Add(new LinkData(incomingLinkID, linkType, isIncoming, linkIndex));
        }
      }
    }

    internal List<CatchmentData> GetCatchmentsForNode(int nodeID, int scenarioID, SWMMResultDataConnection resultDataConnection)
    {
      // The filters pick catchments whose active flag is true and whose hydrologic outflow node is
      // nodeID.
      IDomainElementManager siteDrainageManager = resultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

      FilterContextCollection catchmentContext = new FilterContextCollection();
      IField isActive = siteDrainageManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      IField outFlowValNodeID = siteDrainageManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
      catchmentContext.Add(isActive, ComparisonOperator.EqualTo, true);
      catchmentContext.Add(outFlowValNodeID, ComparisonOperator.EqualTo, nodeID);
      // The cast assumes the manager's result set is an HmIDCollection.
      HmIDCollection catchments = (HmIDCollection)siteDrainageManager.SelectElementIDs(new SortContextCollection(), catchmentContext);



      List<CatchmentData> currentCatchmentData = new List<CatchmentData>(catchments.Count);

      foreach (int catchmentID in catchments)
      {
        currentCatchmentData.Add(new CatchmentData(catchmentID));
      }

      return currentCatchmentData;
    }

    internal class LinkData
    {
      internal LinkData(int linkID, DomainElementType linkType, bool isIncoming, int linkIndex)
      {
        LinkID = linkID;
        LinkType = linkType;
        IsIncomingLink = isIncoming;
        LinkIndex = linkIndex;
      }

      internal bool IsIncomingLink { get; set; }

      internal int LinkID { get; set; }

      internal DomainElementType LinkType { get; set; }

      internal int LinkIndex { get; set; }

      internal float[] Vals { get; set; }
    }

    internal class CatchmentData
    {
      internal CatchmentData(int catchmentID)
      {
        CatchmentID = catchmentID;
      }

      internal int CatchmentID { get; set;}

      /// <summary>
      /// Only the ID is set when a catchment is created, so vals stays null until a caller fills
      /// it.
      /// </summary>
      internal double[] vals { get;set ;}
    }
    
  }
}
