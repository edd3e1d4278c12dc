// The items of the GIS core's select-by-element menu that the SelectByElement* commands hand the core with
// ArcGISCommandType.WaterGEMS (namespace Syrofen.ArcGIS.UI). Each item's number is the water model's
// element type it selects, as 122's DomainElementType numbers it (the air valve and check valve commands
// hand the core the same ids with SelectByElement).
using Syrofen.Domain;

namespace Syrofen.ArcGIS.UI
{
	public enum ElementMenuItemType
	{
		CustomerNode = DomainElementType.CustomerNodeElementManager,
		DischargeToAtomosphere = DomainElementType.DischargeToAtmosphere,
		FCV = DomainElementType.FCVElementManager,
		GPV = DomainElementType.GPVElementManager,
		Hydrant = DomainElementType.IdahoHydrantElementManager,
		HydropneumaticTankID = DomainElementType.HydropneumaticTankElementManager,
		IdahoPumpStation = DomainElementType.IdahoPumpStation,
		IsolationValve = DomainElementType.PressureIsolationValveElementManager,
		Junction = DomainElementType.IdahoJunctionElementManager,
		Lateral = DomainElementType.LateralLinkElementManager,
		OrificeBetweenPipes = DomainElementType.OrificeBetweenTwoPipes,
		PBV = DomainElementType.PBVElementManager,
		PRV = DomainElementType.PRVElementManager,
		PSV = DomainElementType.PSVElementManager,
		PeriodicHeadFlow = DomainElementType.PeriodicHeadFlow,
		Pipe = DomainElementType.IdahoPipeElementManager,
		Pump = DomainElementType.StandardPumpElementManager,
		Reservoir = DomainElementType.IdahoReservoirElementManager,
		RuptureDisk = DomainElementType.RuptureDisk,
		SCADAElement = DomainElementType.ScadaElementManager,
		SpotElevation = DomainElementType.IdahoSpotElevationElementManager,
		SurgeTank = DomainElementType.SurgeTank,
		SurgeValve = DomainElementType.SavSrvElementManager,
		TCV = DomainElementType.TCVElementManager,
		Tank = DomainElementType.IdahoTankElementManager,
		Tap = DomainElementType.TapNodeElementManager,
		VSPBattery = DomainElementType.VariableSpeedPumpBatteryElementManager,
	}
}
