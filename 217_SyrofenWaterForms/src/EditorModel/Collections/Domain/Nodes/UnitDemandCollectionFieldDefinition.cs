/*
 * Defines a demand collection field whose grid is a UnitDemandCollectionEditorModel; all other
 * behaviour comes from DemandCollectionFieldDefinition, and only the table model factory is
 * replaced.
 */
using System;
using Syrofen.Support.Support;
using IField = Syrofen.Support.Support.IField;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes;

namespace Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes
{
	public class UnitDemandCollectionFieldDefinition : DemandCollectionFieldDefinition
	{
		public UnitDemandCollectionFieldDefinition(string acollectionEditorModelName, 
			Type acollectionEditorType, IElementEditorModel aeditormodel, 
			NumericPresentationManager anpm, IField acollectionField, string aname, 
			object aobjectDefaultValue, IParentFormUIModel parentFormUIModel) : 
			base(acollectionEditorModelName, acollectionEditorType, aeditormodel, 
			anpm, acollectionField, aname, aobjectDefaultValue, parentFormUIModel)
		{}

		/// <summary>
		/// Wraps the collection in a new UnitDemandCollectionEditorModel, passing this definition's
		/// name, numeric presentation manager and parent form model; the cast throws
		/// InvalidCastException if the object is not an ICollectionFieldListManager.
		/// </summary>
		protected override ITableEditorModel NewTableEditorModelFor(object acollection)
		{
			return new UnitDemandCollectionEditorModel((Syrofen.Domain.ICollectionFieldListManager)acollection, Name, this.NumericPresentationManager, this.ParentFormUIModel);
		}
	}
}
