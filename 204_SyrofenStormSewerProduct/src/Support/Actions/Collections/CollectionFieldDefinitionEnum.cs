namespace Syrofen.StormSewerProduct.Support.Actions.Collections
{
	/// <summary>
	/// Names of the storm-sewer collection field definitions the collection actions look up and
	/// whose member number serves as the help id of the collection editor (used by the
	/// Create*CollectionFieldDefinitionAction classes, with only the members they name).
	/// </summary>
	public enum CollectionFieldDefinitionEnum
	{
		SubareaCollection,
		RunoffMethodType,
		LossMethodType,
		TimeAreaMethodType
	}
}
