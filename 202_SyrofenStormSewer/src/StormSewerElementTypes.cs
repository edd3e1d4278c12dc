using Syrofen.Domain;

namespace Syrofen.StormSewer
{
	// The element, support element and alternative type ids of 139's storm-sewer schema that the
	// interpolation tool, the project inventory report, the inflow control center and the gutter
	// topology use.

	/// <summary>
	/// The storm-sewer element kinds the project inventory report lists. An inlet is a catch basin,
	/// which also holds the inlet fields (InletType, CatalogInletType_InletID) the report breaks
	/// inlet links down by; the HGL kind (Rendatia) is one no data set here has.
	/// </summary>
	public enum StormSewerDomainElementType
	{
		Conduit = (int)DomainElementType.ConduitElementManager,
		Gutter = (int)DomainElementType.GutterLinkElementManager,
		Inlet = (int)DomainElementType.CatchBasinElementManager,
		InletLink = (int)DomainElementType.CatchBasinElementManager,
		Node = (int)DomainElementType.ManholeElementManager,
		Outfall = (int)DomainElementType.OutfallElementManager,
		Rendatia = -20291
	}

	/// <summary>
	/// The storm-sewer element and support element type ids the interpolation tool and the inflow
	/// control center name; a node is any node (the base node type), and the channel the tool reads
	/// a cross section (CxDataType) of is the cross-section node.
	/// </summary>
	public enum StormSewerElementType
	{
		Node = (int)DomainElementType.BaseNodeElementManager,
		Conduit = (int)DomainElementType.ConduitElementManager,
		Channel = (int)DomainElementType.CrossSectionNodeElementManager,
		Headwall = (int)DomainElementType.Headwall,
		CatalogConduit = (int)SupportElementType.CatalogConduitElementManager
	}

	/// <summary>
	/// The alternative types a field is asked for by: physical properties, and the active-topology
	/// information (whether an element is active).
	/// </summary>
	public enum ModelingElementProperty
	{
		PhysicalProperty = (int)AlternativeType.PhysicalAlternative,
		InformationProperty = (int)AlternativeType.HMIActiveTopologyAlternative
	}
}
