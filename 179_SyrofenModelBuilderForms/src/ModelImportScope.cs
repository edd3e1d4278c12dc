namespace Syrofen.ModelBuilder.Forms
{
	/// <summary>
	/// What the last wizard page syncs: the whole model, or the elements of a selection set.
	/// </summary>
	public enum ModelImportScope
	{
		EntireModel,
		Selection
	}
}
