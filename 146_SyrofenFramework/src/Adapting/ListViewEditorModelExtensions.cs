namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Field lookup by name on a list view editor model, which is an element editor model (the list
	/// view interface does not declare the lookup itself).
	/// </summary>
	public static class ListViewEditorModelExtensions
	{
		public static IFieldDefinition FieldDefinitionNamed(this IListViewEditorModel model, string name)
		{
			return ((IElementEditorModel)model).FieldDefinitionNamed(name);
		}
	}
}
