// The element types that the tap, throttle control valve, turbine and linear-area valve placement tools
// name, each the water model's element type as 122's DomainElementType numbers it.
using Syrofen.Domain;

namespace Syrofen.Idaho.ArcGIS.UI
{
	public enum ElementType
	{
		Tap = DomainElementType.TapNodeElementManager,
		ThrottleControlValve = DomainElementType.TCVElementManager,
		Turbine = DomainElementType.TurbineElementManager,
		ValveWithLinearAreaChange = DomainElementType.ValveWithLinearAreaChange,
	}
}
