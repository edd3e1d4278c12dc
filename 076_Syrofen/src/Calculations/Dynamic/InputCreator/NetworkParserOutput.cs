/*
 * Writes a readable text dump of the branches and loops found by an `IHFLDNetworkParser`, listing
 * each node and link in order with its label, ID and type. The constructor builds a map from
 * element ID to `DomainElementType`, and every write and label lookup depends on it.
 * `WriteParsingTextFile` walks each branch and then each loop through `WriteBranch`, which
 * alternates node and link lines. Labels are loaded one element type at a time, on first request,
 * and kept in per-type dictionaries for the life of the object.
 */
#region Using Directives
using System.IO;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	#region NetworkParserOutput
	public class NetworkParserOutput
	{
	#region Private Members
	/// <summary>
	/// Maps each element ID to its boxed `DomainElementType`; every ID passed to the write and
	/// label methods must be a key here, since the value is cast straight to the enum.
	/// </summary>
	private IDictionary	IdElementTypeMap	= null;
	/// <summary>
	/// Label dictionaries, one per element type, keyed by element ID. Each stays null until
	/// `GetNodeOrLinkLabel` first needs that type, then is reused.
	/// </summary>
	private IHmIDToObjectDictionary manholeLabels = null;
	private IHmIDToObjectDictionary catchBasinLabels = null;
	private IHmIDToObjectDictionary pondLabels = null;
	private IHmIDToObjectDictionary wetwellLabels = null;
	private IHmIDToObjectDictionary crossSectionNodeLabels = null;
	private IHmIDToObjectDictionary headwallNodeLabels = null;
	private IHmIDToObjectDictionary outfallLabels = null;
	private IHmIDToObjectDictionary conduitLabels = null;
	private IHmIDToObjectDictionary channelLabels = null;
	private IHmIDToObjectDictionary pumpLabels = null;
	/// <summary>
	/// Opened and closed inside `WriteParsingTextFile`; the private write helpers assume it is
	/// open, so they only work during that call.
	/// </summary>
	private StreamWriter sw;
	private IHFLDNetworkParser netParser;
	private DomainNetworkElementInput domainInput;
	#endregion

	public NetworkParserOutput(IHFLDNetworkParser netParser,
				   DomainNetworkElementInput domainInput)
	{
	this.netParser = netParser;
	this.domainInput = domainInput;
	this.IdElementTypeMap = domainInput.DomainDataSet.DomainElementIdTable(false);
	}

	private DomainNetworkElementInput NetworkInput
	{
	get { return domainInput; }
	}

	public void WriteParsingTextFile(string path)
	{
	try
	{
		// Opening the file replaces any existing content at `path`; the `finally` below closes it
		// even when a parser call throws.
		sw = new StreamWriter(path);

		long numBr = netParser.NumberOfBranches;
		sw.WriteLine("Branches: ");
		for (int i=0; i<numBr; i++)
		{
		sw.WriteLine("Branch " + (i+1));
		IHBranch br = netParser.GetBranch(i);
		WriteBranch(br);
		sw.WriteLine();
		}

		sw.WriteLine();
		sw.WriteLine("Loops: ");
		long numLoop = netParser.NumberOfLoops;
		// With no loops, the method returns after the "Loops:" header, and the `finally` still
		// closes the writer.
		if (numLoop == 0)
		return;

		for (int i = 0; i < numLoop; i++)
		{
		// Loops are numbered after the branches, so with 3 branches the first loop is written as
		// "Loop 4".
		sw.WriteLine("Loop " + (numBr + i + 1));
		IHBranch br = netParser.GetLoop(i);
		WriteBranch(br);
		sw.WriteLine();
		}

		sw.WriteLine();
	}
	finally
	{
		if (sw != null)
		sw.Close();
	}
	}

	private void WriteBranch(IHBranch br)
	{
	// A single storage node branch writes only its one node, with no links.
	if (br.IsSingleStorageNodeBranch == true)
	{
		int singleStorageNodeID = br.GetNodeID(0);
		WriteNodeLabelAndId(singleStorageNodeID);
	}
	else
	{
		// A branch with n edges has n+1 nodes, written as node 0, edge 0, node 1, edge 1, and so
		// on up to node n. For example, 2 edges give node, link, node, link, node.
		int nedges = br.NumberOfEdges;
		for (int i=0; i<nedges; i++)
		{
			int bipn = br.GetNodeID(i);
			WriteNodeLabelAndId(bipn);
			int linkId = br.GetEdgeID(i);
			WriteLinkLabelAndId(linkId);
		}
		// The closing node has index `nedges`, one past the last edge. A branch with zero edges
		// that is not a single storage node branch writes nothing.
		if (nedges > 0)
		{
			int endNodeId = br.GetNodeID(nedges);
			WriteNodeLabelAndId(endNodeId);
		}
	}


	}

	/// <summary>
	/// Chooses the output line from the element's type in `IdElementTypeMap`; any type not listed
	/// prints "Unknown" instead of a label.
	/// </summary>
	private void WriteNodeLabelAndId(int nodeId)
	{
	switch ((DomainElementType)IdElementTypeMap[nodeId])
	{
		case DomainElementType.ManholeElementManager:
		WriteManhole(nodeId);
		break;
		case DomainElementType.CatchBasinElementManager:
		WriteCatchbasin(nodeId);
		break;
		case DomainElementType.CrossSectionNodeElementManager:
		// Headwalls print with the cross-section node text, but `GetNodeOrLinkLabel` still reads
		// their labels from the headwall dictionary.
		case DomainElementType.Headwall:
		WriteCrossSectionNode(nodeId);
		break;
		case DomainElementType.OutfallElementManager:
		WriteOutfall(nodeId);
		break;
		case DomainElementType.PondElementManager:
		WritePond(nodeId);
		break;
		case DomainElementType.WetWellElementManager:
		WriteWetwell(nodeId);
		break;
		case DomainElementType.PumpElementManager:
		WritePump(nodeId);
		break;
		case DomainElementType.BifurcationStructure:
		WriteJunctionChamber(nodeId);
		break;
		case DomainElementType.PressureJunctionElementManager:
		WritePressureJunction(nodeId);
		break;
		default:
		sw.WriteLine("   Unknown ");
		break;
	}
	}

	private void WriteManhole(int nodeId)
	{
	sw.WriteLine("Node: " + GetNodeOrLinkLabel(nodeId) + " ID: " + nodeId +
			 "  node type: Manhole");
	}

	private void WriteCatchbasin(int nodeId)
	{
	sw.WriteLine("Node: " + GetNodeOrLinkLabel(nodeId)  + " ID: " + nodeId +
			 "  node type: Catchbasin");
	}

	private void WriteCrossSectionNode(int nodeId)
	{
	sw.WriteLine("Node: " + GetNodeOrLinkLabel(nodeId) + " ID: " + nodeId +
			 "  node type: Cross-section node");
	}

	private void WriteOutfall(int nodeId)
	{
	sw.WriteLine("Node: " + GetNodeOrLinkLabel(nodeId) + " ID: " + nodeId +
			 "  node type: Outfall");
	}

	private void WritePond(int nodeId)
	{
	sw.WriteLine("Node: " + GetNodeOrLinkLabel(nodeId)  + " ID: " + nodeId +
			 "  node type: Pond");
	}

	private void WriteWetwell(int nodeId)
	{
	sw.WriteLine("Node: " + GetNodeOrLinkLabel(nodeId)  + " ID: " + nodeId +
			 " node type: Wet well");
	}

	private void WritePump(int nodeId)
	{
	sw.WriteLine("Node: " + GetNodeOrLinkLabel(nodeId)  + " ID: " + nodeId +
			 " node type: Pump");
	}

	/// <summary>
	/// No label is looked up for this type; padding spaces stand in the label column, matching that
	/// `GetNodeOrLinkLabel` has no case for it.
	/// </summary>
	private void WritePressureJunction(int nodeId)
	{
	sw.WriteLine("Node:           ID: " + nodeId +
			 " node type: Pressure Junction");
	}

	private void WriteJunctionChamber(int nodeId)
	{
	sw.WriteLine("Node:           ID: " + nodeId +
			 " node type: Junction Chamber");
	}

	/// <summary>
	/// Same dispatch as `WriteNodeLabelAndId`, for links. The deeper indentation of link lines sets
	/// them apart from node lines in the file.
	/// </summary>
	private void WriteLinkLabelAndId(int linkId)
	{
	switch ((DomainElementType)IdElementTypeMap[linkId])
	{
		case DomainElementType.ConduitElementManager:
		WriteConduit(linkId);
		break;
		case DomainElementType.ChannelElementManager:
		WriteChannel(linkId);
		break;
		case DomainElementType.PressurePipeElementManager:
		WritePressurePipe(linkId);
		break;
		default:
		sw.WriteLine("        Unknown");
		break;
	}
	}

	private void WriteConduit(int linkId)
	{
	sw.WriteLine("                                          Link: " +
			 GetNodeOrLinkLabel(linkId)  + " ID: " + linkId +
			 " link type: Conduit");
	}

	private void WriteChannel(int linkId)
	{
	sw.WriteLine("                                          Link: " +
			 GetNodeOrLinkLabel(linkId)  + " ID: " + linkId +
			 " link type: Channel");
	}

	private void WritePressurePipe(int linkId)
	{
	sw.WriteLine("                                          Link:                   ID: " + linkId +
			 " link type: Pressure Pipe");
	}

	/// <summary>
	/// Returns the "Label" field value for a node or link, loading the whole label dictionary for
	/// that element type on first use. Types with no case here, such as pressure junctions and
	/// pressure pipes, return null.
	/// </summary>
	public string GetNodeOrLinkLabel(int elementId)
	{
	switch ((DomainElementType)IdElementTypeMap[elementId])
	{
		case DomainElementType.ManholeElementManager:
		if (manholeLabels == null)
		{
			IField manholeLabelField = NetworkInput.DomainDataSet.ManholeElementManager.
			ModelingElementField("Label");
			manholeLabels = (IHmIDToObjectDictionary)manholeLabelField.GetValues();
		}

		string manholeLabel = (string)manholeLabels[elementId];
		return manholeLabel;

		case DomainElementType.CatchBasinElementManager:
		if (catchBasinLabels == null)
		{
			IField catchBasinLabelField = NetworkInput.DomainDataSet.CatchBasinElementManager.
			ModelingElementField("Label");
			catchBasinLabels = (IHmIDToObjectDictionary)catchBasinLabelField.GetValues();
		}

		string catchBasinLabel = (string)catchBasinLabels[elementId];
		return catchBasinLabel;

		case DomainElementType.PondElementManager:
		if (pondLabels == null)
		{
			IField pondLabelField = NetworkInput.DomainDataSet.PondElementManager.
			ModelingElementField("Label");
			pondLabels = (IHmIDToObjectDictionary)pondLabelField.GetValues();
		}

		string pondLabel = (string)pondLabels[elementId];
		return pondLabel;

		case DomainElementType.WetWellElementManager:
		if (wetwellLabels == null)
		{
			IField wetwellLabelField = NetworkInput.DomainDataSet.WetWellElementManager.
			ModelingElementField("Label");
			wetwellLabels = (IHmIDToObjectDictionary)wetwellLabelField.GetValues();
		}

		string wetwellLabel = (string)wetwellLabels[elementId];
		return wetwellLabel;

		case DomainElementType.CrossSectionNodeElementManager:
		if (crossSectionNodeLabels == null)
		{
			IField crossSectionNodeLabelField = NetworkInput.DomainDataSet.CrossSectionNodeElementManager.
			ModelingElementField("Label");
			crossSectionNodeLabels = (IHmIDToObjectDictionary)crossSectionNodeLabelField.GetValues();
		}

		string crossSectionNodeLabel = (string)crossSectionNodeLabels[elementId];
		return crossSectionNodeLabel;

		case DomainElementType.Headwall:
		if (headwallNodeLabels == null)
		{
			// Unlike the other types, headwall labels are fetched through the generic manager,
			// with an explicit ID collection passed to `GetValues`.
			HmIDCollection idCol = NetworkInput.DomainDataSet.
			DomainElementManager((int)DomainElementType.Headwall).ElementIDs();
			IField headwallNodeLabelField = NetworkInput.DomainDataSet.
			DomainElementManager((int)DomainElementType.Headwall).ModelingElementField(
			"Label");
			headwallNodeLabels = (IHmIDToObjectDictionary)headwallNodeLabelField.GetValues(idCol);
			idCol = null;
		}

		string headwallNodeLabel = (string)headwallNodeLabels[elementId];
		return headwallNodeLabel;

		case DomainElementType.OutfallElementManager:
		if (outfallLabels == null)
		{
			IField outfallLabelField = NetworkInput.DomainDataSet.OutfallElementManager.
			ModelingElementField("Label");
			outfallLabels = (IHmIDToObjectDictionary)outfallLabelField.GetValues();
		}

		string outfallLabel = (string)outfallLabels[elementId];
		return outfallLabel;

		case DomainElementType.ConduitElementManager:
		if (conduitLabels == null)
		{
			IField conduitLabelField = NetworkInput.DomainDataSet.ConduitElementManager.
			ModelingElementField("Label");
			conduitLabels = (IHmIDToObjectDictionary)conduitLabelField.GetValues();
		}

		string conduitLabel = (string)conduitLabels[elementId];
		return conduitLabel;

		case DomainElementType.ChannelElementManager:
		if (channelLabels == null)
		{
			IField channelLabelField = NetworkInput.DomainDataSet.ChannelElementManager.
			ModelingElementField("Label");
			channelLabels = (IHmIDToObjectDictionary)channelLabelField.GetValues();
		}

		string channelLabel = (string)channelLabels[elementId];
		return channelLabel;

		case DomainElementType.PumpElementManager:
		if (pumpLabels == null)
		{
			// Pump labels come from `StandardPumpElementManager`, though the ID was classified as
			// `PumpElementManager`.
			IField pumpLabelField = NetworkInput.DomainDataSet.StandardPumpElementManager.
			ModelingElementField("Label");
			pumpLabels = (IHmIDToObjectDictionary)pumpLabelField.GetValues();
		}

		string pumpLabel = (string)pumpLabels[elementId];
		return pumpLabel;

		default:
		break;
	}
	return null;
	}
	}
	#endregion

}
