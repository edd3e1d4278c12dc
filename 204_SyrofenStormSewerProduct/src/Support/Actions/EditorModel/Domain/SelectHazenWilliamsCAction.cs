/*
 * Builds the editable definition for a Hazen-Williams C field and attaches an extra "edit" command
 * to it. Running the command opens the material library picker inherited from
 * SelectRoughnessValueActionBase. When the user picks an entry, its label is copied into the
 * element's material field and its Hazen-Williams coefficient into this field, with a commit
 * before and after the writes. A second delegate decides when the command is enabled: the editor
 * must be on a valid row, and the element must be a circular conduit, a confluence or a swale.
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
    public class SelectHazenWilliamsCAction : SelectRoughnessValueActionBase
    {
        public SelectHazenWilliamsCAction(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField field)
            : base(queryApplicationState, editorModel, field)
        { }

        /// <summary>
        /// Returns the definition with its command and enable rule already attached. Both anonymous
        /// delegates capture queryApplicationState and ufd, and they run later, when the user
        /// invokes or the UI queries the command, not during this call.
        /// </summary>
        protected override IDomainFieldDefinition ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            // The definition is bound to the current editor model and field, starts from the
            // field's default value, and formats numbers with the project formatter named by the
            // field type.
            UnitizedDomainFieldDefinition ufd = new UnitizedDomainFieldDefinition(base.DomainEditorModel, base.DomainField, base.DomainField.Name, ((IEditField) base.DomainField).DefaultValue, domainProject.NumericPresentationManager[base.DomainField.FieldType.NumericFormatterName]);
            // The command carries the localized "edit" caption. If the picker is cancelled or
            // nothing is selected, SelectRoughness returns null and no field is touched.
            ufd.ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(
                delegate()
                {
                    // show the form
                    IEngineeringReference engRef = SelectRoughness(queryApplicationState);
                    //set the values
                    if (engRef != null)
                    {
                        // The editor model is committed before the material and coefficient are
                        // overwritten, so the programmatic writes start from committed state; the
                        // Commit at the end stores them.
                        base.DomainEditorModel.Commit();
                        IField labelField = engRef.EngineeringReferenceField("Label");

                        //set the material
                        IBindingFieldDefinition materialName = base.DomainEditorModel.FieldDefinitionNamed("Physical_Material") as IBindingFieldDefinition;
                        // When the editor exposes no "Physical_Material" binding field, the
                        // material write is skipped, but the coefficient below is still copied.
                        if (materialName != null)
                            materialName.Value = labelField.GetValue(engRef.Id);
                        //set the value
                        IUnitizedField roughnessCopy = engRef.EngineeringReferenceField("MaterialLibraryHazenWilliamsCCoefficient") as IUnitizedField;
                        // The target is found by this definition's own name in the editor model.
                        // The library coefficient is read as a double for the picked entry's Id.
                        UnitizedDomainFieldDefinition normalField = base.DomainEditorModel.FieldDefinitionNamed(ufd.Name) as UnitizedDomainFieldDefinition;
                        normalField.Value = roughnessCopy.GetDoubleValue(engRef.Id);
                        base.DomainEditorModel.Commit();
                    }
                }
            )));
            ((CommandItem)ufd.ExtraEditCommands[0]).EnabledDelegate = new SimpleBooleanDelegate(delegate
                                                                                                    {
                                                                                                        // The result starts false and becomes true only in
                                                                                                        // the cases below. A null editor model, or any
                                                                                                        // element type the switch does not list, leaves the
                                                                                                        // command disabled.
                                                                                                        bool enabled = false;

                                                                                                        if (base.DomainEditorModel == null)
                                                                                                            return enabled;

                                                                                                        // A row must be current: Position must lie in
                                                                                                        // 0..Count-1. With Count 3, positions 0, 1 and 2
                                                                                                        // pass, while -1 or 3 fail.
                                                                                                        if (base.DomainEditorModel.Position > -1 && base.DomainEditorModel.Position < base.DomainEditorModel.Count)
                                                                                                        {                                                                                                        
                                                                                                            int elementID = base.DomainEditorModel.ElementTypeID;
                                                                                                            switch (elementID)
                                                                                                            {
                                                                                                                case (int)DomainElementType.ConduitElementManager:
                                                                                                                    {
                                                                                                                        IBindingFieldDefinition conduitType = null;
                                                                                                                        conduitType = base.DomainEditorModel.FieldDefinitionNamed("ConduitType") as IBindingFieldDefinition;
                                                                                                                        // Conduits qualify only when a ConduitType binding
                                                                                                                        // exists and holds ConduitCircular; a missing
                                                                                                                        // ConduitType field keeps the command off.
                                                                                                                        if (conduitType != null && (ConduitTypeEnum) conduitType.Value == ConduitTypeEnum.ConduitCircular)
                                                                                                                        {
                                                                                                                            enabled = true;
                                                                                                                        }
                                                                                                                    }
                                                                                                                    break;
                                                                                                                // Confluence and swale elements enable the command
                                                                                                                // with no further checks.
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
