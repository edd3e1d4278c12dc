using Syrofen.Domain;

namespace Syrofen.Calculations.Dynamic.Domain
{
	/// <summary>
	/// The floodwave element kinds the floodwave element broker compares an element's domain element
	/// type with. A kind that is a domain element type of this product stands on it; a kind none is
	/// has a value of its own (77041..), so no element takes its branch.
	/// </summary>
	public enum HmFldElementType
	{
		Junction = (int)DomainElementType.ManholeElementManager,
		Pond = (int)DomainElementType.PondElementManager,
		Bridge = (int)DomainElementType.Bridge,
		Conduit = (int)DomainElementType.ConduitElementManager,
		Gutter = (int)DomainElementType.GutterLinkElementManager,
		Stream = (int)DomainElementType.ChannelElementManager,
		OutflowPlaceholder = 77041,
		InflowNode = 77042,
		PondFullArea = 77043,
		InternalBoundary = 77044,
		OutFlowCalculation = 77045
	}
}
