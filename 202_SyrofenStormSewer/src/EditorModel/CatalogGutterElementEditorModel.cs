/*
 * Supplies the editing model for catalog gutter elements. It declares the fields a gutter shows,
 * keeps two views of the gutter shape in step, and fills roughness values from the engineering
 * material library. InitializeFieldDefinitions builds the field list, which other methods then
 * look up by name, so the names added there are what the column and report code depends on. The
 * material field's extra command runs SelectMaterial, which opens a library dialog and, on
 * confirmation, writes the material label and four roughness coefficients into the current element
 * before committing. Sort and filter reload element ids from the manager, and edits are recorded
 * through a gutter-specific undo action.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Support.EditorModel.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;

namespace Syrofen.StormSewer.EditorModel
{
    /// <summary>
    /// CatalogGutter Element Editor Model
    /// </summary>
    public class CatalogGutterElementEditorModel : GraphicalSupportElementEditorModelBase,
                                            Syrofen.Framework.Adapting.IReportEditorModelEx
    {
        /// <summary>
        /// CatalogGutter Element Editor Model
        /// </summary>
        /// <param name="aname"></param>
        /// <param name="aelementTypeID"></param>
        /// <param name="amanager"></param>
        /// <param name="anpm"></param>
        /// <param name="achannel"></param>
        /// <param name="aundomanager"></param>
        /// <param name="applicationmodel"></param>
        public CatalogGutterElementEditorModel(
                string aname,
                int aelementTypeID,
                IModelingElementManager amanager,
                NumericPresentationManager anpm,
                SupportElementEventChannel achannel,
                UndoManager aundomanager,
                IApplicationModel applicationmodel)
            : base(aname, aelementTypeID, amanager, anpm, achannel, aundomanager, applicationmodel)
        {
        }

        /// <summary>
        /// NextElementLabel override.
        /// </summary>
        /// <returns></returns>
        protected override string NextElementLabel()
        {
            return UntitledNameLibrary.NewElementLabel(TextManager.Current["CatalogGutter"], this.Manager);
        }

        /// <summary>
        /// InitializeFieldDefinitions override.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The base definitions are added first, so these gutter fields follow them. Several
            // lines below reach the definition just added through FieldDefinitions.Count - 1,
            // which holds only because Add appends at the end.
            base.InitializeFieldDefinitions();

            IField tField;
            IEditField tEditField;

            tField = Manager.ModelingElementField("ElementID");
            // The element id gets a default of 0 and is then made read-only, so it can be shown
            // but not edited.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, tField, tField.Name, 0));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

            this.FieldDefinitions.Add(this.NewLabelFieldDefinition(this));
            this.FieldDefinitions.Add(NewNotesFieldDefinition(this));

            // The material field carries an extra edit command labelled with the localized
            // "SelectManningsN" text. Invoking it runs SelectMaterial, which fills this field and
            // the four roughness coefficient fields from the library.
            tField = this.AttributeNamed("CatalogGutter_Material");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, tField, tField.Name, ((IEditField)tField).DefaultValue));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
                new CommandItem(TextManager.Current["SelectManningsN"],
                new SimpleCommand(new CommandDelegate(SelectMaterial))));

            // The shape attribute is registered twice: here as a choice definition named
            // "GutterShape" for editing, and just below as an enumerated definition named
            // "GutterShapeEnumerated" typed as GutterShapeType. The ValueSet subscription copies
            // each value set on the choice into the enumerated one, at the current Position.
            tField = this.AttributeNamed("GutterShape");
            IChoiceFieldDefinition choiceFieldDefinition = ChoiceFieldDefinitionFactory.New(tField.Name, this, (IEnumeratedField)tField);
            this.FieldDefinitions.Add(choiceFieldDefinition);
            // Hook up the choice field to the enumerated field, since code below expects the enumerated one.
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ValueSet += 
                CatalogGutterElementEditorModel_ValueSet;
            // Bound to the same attribute as "GutterShape" under the name with "Enumerated"
            // appended. It is kept in step only through the ValueSet handler, so dropping that
            // subscription would leave it showing a stale shape.
            this.FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(this, tField, 
                tField.Name + "Enumerated", ((IEditField)tField).DefaultValue, 
                typeof (GutterShapeType), "guttershape"));

            // Geometry fields for every shape are defined whatever shape is chosen; report code
            // later picks which ones to show. Each numeric one is unitized with the
            // NumericPresentationManager formatter named by its domain field type.
            tEditField = this.AttributeNamed("ConventionalGutterType_RoadCrossSlope");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tEditField, tEditField.Name, tEditField.DefaultValue,
                this.NumericPresentationManager[((IDomainField)tEditField).FieldType.NumericFormatterName]));

            tEditField = this.AttributeNamed("ConventionalGutterType_GutterCrossSlope");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tEditField, tEditField.Name, tEditField.DefaultValue,
                this.NumericPresentationManager[((IDomainField)tEditField).FieldType.NumericFormatterName]));

            // Gutter depression uses a plain, non-unitized definition. Report code reads its value
            // as a bool that decides whether gutter cross slope and width are listed.
            tEditField = this.AttributeNamed("ConventionalGutterType_GutterDepression");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, tEditField, tEditField.Name, tEditField.DefaultValue));

            tEditField = this.AttributeNamed("ConventionalGutterType_GutterWidth");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tEditField, tEditField.Name, tEditField.DefaultValue,
                this.NumericPresentationManager[((IDomainField)tEditField).FieldType.NumericFormatterName]));

            tEditField = this.AttributeNamed("TrapezoidalGutterType_BottomWidth");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tEditField, tEditField.Name, tEditField.DefaultValue,
                this.NumericPresentationManager[((IDomainField)tEditField).FieldType.NumericFormatterName]));

            tEditField = this.AttributeNamed("GutterShapeType_RightSideSlope");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tEditField, tEditField.Name, tEditField.DefaultValue,
                this.NumericPresentationManager[((IDomainField)tEditField).FieldType.NumericFormatterName]));

            tEditField = this.AttributeNamed("GutterShapeType_LeftSideSlope");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tEditField, tEditField.Name, tEditField.DefaultValue,
                this.NumericPresentationManager[((IDomainField)tEditField).FieldType.NumericFormatterName]));

            // The irregular cross-section is a collection field edited through
            // IrregularGutterCollectionTableEditorModel. Report code later reads its value back as
            // that table model.
            tField = this.AttributeNamed("IrregularGutterCrossSection");
            this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(tField.Name, typeof(IrregularGutterCollectionTableEditorModel), this,
                NumericPresentationManager, tField, tField.Name, (tField as IEditField).DefaultValue));

            tEditField = this.AttributeNamed("ParabolicGutterType_Height");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tEditField, tEditField.Name, tEditField.DefaultValue,
                this.NumericPresentationManager[((IDomainField)tEditField).FieldType.NumericFormatterName]));

            tEditField = this.AttributeNamed("ParabolicGutterType_Width");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tEditField, tEditField.Name, tEditField.DefaultValue,
                this.NumericPresentationManager[((IDomainField)tEditField).FieldType.NumericFormatterName]));

            tEditField = this.AttributeNamed("VShapedGutterType_CurbCrossSlope");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tEditField, tEditField.Name, tEditField.DefaultValue,
                this.NumericPresentationManager[((IDomainField)tEditField).FieldType.NumericFormatterName]));

            // The four roughness coefficient fields that SelectLibraryRoughness writes to; their
            // names must match the names looked up there.
            tField = this.AttributeNamed("CatalogGutter_ManningsN");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tField, tField.Name, ((IEditField)tField).DefaultValue,
                this.NumericPresentationManager[((IDomainField)tField).FieldType.NumericFormatterName]));

            tField = this.AttributeNamed("CatalogGutter_KuttersN");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tField, tField.Name, ((IEditField)tField).DefaultValue,
                this.NumericPresentationManager[((IDomainField)tField).FieldType.NumericFormatterName]));

            tField = this.AttributeNamed("CatalogGutter_DarcyWeisbachE");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tField, tField.Name, ((IEditField)tField).DefaultValue,
                this.NumericPresentationManager[((IDomainField)tField).FieldType.NumericFormatterName]));

            tField = this.AttributeNamed("CatalogGutter_HazenWilliamsC");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, tField, tField.Name, ((IEditField)tField).DefaultValue,
                this.NumericPresentationManager[((IDomainField)tField).FieldType.NumericFormatterName]));
        }

        /// <summary>
        /// Apply sorting and filtering.
        /// </summary>
        public override void ApplySortFilter()
        {
            // The ids are reset and then replaced with every id the manager currently holds. The
            // selection is cleared so that no id from before the reload stays selected, and the
            // base sort and filter run last on the new list.
            InitializeElementIds();
            this.ElementIds = this.Manager.ElementIDs();
            this.SelectedIds = null;
            base.ApplySortFilter();
        }

        /// <summary>
        /// NewElementResultsReportSection override.
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public override Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection(
            Syrofen.Support.Support.HmIDCollection ids)
        {
            // Returns an empty collection, so this model contributes no result sections to element
            // reports.
            Syrofen.Framework.Support.ReportSectionCollection sections =
                new Syrofen.Framework.Support.ReportSectionCollection();

            return sections;
        }

        /// <summary>
        /// Gets AllowEdit.
        /// </summary>
        public override bool AllowEdit
        {
            // Editing, adding and removing are all allowed for catalog gutters.
            get { return true; }
        }

        /// <summary>
        /// Gets AllowNew.
        /// </summary>
        public override bool AllowNew
        {
            get { return true; }
        }

        /// <summary>
        /// Gets AllowRemove.
        /// </summary>
        public override bool AllowRemove
        {
            get { return true; }
        }

        /// <summary>
        /// Domain to choice.  Sigh.
        /// </summary>
        private void CatalogGutterElementEditorModel_ValueSet(object sender, EventArgs e)
        {
            // Old
            object v = ((FieldDefinitionBase)FieldDefinitionNamed("GutterShape")).GetValueAt(Position);

            // New
            ((FieldDefinitionBase)FieldDefinitionNamed("GutterShapeEnumerated")).SetValueAt(Position, v);
        }

        /// <summary>
        /// Create domain based Undo action.
        /// </summary>
        /// <returns></returns>
        protected override IUndoableAction NewUndoableModifyAction()
        {
            // Modifications are recorded as an UndoableModifyGutterFieldAction for the element at
            // ElementId, given the manager, the domain event channel and the project.
            return new UndoableModifyGutterFieldAction(this, this.ElementId, base.Manager, DomainElementEventChannel, Project);
        }

        /// <summary>
        /// Initialize ElementIds.
        /// </summary>
        protected override void InitializeElementIds()
        {
            // Starts with an empty id collection; ApplySortFilter fills it from the manager right
            // after calling this.
            this.ElementIds = new Syrofen.Support.Support.HmIDCollection();
        }

        /// <summary>
        /// Select Library roughness.
        /// </summary>
        void SelectLibraryRoughness()
        {
            // The library dialog is limited to the material library node type, so only materials
            // can be picked. It is shown modally, centered on the owner window, and execution
            // resumes here after it closes.
            EngineeringLibrariesForm form = new StormSewerEngineeringLibrariesForm(ApplicationModel, true, "MaterialLibrary",
                new Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType[] {
                EngineeringLibraryExplorerTreeNodeType.MaterialLibrary }, false);
            form.StartPosition = FormStartPosition.CenterParent;
            FormLibrary.ShowDialog(form, this.ApplicationModel.UserInterface.OwnerWindow, false);

            // These names start empty and are reassigned before each use. Each pair links a gutter
            // field to the library field it is copied from.
            string fieldName = string.Empty;
            string elementFieldName = string.Empty;

            // Nothing is written unless the dialog returned OK and an element was actually
            // selected; cancelling leaves all fields unchanged.
            if (form.DialogResult == DialogResult.OK && form.SelectedEngineeringElement != null)
            {
                // The selection is cast to IEngineeringReference so that its fields can be read by
                // name for its Id.
                IEngineeringReference selectedMaterial = (IEngineeringReference)form.SelectedEngineeringElement;
                IBindingFieldDefinition bfd = this.BindingFieldDefinitionNamed("CatalogGutter_Material");
                // The material field receives the library entry's label, not its id.
                IField f = selectedMaterial.EngineeringReferenceField("Label");
                bfd.Value = f.GetValue(selectedMaterial.Id);

                // Example: choosing a material copies its MaterialLibraryManningsCoefficient into
                // CatalogGutter_ManningsN. The next three blocks do the same for Kutter's n, for
                // roughness height into CatalogGutter_DarcyWeisbachE, and for the Hazen-Williams
                // C.
                fieldName = "CatalogGutter_ManningsN";
                elementFieldName = "MaterialLibraryManningsCoefficient";

                IBindingFieldDefinition bfd2 = this.BindingFieldDefinitionNamed(fieldName);
                IField f2 = selectedMaterial.EngineeringReferenceField(elementFieldName);
                bfd2.Value = f2.GetValue(selectedMaterial.Id);

                fieldName = "CatalogGutter_KuttersN";
                elementFieldName = "MaterialLibraryKuttersNCoefficient";

                bfd2 = this.BindingFieldDefinitionNamed(fieldName);
                f2 = selectedMaterial.EngineeringReferenceField(elementFieldName);
                bfd2.Value = f2.GetValue(selectedMaterial.Id);

                fieldName = "CatalogGutter_DarcyWeisbachE";
                elementFieldName = "MaterialLibraryRoughnessHeight";

                bfd2 = this.BindingFieldDefinitionNamed(fieldName);
                f2 = selectedMaterial.EngineeringReferenceField(elementFieldName);
                bfd2.Value = f2.GetValue(selectedMaterial.Id);

                fieldName = "CatalogGutter_HazenWilliamsC";
                elementFieldName = "MaterialLibraryHazenWilliamsCCoefficient";

                bfd2 = this.BindingFieldDefinitionNamed(fieldName);
                f2 = selectedMaterial.EngineeringReferenceField(elementFieldName);
                bfd2.Value = f2.GetValue(selectedMaterial.Id);

                // Commit runs once, after all five fields are set, so the copied label and
                // coefficients are saved together.
                this.Commit();
            }

            // The form is disposed whether or not the user confirmed.
            form.Dispose();
        }

        /// <summary>
        /// A parameterless wrapper, so that it can serve as the CommandDelegate behind the material
        /// field's extra edit command.
        /// </summary>
        private void SelectMaterial()
        {
            SelectLibraryRoughness();
        }
    }
}
