/*
 * Node input writer that picks which nodes receive node data and sends each node's LAD output to
 * the writer for its type. The base class `NodeInputCreatorBase` calls these two overrides.
 * Manholes, catch basins, ponds and wet wells always qualify. Headwalls qualify only under the
 * boundary-type and cross-section check below.
 */
#region Using Directives
using System.IO;
using Syrofen.Support.Support;
using Syrofen.Calculations;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;
#endregion

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	#region NodeInputCreator
	public class NodeInputCreator : NodeInputCreatorBase
	{
	public NodeInputCreator(FileCreatorBase fileCreator, 
					 InputData inputData, 
					 DomainNetworkElementInput networkInput, 
					 SupportElementElementInput supportInput,
					 int scenarioId, StreamWriter sw,
					 IHFLDNetworkParser networkParser,
					 License license)
		:base(fileCreator,inputData,networkInput,supportInput, scenarioId, sw,networkParser,license)
	{
	}
	/// <summary>
	/// Reads the node's type from the data set by ID, rather than taking it as a parameter the way
	/// `WriteLADData` does.
	/// </summary>
	protected override bool CheckIfNeedWriteNodeData(int nodeId)
	{
	DomainElementType nodetype = (DomainElementType)InputData.DomainDataSet.DomainElementTypeID(nodeId);
	if (nodetype == DomainElementType.Headwall)
	{
			IDomainElementManager headManager = InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);

		IField headAssemType = headManager.DomainElementField(
		"Physical_HeadwallHasCrossSection", "Physical");

		IField bustype = headManager.ResultField(
		"HeadwallBoundaryType", "HeadwallNodeDerivedResults");

		int type = (int)bustype.GetValue(nodeId);
		// `hasXsec` holds the negation of the stored Physical_HeadwallHasCrossSection value.
		bool hasXsec = !(bool)headAssemType.GetValue(nodeId);

		// Only boundary types 0 and 3 can make a headwall qualify; any other type returns false
		// whatever the cross-section field says.
		if (type == 0 || type == 3)
		return hasXsec;

		return false;
	}
	else
	{
		return (nodetype == DomainElementType.ManholeElementManager ||
			nodetype == DomainElementType.CatchBasinElementManager ||
			nodetype == DomainElementType.PondElementManager ||
			nodetype == DomainElementType.WetWellElementManager);
	}
	}

	protected override void WriteLADData(int nodeId, DomainElementType nodeType)
	{
	switch( nodeType)
	{
		case DomainElementType.ManholeElementManager:
		this.WriteManholeLAD(nodeId);
		break;
		case DomainElementType.Headwall:
		this.WriteHeadwallLAD(nodeId);
		break;
		case DomainElementType.CatchBasinElementManager:
		this.WriteCatchbasinLAD(nodeId);
		break;
		case DomainElementType.PondElementManager:
		this.WritePondLAD(nodeId);
		break;
		case DomainElementType.WetWellElementManager:
		this.WriteWetWellLAD(nodeId);
		break;
		// Types without a case, including any that `CheckIfNeedWriteNodeData` rejects, write no
		// LAD data and raise no error.
		default:
		break;
	}	
	}
	}
	#endregion
}
