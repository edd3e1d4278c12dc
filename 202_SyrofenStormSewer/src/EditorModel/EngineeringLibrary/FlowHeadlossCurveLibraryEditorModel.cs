/*
 * Wraps an engineering library's flow-headloss curve entries as an editable set of fields: it
 * defines read-only reference and identity fields, an editable notes field and a curve collection
 * field with its own table editor. Every field that needs the library entry resolves it on demand
 * through the current element id. Edits made in the notes or curve dialogs go through this model.
 * Commit saves base state, then the library when it is editable, and then tells listeners that
 * items changed.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Dialogs;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
	public class FlowHeadlossCurveLibraryEditorModel : DomainElementEditorModelBase
	{
		#region constructors

        /// <summary>
        /// The read-only flag and application model are fixed at construction; the application
        /// model later supplies the owner window for the dialogs.
        /// </summary>
        public FlowHeadlossCurveLibraryEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project, IApplicationModel aapplicationModel, bool isReadOnly)
            : base("FlowHeadlossCurveLibraryEditorModel", (int)ModelingElementType.EngineeringLibrary, amanager, anpm, achannel, aundomanager, project)
        {
            m_boolIsReadOnly = isReadOnly;
            m_applicationModel = aapplicationModel;
        }

        #endregion

        #region public properties

        public override int Commit()
        {
            // The base commit runs first, and its result is what this method returns, whatever the
            // library commit does.
            int returnVal = base.Commit();

            // A null or non-editable library is skipped rather than committed.
            if (EngineeringLibrary != null && EngineeringLibrary.IsEditable)
            {
                EngineeringLibrary.Commit();
            }

            // An ItemsModified event with an empty list tells listeners to refresh without naming
            // particular items.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));

            return returnVal;
        }

        public override bool AllowEdit
        {
            get
            {
                if (IsReadOnly)
                {
                    return false;
                }

                return true;
            }
        }

        public override bool AllowNew
        {
            get
            {
                if (IsReadOnly)
                {
                    return (IsReadOnly == IsReadOnly);
                }

                return (false);
            }
        }

        /// <summary>
        /// Removal is refused in both branches, so entries can never be deleted through this model.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                if (IsReadOnly)
                {
                    return false;
                }

                return (false);
            }
        }

        public override string Label
        {
            get
            {
                // Lower-casing with the invariant culture keeps the text lookup key the same on
                // every machine, e.g. not turned into a dotless i under Turkish rules.
                return TextManager.Current[Name.ToLower(CultureInfo.InvariantCulture)];
            }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return m_boolIsReadOnly;
            }
        }

        #endregion


        #region protected methods

        /// <summary>
        /// Fields are added in a fixed order. Each ReadOnly cast reaches the definition just added
        /// through the last index, so it must come right after its Add.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            // The field gets GetReference as a delegate, so the reference is looked up from the
            // current ElementId whenever it is read, not once here.
            IField referenceGuidField = new EngineeringReferenceGuidField(GetReference);
            FieldDefinitions.Add(new DomainFieldDefinition(this, referenceGuidField, referenceGuidField.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            IField librarySourceField = new EngineeringLibrarySourceField(GetReference);
            FieldDefinitions.Add(new DomainFieldDefinition(this, librarySourceField, librarySourceField.Name, string.Empty));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = Manager.ModelingElementField("ElementID");
            field.Category = "GeneralCategory";
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = Manager.ModelingElementField("Label");
            field.Category = "GeneralCategory";
            // Label starts from the field's own default value but is locked below, unlike Notes.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = Manager.ModelingElementField("Notes");
            field.Category = "GeneralCategory";
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(EditNotes)));
            
            InitializeFlowHeadlossCurveFieldDefinitions();
        }

        /// <summary>
        /// The cast throws if Manager is not an IEngineeringLibrary; a null Manager gives null,
        /// which Commit checks for.
        /// </summary>
        protected IEngineeringLibrary EngineeringLibrary
        {
            get
            {
                return (IEngineeringLibrary)Manager;
            }
        }

        #endregion

        #region private methods

        private void InitializeFlowHeadlossCurveFieldDefinitions()
        {
            IField field = (IEditField)EngineeringLibrary.EngineeringLibraryField("GenericFlowHeadlossCurve");            
            field.Category = "GenericCategory";
            // Rows of the curve collection are edited through
            // EngLibraryFlowHeadlossCurveTableEditorModel, using this model's numeric presentation
            // settings.
            CollectionDomainFieldDefinition fieldDefinition = new CollectionDomainFieldDefinition(field.Name, typeof(EngLibraryFlowHeadlossCurveTableEditorModel), this, NumericPresentationManager, field);
            fieldDefinition.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditGenericFlowHeadlossCollection"], new SimpleCommand(EditGenericFlowHeadlossCollection)));
            FieldDefinitions.Add(fieldDefinition);                        
            
            field = EngineeringLibrary.EngineeringLibraryField("GenericFlowHeadlossCurveCount");
            // The count field starts at zero and is added after the collection, so it follows it
            // in the field list.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));            
        }

        private IEngineeringReference GetReference()
        {
            // Uses the element id current at call time, so the result follows whichever element
            // this model is positioned on.
            return (IEngineeringReference)EngineeringLibrary.Element(ElementId);
        }

        private void EditNotes()
        {
            NotesFieldEditorFormModel formModel = new NotesFieldEditorFormModel(m_applicationModel, this);
            NotesFieldEditorForm form = new NotesFieldEditorForm(formModel);

            FormLibrary.ShowDialog(form, m_applicationModel.UserInterface.OwnerWindow, true);
        }

        private void EditGenericFlowHeadlossCollection()
        {
            // The lookup name must match the field name registered in
            // InitializeFlowHeadlossCurveFieldDefinitions.
            CollectionDomainFieldDefinition fd = (CollectionDomainFieldDefinition)FieldDefinitionNamed("GenericFlowHeadlossCurve");

            GenericCollectionEditorFormModel formModel = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, fd, fd);
            formModel.SetHelpId("45009");
                        
            GenericCollectionEditorForm form = new GenericCollectionEditorForm(formModel, false, false);

            // The dialog is modal, so Commit below runs only after it closes.
            FormLibrary.ShowDialog(form, m_applicationModel.UserInterface.OwnerWindow, true);

            // Commits however the dialog was closed, so curve edits reach the library and
            // listeners are notified.
            Commit();
        }

        #endregion

        #region private member variables

        private bool m_boolIsReadOnly;
        
        private IApplicationModel m_applicationModel;

        #endregion
    }
}
