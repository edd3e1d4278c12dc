using System;

namespace Bentley.Ogc
{
	public partial class OgcErrorBaseTypeNameProvider
	{
		/// <summary>
		/// The name of a base component type; null for a code that is not one of them.
		/// </summary>
		public override string GetTypeName(int componentType)
		{
			return Enum.GetName(typeof(ComponentType), componentType);
		}
	}
}
