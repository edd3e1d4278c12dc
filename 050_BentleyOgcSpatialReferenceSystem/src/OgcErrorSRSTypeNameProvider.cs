using System;

namespace Bentley.Ogc.SpatialReferenceSystems
{
	public partial class OgcErrorSRSTypeNameProvider
	{
		/// <summary>
		/// The name of a spatial-reference component type; null for a code that is not one of them.
		/// </summary>
		public override string GetTypeName(int componentType)
		{
			return Enum.GetName(typeof(ComponentType), componentType);
		}
	}
}
