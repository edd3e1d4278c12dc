/*
 * Builds the editable definition for a Kutter's n field and hangs an "edit" command on it that
 * fills the field from the material library. The command uses the inherited SelectRoughness
 * picker. On a selection it commits the editor, writes the entry's label to "Physical_Material" if
 * that field exists, copies the entry's Kutter's n coefficient into this field, and commits again.
 * The enable delegate allows the command only on a valid row of a circular conduit, a confluence
 * or a swale.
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
    public class SelectKuttersNAction : SelectRoughnessValueActionBase
    {
        public SelectKuttersNAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField field)
            : base(queryApplicationState, editorModel, field)
        { }

        /// <summary>
        /// Runs once to produce the definition. The command and enable delegates close over ufd and
        /// queryApplicationState and execute later from the UI.
        /// </summary>
        protected override IDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            // The definition uses the field's default value as its starting value, and the
            // project's numeric formatter named by the field type for display.
            UnitizedDomainFieldDefinition ufd = new UnitizedDomainFieldDefinition(base.DomainEditorModel, base.DomainField, base.DomainField.Name, ((IEditField) base.DomainField).DefaultValue, domainProject.NumericPresentationManager[base.DomainField.FieldType.NumericFormatterName]);
            // The command's caption is the localized "edit" text. A null return from the picker
            // (cancel or no selection) means no field is changed.
            ufd.ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(
                delegate()
                {
                    // show the form
                    IEngineeringReference engRef = SelectRoughness(queryApplicationState);
                    //set the values
                    if (engRef != null)
                    {
                        // Commits any state in the editor model before the library values are
                        // written. The closing Commit then stores the new material and
                        // coefficient.
                        base.DomainEditorModel.Commit();
                        IField labelField = engRef.EngineeringReferenceField("Label");

                        //set the material
                        IBindingFieldDefinition materialName = base.DomainEditorModel.FieldDefinitionNamed("Physical_Material") as IBindingFieldDefinition;
                        // The material label is written only when a "Physical_Material" binding
                        // field exists. The coefficient copy below does not depend on this.
                        if (materialName != null)
                            materialName.Value = labelField.GetValue(engRef.Id);
                        //set the value
                        IUnitizedField roughnessCopy = engRef.EngineeringReferenceField("MaterialLibraryKuttersNCoefficient") as IUnitizedField;
                        // The destination is looked up by this definition's name, so the value
                        // goes into the editor model's current row. The source is the library
                        // entry's Kutter's n coefficient, read as a double for its Id.
                        UnitizedDomainFieldDefinition normalField = base.DomainEditorModel.FieldDefinitionNamed(ufd.Name) as UnitizedDomainFieldDefinition;
                        normalField.Value = roughnessCopy.GetDoubleValue(engRef.Id);
                        base.DomainEditorModel.Commit();
                    }
                }
            )));
            ((CommandItem)ufd.ExtraEditCommands[0]).EnabledDelegate = new SimpleBooleanDelegate(delegate
                                                                                                    {
                                                                                                        // The result stays false unless a case below sets
                                                                                                        // it. A null editor model returns false at once, and
                                                                                                        // element types outside the switch fall through as
                                                                                                        // disabled.
                                                                                                        bool enabled = false;

                                                                                                        if (base.DomainEditorModel == null)
                                                                                                            return enabled;

                                                                                                        // Requires a selected row: Position must satisfy 0
                                                                                                        // <= Position < Count. For example, with Count 2,
                                                                                                        // Position 1 enables checking and Position 2 does
                                                                                                        // not.
                                                                                                        if (base.DomainEditorModel.Position > -1 && base.DomainEditorModel.Position < base.DomainEditorModel.Count)
                                                                                                        {                                                                                                                                                                                                
                                                                                                            int elementID = base.DomainEditorModel.ElementTypeID;
                                                                                                            switch (elementID)
                                                                                                            {
                                                                                                                case (int)DomainElementType.ConduitElementManager:
                                                                                                                    {
                                                                                                                        IBindingFieldDefinition conduitType = null;
                                                                                                                        conduitType = base.DomainEditorModel.FieldDefinitionNamed("ConduitType") as IBindingFieldDefinition;
                                                                                                                        // A conduit enables the command only if its
                                                                                                                        // ConduitType binding is present and equals
                                                                                                                        // ConduitCircular. Any other conduit type, or a
                                                                                                                        // missing field, leaves it disabled.
                                                                                                                        if (conduitType != null && (ConduitTypeEnum) conduitType.Value == ConduitTypeEnum.ConduitCircular)
                                                                                                                        {
                                                                                                                            enabled = true;
                                                                                                                        }
                                                                                                                    }
                                                                                                                    break;
                                                                                                                // Confluences and swales are always eligible once a
                                                                                                                // valid row is selected.
                                                                                                                case (int)DomainElementType.Confluence:
                                                                                                                case (int)DomainElementType.Swale:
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
