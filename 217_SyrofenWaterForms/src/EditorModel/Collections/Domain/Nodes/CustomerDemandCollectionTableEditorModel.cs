/*
 * Concrete customer-demand table with three columns: customer meter id, demand pattern and base
 * flow. The meter id column is read-only and pick-only, and its choices are limited to the row's
 * own customer. Pattern and base flow use the customer-collection definitions. Their edits are
 * therefore written under the customer id and queued in the base class until CommitEdits or
 * CancelEdits. Rows map to customers by reading the meter id column at a position.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.Collections.Domain.Nodes;

namespace Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes
{
    public class CustomerDemandCollectionTableEditorModel : CustomerDemandCollectionTableModelBase
    {
        public CustomerDemandCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName,
                                                        NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base (aicflm, stringName, anpm, arguments)
        {}

        public override int CustomerIDAt(int position)
        {
            // Depends on InitializeFieldDefinitions having added the meter id definition.
            // Otherwise the as-cast yields null and the call throws.
            IPositioningFieldDefinition ipfd = FieldDefinitionNamed("CustomerDemandCollection_CustomerMeterID") as IPositioningFieldDefinition;
            // Example: if row 2 holds customer 57, this returns 57. A null or non-int value throws
            // on the cast.
            return (int) ipfd.GetValueAt(position);
        }

        protected override void InitializeFieldDefinitions()
        {
            //// Customer
            IField fieldTemp = null;
            fieldTemp = CollectionFieldListManager.Field("CustomerDemandCollection_CustomerMeterID");
            // The meter id definition is pick-only, read-only and excluded from bulk set values,
            // so rows can show their customer but never reassign it.
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, fieldTemp, fieldTemp.Name, 0));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetCustomer;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            //// Pattern
            fieldTemp = new Syrofen.Domain.ModelingObjects.DomainReferenceField(DomainDataSet.FieldManager.DomainElementField("Demand_DemandPattern", "Demand", "CustomerNode") as IEditField);
            // Pattern choices come from GetPatterns, and an extra EditPatterns command opens the
            // pattern editor. Bulk set values is turned off.
            FieldDefinitions.Add(new CustomerCollectionChoiceFieldDefinition(this, fieldTemp, fieldTemp.Name, 0));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetPatterns;
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditPatterns", new SimpleCommand(EditPatterns)));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            //// Base
            fieldTemp = DomainDataSet.FieldManager.DomainElementField("Demand_BaseFlow", "Demand", "CustomerNode");
            // The default value comes from the field itself, and the numeric formatter is chosen
            // by the field type's formatter name.
            FieldDefinitions.Add(new CustomerCollectionUnitizedFieldDefinition(this, fieldTemp, fieldTemp.Name, ((IEditField)fieldTemp).DefaultValue, NumericPresentationManager[((IDomainField)fieldTemp).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
        }

        protected override void InitializeColumnDefinitions()
        {
            // Names must match the definitions added in InitializeFieldDefinitions, because
            // FieldDefinitionNamed looks them up by name. Add order gives column order, with
            // widths 20, 17 and 17.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CustomerDemandCollection_CustomerMeterID"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_DemandPattern"), 17));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_BaseFlow"), 17));
        }
    }
}
