/*
 * Backs an editable table of rows that pair a rise with a minimum and a maximum slope, on top of
 * the selectable collection table base. Field definitions are built first from the collection's
 * field list manager. Column definitions are then built only if all three field definitions exist.
 * Sorting names rise as its field, reads every row's three values in the order of a given ID
 * collection, empties the collection and adds the rows back in that order.
 */
namespace Syrofen.StormSewer.EditorModel.Collections.Alternatives
{
    public class SystemSlopeVersusRiseTableEditorModel : Syrofen.Framework.Adapting.SelectableCollectionElementTableEditorModelBase
    {
        public SystemSlopeVersusRiseTableEditorModel(Syrofen.Domain.ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }
        /// <summary>
        /// Adding, editing and removing rows are all permitted without condition; each of the three
        /// flags is a constant true.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return true;
            }
        }
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }
        public override bool AllowRemove
        {
            get
            {
                return true;
            }
        }
        protected override void InitializeFieldDefinitions()
        {
            Syrofen.Support.Support.IField istructfield = null;
            // If the manager reports no supported fields, no definitions are added, and
            // InitializeColumnDefinitions then builds no columns.
            if (this.CollectionFieldListManager.SupportedFields().Count > 0)
            {
                istructfield = this.CollectionFieldListManager.Field("SystemSlopeVersusRiseTable_Rise");
                // Each definition takes the field's own default value and the numeric formatter
                // the presentation manager holds under the formatter name of the field's type, so
                // display formatting follows the field type.
                this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, istructfield, istructfield.Name, ((Syrofen.Support.Support.IEditField)(istructfield as Syrofen.Support.Support.IEditField)).DefaultValue, this.NumericPresentationManager[((Syrofen.Domain.IDomainField)(istructfield as Syrofen.Domain.IDomainField)).FieldType.NumericFormatterName]));
                istructfield = this.CollectionFieldListManager.Field("SystemSlopeVersusRiseTable_MinimumSlope");
                this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, istructfield, istructfield.Name, (istructfield as Syrofen.Support.Support.IEditField).DefaultValue, this.NumericPresentationManager[(istructfield as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
                istructfield = this.CollectionFieldListManager.Field("SystemSlopeVersusRiseTable_MaximumSlope");
                this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, istructfield, istructfield.Name, (istructfield as Syrofen.Support.Support.IEditField).DefaultValue, this.NumericPresentationManager[(istructfield as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
            }
        }
        protected override void InitializeColumnDefinitions()
        {
            // The count check keeps the FieldDefinitionNamed lookups from running before all three
            // definitions exist; every column is given a width of 15.
            if (this.FieldDefinitions.Count == 3)
            {
                // Rise;
                this.ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(this.FieldDefinitionNamed("SystemSlopeVersusRiseTable_Rise"), 15));
                // Slope;
                this.ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(this.FieldDefinitionNamed("SystemSlopeVersusRiseTable_MinimumSlope"), 15));
                this.ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(this.FieldDefinitionNamed("SystemSlopeVersusRiseTable_MaximumSlope"), 15));
            }
        }
        /// <summary>
        /// Rebuilds the collection in the order of ahmidcollection. All values are copied out
        /// before any row is deleted, because deleting rows discards them. Example: with IDs [7,
        /// 3], row 0 ends up holding the values read for ID 7 and row 1 those read for ID 3.
        /// </summary>
        protected override Syrofen.Domain.ICollectionFieldListManager ApplySort(Syrofen.Domain.ICollectionFieldListManager acollectionmanager, Syrofen.Support.Support.HmIDCollection ahmidcollection)
        {
            // Three parallel lists, one per field, each sized to the ID count; position j in each
            // list holds the values of the j-th ID.
            Syrofen.Support.Support.DoubleCollection doublecollectionRises = new Syrofen.Support.Support.DoubleCollection(ahmidcollection.Count);
            Syrofen.Support.Support.DoubleCollection doublecollectionAreas = new Syrofen.Support.Support.DoubleCollection(ahmidcollection.Count);
            Syrofen.Support.Support.DoubleCollection doublecollectionRecurrencies = new Syrofen.Support.Support.DoubleCollection(ahmidcollection.Count);
            Syrofen.Support.Support.IEditField iedfRise = (Syrofen.Support.Support.IEditField)acollectionmanager.Field("SystemSlopeVersusRiseTable_Rise");
            Syrofen.Support.Support.IEditField iedfArea = (Syrofen.Support.Support.IEditField)acollectionmanager.Field("SystemSlopeVersusRiseTable_MinimumSlope");
            Syrofen.Support.Support.IEditField iedfRec = (Syrofen.Support.Support.IEditField)acollectionmanager.Field("SystemSlopeVersusRiseTable_MaximumSlope");
            // Values are read by ID here, while rows are written by index further down.
            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                doublecollectionRises.Add(((Syrofen.Domain.IUnitizedField)iedfRise).GetDoubleValue(ahmidcollection[i]));
                doublecollectionAreas.Add(((Syrofen.Domain.IUnitizedField)iedfArea).GetDoubleValue(ahmidcollection[i]));
                doublecollectionRecurrencies.Add(((Syrofen.Domain.IUnitizedField)iedfRec).GetDoubleValue(ahmidcollection[i]));
            }
            // Index 0 is deleted over and over until the collection is empty, because each delete
            // shifts the remaining rows down.
            while (acollectionmanager.Count > 0)
            {
                acollectionmanager.Delete(0);
            }
            for (int j = 0; j < ahmidcollection.Count; j++)
            {
                // Add returns the new row's index, and all three values are written through that
                // index.
                int addedindex = acollectionmanager.Add();
                iedfRise.SetValue(addedindex, doublecollectionRises[j]);
                iedfArea.SetValue(addedindex, doublecollectionAreas[j]);
                iedfRec.SetValue(addedindex, doublecollectionRecurrencies[j]);
            }
            // The same manager instance is returned, now reordered in place.
            return acollectionmanager;
        }
        protected override Syrofen.Support.Support.IField GetFieldToSort(Syrofen.Domain.ICollectionFieldListManager acollectionmanager)
        {
            // Rise is the field named for sorting.
            return acollectionmanager.Field("SystemSlopeVersusRiseTable_Rise");
        }
    }
}
