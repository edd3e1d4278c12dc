/*
 * Produces an ordering of link IDs from the branch decomposition that a network parser builds for
 * the data set. The main method creates the parser and caches which branch holds each edge. It
 * then repeatedly chooses a start link at the outlet end of a branch that drains to a
 * boundary-normal outfall or pond outlet, and walks upstream depth first through shared nodes
 * until every branch has been reached. The walk lists each link on first visit, and the result is
 * that visiting order reversed, so links found later come earlier. LinkToBranchIDMap must be
 * filled before the sorting and upstream-lookup helpers read it.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.DWNetworkParserBuilder;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Network
{
   /// <summary>
   /// Branch Labeling with each branch guaranteed to have a downstream branch numbered greater than its upstream branches
   /// Starts from all the terminal outfalls of the subnetwork and goes upstream to assign branch numbers. So the upstream
   /// branches get the lowest branch numbers and downstream branches higher. 
   /// </summary>
   public class BranchLabelingUpToDownstreamSorter : BranchLabelBuilder
   {
      /// <summary>
      /// BranchLabelingUpToDownstreamSorter Constructor
      /// </summary>
      /// <param name="appModel"></param>
      public BranchLabelingUpToDownstreamSorter(IDomainApplicationModel appModel)
            : base(appModel)
      {
      }

      /// <summary>
      /// Maps the absolute ID of each branch edge to the index of the parser branch that holds it.
      /// BuildLinkToBranchIDCache fills it and nothing here clears it, so its entries carry over
      /// between calls on the same instance.
      /// </summary>
      private Dictionary<int, int> LinkToBranchIDMap = new Dictionary<int, int>();

      /// <summary>
      /// A dendritic upstream downstream ordering of link ids
      /// </summary>
      /// <param name="dataSet"></param>
      /// <param name="numberOfBranches"></param>
      /// <returns></returns>
      public List<int> GetDendriditicUpstreamDownstreamOrder(IDomainDataSet dataSet, out int numberOfBranches)
      {
         List<int> upStreamDownStreamSortedLinkIDs = new List<int>();
         SewerDWNetworkHelper parserHelper = new SewerDWNetworkHelper(_AppModel, true);
         IHFLDNetworkParser parser;
         List<int> breadthFirstSearchQueue = new List<int>();
         Dictionary<int, bool> branchIdxToHasBeenVisitedMap = new Dictionary<int, bool>();
         numberOfBranches = 0;

         try
         {
            // A null parser is turned into an exception so that NumberOfBranches is never read
            // from a missing parser. The catch rethrows whatever was raised, so callers see any
            // parser creation failure.
            ParsingResultTypeEnum parsingResult = parserHelper.CreateDWNetworkParser(dataSet, out parser);
            if (parser == null)
            {
               throw new System.Exception();
            }
         }
         catch (System.Exception exception)
         {
            throw exception;
         }
         numberOfBranches = parser.NumberOfBranches;
         int numberOfUnvisitedBranches = numberOfBranches;

         //Make the map containing state of all branches
         branchIdxToHasBeenVisitedMap = new Dictionary<int, bool>(numberOfUnvisitedBranches);
         for (int i = 0; i < numberOfBranches; i++)
         {
            branchIdxToHasBeenVisitedMap.Add(i, false);
         }

         int numberOfOutfallsSearched = 0;
         HmIDCollection allTerminalOutfallIds = GetTerminalNodeIDs(dataSet);
         // Copied into a List because GetDownstreamMostLinkForSubnetwork removes each outfall once
         // it has served as a start. Each outfall therefore starts at most one walk.
         List<int> terminalOutfallIDsForSearch = new List<int>(allTerminalOutfallIds.ToArray());
         //build a cache for link to branch ids
         BuildLinkToBranchIDCache(parser);
         //Start searching one by one
         while (numberOfUnvisitedBranches > 0)
         {
            // Each pass of the outer loop starts one walk. Once every outfall has been used, the
            // start falls back to the first branch not yet visited.
            int startingLinkID = GetDownstreamMostLinkForSubnetwork(parser, branchIdxToHasBeenVisitedMap, terminalOutfallIDsForSearch);
            numberOfOutfallsSearched++;
            // A start ID of 0 means the chosen branch has no edges. The method then returns an
            // empty list instead of looping again.
            if (startingLinkID > 0)
            {
               breadthFirstSearchQueue.Add(startingLinkID);
            }
            else
            {
               // this should never happen as we checked for unvisited branches.
               return new List<int>();            
            }

            // The list is used as a stack: items are taken from index 0 and upstream links are
            // inserted at index 0, which makes the walk depth first.
            while (breadthFirstSearchQueue.Count > 0)
            {
               int currentLinkID = breadthFirstSearchQueue[0];
               breadthFirstSearchQueue.RemoveAt(0);
               // A link already in the output is skipped. A link reached through two different
               // nodes is therefore listed and expanded only once.
               if (!upStreamDownStreamSortedLinkIDs.Contains(currentLinkID))
               {
                  upStreamDownStreamSortedLinkIDs.Add(currentLinkID);
               }
               else
               {
                  continue;
               }
               // This lookup needs the link to be cached. The start link comes from a parser
               // branch, and SortLinksByIncreasingBranchNumb drops uncached links before they are
               // pushed.
               int currentLinkBranchNumb = this.LinkToBranchIDMap[currentLinkID];
               
               // Reaching any one link of a branch marks that whole branch as visited for the
               // outer loop's count.
               if (!branchIdxToHasBeenVisitedMap[currentLinkBranchNumb])
               {
                  branchIdxToHasBeenVisitedMap[currentLinkBranchNumb] = true;
                  numberOfUnvisitedBranches--;
               }

               List<int> upStreamLinkIdsOfCurrLink = GetUpstreamLinkIdsOfLink(currentLinkID, dataSet, parser);
               if (upStreamLinkIdsOfCurrLink.Count == 0)
               {
                  // terminal
               }
               else
               {
                  // The links are sorted by ascending branch index and each is then inserted at
                  // index 0, so the highest branch index ends on top and is expanded first. For
                  // example, upstream links on branches 2, 5 and 4 sort to 2, 4, 5, and the stack
                  // front becomes 5, 4, 2.
                  List<int> sortedUpstreamLinkIDsForCurrentLink = SortLinksByIncreasingBranchNumb(upStreamLinkIdsOfCurrLink, parser);
                  for (int i=0;i < sortedUpstreamLinkIDsForCurrentLink.Count;i++)
                  {
                     breadthFirstSearchQueue.Insert(0, sortedUpstreamLinkIDsForCurrentLink[i]);
                  }
               }
            }
         }

         // Reverses the visiting order. A walk's start link is listed first and so comes after the
         // links reached from it in that walk.
         List<int> reverseUpStreamDownStreamSortedLinkIDs = new List<int>(upStreamDownStreamSortedLinkIDs.Count);
         for (int count = 0; count < upStreamDownStreamSortedLinkIDs.Count; count++)
         {
            reverseUpStreamDownStreamSortedLinkIDs.Add(upStreamDownStreamSortedLinkIDs[upStreamDownStreamSortedLinkIDs.Count - 1 - count]);
         }
         return reverseUpStreamDownStreamSortedLinkIDs;
      }

      /// <summary>
      /// GetTerminalNodeIDs
      /// </summary>
      /// <param name="domainDataSet"></param>
      /// <returns></returns>
      private HmIDCollection GetTerminalNodeIDs(IDomainDataSet domainDataSet)
      {
         // Collects the IDs of outfalls and of pond outlet structures whose boundary condition
         // type equals BoundaryNormal; these are the candidate starting points for walks.
         IDomainElementManager manager = domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
         IDomainElementManager pondOutletMGR = domainDataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager);
         HmIDCollection outfallIDs = null;
         HmIDCollection outletIDs = null;
         try
         {
            IField field = manager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(field, ComparisonOperator.EqualTo, (int)Syrofen.StormSewer.BoundaryConditionType.BoundaryNormal);
            outfallIDs = (HmIDCollection)manager.SelectElementIDs(new SortContextCollection(), filter);

            IField outletField = pondOutletMGR.DomainElementField("BoundaryConditionType", "BoundaryCondition");
            FilterContextCollection filterFmOutlets = new FilterContextCollection();
            filterFmOutlets.Add(outletField, ComparisonOperator.EqualTo, (int)Syrofen.StormSewer.BoundaryConditionType.BoundaryNormal);
            outletIDs = (HmIDCollection)pondOutletMGR.SelectElementIDs(new SortContextCollection(), filterFmOutlets);
            // Builds a new combined collection, outfalls first, which is returned. The two query
            // results are disposed in the finally block on both the normal and the exception path.
            HmIDCollection outfallAndOutletIds = new HmIDCollection(outfallIDs);
            if (outletIDs.Count > 0)
            {
               outfallAndOutletIds.AddRange(outletIDs);
            }
            return outfallAndOutletIds;
         }
         finally
         {
            DisposeLibrary.SafeDispose(ref outfallIDs);
            DisposeLibrary.SafeDispose(ref outletIDs);
         }
      }

      /// <summary>
      /// Sorts the links by increasing branch number.
      /// </summary>
      /// <param name="linkIDs"></param>
      /// <param name="parser"></param>
      /// <returns></returns>
      private List<int> SortLinksByIncreasingBranchNumb(List<int> linkIDs, IHFLDNetworkParser parser)
      {
         // Insertion sort on branch index, with the indices kept in a parallel list. Links missing
         // from LinkToBranchIDMap are dropped, and linkIDs must hold at least one entry because
         // index 0 is read without a check.
         List<int> sortedBranchNumberList = new List<int>();
         List<int> sortedLinkIDList = new List<int>();

         if (LinkToBranchIDMap.ContainsKey(linkIDs[0]))
         {
            sortedBranchNumberList.Add(LinkToBranchIDMap[linkIDs[0]]);
            sortedLinkIDList.Add(linkIDs[0]);
         }

         for (int count = 1; count < linkIDs.Count; count++)
         {
            int linkID = linkIDs[count];
            if (LinkToBranchIDMap.ContainsKey(linkID))
            {
               int branchIndex = LinkToBranchIDMap[linkID];
               bool isInserted = false;
               for (int count1 = 0; count1 < sortedBranchNumberList.Count && !isInserted; count1++)
               {
                  // The strict comparison places a link after any earlier links on the same
                  // branch, so input order is kept for ties. For example, links 10, 11, 12 on
                  // branches 3, 1, 3 come out as 11, 10, 12.
                  if (branchIndex < sortedBranchNumberList[count1])
                  {
                     isInserted = true;
                     sortedLinkIDList.Insert(count1, linkIDs[count]);
                     sortedBranchNumberList.Insert(count1, LinkToBranchIDMap[linkIDs[count]]);
                  }
               }
               if (!isInserted)
               {
                  sortedLinkIDList.Add(linkIDs[count]);
                  sortedBranchNumberList.Add(LinkToBranchIDMap[linkIDs[count]]);
               }
            }
         }
         return sortedLinkIDList;
      }

      /// <summary>
      /// GetDownstreamMostLinkForSubnetwork
      /// </summary>
      /// <param name="parser"></param>
      /// <param name="branchIdxToHasBeenVisitedMap"></param>
      /// <param name="terminalOutfallIDs"></param>
      /// <returns></returns>
      private int GetDownstreamMostLinkForSubnetwork(IHFLDNetworkParser parser, Dictionary<int, bool> branchIdxToHasBeenVisitedMap, List<int> terminalOutfallIDs)
      {
         // The default start is the first branch not yet visited, or branch 0 when every branch is
         // visited.
         int startingLinkID = 0;
         int startingBranchIndex = 0;
         // get the first unvisited branch number
         for (int count = 0; count < branchIdxToHasBeenVisitedMap.Count; count++)
         {
            if (!branchIdxToHasBeenVisitedMap[count])
            {
               startingBranchIndex = count;
               break;
            }
         }

         // When outfalls remain, the scan runs over every branch, visited or not, and stops at the
         // first branch whose last node, with its sign dropped, is one of them. That outfall is
         // then removed from the caller's list.
         bool foundOutfallInTheSet = terminalOutfallIDs.Count > 0;

         for (int i = 0; i < branchIdxToHasBeenVisitedMap.Count && foundOutfallInTheSet; i++)
         {
            IHBranch hfBranch = parser.GetBranch(i);
            int numNodes = hfBranch.NumberOfNodes;
            if (numNodes > 0)
            {
               int dnNodeID = Math.Abs(hfBranch.GetNodeID(numNodes - 1));
               if (terminalOutfallIDs.Contains(dnNodeID))
               {
                  foundOutfallInTheSet = false;
                  startingBranchIndex = i;
                  terminalOutfallIDs.Remove(dnNodeID);
               }
            }
         }

         // The last edge of the chosen branch is taken as its downstream-most link. A branch
         // without edges yields 0, which the caller treats as a failed start.
         IHBranch branch = parser.GetBranch(startingBranchIndex);
         int numEdge = branch.NumberOfEdges;
         if (numEdge > 0)
         {
            startingLinkID = Math.Abs(branch.GetEdgeID(numEdge - 1));
         }
         return startingLinkID;
      }

      /// <summary>
      /// BuildLinkToBranchIDCache
      /// </summary>
      /// <param name="parser"></param>
      private void BuildLinkToBranchIDCache(IHFLDNetworkParser parser)
      {
         // Edge IDs are stored without sign, matching the Math.Abs applied wherever edge IDs are
         // compared or looked up.
         for (int i = 0; i < parser.NumberOfBranches; i++)
         {
            IHBranch hfBranch = parser.GetBranch(i);
            for (int j = 0; j < hfBranch.NumberOfEdges; j++)
            {
               int absoluteID = Math.Abs(hfBranch.GetEdgeID(j));
               // Dictionary.Add throws ArgumentException when an absolute ID is already a key,
               // whether from another branch or from an earlier call on this instance.
               LinkToBranchIDMap.Add(absoluteID, i);
            }
         }
      }

      /// <summary>
      /// Gets POND_INLET_ID for downstream one. Returns an empty array if none is found.
      /// </summary>
      /// <param name="domainDataSet"></param>
      /// <param name="downstreamPondID"></param>
      /// <returns></returns>
      private int[] GetPondInletIDForDownstreamPond(IDomainDataSet domainDataSet, int downstreamPondID)
      {
         // Finds outfalls and pond outlet structures whose BoundaryElementType_ElementID equals
         // the pond ID, using an extra SQL condition built from the field name and the integer ID.
         // Both results are joined, outfalls first, into an array that is empty when nothing
         // matches.
         IDomainElementManager pipeManager = domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
         IDomainElementManager outletManager = domainDataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager);
         IDomainElementManager inletManager = domainDataSet.DomainElementManager((int)DomainElementType.Inlet);
         IDomainElementManager inflowWarehouseManager = domainDataSet.DomainElementManager((int)DomainElementType.IFWDPondInflow);
         IField outletIDField = pipeManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
         IField outletIDField2 = outletManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
         FilterContextCollection filter = new FilterContextCollection();
         FilterContextCollection filter2 = new FilterContextCollection();
         filter.AdditionalFilterSQL = outletIDField.Name + " = " + downstreamPondID.ToString();
         filter.AdditionalFilterStringToFieldsMap[outletIDField.Name] = outletIDField;

         filter2.AdditionalFilterSQL = outletIDField2.Name + " = " + downstreamPondID.ToString();
         filter2.AdditionalFilterStringToFieldsMap[outletIDField2.Name] = outletIDField2;
            
         HmIDCollection pipeInletIDs = (HmIDCollection)pipeManager.SelectElementIDs(new SortContextCollection(), filter);
         HmIDCollection outletInletIDs = (HmIDCollection)outletManager.SelectElementIDs(new SortContextCollection(), filter2);
         HmIDCollection pondInletIDs = new HmIDCollection();

         pondInletIDs.AddRange(pipeInletIDs);
         pondInletIDs.AddRange(outletInletIDs);
         int[] backPondInletIDs = pondInletIDs.ToArray();

         pipeInletIDs = null;
         outletInletIDs = null;
         pondInletIDs = null;
         return backPondInletIDs;
      }

      /// <summary>
      /// Gets upstream most node for link. Also returns the immediate downstream link id (0 if there's no downstream link).
      /// </summary>
      /// <param name="targetlinkID"></param>
      /// <param name="dataSet"></param>
      /// <param name="upNodeID"></param>
      /// <param name="downstreamLinkID"></param>
      /// <param name="parser"></param>
      /// <returns>Branch Number of the branch in which this link is located</returns>
      private int GetUpstreamNodeForLink(int targetlinkID, IDomainDataSet dataSet, out int upNodeID, out int downstreamLinkID, IHFLDNetworkParser parser)
      {
         // Both out values start at 0, so every early return leaves them at 0. The method returns
         // -1 for a link that has no cached branch, has a negative upstream node ID, or is not
         // among its branch's edges.
         downstreamLinkID = 0;
         upNodeID = 0;

         if (!LinkToBranchIDMap.ContainsKey(targetlinkID))
         {
            return -1;
         }
         int branchIdx = LinkToBranchIDMap[targetlinkID];
         IHBranch hfBranch = parser.GetBranch(branchIdx);

         for (int i = 0; i < hfBranch.NumberOfEdges; i++)
         {
            int absoluteID = Math.Abs(hfBranch.GetEdgeID(i));
            if (targetlinkID == absoluteID)
            {
               // The next edge in the same branch is reported as the downstream link. The last
               // edge of a branch gets 0.
               if (i < hfBranch.NumberOfEdges - 1)
               {
                  downstreamLinkID = Math.Abs(hfBranch.GetEdgeID(i + 1));
               }
               // Node i is read as the upstream end of edge i; the last node of a branch is
               // treated elsewhere as its outfall end.
               upNodeID = hfBranch.GetNodeID(i);
               if (upNodeID < 0)
               {
                  upNodeID = 0;
                  return -1;
               }

               // When the upstream node is a pond, it is replaced by the first outfall or outlet
               // structure whose boundary element is that pond, and the walk continues from there.
               // If none is found, the pond ID is kept.
               if (dataSet.Exists(upNodeID) && (int)DomainElementType.PondElementManager == dataSet.DomainElementTypeID(upNodeID))
               {
                  int pondInflowPipeID = upNodeID;
                  int[] pondInletIDs = GetPondInletIDForDownstreamPond(dataSet, pondInflowPipeID);
                  if (pondInletIDs.Length > 0)
                  {
                     // just one upstream inlet
                     upNodeID = pondInletIDs[0];
                  }
               }
               return branchIdx;
            }
         }

         return -1;
      }

      /// <summary>
      /// Gets all the upstream links of a link in the network
      /// </summary>
      /// <param name="currentLinkID"></param>
      /// <param name="dataSet"></param>
      /// <param name="parser"></param>
      /// <returns></returns>
      private List<int> GetUpstreamLinkIdsOfLink(int currentLinkID, IDomainDataSet dataSet, IHFLDNetworkParser parser)
      {
         List<int> linkIds = new List<int>();
         int downstreamLinkID = 0;
         
         int upNodeID = 0;
         // The returned branch index is not used here; only the two out values are.
         this.GetUpstreamNodeForLink(currentLinkID, dataSet, out upNodeID, out downstreamLinkID, parser);

         // at the top of the subnetwork
         if (upNodeID <= 0)
         {
            return new List<int>();
         }

         // Both incoming and outgoing links at the node are gathered, so neighbours are found
         // whatever their stored direction. Only the current link and its in-branch downstream
         // neighbour are left out, and the downstreamLinkID == 0 test lets every link through when
         // there is no such neighbour.
         HmIDCollection upStreamLinkIds = ((IDomainDataSetSearch)dataSet).GetIncomingLinkIDsToNode(upNodeID);
         HmIDCollection upStreamLinkIds2 = ((IDomainDataSetSearch)dataSet).GetOutcomingLinkIDsFromNode(upNodeID);
         foreach (int linkID in upStreamLinkIds)
         {
            if (linkID != currentLinkID)
            {
               if (linkID!=downstreamLinkID || downstreamLinkID==0)
               {
                  linkIds.Add(linkID);
               }
            }
         }
         foreach (int linkID in upStreamLinkIds2)
         {
            if (linkID != currentLinkID)
            {
               if (linkID != downstreamLinkID || downstreamLinkID == 0)
               {
                  linkIds.Add(linkID);
               }
            }
         }
         return linkIds;
      }
   }
}
