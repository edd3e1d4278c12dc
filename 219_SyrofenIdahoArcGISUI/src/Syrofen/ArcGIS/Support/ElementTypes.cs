// Written for the build: the element types that the check valve, discharge to atmosphere and customer
// placement tools name (namespace Syrofen.ArcGIS.Support, declared nowhere), each the water model's element
// type as 122's DomainElementType numbers it.
using Syrofen.Domain;

namespace Syrofen.ArcGIS.Support
{
	public static class ElementTypes
	{
		public enum Devices
		{
			CheckValve = DomainElementType.CheckValve,
			DischargeAtmosphere = DomainElementType.DischargeToAtmosphere,
		}

		public enum ModelObjects
		{
			CustomerNode = DomainElementType.CustomerNodeElementManager,
		}
	}
}
