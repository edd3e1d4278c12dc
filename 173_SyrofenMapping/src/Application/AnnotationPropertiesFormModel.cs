/*
 * Form-level model for the annotation properties dialog that builds one
 * AnnotationPropertiesUserControlModel from its constructor arguments and forwards most of its
 * properties to it. The form keeps no copies of those values, so every getter reads through the
 * control model and must only be used before Dispose clears it. The remove, apply and edit methods
 * wrap each change in an undoable action. Each action is run against the current project's undo
 * manager, so it becomes its own undo step.
 */
using System.Collections;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Adapting;

namespace Syrofen.Mapping.Application
{
	public class AnnotationPropertiesFormModel : SyrofenFormModel
	{
        AnnotationPropertiesUserControlModel m_controlModelAnnotationProperties = null;

        /// <summary>
        /// Every argument goes unchanged to the control model, which becomes the single holder of
        /// the editor model, flags, help id and new-annotation state.
        /// </summary>
        public AnnotationPropertiesFormModel(IApplicationModel aApplicationModel, ElementSymbologyAnnotationDefinitionEditorModel aEditorModel, 
			                                int domainElementType, ElementSymbologyTreeNodeModel parentNodeModel, bool offsetChecked,
                                            bool multiplierChecked, string helpID, bool isNew) : base ("AnnotationPropertiesFormModel", aApplicationModel)
		{
            m_controlModelAnnotationProperties = new AnnotationPropertiesUserControlModel (DomainApplicationModel, aEditorModel, 
			                                                                                domainElementType, parentNodeModel, offsetChecked,
                                                                                            multiplierChecked, helpID, isNew);
		}

		/// <summary>
		/// The child model is disposed before the base, and the field is nulled so a repeated
		/// Dispose skips the child.
		/// </summary>
		public override void Dispose()
		{
			if ( m_controlModelAnnotationProperties != null )
			{
				m_controlModelAnnotationProperties.Dispose();
			}
			m_controlModelAnnotationProperties = null;

			base.Dispose ();
		}

        public AnnotationPropertiesUserControlModel AnnotationPropertiesUserControlModel
		{
			get
			{
				return m_controlModelAnnotationProperties;
			}
		}

		public ElementSymbologyAnnotationDefinitionEditorModel ElementSymbologyAnnotationDefinitionEditorModel
		{
			get
			{
				return AnnotationPropertiesUserControlModel.ElementSymbologyAnnotationDefinitionEditorModel;
			}
		}

		public QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
		{
			get
			{
                return AnnotationPropertiesUserControlModel.QuickAttributeSelectionUserControlModel;     
			}
		}

		public ElementSymbologyTreeNodeModel ParentNodeModel
		{
			get
			{
				return AnnotationPropertiesUserControlModel.ParentNodeModel;
			}
		}

        public bool OffsetChecked
		{
			get
			{
				return AnnotationPropertiesUserControlModel.OffsetChecked;
			}
		}

		public bool MultiplierChecked
		{
			get
			{
                return AnnotationPropertiesUserControlModel.MultiplierChecked;
			}
		}

		/// <summary>
		/// Overrides the form's help id with the one given to the constructor and held by the
		/// control model.
		/// </summary>
		public override string HelpId 
		{
			get
			{
				return AnnotationPropertiesUserControlModel.HelpId;
			}
		}

      /// <summary>
      /// Each entry must be an ElementSymbologyAnnotationDefinition, or the cast throws
      /// InvalidCastException. An empty list does nothing. Three entries give three separate remove
      /// actions run in list order, so each can be undone on its own.
      /// </summary>
      public void RemoveAnnotationDefinitions (ArrayList removedAnnotationDefinitions, ElementSymbologyUserControlModel elementSymbologyUserControlModel) 
      {
         for( int i = 0; i < removedAnnotationDefinitions.Count; i++ ) 
         {
            // remove the definition
            UndoableAnnotationRemoveAction actionRemove = new UndoableAnnotationRemoveAction(
               (ElementSymbologyAnnotationDefinition)removedAnnotationDefinitions[i],
               elementSymbologyUserControlModel);

            // The current project is looked up again on every pass, so the undo manager used is
            // whichever belongs to the project current at that moment.
            actionRemove.DoAction(DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
         }
      }

      /// <summary>
      /// A single undoable add action is created for the new definition and run at once.
      /// </summary>
      public void ApplyAnnotationDefinition (ElementSymbologyAnnotationDefinition element, ElementSymbologyUserControlModel elementSymbologyUserControlModel) 
      {
         // add the new annotation
         UndoableAnnotationAddAction actionAdd = new UndoableAnnotationAddAction (
            element,
            elementSymbologyUserControlModel);

         actionAdd.DoAction(DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
      }

      /// <summary>
      /// The memento captured before the user's edits is handed to the edit action together with
      /// the already edited element.
      /// </summary>
      public void ApplyAnnotationEdits (ElementSymbologyAnnotationDefinition element, ElementSymbologyUserControlModel elementSymbologyUserControlModel, ElementSymbologyAnnotationDefinitionEditMemento beforeMemento) 
      {
         // edit the annotation
         UndoableAnnotationEditAction actionEdit = new UndoableAnnotationEditAction (
            element,
            elementSymbologyUserControlModel,
            beforeMemento);
         actionEdit.DoAction(DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
      }
	}
}
