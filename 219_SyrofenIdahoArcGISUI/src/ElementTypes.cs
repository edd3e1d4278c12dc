// The element types that the placement tools and the link sketch's node and link type commands
// (Change*Command) name, each the water model's element type as 122's DomainElementType numbers it. Of
// the names, PumpStation is the pump (the "Pump" command's), LinearResistanceValve the valve with
// linear area change, DemandNode the junction, DrawTap the tap and PressureReservoir the reservoir.
using Syrofen.Domain;

namespace Syrofen.Idaho.ArcGIS.UI
{
	public static class ElementTypes
	{
		public enum Devices
		{
			AirValve = DomainElementType.AirValveElementManager,
			CheckValve = DomainElementType.CheckValve,
			DischargeAtmosphere = DomainElementType.DischargeToAtmosphere,
			FlowControlValve = DomainElementType.FCVElementManager,
			GeneralPurposeValve = DomainElementType.GPVElementManager,
			Hydrant = DomainElementType.IdahoHydrantElementManager,
			HydropneumaticTank = DomainElementType.HydropneumaticTankElementManager,
			IsolationValve = DomainElementType.PressureIsolationValveElementManager,
			LinearResistanceValve = DomainElementType.ValveWithLinearAreaChange,
			OrificePipes = DomainElementType.OrificeBetweenTwoPipes,
			PressureBreakerValve = DomainElementType.PBVElementManager,
			PressureReducingValve = DomainElementType.PRVElementManager,
			PressureSustainingValve = DomainElementType.PSVElementManager,
			PumpBattery = DomainElementType.VariableSpeedPumpBatteryElementManager,
			PumpStation = DomainElementType.StandardPumpElementManager,
			RuptureDisk = DomainElementType.RuptureDisk,
			SurgeTank = DomainElementType.SurgeTank,
			SurgeValve = DomainElementType.SavSrvElementManager,
			Tank = DomainElementType.IdahoTankElementManager,
			ThrottleControlValve = DomainElementType.TCVElementManager,
			Turbine = DomainElementType.TurbineElementManager,
		}

		public enum ModelObjects
		{
			CustomerNode = DomainElementType.CustomerNodeElementManager,
			DemandNode = DomainElementType.IdahoJunctionElementManager,
			DrawTap = DomainElementType.TapNodeElementManager,
			PeriodicHeadFlow = DomainElementType.PeriodicHeadFlow,
			PipeType = DomainElementType.IdahoPipeElementManager,
			PressureReservoir = DomainElementType.IdahoReservoirElementManager,
		}
	}
}
