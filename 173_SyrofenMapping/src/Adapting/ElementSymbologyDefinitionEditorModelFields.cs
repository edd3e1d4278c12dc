/*
 * Builds the two choice field definitions that InitializeFieldDefinitions appends for symbology
 * definition editors. FieldName choices come lazily from AvailableFields, with each
 * FieldNameProperties item as its own value and its Label shown; SelectionSet choices come from
 * AvailableSelectionSets as id and label entries. Both definitions are pick-only.
 */
using System;
using System.ComponentModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
    public partial class ElementSymbologyDefinitionEditorModel
    {
        protected virtual IFieldDefinition NewFieldNameFieldDefinition()
        {
            // FieldNamed returns null for a name the list manager does not support, and the next
            // line would then throw on field.Name.
            IField field = FieldNamed("FieldName");
            ChoiceDomainFieldDefinition fielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, string.Empty);
            fielddef.PickOnly = true;
            fielddef.ChoiceDisplayMember = "Label";
            // "Self" makes the FieldNameProperties object itself the stored value, which
            // SelectedDomainElementField later casts back.
            fielddef.ChoiceValueMember = "Self";

            fielddef.ChoicesDelegate = new ChoicesDelegate(AvailableFields);

            // Only the annotation and color-coding editor subclasses get the extra FieldName edit
            // command.
            if (this is ElementSymbologyAnnotationDefinitionEditorModel || this is ElementSymbologyColorCodingDefinitionEditorModel)
            {
                fielddef.ExtraEditCommands.Add(new CommandItem("FieldName", new SimpleCommand(new CommandDelegate(EditFieldName))));
            }


            // A stored field name no longer offered is replaced by an unreferenced placeholder and
            // committed with EndEdit; when no fields are available at all the old value is kept.
            // This check also fills the m_AvailableFields cache during field-definition setup.
            if (fielddef.Value is FieldNameProperties && !FieldNameExists(((FieldNameProperties)fielddef.Value).Name))
            {
                // not in list of currently available field names, mark it as unreferenced
                if (AvailableFields(fielddef, Position).Count > 0)
                {
                    fielddef.Value = new GenericFieldNameProperties(TextManager.Current["UnreferencedFieldName"], TextManager.Current["UnreferencedFieldLabel"], FieldDataType.Text);
                    ((IEditableObject)fielddef).EndEdit();
                }

            }

            return fielddef;
        }

        protected IFieldDefinition NewSelectionSetFieldDefinition()
        {
            IField field = FieldNamed("SelectionSet");
            ChoiceDomainFieldDefinition fielddef = new ChoiceDomainFieldDefinition(this, field, field.Name, string.Empty);
            fielddef.ChoiceDisplayMember = "Key";
            fielddef.ChoiceValueMember = "Value";
            fielddef.PickOnly = true;
            fielddef.ChoicesDelegate = new ChoicesDelegate(AvailableSelectionSets);
            return fielddef;
        }
    }
}
