/*
 * Creates the table editor model for the pond maker scenario setup collection field. The
 * constructor passes the collection arguments to the base class and keeps the project, parent form
 * UI model and element selection. NewTableEditorModelFor then combines those with the collection
 * and the base class's name, presentation manager and arguments. Unlike the worksheet field, it
 * keeps no reference, so each call returns a new model.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.EditorModel.Collections.PondMaker;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Support.PondMaker
{
	/// <summary>
	/// Summary description for PondMakerScenarioSetupCollectionFieldDefinition.
	/// </summary>
	public class PondMakerScenarioSetupCollectionFieldDefinition : CollectionDomainFieldDefinition
	{
		#region constructor
		/// <summary>
		/// The event arguments go only to the base constructor; they come back through
		/// CollectionArguments when a model is built.
		/// </summary>
		public PondMakerScenarioSetupCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, string aname, object aobjectDefaultValue, IDomainProject project, IParentFormUIModel parentFormUIModel, IElementSelection elementSelection, CollectionEventArgs args) : 
			base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname, aobjectDefaultValue, args)
		{
			m_DomainProject = project;
			m_ParentFormUIModel = parentFormUIModel;
			m_ElementSelection = elementSelection;
		}
		#endregion

		#region methods
		// new virtual functions
		protected override ITableEditorModel NewTableEditorModelFor(object acollection)
		{
			// The collection must be an ICollectionFieldListManager, or the cast throws
			// InvalidCastException.
			return new PondMakerScenarioSetupCollectionTableEditorModel((ICollectionFieldListManager)acollection, Name, NumericPresentationManager, m_DomainProject, m_ParentFormUIModel, m_ElementSelection, CollectionArguments);
		}
		#endregion
		
		#region member variables
		private IDomainProject m_DomainProject;
		private IParentFormUIModel m_ParentFormUIModel;
		private IElementSelection m_ElementSelection;
		#endregion
	}
}
