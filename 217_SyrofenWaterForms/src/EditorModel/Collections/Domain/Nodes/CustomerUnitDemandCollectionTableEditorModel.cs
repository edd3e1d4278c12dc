/*
 * Builds the grid model for a customer node's unit demands, with one row per customer meter.
 * InitializeFieldDefinitions creates five field definitions: a read-only customer meter choice,
 * the number of loading units, a unit demand load choice, a computed base flow result and a unit
 * demand pattern choice. InitializeColumnDefinitions then finds each definition by field name and
 * shows it as a column in that same order, so it depends on the definitions already existing. The
 * choice fields get their lists from delegates. The base flow column reads its value through
 * GetUnitDemandBaseFlowValue, which finds the row's customer through CustomerIDAt.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Drawing.Control.Application;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes
{
    public class CustomerUnitDemandCollectionTableEditorModel : CustomerDemandCollectionTableModelBase
    {
        public CustomerUnitDemandCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }

        /// <summary>
        /// Reads the customer meter ID stored at the given row position; the cast assumes the
        /// positioning field holds a boxed int there.
        /// </summary>
        public override int CustomerIDAt(int position)
        {
            IPositioningFieldDefinition cpfd = FieldDefinitionNamed("CustomerUnitDemandCollection_CustomerMeterID") as IPositioningFieldDefinition;
            return (int)cpfd.GetValueAt(position);
        }

        protected override void InitializeFieldDefinitions()
        {
            IField ifield = null;

            ifield = CollectionFieldListManager.Field("CustomerUnitDemandCollection_CustomerMeterID");

            // Each definition is added first and then configured by casting FieldDefinitions[Count
            // - 1], so the setters below always act on the entry just added; inserting another Add
            // between them would redirect them to the wrong field.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, ifield, ifield.Name, 0));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetCustomer);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // The loading-unit count is the Demand field of the CustomerNode element; its default
            // value and its numeric formatter are taken from the field itself.
            ifield = DomainDataSet.FieldManager.DomainElementField("Demand_NumberOfLoadingUnits", "Demand", "CustomerNode");

            FieldDefinitions.Add(new CustomerCollectionUnitizedFieldDefinition(this, ifield, ifield.Name, ((IEditField)ifield).DefaultValue, NumericPresentationManager[((IDomainField)ifield).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // The unit demand load ID is wrapped as a DomainReferenceField so that the column
            // edits a reference to a support element rather than a raw number.
            ifield = new DomainReferenceField((IEditField)(DomainDataSet.FieldManager.DomainElementField("Demand_UnitDemandLoadID", "Demand", "CustomerNode")));

            FieldDefinitions.Add(new CustomerCollectionChoiceFieldDefinition(this, ifield, ifield.Name, 0));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetUnitDemands);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditUnitDemand", new SimpleCommand(this.EditUnitDemands)));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

              // The base flow is a non-time-variant result from the EpaNetEngine results; it is
              // shown next to the inputs but comes from scenario results rather than from user
              // entry.
              ifield = DomainDataSet.FieldManager.ResultField("IdahoCustomerNodeData_UnitDemandBaseFlow", "EpaNetEngine", "IdahoCustomerNodeData");

            FieldDefinitions.Add(new Syrofen.Framework.EditorModel.UnitizedResultNonTimeVariantFieldDefinition(this, (IResultNonTimeVariantField)ifield, DomainDataSet.ScenarioManager, NumericPresentationManager[((IDomainField)ifield).FieldType.NumericFormatterName]));
            ((Syrofen.Framework.EditorModel.ResultFieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = new GetValueDelegate(this.GetUnitDemandBaseFlowValue);

            ifield = new DomainReferenceField((IEditField)(DomainDataSet.FieldManager.DomainElementField("Demand_UnitDemandPatternID", "Demand", "CustomerNode")));

            FieldDefinitions.Add(new CustomerCollectionChoiceFieldDefinition(this, ifield, ifield.Name, 0));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(this.GetPatterns);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditPatterns", new SimpleCommand(this.EditPatterns)));

            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            
        }

        protected override void InitializeColumnDefinitions()
        {
            // The names must match the field names used in InitializeFieldDefinitions, because
            // each column is found through FieldDefinitionNamed; the meter column is 20 wide and
            // the rest are 17.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CustomerUnitDemandCollection_CustomerMeterID"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_NumberOfLoadingUnits"), 17));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_UnitDemandLoadID"), 17));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IdahoCustomerNodeData_UnitDemandBaseFlow"), 17));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_UnitDemandPatternID"), 17));
        }

        /// <summary>
        /// Looks up the base flow result field again and reads the double for the customer at this
        /// row, using the id argument as the row position.
        /// </summary>
        private object GetUnitDemandBaseFlowValue(IFieldDefinition fd, int id)
        {
            IUnitizedField ifield = DomainDataSet.FieldManager.ResultField("IdahoCustomerNodeData_UnitDemandBaseFlow", "EpaNetEngine", "IdahoCustomerNodeData") as IUnitizedField;
            double val = ifield.GetDoubleValue(CustomerIDAt(id));
            // A NaN result, such as when no result exists for that customer, is shown as the short
            // "not available" text instead of a number.
            if (double.IsNaN(val))
                return TextManager.Current["notAvailable_short"];

            // Converts the value from the field's storage unit into display text, using the
            // field's storage unit and the formatter named by its field type.
            NumericConversionHandler helper = new NumericConversionHandler(UnitConversionManager.Current.UnitAt(ifield.StorageUnitIndex), NumericPresentationManager[((IDomainField)ifield).FieldType.NumericFormatterName]);
            return helper.ViewStringFromStorageDouble(val);
        }

        /// <summary>
        /// Lists the unit demand loads from the project's unit demand load manager, with a
        /// bracketed "none" entry whose value is 0 so that a demand can have no load; labels follow
        /// the project's element identifier format.
        /// </summary>
        private IList GetUnitDemands(IFieldDefinition fd, int id)
        {
            ISupportElementManager sem = DomainDataSet.SupportElementManager((int)SupportElementType.UnitDemandLoadElementManager);
            ModelingElementManagerWrapper choices = new ModelingElementManagerWrapper(sem, true, new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], 0), CurrentProject.Options.ElementIdentifierFormat);
            return choices.AvailableChoices(fd, id);
            
        }

        /// <summary>
        /// Opens the unit demand load manager through the parent form. The application model must
        /// be a GraphicalApplicationModel whose editor form model factory is a
        /// WaterEditorFormModelFactory, because both casts use as.
        /// </summary>
        private void EditUnitDemands()
        {
            GraphicalApplicationModel gam = CollectionArguments.ApplicationModel as GraphicalApplicationModel;
            WaterEditorFormModelFactory wefmf = gam.EditorFormModelFactory as WaterEditorFormModelFactory;
            wefmf.GraphicalParentFormModel.ParentFormUIModel.ExecuteCommand(CommandType.UnitDemandLoadManager);
        }
    }
}
