/*
 * Supplies the choice list for a control-override row's attribute cell, narrowed to the attributes
 * that apply to the row's controlled element. The constructor loads per-member metadata from
 * ControlOverridesAttributeLibrary. The base class routes choice requests to
 * HandleTargetAttributeList. That method reads the controlled element through DomainElementIdField
 * and matches its standard type name against the metadata. When the stored attribute no longer
 * fits, it rewrites the attribute to the first allowed one. Unitized members get their display
 * unit appended to the label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Adapting.Scenarios;
using Syrofen.Water.Forms.Library.SCADA;
using Syrofen.Water.Forms.Support.SCADA;

namespace Syrofen.Water.Forms.Adapting.SCADA
{
    public class ControlOverridesAttributeFieldDefinition : AttributeFieldDefinitionBase
    {
        public ControlOverridesAttributeFieldDefinition(
            IElementEditorModel aeditormodel,
            IField attribute,
            string aname,
            object adefaultValue,
            IDomainDataSet domainDataSet,
            ICollectionFieldListManager observedTargetCollection,
            NumericPresentationManager npm)
            :
            base(aeditormodel, attribute, aname, adefaultValue, domainDataSet, observedTargetCollection, npm)
        {
            // FieldData is loaded once here; each entry's Index is used to pick from the array
            // returned by GetEnumeratedMembers, so both must describe the same enumerated field.
            FieldData = ControlOverridesAttributeLibrary.GetFieldDataFor(Attribute as IEnumeratedField);
        }

        #region  "IChoiceFieldDefinition"

        public override bool SupportsSetValues
        {
            get { return false; }
        }

        protected override IList HandleTargetAttributeList(IFieldDefinition fd, int id)
        {
            //Allow the choices target attribute to populate based on the
            //controlled domain element and the selected control target type.

            var items = new ArrayList(4);

            IEnumeratedMember[] members = ((IEnumeratedField)Attribute).GetEnumeratedMembers();

            // Row -1 stands for the header, which lists every enumerated member without filtering.
            if (id == -1)
            {

                for (int i = 0; i < members.Length; i++)
                {
                    items.Add(new DictionaryEntryEx(members[i].Label, members[i].EnumerationValue, DictionaryEntryExStringType.keyAsText));
                }

                return items;
            }

            int domainElementId = DomainElementId(id);

            // DomainElementId returns 0 when no element is selected; the list then offers only the
            // localized bracketed none entry with value -1, and the field is set to -1 to match
            // it.
            if (domainElementId == 0)
            {
                items.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1, DictionaryEntryExStringType.keyAsText));
                ((IDomainFieldDefinition)fd).SetValue(id, -1);
            }
            else
            {

                int domainElementTypeId = DomainDataSet.DomainElementTypeID(domainElementId);
                string domainElementTypeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId);

            
                // Keeps the metadata entries whose ElementTypeNames contain the element's standard
                // type name; an element type with no matching entry leaves this list empty.
                var filteredValues = FieldData.FindAll(d => Array.IndexOf(d.ElementTypeNames, domainElementTypeName) > -1);

  
                for (int i = 0; i < filteredValues.Count; i++)
                {
                    var member = members[filteredValues[i].Index];
                    var label = member.Label;

                    // A unitized entry shows its unit, e.g. a member labelled Level whose
                    // formatter displays m becomes "Level (m)"; a unitless formatter adds nothing.
                    if (filteredValues[i].IsUnitized)
                    {
                        string nfName = filteredValues[i].NumericFormatterName;
                        var nfNameFormatter = NumericPresentationManager[nfName];
                        label = member.Label + GetDisplayUnitLabel(nfNameFormatter.DisplayUnit);
                    }

                    items.Add(new DictionaryEntryEx(label, member.EnumerationValue, DictionaryEntryExStringType.keyAsText ));

                }

                //incase we need to change the value
                var attributeValue = (int)((IDomainFieldDefinition)fd).GetValue(id);
                // If the stored attribute is not among the allowed entries, it is replaced with
                // the first allowed one and written through Attribute; this relies on
                // filteredValues holding at least one entry.
                int currentItemIndex = filteredValues.FindIndex(d => d.EnumeratedValue == attributeValue);
                bool boolCurrentItemValid = currentItemIndex > -1;

                if (!boolCurrentItemValid)
                {
                    ((IEditField)Attribute).SetValue(id, filteredValues[0].EnumeratedValue);
                }

            }



            return items;

        }

        #endregion

        #region "Abstract Property Overrides"

        protected override IDomainFieldDefinition DomainElementIdField
        {
            // Resolved by name on every access rather than cached.
            get { return (IDomainFieldDefinition)((IElementEditorModel)EditorModel).FieldDefinitionNamed("ControlOverridesCollection_ControlledElement"); }
        }

        protected override IDomainFieldDefinition TargetElementTypeField
        {
            get { return (IDomainFieldDefinition)((IElementEditorModel)EditorModel).FieldDefinitionNamed("TargetElementType"); }
        }

        #endregion

        private List<ControlOverridesAttributeFieldData> FieldData { get; set; }

    }
}
