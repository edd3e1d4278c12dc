// The element type ids that the valve, hydrant and hydropneumatic tank placement tools and the edit
// tool's shortcut menu name (namespace Syrofen.ArcGIS.UI; another list than 122's enum of the same
// name, which holds drawing-domain ids). Each id is the water model's element type, as 122's
// DomainElementType numbers it.
using Syrofen.Domain;

namespace Syrofen.ArcGIS.UI
{
	public static class DomainElementTypeConstants
	{
		/// <summary>The water model here has no combination pump element type: this id is no element type, so no element is taken for one.</summary>
		public const int CombinationPump = -219001;
		public const int Fcv = (int)DomainElementType.FCVElementManager;
		public const int Gpv = (int)DomainElementType.GPVElementManager;
		public const int Hydrant = (int)DomainElementType.IdahoHydrantElementManager;
		public const int HydropneumaticTank = (int)DomainElementType.HydropneumaticTankElementManager;
		public const int Junction = (int)DomainElementType.IdahoJunctionElementManager;
		public const int Pump = (int)DomainElementType.StandardPumpElementManager;
		public const int VariableSpeedPump = (int)DomainElementType.VariableSpeedPumpBatteryElementManager;
	}
}
