// Written for the build: the element type ids that the valve, hydrant and hydropneumatic tank placement
// tools name (namespace Syrofen.ArcGIS.UI, declared nowhere; another list than 122's enum of the same name,
// which holds drawing-domain ids). Each id is the water model's element type, as 122's DomainElementType
// numbers it.
using Syrofen.Domain;

namespace Syrofen.ArcGIS.UI
{
	public static class DomainElementTypeConstants
	{
		public const int Fcv = (int)DomainElementType.FCVElementManager;
		public const int Gpv = (int)DomainElementType.GPVElementManager;
		public const int Hydrant = (int)DomainElementType.IdahoHydrantElementManager;
		public const int HydropneumaticTank = (int)DomainElementType.HydropneumaticTankElementManager;
	}
}
