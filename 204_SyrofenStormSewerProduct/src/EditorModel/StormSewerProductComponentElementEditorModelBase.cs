/*
 * Abstract base for the editor models of storm sewer component support elements, built on the
 * graphical support element editor model. It localizes its label from its own name and gives each
 * new element an untitled label derived from its element type. It also keeps override-ID and
 * scenario-result flags as plain settable state for callers. On disposal it detaches the choice
 * delegates from choice domain field definitions before the base class disposes. Private helpers
 * cover editing notes in a dialog, building domain field definitions with the field's default
 * value, and creating the synchronization detail list.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Dialogs;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.StormSewerProduct.EditorModel
{
    public abstract class StormSewerProductComponentElementEditorModelBase : GraphicalSupportElementEditorModelBase, ISynchronizableElementEditorModel
    {
        private IApplicationModel m_applicationmodel;
        private bool m_boolOverrideID;
        private int m_intOverrideElementID;
        /// <summary>
        /// Starts as true; this class only stores it.
        /// </summary>
        private bool m_boolUseScenarioIdForHasResults = true;

        public StormSewerProductComponentElementEditorModelBase(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
            : base(name, elementTypeID, manager, npm, channel, undomanager, aapplicationmodel)
        {
            m_applicationmodel = aapplicationmodel;
        }

        public StormSewerProductComponentElementEditorModelBase(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
            : base(name, elementTypeID, manager, npm, channel, undomanager, aapplicationmodel)
        {
            m_applicationmodel = aapplicationmodel;
        }        

        /// <summary>
        /// Setting ChoicesDelegate to null on every ChoiceDomainFieldDefinition releases their
        /// delegates bound to this model before base.Dispose runs.
        /// </summary>
        public override void Dispose()
        {
            foreach (IFieldDefinition fd in FieldDefinitions)
            {
                if (fd is ChoiceDomainFieldDefinition)
                {
                    ((ChoiceDomainFieldDefinition)fd).ChoicesDelegate = null;
                }
            }
            base.Dispose();
        }

        /// <summary>
        /// Always returns an empty collection, so no result report sections are produced, whatever
        /// ids are passed.
        /// </summary>
        public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            return new ReportSectionCollection();
        }

        public override string Label
        {
            get
            {
                // The name is lowercased with the invariant culture and used as a text key, so a
                // name such as "Outfall" looks up "outfall" the same way under any user culture.
                return TextManager.Current[Name.ToLower(CultureInfo.InvariantCulture)];
            }
        }

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        public bool OverrideID
        {
            get
            {
                return m_boolOverrideID;
            }
            set
            {
                m_boolOverrideID = value;
            }
        }

        public int OverrideElementID
        {
            get
            {
                return m_intOverrideElementID;
            }
            set
            {
                m_intOverrideElementID = value;
            }
        }

        public bool UseScenarioIdForHasResults
        {
            get
            {
                return m_boolUseScenarioIdForHasResults;
            }
            set
            {
                m_boolUseScenarioIdForHasResults = value;
            }
        }

        /// <summary>
        /// Returns ElementId directly; OverrideID and OverrideElementID are not consulted.
        /// </summary>
        protected int ActiveElementID()
        {
            return ElementId;
        }

        /// <summary>
        /// The manager's "Label" field must be an IEditField, since the as-cast result is used
        /// without a null check. The label comes from the localized standard type name for
        /// ElementTypeID, passed with the manager to UntitledNameLibrary.
        /// </summary>
        protected override void InitializeNewElement(int id)
        {
            IEditField labelField = Manager.ModelingElementField("Label") as IEditField;
            labelField.SetValue(id, UntitledNameLibrary.NewElementLabel(TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)], Manager));
        }

        private void EditNotes()
        {
            NotesFieldEditorFormModel notesFieldEditorModel = new NotesFieldEditorFormModel(ApplicationModel, this);
            NotesFieldEditorForm notesFieldEditor = new NotesFieldEditorForm(notesFieldEditorModel);
            notesFieldEditor.StartPosition = FormStartPosition.CenterParent;

            // On OK, EndEdit followed by BeginEdit commits the notes and opens a new edit session
            // on the same element.
            if (FormLibrary.ShowDialog(notesFieldEditor, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
            {
                EndEdit();
                BeginEdit();
            }

            notesFieldEditor.Dispose();
        }


        /// <summary>
        /// Editable fields supply their DefaultValue to the new definition; fields that are not
        /// IEditField get a null default.
        /// </summary>
        private IFieldDefinition NewFieldDefinitionFor(string afieldName, DomainElementEditorModelBase editormodel)
        {
            IField field = Manager.ModelingElementField(afieldName);
            IEditField editfield = field as IEditField;

            if (editfield != null)
            {
                return new DomainFieldDefinition(editormodel, field, field.Name, editfield.DefaultValue);
            }

            return new DomainFieldDefinition(editormodel, field, field.Name, null);
        }

        private IListViewEditorModel GetSynchronizationDetails()
        {
            // Manager must be an ISupportElementManager, or the cast throws InvalidCastException.
            return new SynchronizationDetailListViewEditorModel((ISupportElementManager)Manager, this, ApplicationModel);
        }
    }
}
