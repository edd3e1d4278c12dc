/*
 * Backs an editable table of rows that pair a rise with a minimum and a maximum velocity, using
 * the selectable collection table base. Three field definitions are created from the collection's
 * field list manager, each with its default value and numeric formatter, and three columns follow
 * only when all of them exist. To sort, the code names rise as the sort field, snapshots each
 * row's values in the order of a given ID collection, clears the collection and re-adds the rows
 * in that order.
 */
namespace Syrofen.StormSewer.EditorModel.Collections.Alternatives
{
    public class SystemVelocityVersusRiseTableEditorModel : Syrofen.Framework.Adapting.SelectableCollectionElementTableEditorModelBase
    {
        public SystemVelocityVersusRiseTableEditorModel(Syrofen.Domain.ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }
        /// <summary>
        /// All three permission flags return a constant true, so rows can always be added, edited
        /// or removed.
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
            // An empty supported field list leaves FieldDefinitions empty, which also stops column
            // creation below.
            if (this.CollectionFieldListManager.SupportedFields().Count > 0)
            {
                istructfield = this.CollectionFieldListManager.Field("SystemVelocityVersusRiseTable_Rise");
                // The formatter is looked up in the presentation manager by the formatter name of
                // the field's type, and the default value comes from the field's edit interface.
                this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, istructfield, istructfield.Name, ((Syrofen.Support.Support.IEditField)(istructfield as Syrofen.Support.Support.IEditField)).DefaultValue, this.NumericPresentationManager[((Syrofen.Domain.IDomainField)(istructfield as Syrofen.Domain.IDomainField)).FieldType.NumericFormatterName]));
                istructfield = this.CollectionFieldListManager.Field("SystemVelocityVersusRiseTable_MinimumVelocity");
                this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, istructfield, istructfield.Name, (istructfield as Syrofen.Support.Support.IEditField).DefaultValue, this.NumericPresentationManager[(istructfield as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
                istructfield = this.CollectionFieldListManager.Field("SystemVelocityVersusRiseTable_MaximumVelocity");
                this.FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, istructfield, istructfield.Name, (istructfield as Syrofen.Support.Support.IEditField).DefaultValue, this.NumericPresentationManager[(istructfield as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName]));
            }
        }
        protected override void InitializeColumnDefinitions()
        {
            // Columns are added only when exactly three definitions were made, so the
            // FieldDefinitionNamed lookups find their targets; each column has width 15.
            if (this.FieldDefinitions.Count == 3)
            {
                // Rise;
                this.ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(this.FieldDefinitionNamed("SystemVelocityVersusRiseTable_Rise"), 15));
                // Velocity;
                this.ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(this.FieldDefinitionNamed("SystemVelocityVersusRiseTable_MinimumVelocity"), 15));
                this.ColumnDefinitions.Add(new Syrofen.Framework.Adapting.ColumnDefinition(this.FieldDefinitionNamed("SystemVelocityVersusRiseTable_MaximumVelocity"), 15));
            }
        }

        /// <summary>
        /// Names rise as the field to sort on; ApplySort receives the resulting order of IDs.
        /// </summary>
        protected override Syrofen.Support.Support.IField GetFieldToSort(Syrofen.Domain.ICollectionFieldListManager acollectionmanager)
        {
            return acollectionmanager.Field("SystemVelocityVersusRiseTable_Rise");
        }

        /// <summary>
        /// Rewrites the collection so that its rows follow the order of ahmidcollection. Values are
        /// captured first because clearing the collection removes them. Example: with IDs [4, 9,
        /// 2], the new rows 0, 1 and 2 get the values read for IDs 4, 9 and 2 respectively.
        /// </summary>
        protected override Syrofen.Domain.ICollectionFieldListManager ApplySort(Syrofen.Domain.ICollectionFieldListManager acollectionmanager, Syrofen.Support.Support.HmIDCollection ahmidcollection)
        {
            // Parallel lists, one per field, sized to the number of IDs; position j holds the
            // values of the j-th ID.
            Syrofen.Support.Support.DoubleCollection doublecollectionRises = new Syrofen.Support.Support.DoubleCollection(ahmidcollection.Count);
            Syrofen.Support.Support.DoubleCollection doublecollectionVelocities = new Syrofen.Support.Support.DoubleCollection(ahmidcollection.Count);
            Syrofen.Support.Support.DoubleCollection doublecollectionMaximumVelocities = new Syrofen.Support.Support.DoubleCollection(ahmidcollection.Count);
            Syrofen.Support.Support.IEditField iedfRise = (Syrofen.Support.Support.IEditField)acollectionmanager.Field("SystemVelocityVersusRiseTable_Rise");
            // iedfArea is the minimum velocity field, and its values go into
            // doublecollectionVelocities.
            Syrofen.Support.Support.IEditField iedfArea = (Syrofen.Support.Support.IEditField)acollectionmanager.Field("SystemVelocityVersusRiseTable_MinimumVelocity");
            Syrofen.Support.Support.IEditField iedfMaximumVelocity = (Syrofen.Support.Support.IEditField)acollectionmanager.Field("SystemVelocityVersusRiseTable_MaximumVelocity");
            // Each value is read by ID, so the order of reading is the order of ahmidcollection.
            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                doublecollectionRises.Add(((Syrofen.Domain.IUnitizedField)iedfRise).GetDoubleValue(ahmidcollection[i]));
                doublecollectionVelocities.Add(((Syrofen.Domain.IUnitizedField)iedfArea).GetDoubleValue(ahmidcollection[i]));
                doublecollectionMaximumVelocities.Add(((Syrofen.Domain.IUnitizedField)iedfMaximumVelocity).GetDoubleValue(ahmidcollection[i]));
            }
            // Repeatedly removing index 0 empties the collection, since the remaining rows shift
            // down after each delete.
            while (acollectionmanager.Count > 0)
            {
                acollectionmanager.Delete(0);
            }
            for (int j = 0; j < ahmidcollection.Count; j++)
            {
                // The index returned by Add is where the j-th snapshot is written; only these
                // three fields are set on the new row.
                int addedindex = acollectionmanager.Add();
                iedfRise.SetValue(addedindex, doublecollectionRises[j]);
                iedfArea.SetValue(addedindex, doublecollectionVelocities[j]);
                iedfMaximumVelocity.SetValue(addedindex, doublecollectionMaximumVelocities[j]);
            }
            // The manager passed in is returned, reordered in place rather than copied.
            return acollectionmanager;
        }
    }
}
