/*
 * Lists the forge modes held by IExternalDatabaseLink.ForgeOperation; None is zero, so it is the
 * default.
 */
namespace Syrofen.ModelBuilder
{
	public enum HmEnumForgeOperation
	{
			None,
			ForgeNewModel,
			ForgeExistingModel,
			ForgeNewModelFromSelection,
			ForgeExistingModelFromSelection
	}
}
