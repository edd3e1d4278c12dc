/*
 * Two editor models, one for material library references and one for minor loss library
 * references, each build the list of field definitions that an editor shows for one library
 * element. Each list begins with a reference GUID field and a library source field, both fixed
 * read-only. Both fields are given GetReference, which looks up the element for the current
 * ElementId in the manager cast to IEngineeringLibrary. The property fields follow under one
 * category string. The Notes field carries an extra edit command that opens a modal notes dialog.
 * Each value set is handled between EndEdit and BeginEdit.
 */
using Syrofen.Framework.Dialogs;
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
    /// <summary>
    /// Editor model for a material reference: its rights and most field read-only flags come from
    /// the flag passed at construction.
    /// </summary>
    public class MaterialReferenceElementEditorModel : DomainElementEditorModelBase
    {
        /// <summary>
        /// Set once by the constructor and read through IsReadOnly by the Allow properties and by
        /// InitializeFieldDefinitions.
        /// </summary>
        private bool m_IsReadOnly;

        public MaterialReferenceElementEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, Syrofen.Framework.Support.UndoManager aundomanager, IDomainProject project, bool isReadOnly)
            : base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, project)
        {
            m_IsReadOnly = isReadOnly;
        }

        public override bool AllowEdit
        {
            get
            {
                // Edit is allowed only when the model is not read-only.
                if (IsReadOnly) return false;
                else return true;
            }
        }

        public override bool AllowNew
        {
            get { return !IsReadOnly; }
        }

        public override bool AllowRemove
        {
            get
            {
                if (IsReadOnly) return false;
                else return false;
            }

        }

        public override string Label
        {
            // The localized text key is the model name lowercased, with no format arguments: a
            // name of "Material" looks up "material".
            get { return Syrofen.Support.Support.TextManager.Current[this.Name.ToLowerInvariant(), new string[0]]; }
        }

        /// <summary>
        /// Virtual, so a subclass can change the read-only state. The field flags read this
        /// property, not the backing field, at the time the definitions are built.
        /// </summary>
        public virtual bool IsReadOnly { get { return m_IsReadOnly; } }

        protected override void InitializeFieldDefinitions()
        {
            // Field objects are taken from this map by name and cast to IEditField, so each name
            // used below must map to an edit field.
            IDictionary fieldsByname = SupportedAttributeMap();

            // Built with GetReference, so the GUID is tied to whichever reference matches this
            // model's ElementId.
            IField reffield = new Syrofen.Domain.LibraryObjects.EngineeringReferenceGuidField(GetReference);
            FieldDefinitions.Add(new DomainFieldDefinition(this, reffield, reffield.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // The source field also gets GetReference and is fixed read-only, whatever IsReadOnly
            // is.
            IField srcField = new Syrofen.Domain.LibraryObjects.EngineeringLibrarySourceField(GetReference);
            FieldDefinitions.Add(new DomainFieldDefinition(this, srcField, srcField.Name, ""));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            IEditField edField = (IEditField)fieldsByname["Label"];
            edField.Category = "materialproperties";
            DomainFieldDefinition fldDef = new DomainFieldDefinition(this, edField, edField.Name, edField.DefaultValue);
            // Label is read-only here even when the model allows edits.
            fldDef.ReadOnly = true;
            FieldDefinitions.Add(fldDef);

            edField = (IEditField)fieldsByname["Notes"];
            edField.Category = "materialproperties";
            fldDef = new DomainFieldDefinition(this, edField, edField.Name, edField.DefaultValue);
            // Unlike Label, Notes follows the model's read-only state.
            fldDef.ReadOnly = this.IsReadOnly;
            FieldDefinitions.Add(fldDef);
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["edit", new string[0]], new SimpleCommand(new CommandDelegate(EditNotes))));

            edField = (IEditField)fieldsByname["MaterialLibraryKuttersNCoefficient"];
            edField.Category = "materialproperties";
            // Each unitized field gets its presenter by the formatter name that
            // NumericFormatterLibrary gives for a standard formatter, so values are shown with
            // that quantity's units.
            fldDef = new UnitizedDomainFieldDefinition(this, edField, edField.Name, edField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.KuttersFriction)]);
            fldDef.ReadOnly = this.IsReadOnly;
            FieldDefinitions.Add(fldDef);

            edField = (IEditField)fieldsByname["MaterialLibraryManningsCoefficient"];
            edField.Category = "materialproperties";
            fldDef = new UnitizedDomainFieldDefinition(this, edField, edField.Name, edField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ManningsFriction)]);
            fldDef.ReadOnly = this.IsReadOnly;
            FieldDefinitions.Add(fldDef);

            edField = (IEditField)fieldsByname["MaterialLibraryHazenWilliamsCCoefficient"];
            edField.Category = "materialproperties";
            fldDef = new UnitizedDomainFieldDefinition(this, edField, edField.Name, edField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HazenWilliamsFriction)]);
            fldDef.ReadOnly = this.IsReadOnly;
            FieldDefinitions.Add(fldDef);

            edField = (IEditField)fieldsByname["MaterialLibraryRoughnessHeight"];
            edField.Category = "materialproperties";
            fldDef = new UnitizedDomainFieldDefinition(this, edField, edField.Name, edField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DarcyWeisbachRoughness)]);
            fldDef.ReadOnly = this.IsReadOnly;
            FieldDefinitions.Add(fldDef);

            edField = (IEditField)fieldsByname["MaterialLibraryYoungsModulus"];
            edField.Category = "materialproperties";
            fldDef = new UnitizedDomainFieldDefinition(this, edField, edField.Name, edField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MaterialYoungsModulus)]);
            fldDef.ReadOnly = this.IsReadOnly;
            FieldDefinitions.Add(fldDef);

            edField = (IEditField)fieldsByname["MaterialLibraryPoissonsRatio"];
            edField.Category = "materialproperties";
            fldDef = new UnitizedDomainFieldDefinition(this, edField, edField.Name, edField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PoissonRatio)]);
            fldDef.ReadOnly = this.IsReadOnly;
            FieldDefinitions.Add(fldDef);

        }

        /// <summary>
        /// Exposes the same Manager under the name Library.
        /// </summary>
        public IModelingElementManager Library { get { return Manager; } }

        /// <summary>
        /// Closes the current edit before the base handling and opens a new one afterwards, so each
        /// value set is handled outside an open edit and the model is left editing again.
        /// </summary>
        protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
        {
            EndEdit();
            base.HandleValueSet(afielddefinitionbase);
            BeginEdit();
        }

        /// <summary>
        /// Builds a notes editor model on this element model and shows its form as a dialog owned
        /// by the application's owner window. Both the model and the owner come from the active
        /// project's application model.
        /// </summary>
        private void EditNotes()
        {
            NotesFieldEditorFormModel model = new NotesFieldEditorFormModel(ActiveProject().ProjectManager.ApplicationModel, this);
            Syrofen.Framework.Windows.Forms.Forms.NotesFieldEditorForm form = new Forms.NotesFieldEditorForm(model);

            Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(form, ActiveProject().ProjectManager.ApplicationModel.UserInterface.OwnerWindow, true);

        }

        #region [Private Methods]

        private IEngineeringReference GetReference()
        {
            // Casts the element found for ElementId to IEngineeringReference, so the library must
            // hold a reference element under that ID.
            return (IEngineeringReference)EngineeringLibrary.Element(ElementId);
        }

        /// <summary>
        /// Manager is cast to IEngineeringLibrary each time it is read, so this model needs a
        /// manager that is an engineering library.
        /// </summary>
        private IEngineeringLibrary EngineeringLibrary { get { return (IEngineeringLibrary)Manager; } }

        #endregion
    }

    #region MinorLossReferenceElementEditorModel

    /// <summary>
    /// Editor model for a minor loss reference. It has the same rights and read-only handling as
    /// the material model, but its fields come straight from the manager and the engineering
    /// library.
    /// </summary>
    public class MinorLossReferenceElementEditorModel : DomainElementEditorModelBase
    {
        private bool m_IsReadOnly;

        public MinorLossReferenceElementEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, Syrofen.Framework.Support.UndoManager aundomanager, IDomainProject project, bool isReadOnly)
            : base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, project)
        {
            // Stored once here and read through IsReadOnly.
            m_IsReadOnly = isReadOnly;
        }

        public override bool AllowEdit
        {
            get
            {
                if (IsReadOnly) return false;
                else return true;
            }
        }

        public override bool AllowNew
        {
            // A new element may be created only when not read-only.
            get { return !IsReadOnly; }
        }

        public override bool AllowRemove
        {
            get
            {
                if (IsReadOnly) return false;
                else return false;
            }

        }

        public override string Label
        {
            // Same localization lookup as the material model: the lowercased Name is the key.
            get { return Syrofen.Support.Support.TextManager.Current[this.Name.ToLowerInvariant(), new string[0]]; }
        }

        public virtual bool IsReadOnly { get { return m_IsReadOnly; } }

        protected override void InitializeFieldDefinitions()
        {
            // Reused for every property field below.
            IEditField edField = null;

            IField reffield = new Syrofen.Domain.LibraryObjects.EngineeringReferenceGuidField(GetReference);
            // The GUID field is fixed read-only, and Count - 1 below must follow this Add
            // directly.
            FieldDefinitions.Add(new DomainFieldDefinition(this, reffield, reffield.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            IField srcField = new Syrofen.Domain.LibraryObjects.EngineeringLibrarySourceField(GetReference);
            FieldDefinitions.Add(new DomainFieldDefinition(this, srcField, srcField.Name, ""));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // ElementID, Label and Notes come from Manager.ModelingElementField instead of an
            // attribute map.
            edField = (IEditField)Manager.ModelingElementField("ElementID");
            edField.Category = "minorlossproperties";
            FieldDefinitions.Add(new DomainFieldDefinition(this, edField, edField.Name, 0));

            edField = (IEditField)Manager.ModelingElementField("Label");
            edField.Category = "minorlossproperties";
            FieldDefinitions.Add(new DomainFieldDefinition(this, edField, edField.Name, edField.DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            edField = (IEditField)Manager.ModelingElementField("Notes");
            edField.Category = "minorlossproperties";
            FieldDefinitions.Add(new DomainFieldDefinition(this, edField, edField.Name, edField.DefaultValue));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["edit", new string[0]], new SimpleCommand(new CommandDelegate(EditNotes))));

            edField = (IEditField)EngineeringLibrary.EngineeringLibraryField("HmiMinorLossType");
            edField.Category = "minorlossproperties";
            // The minor loss type is cast to IEnumeratedField and wrapped by the factory as a
            // choice field.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(edField.Name, this, (IEnumeratedField)edField));

            edField = (IEditField)EngineeringLibrary.EngineeringLibraryField("HmiMinorLossCoefficient");
            edField.Category = "minorlossproperties";
            // The presenter key comes from the enum name lowercased: Unitless gives "unitless".
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, edField, edField.Name, edField.DefaultValue, NumericPresentationManager[StandardNumericFormatters.Unitless.ToString().ToLowerInvariant()]));
        }

        public IModelingElementManager Library { get { return Manager; } }

        /// <summary>
        /// As in the material model: end the edit, apply the value through the base, then begin
        /// editing again.
        /// </summary>
        protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
        {
            EndEdit();
            base.HandleValueSet(afielddefinitionbase);
            BeginEdit();
        }

        private void EditNotes()
        {
            // Opens the same modal notes dialog as the material model, built on this minor loss
            // model.
            NotesFieldEditorFormModel model = new NotesFieldEditorFormModel(ActiveProject().ProjectManager.ApplicationModel, this);
            Syrofen.Framework.Windows.Forms.Forms.NotesFieldEditorForm form = new Forms.NotesFieldEditorForm(model);

            Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(form, ActiveProject().ProjectManager.ApplicationModel.UserInterface.OwnerWindow, true);

        }

        #region [Private Methods]

        private IEngineeringReference GetReference()
        {
            // Resolves the reference for the current ElementId. The GUID and source fields are
            // built with this method.
            return (IEngineeringReference)EngineeringLibrary.Element(ElementId);
        }

        private IEngineeringLibrary EngineeringLibrary { get { return (IEngineeringLibrary)Manager; } }

        #endregion
    }

    #endregion
}
