// The element tables that the ElementTables* commands ask the core to open with its command 10
// (namespace Syrofen.ArcGIS.UI). Each table's number is the water model's element type it lists, as
// 122's DomainElementType numbers it (the fire flow node's table command hands the core 53, the fire
// flow node's type). The flushing report lists the flushing areas (the core's element tables track its
// report under that type).
using Syrofen.Domain;

namespace Syrofen.ArcGIS.UI
{
	public enum DocumentTypes
	{
		AirValve = DomainElementType.AirValveElementManager,
		CheckValve = DomainElementType.CheckValve,
		CustomerNode = DomainElementType.CustomerNodeElementManager,
		DischargeToAtmosphere = DomainElementType.DischargeToAtmosphere,
		FireHydrant = DomainElementType.IdahoHydrantElementManager,
		FlushingReport = DomainElementType.FlushingArea,
		FlowControlValve = DomainElementType.FCVElementManager,
		GeneralPurposeValve = DomainElementType.GPVElementManager,
		HydropTank = DomainElementType.HydropneumaticTankElementManager,
		IsolationValve = DomainElementType.PressureIsolationValveElementManager,
		IxtavanPumpStation = DomainElementType.IdahoPumpStation,
		Junction = DomainElementType.IdahoJunctionElementManager,
		Lateral = DomainElementType.LateralLinkElementManager,
		OrificeBetweenPipes = DomainElementType.OrificeBetweenTwoPipes,
		PeriodicHeadFlowTable = DomainElementType.PeriodicHeadFlow,
		Pipe = DomainElementType.IdahoPipeElementManager,
		PressureBreakerValve = DomainElementType.PBVElementManager,
		PressureReducingValve = DomainElementType.PRVElementManager,
		PressureSustainingValve = DomainElementType.PSVElementManager,
		Pump = DomainElementType.StandardPumpElementManager,
		Reservoir = DomainElementType.IdahoReservoirElementManager,
		RuptureDisk = DomainElementType.RuptureDisk,
		ScadaElement = DomainElementType.ScadaElementManager,
		VariableSpeedPumpBattery = DomainElementType.VariableSpeedPumpBatteryElementManager,
	}
}
