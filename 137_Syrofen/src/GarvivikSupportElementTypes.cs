/// <summary>
/// Summary description for GarvivikSupportElementTypes.
/// </summary>
public enum GarvivikSupportElementTypes
{
	/// <summary>
	/// Enumerated value "CatalogPipeElementManager".
	/// </summary>
	CatalogPipeElementManager = 1,
	/// <summary>
	/// Enumerated value "CompositeOutletStructureElementManager".
	/// </summary>
	CompositeOutletStructureElementManager = 2,
	/// <summary>
	/// Enumerated value "PollutantElementManager".
	/// </summary>
	PollutantElementManager = 4,
	/// <summary>
	/// Enumerated value "AquifersElementManager".
	/// </summary>
	AquifersElementManager = 5,
	/// <summary>
	/// Enumerated value "ControlSetElementManager".
	/// </summary>
	ControlSetElementManager = 6,
	/// <summary>
	/// Enumerated value "PumpCurveElementManager".
	/// </summary>
	PumpCurveElementManager = 7,
	/// <summary>
	/// Enumerated value "LandUseElementManager".
	/// </summary>
	LandUseElementManager = 8,
	/// <summary>
	/// Enumerated value "ControlStructureElementElementManager".
	/// </summary>
	ControlStructureElementElementManager = 9,
	/// <summary>
	/// Enumerated value "StormEventElementManager".
	/// </summary>
	StormEventElementManager = 10,
	/// <summary>
	/// Enumerated value "RTKSetElementManager".
	/// </summary>
	RTKSetElementManager = 0x00000011,
	/// <summary>
	/// Enumerated value "PollutographElementManager".
	/// </summary>
	PollutographElementManager = 19,
}
