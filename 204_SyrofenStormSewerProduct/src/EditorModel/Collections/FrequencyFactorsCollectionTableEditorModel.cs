/*
 * Sets up a fully editable two-column table of T values and multipliers, allowing new rows,
 * inserts, edits and removals. Each column takes its default value and numeric formatter from the
 * field's own definition rather than from a fixed formatter.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    public class FrequencyFactorsCollectionTableEditorModel : CollectionElementTableEditorModelBase
    {
        #region Constructors...

        public FrequencyFactorsCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
           
        }
        #endregion

        #region Overridden Methods...

        /// <summary>
        /// Constrains added elements...
        /// </summary>
        public override bool AllowNew
        {
            get { return true; }
        }
        /// <summary>
        /// Constrains elements from being edited...
        /// </summary>
        public override bool AllowEdit
        {
            get { return true; }
        }
        /// <summary>
        /// Constrains removal of elements...
        /// </summary>
        public override bool AllowRemove
        {
            get { return true; }

        }

        /// <summary>
        /// Constrains insertion of new elements...
        /// </summary>
        public override bool AllowInsert
        {
            get { return true; }
        }
        #endregion

        #region CollectionElementTableEditorModelBase

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            //T
            field = CollectionFieldListManager.Field("FrequencyFactorsCollection_T");
            // The field must implement both IEditField, for the default, and IDomainField, for the
            // formatter name of its field type. The "as" casts are dereferenced directly.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue
                , NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            // Multiplier
            field = CollectionFieldListManager.Field("FrequencyFactorsCollection_Multiplier");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue
				, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
        }

        protected override void InitializeColumnDefinitions()
        {
            // Columns bind by the same names as the fields, 20 wide each.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FrequencyFactorsCollection_T"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FrequencyFactorsCollection_Multiplier"), 20));
        }
        #endregion
    }
}
