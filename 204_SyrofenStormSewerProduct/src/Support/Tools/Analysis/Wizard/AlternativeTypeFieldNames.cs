/*
 * Holds a single field name constant, CreateHierarchy, whose value matches its name.
 */
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
	public struct AlternativeTypeFieldNames
	{
		public const string CreateHierarchy = "CreateHierarchy";
	}
}
