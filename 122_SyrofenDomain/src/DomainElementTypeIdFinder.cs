/*
 * Exposes element type ids as int constants so code can switch over an int element type id with
 * these names as case labels; an enum member can't label a case on an int without a cast. Each
 * constant is a compile-time cast of one DomainElementType member. C# copies const values into the
 * assemblies that use them at compile time, so a change to a DomainElementType value reaches those
 * callers only once they are rebuilt.
 */
namespace Syrofen.Domain
{
	/// <summary>
	/// The element type ids by the short names the drawing window (part 141) gives them, as
	/// constants for case labels.
	/// </summary>
	public static class DomainElementTypeIdFinder
	{
		/// <summary>
		/// A case label can name each constant only once per switch, so two constants on the same
		/// DomainElementType member can't label separate cases in one switch.
		/// </summary>
		public const int Manhole = (int)DomainElementType.ManholeElementManager;
		public const int CB = (int)DomainElementType.CatchBasinElementManager;
		public const int Conduit = (int)DomainElementType.ConduitElementManager;
		public const int Channel = (int)DomainElementType.ChannelElementManager;
		public const int Outfall = (int)DomainElementType.OutfallElementManager;
		public const int Catchment = (int)DomainElementType.CatchmentElementManager;
		public const int Pond = (int)DomainElementType.PondElementManager;
		public const int CrossSection = (int)DomainElementType.CrossSectionNodeElementManager;
		public const int Gutter = (int)DomainElementType.GutterLinkElementManager;
		public const int WW = (int)DomainElementType.WetWellElementManager;
		/// <summary>
		/// PressurePipe here is PressurePipeElementManager, while Pipe below is
		/// IdahoPipeElementManager. DrawingDomainTypeNames' ElementTypes.PressurePipe maps to
		/// IdahoPipeElementManager instead, so equal names in these files can stand for different
		/// ids.
		/// </summary>
		public const int PJ = (int)DomainElementType.PressureJunctionElementManager;
		public const int PressurePipe = (int)DomainElementType.PressurePipeElementManager;
		/// <summary>
		/// Several constants, such as Transition, RuptureDisk, CheckValve and Headwall, cast
		/// DomainElementType members that have no ElementManager suffix; the cast works the same.
		/// </summary>
		public const int Transition = (int)DomainElementType.Transition;
		public const int ScadaElement = (int)DomainElementType.ScadaElementManager;
		public const int Lateral = (int)DomainElementType.LateralLinkElementManager;
		public const int Tap = (int)DomainElementType.TapNodeElementManager;
		public const int PC = (int)DomainElementType.PropertyConnectionElementManager;
		public const int Hydrant = (int)DomainElementType.IdahoHydrantElementManager;
		public const int Tank = (int)DomainElementType.IdahoTankElementManager;
		public const int Junction = (int)DomainElementType.IdahoJunctionElementManager;
		public const int Reservoir = (int)DomainElementType.IdahoReservoirElementManager;
		public const int FCV = (int)DomainElementType.FCVElementManager;
		public const int TCV = (int)DomainElementType.TCVElementManager;
		public const int GPV = (int)DomainElementType.GPVElementManager;
		public const int PRV = (int)DomainElementType.PRVElementManager;
		public const int PSV = (int)DomainElementType.PSVElementManager;
		public const int PBV = (int)DomainElementType.PBVElementManager;
		public const int PumpStation = (int)DomainElementType.PumpStationElementManager;
		/// <summary>
		/// Pump is StandardPumpElementManager and PumpStation is PumpStationElementManager, two
		/// separate ids.
		/// </summary>
		public const int Pump = (int)DomainElementType.StandardPumpElementManager;
		/// <summary>
		/// The same member as DomainElementIds.Pipe, so the two compare equal once cast to int.
		/// </summary>
		public const int Pipe = (int)DomainElementType.IdahoPipeElementManager;
		public const int SpotElev = (int)DomainElementType.IdahoSpotElevationElementManager;
		public const int Isovalve = (int)DomainElementType.PressureIsolationValveElementManager;
		public const int VSPB = (int)DomainElementType.VariableSpeedPumpBatteryElementManager;
		/// <summary>
		/// The same member as ElementTypes.Customer in DrawingDomainTypeNames.
		/// </summary>
		public const int Customer = (int)DomainElementType.CustomerNodeElementManager;
		public const int Turbine = (int)DomainElementType.TurbineElementManager;
		public const int AirValve = (int)DomainElementType.AirValveElementManager;
		public const int HydroTank = (int)DomainElementType.HydropneumaticTankElementManager;
		public const int SurgeValve = (int)DomainElementType.SavSrvElementManager;
		public const int RuptureDisk = (int)DomainElementType.RuptureDisk;
		public const int OrificeBetweenPipes = (int)DomainElementType.OrificeBetweenTwoPipes;
		public const int SurgeTank = (int)DomainElementType.SurgeTank;
		/// <summary>
		/// CV is the DomainElementType.CheckValve member.
		/// </summary>
		public const int CV = (int)DomainElementType.CheckValve;
		public const int ValveWithLinearAreaChange = (int)DomainElementType.ValveWithLinearAreaChange;
		public const int PeriodicHeadFlow = (int)DomainElementType.PeriodicHeadFlow;
		public const int LIDC = (int)DomainElementType.LIDElementManager;
		/// <summary>
		/// Headwall uses the DomainElementType.Headwall member, not an ElementManager member.
		/// </summary>
		public const int Headwall = (int)DomainElementType.Headwall;
	}
}
