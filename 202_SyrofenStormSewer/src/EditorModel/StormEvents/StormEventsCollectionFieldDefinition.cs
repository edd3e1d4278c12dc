/*
 * Field definition for a storm events collection. It opens the collection in a
 * GenericIDFTableEditorModel that uses this definition's numeric presentation manager.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	public class StormEventsCollectionFieldDefinition : CollectionDomainFieldDefinition
	{
		public StormEventsCollectionFieldDefinition(string name, System.Type collectionEditorModelType, 
			IElementEditorModel aeditorModel, NumericPresentationManager npm, IField attribute, string attributeName)
			: base( name, collectionEditorModelType, aeditorModel, npm, attribute, attributeName )
		{
		}

		protected override ITableEditorModel NewTableEditorModelFor(object acollection)
		{
			// The collection object must be an ICollectionFieldListManager; any other type makes
			// this cast throw.
			return new Collections.StormEvents.GenericIDFTableEditorModel( 
				( Syrofen.Domain.ICollectionFieldListManager ) acollection, NumericPresentationManager ); 
		}
	}
}
