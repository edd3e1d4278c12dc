/*
 * Internal hooks that report a value being set and expose the model's edit id.
 */
namespace Syrofen.Framework.Adapting
{
	internal interface IDomainElementEditorModelInternal
	{
		void NotifyValueSet(FieldDefinitionBase fieldDefinitionBase);
		int EditId { get;}
	}
}
