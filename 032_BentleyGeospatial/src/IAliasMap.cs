using Bentley.Ogc;

namespace Bentley.Geospatial
{
	/// <summary>
	/// A map of identifiers to their aliases (other identifiers of the same object), which
	/// decorates described objects with the aliases it knows for them.
	/// </summary>
	public interface IAliasMap
	{
		uint DecorateObjectWithAliases(IOgcDescribedObject describedObjectToDecorate, bool multiDirectionalMapLookUp);
	}
}
