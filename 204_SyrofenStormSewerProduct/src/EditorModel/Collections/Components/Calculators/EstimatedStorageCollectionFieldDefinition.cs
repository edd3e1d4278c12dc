/*
 * Field definition for a collection field that opens an estimated-storage table when the user
 * edits it. It keeps the domain project given at construction. When asked for a table editor
 * model, it uses that project's application model to build the collection arguments.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;


namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Calculators
{
	public class EstimatedStorageCollectionFieldDefinition : CollectionDomainFieldDefinition
	{
		/// <summary>
		/// Supplies the application model when a table editor is created; it is dereferenced in
		/// NewTableEditorModelFor, so a null project fails there rather than in the constructor.
		/// </summary>
		private IDomainProject m_project;

		public EstimatedStorageCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, string aname, object aobjectDefaultValue, IDomainProject project)
			: base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname, aobjectDefaultValue)
		{
			m_project = project;
		}//public EstimatedStorageCollectionFieldDefinition(..)

		protected override ITableEditorModel NewTableEditorModelFor(object acollection)
		{
			// The collection object is cast directly to ICollectionFieldListManager, so any other
			// type throws InvalidCastException; each call builds a fresh model with new event
			// arguments.
			return new EstimatedStorageCollectionTableEditorModel((ICollectionFieldListManager)acollection, this.Name, this.NumericPresentationManager, new CollectionEventArgs(m_project.ProjectManager.ApplicationModel));
		}
	}//public class EstimatedStorageCollectionFieldDefinition : CollectionDomainFieldDefinition
}//namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Calculators
