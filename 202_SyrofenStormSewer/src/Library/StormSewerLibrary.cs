/*
 * Static helpers over a storm sewer project: a sorted choice list of hydrograph support elements,
 * a test of whether a node is an end of a link, and a reordering of node and link IDs into
 * alternating order for profiling. RearrangeNetworkResultsForProfiling calls IsConnected for each
 * node it places, and IsConnected reads the link's end nodes from the topology fields.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Library
{
	public class StormSewerLibrary
	{
		#region Constructors

		/// <summary>
		/// The private constructor stops instances from being made, since every member is static.
		/// </summary>
		private StormSewerLibrary()
		{
		}

		#endregion
		#region Static Methods

		public static IList BuildHydrographSupportElementChoiceList(IDomainProject project)
		{
			// Create PairListCollection for DataTable RowSource.
			ISupportElementManager supportElementManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.HydrographManager);

			HmIDCollection idCollection = supportElementManager.ElementIDs();

			ModelingElementManagerWrapper modelingElementManagerWrapper =	new ModelingElementManagerWrapper(
																				supportElementManager,
																				true,
																				project.Options.ElementIdentifierFormat);

			IField tagField =	supportElementManager.SupportElementField("Hydrographs_Tag");

			IField labelField =		supportElementManager.ModelingElementField("Label");

			// Labels and tags are fetched once as ID-keyed dictionaries rather than once per
			// element.
			IHmIDToObjectDictionary labelValues = (IHmIDToObjectDictionary) labelField.GetValues();

			IHmIDToObjectDictionary tagValues = (IHmIDToObjectDictionary) tagField.GetValues();

			// Create CP list now.
			IList ar = new ArrayList(idCollection.Count);

			for (int x=0; x < 	idCollection.Count; x++)
			{
				int id = idCollection[x];

				// The HydrographLabel text template combines each element's label and tag; the
				// wrapper then formats the result using the project's element identifier format.
				string label = TextManager.Current[
									"HydrographLabel",
									new string[] {
										(string) labelValues[id],
										(string) tagValues[id]}];

				ar.Add(new DictionaryEntryEx(	modelingElementManagerWrapper.DisplayLabel(id, label),
					id,
					DictionaryEntryExStringType.DisplayString));
			}

			((ArrayList)ar).Sort(new StringKeyDictionaryEntryExComparer());

			// The list is sorted by display string just before this, so element ID order is not
			// kept.
			return ar;
		}

		public static bool IsConnected(int nodeID, int linkID, IDomainProject domainProject)
		{
			// Negative IDs or a missing project count as not connected.
			if ((nodeID < 0) || (linkID < 0) || domainProject == null)
			{
				return false;
			}

			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			IDomainElementManager domainElementManager = domainProject.DomainDataSet.DomainElementManager(domainDataSet.DomainElementTypeID(linkID));

			IField startNodeField = domainElementManager.DomainElementField( "HMITopologyStartNodeID",
																			"HMIDataSetTopology");
			IField stopNodeField = domainElementManager.DomainElementField( "HMITopologyStopNodeID",
																			"HMIDataSetTopology");

			// -1 remains when a topology field is absent, and because nodeID is already known to
			// be non-negative it can never match.
			int connectedStartNodeID = -1;
			int connectedStopNodeID = -1;

			if (startNodeField != null)
			{
				connectedStartNodeID = (int) startNodeField.GetValue(linkID);
			}

			if (stopNodeField != null)
			{
				connectedStopNodeID = (int) stopNodeField.GetValue(linkID);
			}

			if ((connectedStartNodeID == nodeID) || (connectedStopNodeID == nodeID))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Create an array of IDs in order for profiling
		/// </summary>
		public static HmIDCollection RearrangeNetworkResultsForProfiling(HmIDCollection ids, IDomainProject project)
		{
			if (ids == null || ids.Count == 0 || project == null)
			{
				return new HmIDCollection();
			}

			HmIDCollection arranged = new HmIDCollection(ids.Count);

			IDomainDataSet ds = project.DomainDataSet;
			// Fallback split point, used only when no link is found; for 5 IDs it is 3.
			int middle = ids.Count/2 +1;

			// Find out when the links are defined.
			int i, j, k = 0;
			// Nodes are expected before links, and the first polyline element marks where links
			// begin; if the first ID is a link, middle becomes 0 and the result is empty.
			for (i=0;i < ids.Count; i++)
			{
				j = ids[i];
				k = ds.DomainElementTypeID(j);
				if (ds.DomainDataSetType().DomainElementType(k).DomainElementShapeType() == DomainElementShapeType.Polyline)
				{
					middle = i;
					break;
				}
			}

			int forwardPtr = 0;
			int backwardPtr = middle;

			// Each node is added, then the next unplaced link follows it only if it touches that
			// node. Example: N1, N2, N3, L1, L2, with L1 joining N1-N2 and L2 joining N2-N3, gives
			// N1, L1, N2, L2, N3. A link that does not match is retried against the next node, and
			// links left after the last node are not included.
			for (; forwardPtr < middle; forwardPtr++)
			{
				int nodeID = ids[forwardPtr];
				arranged.Add(nodeID);

				if((backwardPtr < ids.Count) && IsConnected(nodeID, ids[backwardPtr], project))
				{
					arranged.Add(ids[backwardPtr]);
					backwardPtr++;
				}
			}

			return arranged;
		}
		#endregion
	}
}
