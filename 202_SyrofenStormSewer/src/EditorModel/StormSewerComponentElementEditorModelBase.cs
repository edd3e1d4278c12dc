/*
 * Base editor model for storm sewer element types, built on the graphical support element editor
 * model. It keeps the application model and three flags (an ID override, its element ID, and
 * whether HasResults uses the scenario ID) that are only stored here. It labels elements with
 * localized text and gives new elements an untitled label. Dispose detaches the choice delegates
 * before the base class is disposed. Private helpers show the notes dialog, build field
 * definitions with defaults, and create the synchronization detail list.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.LibraryObjects;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms.Forms;

using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer;
using Syrofen.Framework.Dialogs;

namespace Syrofen.StormSewer.EditorModel
{
    /// <summary>
    /// Abstract: each concrete element type supplies its own name and element type ID through the
    /// constructors.
    /// </summary>
    public abstract class StormSewerComponentElementEditorModelBase : GraphicalSupportElementEditorModelBase, ISynchronizableElementEditorModel
    {
        /// <summary>
        /// Kept from the constructor argument; the same object is also passed to the base
        /// constructor.
        /// </summary>
        private IApplicationModel m_applicationmodel;
        bool m_boolOverrideID = false;
        int m_intOverrideElementID = 0;
        /// <summary>
        /// Defaults to true; OverrideID starts false and OverrideElementID starts 0.
        /// </summary>
        bool m_boolUseScenarioIdForHasResults = true;

        #region Constructors

        public StormSewerComponentElementEditorModelBase(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
            : base(name, elementTypeID, manager, npm, channel, undomanager, aapplicationmodel)
        {
            m_applicationmodel = aapplicationmodel;
        }

        /// <summary>
        /// Builds the same state as the first constructor.
        /// </summary>
        public StormSewerComponentElementEditorModelBase(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base(name, elementTypeID, manager, npm, channel, undomanager, aapplicationmodel)
        {
            m_applicationmodel = aapplicationmodel;
        }
        #endregion

        #region IModelElementEditorModel Members

        public override void Dispose()
        {
            // Clears ChoicesDelegate on every choice-domain field definition before
            // base.Dispose(), so those definitions no longer hold references to the delegates or
            // their targets.
            foreach (IFieldDefinition field in this.FieldDefinitions)
            {
                if ((field) is ChoiceDomainFieldDefinition)
                {
                    ((ChoiceDomainFieldDefinition)(field)).ChoicesDelegate = null;
                }
            }

            base.Dispose();
        }

        /// <summary>
        /// Always returns an empty collection, so these elements contribute no results report
        /// sections.
        /// </summary>
        public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            return new ReportSectionCollection();
        }

        #endregion

        #region - Properties -

        public override string Label
        {
            get
            {
                // The lower-cased element name is the lookup key; invariant culture keeps keys the
                // same under any UI culture, for example "Inlet" becomes "inlet".
                return TextManager.Current[this.Name.ToLower(CultureInfo.InvariantCulture)];
            }
        }

        public bool OverrideID
        {
            get { return m_boolOverrideID; }
            set { m_boolOverrideID = value; }
        }

        public int OverrideElementID
        {
            get { return m_intOverrideElementID; }
            set { m_intOverrideElementID = value; }
        }
    

        /// <summary>
        /// Determine if we should use the scenario id or not when determining the HasResults property for each ssx element
        /// </summary>
        public bool UseScenarioIdForHasResults
        {
            get { return m_boolUseScenarioIdForHasResults; }
            set { m_boolUseScenarioIdForHasResults = value; }
        }

        #endregion

        /// <summary>
        /// Returns the base ElementId; OverrideElementID is not consulted here.
        /// </summary>
        protected int ActiveElementID()
        {
            return this.ElementId;
        }

        #region - InitializeNewElement -
        /// <summary>
        /// Initialize new element for StormSewerComponents
        /// </summary>
        /// <param name="id"></param>
        protected override void InitializeNewElement(int id)
        {
            // The Label field must implement IEditField; the "as" cast yields null otherwise, and
            // the next line would then throw NullReferenceException.
            IEditField labelField = this.Manager.ModelingElementField("Label") as IEditField;
            // The label is generated from the localized standard type name for this element type
            // and the element manager, then written to the new element's row.
            labelField.SetValue(id, UntitledNameLibrary.NewElementLabel(TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(this.ElementTypeID)], this.Manager));
        }
        #endregion
        #region - EditNotes -

        /// <summary>
        /// edit the notes for the given element
        /// </summary>
        private void EditNotes()
        {
            // The form model receives this editor model, so the dialog edits the current element's
            // notes.
            NotesFieldEditorFormModel formModel = new NotesFieldEditorFormModel(ApplicationModel, this);
            NotesFieldEditorForm notesForm = new NotesFieldEditorForm(formModel);

            notesForm.StartPosition = FormStartPosition.CenterParent;
            if (FormLibrary.ShowDialog(notesForm, this.ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
            {
                // On OK the current edit is committed with EndEdit, then a new edit session opens
                // with BeginEdit so the model stays in edit mode.
                this.EndEdit();
                this.BeginEdit();
            }
            // The form is disposed whatever the dialog result.
            notesForm.Dispose();
        }

        #endregion - EditNotes -

        #region - NewFieldDefinitionFor -
        /// <summary>
        /// this routine is used to create a field definition that consists 
        /// of a field and its default value if it is defined.
        /// </summary>
        /// <param name="afieldName">field definition's name</param>
        /// <param name="editormodel">IDomainElementEditorModel as the owner for the
        /// field definition</param>
        /// <returns>the new field definition with the field and its default value</returns>
        private IFieldDefinition NewFieldDefinitionFor(string afieldName, Syrofen.Framework.Application.DomainElementEditorModelBase editormodel)
        {
            // The default value comes from the field only when it is an IEditField; otherwise the
            // definition is built with a null default.
            IField field = this.Manager.ModelingElementField(afieldName);
            IEditField editField = field as IEditField;
            if (editField != null)
            {
                return new DomainFieldDefinition(editormodel, field,
                                                       field.Name, editField.DefaultValue);
            }
            else
            {
                return new DomainFieldDefinition(editormodel, field, field.Name, null);
            }

        }
        #endregion

        /// <summary>
        /// Detail used for synchronization
        /// </summary>
        /// <returns></returns>
        private IListViewEditorModel GetSynchronizationDetails()
        {
            // Manager must implement ISupportElementManager; the direct cast throws
            // InvalidCastException otherwise.
            return new Syrofen.Framework.EditorModel.SynchronizationDetailListViewEditorModel((ISupportElementManager) this.Manager, this, this.ApplicationModel);
        }
    }
}
