/*
 * Builds the editable definition for a Manning's n field and adds an "edit" command that fills it
 * from the material library. After the user picks an entry through the inherited SelectRoughness
 * picker, the command commits the editor and writes the entry's label into a material field chosen
 * by element type: conduit, gutter link or gutter lateral. If the editor has no current row, it
 * creates one, then copies the Manning's coefficient and commits. The enable delegate covers more
 * element types than the other roughness actions. It adds junctions, gutter laterals and gutter
 * links, and a gutter link counts only when its gutter type is not VeryShallowPavement. The gutter
 * type is read per alternative when the editor is an alternative table.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewerProduct.Support.Actions.EditorModel.Domain
{
    public class SelectManningsNAction : SelectRoughnessValueActionBase
    {
        public SelectManningsNAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField field)
            : base(queryApplicationState, editorModel, field)
        { }

        /// <summary>
        /// Produces the definition once. Its command and enable delegates capture ufd,
        /// domainProject and queryApplicationState, and they run later from the UI.
        /// </summary>
        protected override IDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            // Bound to the current editor model and field, the definition starts at the field's
            // default value and uses the project's numeric formatter named by the field type.
            UnitizedDomainFieldDefinition ufd = new UnitizedDomainFieldDefinition(base.DomainEditorModel, base.DomainField, base.DomainField.Name, ((IEditField) base.DomainField).DefaultValue, domainProject.NumericPresentationManager[base.DomainField.FieldType.NumericFormatterName]);
            ufd.ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(
                delegate()
                {
                    // show the form
                    IEngineeringReference engRef = SelectRoughness(queryApplicationState);
                    //set the values
                    if (engRef != null)
                    {
                        // Commits the editor model before any library value is written. The Commit
                        // at the end stores the material and coefficient written below.
                        base.DomainEditorModel.Commit();
                        IField labelField = engRef.EngineeringReferenceField("Label");

                        //set the material
                        IBindingFieldDefinition materialName = null;
                        // Each element type keeps its material in a differently named field.
                        // Conduits use "Physical_Material", gutter links "Physical_GutterMaterial"
                        // and gutter laterals "Physical_LateralMaterial". For any other type
                        // materialName stays null and no material is written.
                        if (base.DomainEditorModel.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                        {
                            materialName = base.DomainEditorModel.FieldDefinitionNamed("Physical_Material") as IBindingFieldDefinition;
                        }
                        else if (base.DomainEditorModel.ElementTypeID == (int)DomainElementType.GutterLinkElementManager)
                        {
                            materialName = base.DomainEditorModel.FieldDefinitionNamed("Physical_GutterMaterial") as IBindingFieldDefinition;
                        }
                        else if (base.DomainEditorModel.ElementTypeID == (int)DomainElementType.GutterLateral)
                        {
                            materialName = base.DomainEditorModel.FieldDefinitionNamed("Physical_LateralMaterial") as IBindingFieldDefinition;
                        }
                        // The label is written only when the chosen binding field exists. A
                        // junction, for instance, gets no material here, but still receives the
                        // coefficient.
                        if (materialName != null)
                            materialName.Value = labelField.GetValue(engRef.Id);
                        //set the value
                        IUnitizedField roughnessCopy = engRef.EngineeringReferenceField("MaterialLibraryManningsCoefficient") as IUnitizedField;

                        // With no current row (NO_POSITION), a new row is added and made current,
                        // so the coefficient written next has a row to land in.
                        if (ufd.EditorModel.Position == ElementEditorModelBase.NO_POSITION)
                        {
                            int newRowPosition = ufd.EditorModel.AddNew();
                            ufd.EditorModel.Position = newRowPosition;
                        }
                        // The destination is found by this definition's name. The source is the
                        // picked entry's Manning's coefficient, read as a double for its Id.
                        UnitizedDomainFieldDefinition normalField = base.DomainEditorModel.FieldDefinitionNamed(ufd.Name) as UnitizedDomainFieldDefinition;
                        normalField.Value = roughnessCopy.GetDoubleValue(engRef.Id);
                        base.DomainEditorModel.Commit();
                    }
                }
            )));
            ((CommandItem)ufd.ExtraEditCommands[0]).EnabledDelegate = new SimpleBooleanDelegate(delegate
                                                                                                    {
                                                                                                        // The result defaults to false. A null editor model,
                                                                                                        // a row outside the model, or an element type the
                                                                                                        // switch does not list all keep the command
                                                                                                        // disabled.
                                                                                                        bool enabled = false;

                                                                                                        if (base.DomainEditorModel == null)
                                                                                                            return enabled;

                                                                                                        // A current row is required: Position must be in
                                                                                                        // 0..Count-1. -1 means no row, and Count or above is
                                                                                                        // past the end.
                                                                                                        if (base.DomainEditorModel.Position > -1 && base.DomainEditorModel.Position < base.DomainEditorModel.Count)
                                                                                                        {                                                                                                                                                                                                
                                                                                                            int elementID = base.DomainEditorModel.ElementTypeID;
                                                                                                            switch (elementID)
                                                                                                            {
                                                                                                                case (int)DomainElementType.ConduitElementManager:
                                                                                                                    {
                                                                                                                        IBindingFieldDefinition conduitType = null;
                                                                                                                        conduitType = base.DomainEditorModel.FieldDefinitionNamed("ConduitType") as IBindingFieldDefinition;
                                                                                                                        // A conduit enables the command only when its
                                                                                                                        // ConduitType binding exists and equals
                                                                                                                        // ConduitCircular.
                                                                                                                        if (conduitType != null &&(ConduitTypeEnum) conduitType.Value == ConduitTypeEnum.ConduitCircular)
                                                                                                                        {
                                                                                                                            enabled = true;
                                                                                                                        }
                                                                                                                    }
                                                                                                                    break;
                                                                                                                // Confluences, swales and junctions are eligible
                                                                                                                // with no further check.
                                                                                                                case (int)DomainElementType.Confluence:
                                                                                                                case (int)DomainElementType.Swale:
                                                                                                                case (int)DomainElementType.Junction:
                                                                                                                    {
                                                                                                                         enabled = true;
                                                                                                                    }
                                                                                                                    break;
                                                                                                                // For gutter links, the gutter type comes from the
                                                                                                                // project's field manager, not from the editor
                                                                                                                // model. By default it is read as the plain
                                                                                                                // "GutterLinkGutterType" element field of the
                                                                                                                // Physical group.
                                                                                                                case (int)DomainElementType.GutterLinkElementManager:
                                                                                                                    {
                                                                                                                        IField field = domainProject.DomainDataSet.FieldManager.DomainElementField("GutterLinkGutterType", "Physical", "GutterLink");
                                                                                                                        // An alternative-table editor reads the alternative
                                                                                                                        // form of the field instead. That field's active
                                                                                                                        // alternative is set to the editor's active
                                                                                                                        // "Physical" alternative, so GetValue returns the
                                                                                                                        // type for the alternative being edited.
                                                                                                                        if (base.DomainEditorModel is IAlternativeTableEditorModel)
                                                                                                                        {
                                                                                                                            field = domainProject.DomainDataSet.FieldManager.AlternativeField("GutterLinkGutterType", "Physical", "GutterLink", 0);
                                                                                                                            int alternativeID = (base.DomainEditorModel as IAlternativeTableEditorModel).GetActiveAlternativeID("Physical");
                                                                                                                            (field as IAlternativeField).ActiveAlternativeID = alternativeID;
                                                                                                                        }
                                                                                                                        // Needs a positive ElementId before reading the
                                                                                                                        // gutter type. Any gutter type other than
                                                                                                                        // VeryShallowPavement enables the command. An
                                                                                                                        // ElementId of 0 or less leaves it disabled.
                                                                                                                        if (base.DomainEditorModel.ElementId > 0 && (GutterLinkGutterType)field.GetValue(base.DomainEditorModel.ElementId) != GutterLinkGutterType.VeryShallowPavement)
                                                                                                                        {
                                                                                                                            enabled = true;
                                                                                                                        }
                                                                                                                    }
                                                                                                                    break;
                                                                                                                // Gutter laterals are eligible whenever a valid row
                                                                                                                // is selected.
                                                                                                                case (int)DomainElementType.GutterLateral:
                                                                                                                    {
                                                                                                                        enabled = true;
                                                                                                                    }
                                                                                                                    break;
                                                                                                            }
                                                                                                        }

                                                                                                        return enabled;
                                                                                                    });

            return ufd;
        }
    }
}
