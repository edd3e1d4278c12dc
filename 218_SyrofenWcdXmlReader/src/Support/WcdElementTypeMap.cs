using System.Globalization;
using Syrofen.Domain;

namespace Syrofen.WcdXmlReader.Support
{
	/// <summary>
	/// The default map of the element type names of a legacy water settings file to the water
	/// model's element types. Matching ignores case; a name not listed gives -1.
	/// </summary>
	public class WcdElementTypeMap : IElementTypeMap
	{
		public int ElementTypeIdFor( string elementTypeName )
		{
			switch ( elementTypeName.ToLower( CultureInfo.InvariantCulture ) )
			{
				case "junction":
					return (int)DomainElementType.IdahoJunctionElementManager;
				case "pipe":
					return (int)DomainElementType.IdahoPipeElementManager;
				case "tank":
					return (int)DomainElementType.IdahoTankElementManager;
				case "reservoir":
					return (int)DomainElementType.IdahoReservoirElementManager;
				case "hydrant":
					return (int)DomainElementType.IdahoHydrantElementManager;
				case "pump":
					return (int)DomainElementType.StandardPumpElementManager;
				case "prv":
					return (int)DomainElementType.PRVElementManager;
				case "psv":
					return (int)DomainElementType.PSVElementManager;
				case "pbv":
					return (int)DomainElementType.PBVElementManager;
				case "fcv":
					return (int)DomainElementType.FCVElementManager;
				case "tcv":
					return (int)DomainElementType.TCVElementManager;
				case "gpv":
					return (int)DomainElementType.GPVElementManager;
				default:
					return -1;
			}
		}
	}
}
