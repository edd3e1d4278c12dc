/*
 * Reports which subnetwork boundary an element drains to, read from the output header's
 * node-to-boundary and conduit-to-boundary maps. GetValue serves only
 * GVFSubnetworkResults_SubnetworkOutfallID; with an open reader, any other name throws
 * IndexOutOfRangeException. GetConnectedSubNetworkElementId decides whether the element is a node
 * or a conduit, and that choice picks the map. Headwalls are resolved through their first outgoing
 * link instead of their own id.
 */
using System;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Domain
{
	/// <summary>
	/// Base DataBroker for storing GVF Subnetwork results.
	/// </summary>
    public class GravitySubnetworkRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        ///////////////////////////////////////////////////////////////////////////////////////////
        #region constructors

        public GravitySubnetworkRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "GVFSubnetworkResults")
        {
        }

        #endregion


		///////////////////////////////////////////////////////////////////////////////////////////
		#region public methods

		/// <summary>
		/// Returns a value for the specified Node at
		/// the timeStep for the given scenario.
		/// </summary>
        public override Object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)(StormSewerResultDataConnection.GetOutputReaderFor(scenarioID));
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                bool isNode;
                int connectedSubNetworkElementID;

                // The element is classified before the field name is checked; for headwalls the
                // result is replaced just below.
                GetConnectedSubNetworkElementId(scenarioID, elementID, out connectedSubNetworkElementID, out isNode);

                if (fieldTypeName == "GVFSubnetworkResults_SubnetworkOutfallID")
                {
                    if (StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
                    {
                        // A headwall uses its first outgoing link, so the answer is that link's
                        // boundary when it is a valid conduit; a headwall with no links gives NaN.
                        HmIDCollection links = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID); 

                        if (links.Count > 0)
                        {
                            GetConnectedSubNetworkElementId(scenarioID, links[0], out connectedSubNetworkElementID, out isNode);
                        }
                        else
                        {
                            return double.NaN;
                        }
                    }

                    // Nodes are looked up in the node map; an id missing from the map gives NaN
                    // instead of throwing.
                    if (isNode)
                    {
                        if (((GravityOutputHeaderReader)outputReader.Header).NodeIdBoundaryIdMap.Contains(connectedSubNetworkElementID))
                        {
                            return ((GravityOutputHeaderReader)outputReader.Header).NodeIdBoundaryIdMap[connectedSubNetworkElementID];
                        }
                        return double.NaN;
                    }

                    // Valid conduits, and elements that fit neither test, are looked up in the
                    // conduit map with their own id.
                    if (((GravityOutputHeaderReader)outputReader.Header).ConduitIdBoundaryIdMap.Contains(connectedSubNetworkElementID))
                    {
                        return ((GravityOutputHeaderReader)outputReader.Header).ConduitIdBoundaryIdMap[connectedSubNetworkElementID];
                    }
                    return double.NaN;
                }

                // This is reached only with an open reader, so an unopened reader gives NaN even
                // for unknown names.
                throw new IndexOutOfRangeException(fieldTypeName);
            }
            return double.NaN;
        }

	    /// <summary>
	    /// Sets the id to look up (the element's own id) and whether to use the node map; a valid
	    /// gravity node sets isNode to true, and everything else leaves it false.
	    /// </summary>
	    protected virtual void GetConnectedSubNetworkElementId(int scenarioID, int elementID, out int connectedSubNetworkElementID, out bool isNode)
	    {
		    GravityOutputReaderBase outputReader = (GravityOutputReaderBase)(StormSewerResultDataConnection.GetOutputReaderFor(scenarioID));

		    // These defaults stand when neither validity test passes.
		    connectedSubNetworkElementID = elementID;
            isNode = false;
		    // Is the element a valid node?
		    if (outputReader.IsGravityNodeValid(elementID))
		    {
                isNode = true;
			    return;
		    }

		    // Is the element a valid conduit?
		    if (outputReader.IsConduitValid(elementID))
		    {
                isNode = false;
			    return;
		    }

            // Is the element an outfall (aka a subnetwork outfall manually placed on a plan view)
            if (StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.OutfallElementManager)
            {
                // An outfall keeps its own id with isNode false, so GetValue searches the conduit
                // map with the outfall's id.
                connectedSubNetworkElementID = elementID;
            }
	    }

        #endregion
    }
}
