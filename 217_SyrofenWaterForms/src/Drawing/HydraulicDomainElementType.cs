using Syrofen.Domain;

namespace Syrofen.Water.Forms.Drawing
{
	/// <summary>
	/// Ids of the water network's domain element types, under the names the water domain manager
	/// (WaterDomainManagerBase) gives them; each is the DomainElementType id of the water schema's
	/// type (138's IdahoSchema). The water schema has no auxiliary pipe, so AuxiliaryPipe holds an
	/// id that no element type has.
	/// </summary>
	public enum HydraulicDomainElementType
	{
		Node = (int)DomainElementType.BaseIdahoNodeElementManager,
		Junction = (int)DomainElementType.IdahoJunctionElementManager,
		Hydrant = (int)DomainElementType.IdahoHydrantElementManager,
		Pipe = (int)DomainElementType.IdahoPipeElementManager,
		AuxiliaryPipe = -21701,
		Lateral = (int)DomainElementType.LateralLinkElementManager,
		Customer = (int)DomainElementType.CustomerNodeElementManager,
		Tap = (int)DomainElementType.TapNodeElementManager,
		SpotElevation = (int)DomainElementType.IdahoSpotElevationElementManager
	}

	/// <summary>
	/// Ids of the topological element types that sit on a link (the reference nodes), under the
	/// names the water domain manager gives them.
	/// </summary>
	public enum TopoDomainElementTypeEx
	{
		IsolationValve = (int)DomainElementType.PressureIsolationValveElementManager,
		Tap = (int)DomainElementType.TapNodeElementManager
	}
}
