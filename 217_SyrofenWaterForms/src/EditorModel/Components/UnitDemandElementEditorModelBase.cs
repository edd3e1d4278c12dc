/*
 * Builds the shared field definitions for unit demand support elements, which the list view and
 * report editor models derive from. InitializeFieldDefinitions registers each field in a fixed
 * order and configures the definition it has just added by reaching it at the last index of
 * FieldDefinitions. It also attaches three unit-choice lists and a read-only test as delegates,
 * and these take a field definition and an element id. The load type is registered twice: once as
 * a plain choice under its own name, and once as an enumerated choice under that name plus "2".
 * FieldIDToFieldMap adds a matching alias so that lookups by the suffixed key reach the same entry
 * as the plain key.
 */
#region Using directives

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Drawing.Control;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Drawing.Control.EditorModel;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework;
using Syrofen.Water.Forms.Library;


#endregion

namespace Syrofen.Water.Forms.EditorModel.Components
{
    public abstract class UnitDemandElementEditorModelBase : GraphicalSupportElementEditorModelBase
    {
        /// <summary>
        /// Forwards the services, this model's name and the fixed number 62 to the base
        /// constructor, and does nothing else itself.
        /// </summary>
        public UnitDemandElementEditorModelBase(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
            : base("UnitDemandElementEditorModelBase", 62, manager, npm, channel, undomanager, aapplicationmodel)
        {

        }

        public override IDictionary FieldIDToFieldMap
        {
            get
            {
                // Works on the map returned by the base and adds the alias to that same map
                // object.
                IDictionary fieldMap = base.FieldIDToFieldMap;

                // The Contains check means an existing "UnitDemandLoadType2" entry is never
                // overwritten. When the key is absent, the alias gets whatever value the map holds
                // under "UnitDemandLoadType".
                if (!fieldMap.Contains("UnitDemandLoadType2"))
                {
                    fieldMap["UnitDemandLoadType2"] = fieldMap["UnitDemandLoadType"];
                }

                return fieldMap;

            }
        }

        protected override void InitializeFieldDefinitions()
        {
            IEditField editField = null;

            // The element ID definition starts at 0 and is marked read-only right after it is
            // added. This and every later cast of FieldDefinitions[Count - 1] rely on Add
            // appending to the end of the list.
            IField field = Manager.ModelingElementField(StandardModelingElementFieldID.ElementID);
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Label and Notes are fetched from the modeling element fields through an 'as
            // IEditField' conversion. Each must be an IEditField, because the next line reads Name
            // and DefaultValue from the result.
            editField = Manager.ModelingElementField(StandardModelingElementFieldID.Label) as IEditField;
            FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
            
            editField = Manager.ModelingElementField(StandardModelingElementFieldID.Notes) as IEditField;
            FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

            editField = EditableSupportElementField(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoad_UnitLoad);
            
            // The unit load value is presented through the numeric formatter registered under the
            // UnitLoad formatter name.
            UnitizedDomainFieldDefinition unitizedFieldDefinitionInfo = 
                new UnitizedDomainFieldDefinition(
                this,
                editField, 
                editField.Name, 
                editField.DefaultValue, 
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitLoad)]);

            FieldDefinitions.Add(unitizedFieldDefinitionInfo);
            
            // Unit Demand Load Type must first appear as a 'IChoiceFieldDefinition' due to the way that it is set and stored, but needs to appear
            // as a 'IEnumeratedChoiceFieldDefinition' in order to display the localized version for reports.  Without this code, after a report was
            // generated, it would permantently alter the unit demand view to appear in the report format.

            //First add the definition as a IChoiceFieldDefinition
            editField = EditableSupportElementField(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoadType);
            // The plain choice definition takes the field as an IEnumeratedField and keeps the
            // field's own name, so lookups by the standard load-type id find this one.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editField.Name, this, editField as IEnumeratedField));

            //Then add the Enumerated 'special' definition for reports.
            editField = EditableSupportElementField(StandardSupportElementFieldID.UnitDemandModeling_UnitDemandLoadType);
            // The report copy's name is the field name plus "2". It passes the original field name
            // as its last argument, and UnitDemandLoadTypeEnum supplies the values it shows. The
            // list view column and the FieldIDToFieldMap alias both refer to it by the suffixed
            // name.
            FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(this, editField, editField.Name + "2" , editField.DefaultValue, typeof(UnitDemandLoadTypeEnum), editField.Name));
            
            
            editField = EditableSupportElementField(StandardSupportElementFieldID.UnitDemandModeling_AreaBasedType_AreaUnit);
            // Each of the three unit fields becomes a pick-only choice. Its entries come from the
            // matching Get...UnitList delegate, and each entry is shown by its Key and stored by
            // its Value.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetAreaUnitList;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            editField = EditableSupportElementField(StandardSupportElementFieldID.UnitDemandModeling_DischargeBasedType_DischargeUnit);
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetDischargeUnitList;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            
            editField = EditableSupportElementField(StandardSupportElementFieldID.UnitDemandModeling_PopulationBasedType_PopulationUnit);
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetPopulationUnitList;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

            editField = EditableSupportElementField(StandardSupportElementFieldID.UnitDemandModeling_CountUnitType_CountLoadUnit);
            // The count load unit is a plain definition, not a choice list, so it has no delegate
            // and no pick-only restriction.
            FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

            editField = EditableSupportElementField(StandardSupportElementFieldID.UnitDemandModeling_PopulationEquivalent);
            // Population equivalent is presented through the formatter named
            // "populationformatter". Its read-only state is decided per element by
            // IsPopulationEquivalentReadOnly rather than set once.
            unitizedFieldDefinitionInfo = 
                new UnitizedDomainFieldDefinition(
                this,
                editField,
                editField.Name,
                editField.DefaultValue,
                NumericPresentationManager["populationformatter"]);

            FieldDefinitions.Add(unitizedFieldDefinitionInfo);
            ((UnitizedDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = IsPopulationEquivalentReadOnly;

            editField = EditableSupportElementField(StandardSupportElementFieldID.UnitDemandModeling_ReportPopEquivalent);
            // The ReportPopEquivalent flag is the last definition. Both the read-only delegate
            // above and the report model read its bound value.
            FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

        }

        /// <summary>
        /// Ignores both arguments and reads the flag from the binding for the current element. The
        /// bound value must be a bool, because the unboxing cast fails on anything else, including
        /// null. Example: a flag of true returns false, so the population equivalent stays
        /// editable.
        /// </summary>
        private bool IsPopulationEquivalentReadOnly(IFieldDefinition afd, int aintId)
        {
            IBindingFieldDefinition reportPEBinding = BindingFieldDefinitionNamed(StandardSupportElementFieldID.UnitDemandModeling_ReportPopEquivalent);
            bool includePopEquiv = (bool)reportPEBinding.Value;

            return (!includePopEquiv);
        }

        /// <summary>
        /// Converts the sorted area units into the list the area-unit choice binds to. The
        /// arguments are ignored, so every element gets the same list.
        /// </summary>
        private IList GetAreaUnitList(IFieldDefinition afd, int id)
        {
            return UtilityLibrary.DimensionListToDictionary(Dimension.Area.AvailableUnitsSorted);
        }

        private IList GetDischargeUnitList(IFieldDefinition afd, int id)
        {
            // Same conversion for flow units, backing the discharge-unit choice.
            return UtilityLibrary.DimensionListToDictionary(Dimension.Flow.AvailableUnitsSorted);
        }

        private IList GetPopulationUnitList(IFieldDefinition afd, int id)
        {
            // Same conversion for population units, backing the population-unit choice.
            return UtilityLibrary.DimensionListToDictionary(Dimension.Population.AvailableUnitsSorted);
        }
    }
}
