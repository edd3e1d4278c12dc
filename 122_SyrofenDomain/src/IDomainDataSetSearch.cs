/*
 * Searches a domain data set by label, with optional wildcards. It follows node connectivity by
 * returning the IDs of incoming and outgoing links.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IDomainDataSetSearch {
		HmIDCollection GetElementIDsForLabel(string label, ModelingElementType type, int elementTypeID, bool useWildcards);
		HmIDCollection GetDomainElementIDsForLabel(string label, bool useWildcards);

		string GetLabel(int elementID);
		string GetLabelForDomainElementID(int domainElementID);

		HmIDCollection GetIncomingLinkIDsToNode(int domainElementID);
		/// <summary>
		/// Overload narrowed to one alternative ID and a set of domain element type IDs.
		/// </summary>
		HmIDCollection GetIncomingLinkIDsToNode(int domainElementID, int alternativeID, HmIDCollection domainElementTypeIDs);

		HmIDCollection GetOutcomingLinkIDsFromNode(int domainElementID);
		HmIDCollection GetOutcomingLinkIDsFromNode(int domainElementID, int alternativeID, HmIDCollection domainElementTypeIDs);

		/// <summary>
		/// Finds elements that share a label within one modeling element type and an array of
		/// element type IDs.
		/// </summary>
		HmIDCollection GetElementIDsWithDuplicateLabels(ModelingElementType modelingElementType, int[] elementTypeIDs, bool ignoreBlanks);
	}
}
