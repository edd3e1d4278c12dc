/*
 * Edits profile elements: it builds the field definitions the editor grid shows, turns a new
 * element selection into stored stationing data, and opens the table and notes dialogs. With a
 * manager present, InitializeFieldDefinitions builds ID, label, notes, selection-set and
 * stationing-data definitions; without one it builds a single label definition. UpdateProfile
 * writes the selection to the SelectionSetElementIDs definition and commits it. It then builds a
 * profile from that selection through the editor form model factory, drops tap-node elements, and
 * stores the resulting station data on the profile manager's StationingData field for this
 * element.
 */
#region

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Forms;
using Syrofen.Framework.Dialogs;

#endregion

namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// Business logic for the profiles editor.
    /// </summary>
    [global::System.ComponentModel.TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
    public class ProfileElementEditorModel : Syrofen.Framework.Adapting.SelectableDomainElementTableEditorModelBase
    {

        #region Fields
        /// <summary>
        /// Supplied by the constructor; HandleEditTable points it back at this model before showing
        /// the profile form.
        /// </summary>
        private ProfileElementEditorFormModel m_FormModel;
        /// <summary>
        /// Gives the owner window for both dialogs, and NewEngineeringProfileBuilder casts it to
        /// GraphicalApplicationModel to reach the form model factory.
        /// </summary>
        private IApplicationModel m_applicationModel;


        // Aliased fields for convenience. 


        /// <summary>
        /// Cached IEditField object for Label field.
        /// </summary>
        private IEditField m_fieldLabel;


        #endregion

        #region Constructors
        /// <summary>
        /// Business logic for the profiles editor.
        /// </summary>
        public ProfileElementEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm,
            SupportElementEventChannel channel, UndoManager undomanager, IDomainApplicationModel applicationModel, IDomainProject domainProject,
            ProfileElementEditorFormModel formModel)
            : base(name, elementTypeID, manager, npm, channel, undomanager, domainProject)
        {
            m_FormModel = formModel;
            m_applicationModel = applicationModel;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Update the Profile associated with this theme with a new selection set.
        /// </summary>
        /// <param name="aselection"></param>
        public void UpdateProfile(HmIDCollection aselection)
        {
            // The selection is committed before the builder is made, so the stored element IDs and
            // the stationing data come from the same selection.
            HmIDCollectionDomainFieldDefinition field = FieldDefinitionNamed("SelectionSetElementIDs") as HmIDCollectionDomainFieldDefinition;
            field.Value = aselection;
            Commit();

            IEngineeringProfileBuilder profilebuilder = NewEngineeringProfileBuilder(aselection);

            ISelectionSetManager manager = Manager.DomainDataSet.ProfileManager;
            
            // Walks backwards so RemoveAt never shifts an unvisited entry: for IDs [5, 9, 12] with
            // 9 a tap node, removing index 1 moves 12 to index 1, which the loop has already
            // passed.
            for (int i = profilebuilder.ValidElementIDs.Count - 1; i >= 0; --i)
            {
                int elementID = profilebuilder.ValidElementIDs[i];

                // Element type IDs are compared against the integer value of
                // DomainElementType.TapNodeElementManager.
                if (Manager.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.TapNodeElementManager)
                {
                    profilebuilder.ValidElementIDs.RemoveAt(i);
                }
            }

            // Station data is built for this profile's ElementId from the pruned builder, so tap
            // nodes never reach it.
            ICollectionFieldListManager stationdata = ProfileStationDataLibrary.UpdateProfileStationData(ElementId, Manager.DomainDataSet, profilebuilder);

            // Written through the profile manager's StationingData field for this element, not
            // through a field definition, so no Commit follows here.
            IEditField field2 = (IEditField)Manager.DomainDataSet.ProfileManager.SelectionSetField("StationingData");
            field2.SetValue(ElementId, stationdata);
        }

        /// <summary>
        /// Creates a new EngineeringProfileBuilder that is used to populate the Profile's editor.
        /// </summary>
        /// <param name="elementIDs"></param>
        public virtual IEngineeringProfileBuilder NewEngineeringProfileBuilder(HmIDCollection elementIDs)
        {
            // Both casts are preconditions: the application model must be a
            // GraphicalApplicationModel and its factory a StormSewerEditorFormModelFactory, or an
            // InvalidCastException is thrown.
            StormSewerEditorFormModelFactory factory = (StormSewerEditorFormModelFactory)((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)ApplicationModel).EditorFormModelFactory;
            // Passes this profile's ElementId together with the project and the requested element
            // IDs.
            return factory.NewEngineeringProfileBuilder(Project, elementIDs, ElementId, true);

            
        }

        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion

        #region Properties
        public ProfileElementEditorFormModel FormModel
        {
            get { return m_FormModel; }
        }

        /// <summary>
        /// Reached through FormModel, so it reflects whatever list view model the form model
        /// currently holds.
        /// </summary>
        public ProfileManagerListViewControlModel UserControlModel
        {
            get
            {
                return FormModel.ProfileManagerListViewControlModel;
            }
        }
        
        /// <summary>
        /// New, edit and remove are all allowed unconditionally for profiles.
        /// </summary>
        public override bool AllowNew { get { return true; } }

        public override bool AllowEdit { get { return true; } }

        public override bool AllowRemove { get { return true; } }

        /// <summary>
        /// Returns null rather than throwing when no manager is attached.
        /// </summary>
        public ModelingElementCollection Elements
        {
            get
            {
                if (Manager != null)
                {
                    return Manager.Elements();
                }
                return null;
            }
        }

        /// <summary>
        /// Direct cast, so it throws if the manager is not an ISelectionSetManager.
        /// </summary>
        public ISelectionSetManager ProfileElementManager
        {
            get
            {
                return (ISelectionSetManager)Manager;
            }
        }

        /// <summary>
        /// Chooses the branch taken in InitializeFieldDefinitions.
        /// </summary>
        public bool HasManager
        {
            get
            {
                return (Manager != null);
            }
        }
        #endregion


        #region New Element Functions
        /// <summary>
        /// This function is responsible for generating the label for the next element.
        /// </summary>
        /// <returns></returns>
        protected override string NextElementLabel()
        {
            // The new label is built from the localized "Profile" text and the manager, which
            // UntitledNameLibrary uses to produce the next label.
            return UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["Profile"], Manager);
        }
        #endregion


        #region DomainFieldDefinitionsList & Accessors

        protected override void InitializeFieldDefinitions()
        {
            // Clearing first keeps repeated initialization from duplicating definitions.
            FieldDefinitions.Clear();
            if (HasManager)
            {
                FieldDefinitions.Add(NewIDFieldDefinition(this));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
                FieldDefinitions.Add(NewLabelFieldDefinition(this));
                FieldDefinitions.Add(NewNotesFieldDefinition(this));

                IField field = ((ISelectionSetManager)Manager).SelectionSetField("SelectionSetElementIDs");
                // GetField resolves names for this definition at edit time; only
                // "SelectionSetElementIDs" and "Label" resolve.
                ProfileHmIDCollectionDomainFieldDefinition definition = new ProfileHmIDCollectionDomainFieldDefinition("ProfileCollectionElementEditorModel", typeof(ProfileCollectionElementEditorModel), this, NumericPresentationManager, new FieldDelegate(GetField), field.Name);
                // The "dotdotdot" command opens the profile table dialog through HandleEditTable.
                definition.ExtraEditCommands.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["dotdotdot"], new SimpleCommand(new CommandDelegate(HandleEditTable))));
                FieldDefinitions.Add(definition);

                //Profile StationingData
                field = Manager.DomainDataSet.FieldManager.ModelingElementField("StationingData", ModelingElementType.Profile, (int)SupportElementType.ProfileElementManager);
                // GetElementId is passed as a delegate, so the definition reads the current
                // ElementId whenever it asks, not the value at construction.
                StationingDataCollectionFieldDefinition stationingDataFieldDefinition = new StationingDataCollectionFieldDefinition(field.Name, typeof(StationingDataCollectionTableEditorModel), this, NumericPresentationManager, field,
                    field.Name, ((IEditField)field).DefaultValue, Project, new ElementIdDelegate(GetElementId), new CollectionEventArgs(Project.ProjectManager.ApplicationModel));

                FieldDefinitions.Add(stationingDataFieldDefinition);
            
            }
            else
            {
                // Without a manager only a label column exists; GetLabelField then supplies a
                // NullField.
                IDomainFieldDefinition definition = new DomainFieldDefinition(this, new FieldDelegate(GetLabelField), "Label");
                FieldDefinitions.Add(definition);
            }

        }
        protected IFieldDefinition NewIDFieldDefinition(DomainElementEditorModelBase editormodel)
        {
            return NewFieldDefinitionFor("ElementID", editormodel);
        }
        protected IFieldDefinition NewLabelFieldDefinition(DomainElementEditorModelBase editormodel)
        {
            return NewFieldDefinitionFor("Label", editormodel);
        }

        protected virtual IFieldDefinition NewNotesFieldDefinition(DomainElementEditorModelBase editormodel)
        {
            IField field;
            // Notes are editable only when the field is an IEditField. That case gets its default
            // value and an EditNotes command; otherwise the default is an empty string.
            field = Manager.ModelingElementField("Notes");
            if (field is IEditField)
            {
                IEditField ef = (IEditField)Manager.ModelingElementField("Notes");

                IDomainFieldDefinition definition = new DomainFieldDefinition(editormodel, ef, ef.Name, ef.DefaultValue);
                definition.ExtraEditCommands.Add(new CommandItem("EditNotes", new SimpleCommand(new CommandDelegate(EditNotes))));
                return definition;
            }
            else
            {
                return new DomainFieldDefinition(editormodel, field, field.Name, string.Empty);
            }
        }

        protected IFieldDefinition NewFieldDefinitionFor(string afieldName, DomainElementEditorModelBase editormodel)
        {
            // Non-editable fields get a null default value.
            IField field = Manager.ModelingElementField(afieldName);
            IEditField ef = field as IEditField;
            if (ef != null)
            {
              return new DomainFieldDefinition(editormodel, field, field.Name, ef.DefaultValue); 
            }

            return new DomainFieldDefinition(editormodel, field, field.Name, null);
        }


        protected void ResetLabelField()
        {
            // Clears the cached label field; LabelField refetches and recaches on every read
            // regardless.
            m_fieldLabel = null;
        }




        protected IApplicationModel ApplicationModel
        {
            get { return m_applicationModel; }
        }

        #endregion

        #region Private Properties
        protected IEditField LabelField
        {
            get
            {
                // Reassigned on each access, and the cast throws if the Label field is not
                // editable.
                m_fieldLabel = (IEditField)Manager.ModelingElementField("Label");
                return m_fieldLabel;
            }
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Shows the Profile Editor Form.
        /// </summary>
        private void HandleEditTable()
        {
            // Must be set before the form is built so the form edits this model.
            FormModel.ProfileElementEditorModel = this;
            ProfileElementEditorForm form = new ProfileElementEditorForm(FormModel, null);
            // Centered on its parent and shown modally through FormLibrary, owned by the
            // application's owner window.
            form.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow,false);
        }

        /// <summary>
        /// Shows the Profile Notes Editor Form.
        /// </summary>
        private void EditNotes()
        {
            NotesFieldEditorFormModel notesFormModel = new NotesFieldEditorFormModel(ApplicationModel, this);
            NotesFieldEditorForm notesForm = new NotesFieldEditorForm(notesFormModel);
            notesForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

            // Only an OK result closes the current edit and opens a new one, so the notes change
            // is ended while the editor stays in edit mode. Cancel leaves the edit untouched.
            if (FormLibrary.ShowDialog(notesForm, ApplicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK)
            {
                EndEdit();
                BeginEdit();
            }
            // The dialog is disposed whether or not OK was chosen.
            notesForm.Dispose();
        }

        /// <summary>
        /// Non-Stationing Data field Get function. 
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private IField GetField(string name)
        {
            // "SelectionSetElementIDs" comes from the selection-set manager. "Label" comes from
            // the field manager with ModelingElementType.Alternative and ID 0. Any other name
            // yields null.
            if (name == "SelectionSetElementIDs")
            {
                return ((ISelectionSetManager)Manager).SelectionSetField("SelectionSetElementIDs");
            }
            else if (name == "Label")
            {
                return Manager.DomainDataSet.FieldManager.ModelingElementField(name, ModelingElementType.Alternative, 0);
            }
            return null;
        }

        /// <summary>
        /// The element id of this Profile
        /// </summary>
        /// <returns></returns>
        private int GetElementId()
        {
           // Used as the ElementIdDelegate for the stationing-data definition.
           return ElementId;
        }

        /// <summary>
        /// Get the Label field
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private IField GetLabelField(string fieldName)
        {
            // With no manager, returns a NullField named "Label" with the localized "Label"
            // caption, so the label-only layout still has a field.
            if (Manager == null)
            {
                return new NullField("Label", Syrofen.Support.Support.TextManager.Current["Label"]);
            }
            else
            {
                return Manager.ModelingElementField("Label");
            }
        }
        #endregion
    }
}
