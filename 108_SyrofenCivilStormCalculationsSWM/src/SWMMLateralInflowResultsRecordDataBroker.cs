/*
 * Works out the lateral inflow into a conduit by adding up the flows of the links that drain into
 * it. Tap nodes that are active and whose reference link ID equals the conduit are found first.
 * Then every link entering those tap nodes is collected as a lateral. Each lateral's flow is read
 * from the "BasicFlowResults" broker on the same connection, so that broker must be registered
 * there. Sums skip NaN flows, and a conduit with no laterals gets zero inflow rather than NaN.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
  public class SWMMLateralInflowResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
  {
    public SWMMLateralInflowResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection)
     : base(resultDataConnection, "LateralInflowResults")
    {
    }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);

      // A closed reader gives NaN before any topology search is run.
      if (reader.IsOpen() == false)
        return double.NaN;

      if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
      {
        // The lateral search is a domain query, so it runs again on every call, once per time
        // step.
        HmIDCollection connectedLaterals = GetConnectedLateralsForConduit(elementID);

        // A mapped conduit with no laterals has a real inflow of zero, which is kept apart from
        // the NaN used for "no result".
        if (connectedLaterals.Count == 0)
          return 0.0;

        // The per-step flow of each lateral comes from the basic flow broker, so laterals are
        // themselves expected to be mapped links.
        IResultRecordDataBroker basicFlowResults = base.ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");

        double lateralInflow = 0.0;

        foreach (int lateralConduitID in connectedLaterals)
        {
          //Convert object to double in case of a future change where time step varies per storm:
          double lateralFlow = (double)basicFlowResults.GetValue(lateralConduitID, scenarioID, "BasicFlowResults_Flow", timeStep);

          // Laterals that return NaN (for example, unmapped ones) are left out, so flows of 2.0,
          // NaN and 1.5 give an inflow of 3.5.
          if (double.IsNaN(lateralFlow) == false)
            lateralInflow = lateralInflow + lateralFlow;
        }

        return lateralInflow;
      }

        // An open reader with an element that is not a mapped link gives NaN.
        return double.NaN;
    }

    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);

      // Unlike GetValue, this path does not check whether the reader is open before it builds the
      // series.
      if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
        return GetTotalLateralInflowOverTimeForConduit(elementID, scenarioID);

      return base.NaNDoubleArray(scenarioID);
    }

    private HmIDCollection GetConnectedLateralsForConduit(int conduitID)
    {
      // Both fields belong to the tap node manager: one marks the element as active, the other
      // holds the ID of the link the tap node refers to.
      IField verticalHMIField = SWMMResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      IField incomingLinkIDField = SWMMResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager).DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");

      // The two filters are added to one collection, and a tap node is selected only when it is
      // active and references this conduit.
      FilterContext activeContext = new FilterContext(verticalHMIField, ComparisonOperator.EqualTo, true);
      FilterContext siteDrainageConduitContext = new FilterContext(incomingLinkIDField, ComparisonOperator.EqualTo, conduitID);
      FilterContextCollection contexts = new FilterContextCollection(2);
      contexts.Add(activeContext);
      contexts.Add(siteDrainageConduitContext);

      HmIDCollection incomingLinks = new HmIDCollection();

      // The delayed result set is copied into an array inside the using block, so the IDs stay
      // available after it is disposed.
      using (IHmIDDelayedCollection SearchResults = SWMMResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager).SelectElementIDs(new SortContextCollection(), contexts))
      {
        int[] searchResultsArray = new int[SearchResults.Count];
        SearchResults.CopyTo(searchResultsArray, 0);

        foreach (int item in searchResultsArray)
        {

          // Each link entering a qualifying tap node counts as a lateral, and links from all such
          // tap nodes are merged into one collection.
          HmIDCollection verticalIncomingLinkIDs = ((IDomainDataSetSearch)SWMMResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(item);

          if (verticalIncomingLinkIDs.Count > 0)
          {
            incomingLinks.AddRange(verticalIncomingLinkIDs);
          }
        }
      }
      return incomingLinks;
    }

    private double[] GetTotalLateralInflowOverTimeForConduit(int conduitID, int scenarioID)
    {
      HmIDCollection connectedLaterals = GetConnectedLateralsForConduit(conduitID);

      // No laterals gives the base class's empty series, which differs from the NaN series
      // returned for unmapped conduits.
      if (connectedLaterals.Count == 0)
        return base.EmptyDoubleArray(scenarioID);
      
      double[] lateralInflow = base.NaNDoubleArray(scenarioID);
      
      // With one lateral, its full flow series replaces the NaN array directly, so any NaN steps
      // in that series stay NaN instead of becoming 0.
      if (connectedLaterals.Count == 1)
      {
        HmIDCollection.IHmIDCollectionEnumerator iter = connectedLaterals.GetEnumerator();
        iter.MoveNext();
        int lateralConduitID = iter.Current;

        IResultRecordDataBroker basicFlowResults = base.ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
        // The cast assumes the basic flow broker returns a double array for this field.
        lateralInflow = (double[])basicFlowResults.GetValuesOverTime(lateralConduitID, scenarioID, "BasicFlowResults_Flow");
      }
      else
      {
        // With several laterals, the length of the base NaN array sets the number of time steps
        // read, and each lateral is read step by step through GetValue.
        HmIDCollection.IHmIDCollectionEnumerator iter = connectedLaterals.GetEnumerator();
        while (iter.MoveNext())
        {
          int lateralConduitID = iter.Current;

          IResultRecordDataBroker basicFlowResults = base.ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");

          // For example, with laterals giving 1.0 and 2.5 at step i, the slot goes NaN, then 0,
          // then 1.0, then 3.5.
          for (int i = 0; i < lateralInflow.Length; i++)
          {
            // The NaN start value becomes 0 on the first pass so sums can build up; NaN flows here
            // are skipped, as in GetValue.
            if (double.IsNaN(lateralInflow[i]))
              lateralInflow[i] = 0.0;

            //Convert object to double in case of a future change where time step varies per storm:
            double lateralFlow = (double)basicFlowResults.GetValue(lateralConduitID, scenarioID, "BasicFlowResults_Flow", i);
            if (double.IsNaN(lateralFlow) == false)
              lateralInflow[i] = lateralInflow[i] + lateralFlow;
          }
        }
      }
      return lateralInflow;
    }

  }
}
