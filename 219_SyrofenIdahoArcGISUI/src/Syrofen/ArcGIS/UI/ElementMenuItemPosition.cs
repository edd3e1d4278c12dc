// The positions of the select-by-element menu's items and the menu's item count (namespace
// Syrofen.ArcGIS.UI), with only the names SelectByElementMenu uses. The menu casts each position the
// host asks for to ElementMenuItemPosition, so the members stand in the order of its cases, from 0;
// the count is the number of its cases.
namespace Syrofen.ArcGIS.UI
{
	public enum ElementMenuItemPosition
	{
		Pipe,
		Lateral,
		PressureJunction,
		Hydrant,
		Tank,
		Reservoir,
		CustomerNode,
		Tap,
		SCADAElement,
		VSP,
		VSPBattery,
		PumpStation,
		Turbine,
		PRV,
		PSV,
		PBV,
		FCV,
		TCV,
		GPV,
		IsolationValve,
		SpotElevation,
		PeriodicHeadFlow,
		AirValve,
		HydropneumaticTank,
		SurgeValve,
		CheckValve,
		RuptureDisk,
		DischargeToAtmosphere,
		OrificeBetweenPipes,
		ValveWithLinearAreaChange,
		SurgeTank,
	}

	public enum ElementMenuPopupCount
	{
		SelectByElement = ElementMenuItemPosition.SurgeTank + 1,
	}
}
