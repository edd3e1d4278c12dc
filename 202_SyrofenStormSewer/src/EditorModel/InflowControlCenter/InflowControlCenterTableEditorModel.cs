/*
 * Builds the editable grid of inflow settings for many elements of one type, with one row per
 * element. InitializeFieldDefinitions and InitializeColumnDefinitions both stop early when there
 * is no domain application model or the element type ID is 0, which leaves their lists empty. The
 * InflowType value in each row decides which other columns can be edited: HandleFixedLoadReadOnly
 * locks the fixed load unless the row is a fixed-load type. BatchAddNew creates a row with a given
 * inflow type and then writes the fixed load into the new row's element.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
    public class InflowControlCenterTableEditorModel : ControlCenterTableEditorModelBase
    {
        #region Construction
        public InflowControlCenterTableEditorModel(ICollectionFieldListManager cflm, string name, Syrofen.Framework.Manager.NumericPresentationManager npm, int elementTypeID, CollectionEventArgs args)
            : base( cflm, name, npm, elementTypeID, args )
        {
        }
        #endregion
        #region Public methods
        /// <summary>
        /// parameters[0] must be a boxed InflowTypeEnum and parameters[1] a boxed double, or the
        /// casts throw; the fixed load is read even when it will not be written.
        /// </summary>
        public override void BatchAddNew(int elementID, params object []parameters)
        {
            InflowTypeEnum inflowType = (InflowTypeEnum)parameters[0];
            // Set before the row is created, so the single-argument BatchAddNew can use this type
            // for the new row.
            NewInflowType = (int)inflowType;
            double fixedLoad = (double)parameters[1];
            // Moves the position to the last row before adding; with 4 rows present the position
            // becomes 3.
            Position = CrossElementFieldListManager.Count - 1;
            // The returned row index is the only link to the new element, so ElementIdAt(pos)
            // below resolves the element whose fixed load is written.
            int pos = BatchAddNew(elementID);
            // For any other inflow type only the type is stored, and the passed fixed load is
            // ignored.
            if (inflowType == InflowTypeEnum.FixedLoadType)
            {
                IEditField field = (IEditField)CrossElementFieldListManager.Field("FixedLoadType_FixedLoad");
                field.SetValue(ElementIdAt(pos), fixedLoad);
            }
        }
        #endregion
        #region Protected methods
        protected override void InitializeFieldDefinitions()
        {
            // An empty FieldDefinitions list is how subclasses detect this early return.
            if (DomainApplicationModel == null) return;
            if (ElementTypeID == 0) return;
            IField field = null;
            // Each definition is adjusted through FieldDefinitions[Count - 1] right after it is
            // added, so adjusting a definition must stay directly after the Add that created it.
            FieldDefinitions.Add(new InflowControlCenterIDFieldDefinition(this, IdField, IdField.Name, 0));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            field = new ControlCenterLabelField(IdField, LabelField);
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            // InflowType
            field = CrossElementFieldListManager.Field("InflowType");
            // The type is read-only here, so a row's inflow type is fixed when the row is added
            // through BatchAddNew.
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New( field.Name, this, (IEnumeratedField)field ));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            // Fixed load - A double
            field = CrossElementFieldListManager.Field("FixedLoadType_FixedLoad");
            // Editable only while HandleFixedLoadReadOnly returns false, which means only for
            // fixed-load rows.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name,
                ((IEditField)field).DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleFixedLoadReadOnly);
            // InflowHydrographList - A CollectionDomainFieldDefinition
            field = CrossElementFieldListManager.Field("InflowHydrographList");
            // Each cell opens a nested InflowHydrographListCollectionTableEditorModel over that
            // element's hydrograph list.
            FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(Syrofen.StormSewer.EditorModel.Collections.InflowHydrographListCollectionTableEditorModel),
                this, NumericPresentationManager, field,
                field.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleHydrographLoadReadOnly);
            // The count is defined as a field but gets no column below, so it can be looked up by
            // name without being shown.
            field = CrossElementFieldListManager.Field("InflowHydrographListCount");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
        }

        protected override void InitializeColumnDefinitions()
        {
            if (DomainApplicationModel == null) return;
            if (ElementTypeID == 0) return;

            // The number after each field definition is the column width. Columns appear in the
            // order they are added, and subclasses rely on the hydrograph list being the last
            // column.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementID"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("InflowType"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FixedLoadType_FixedLoad"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("InflowHydrographList"), 25));
        }

        protected override string InflowTypeFieldName
        {
            get
            {
                return "InflowType";
            }
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Reads the InflowType of the row key passed as index. Returns true, meaning read-only,
        /// for every type except FixedLoadType.
        /// </summary>
        private bool HandleFixedLoadReadOnly(IFieldDefinition afd, int index)
        {
            IField field = CrossElementFieldListManager.Field("InflowType");
            // If this is Inflow is not a fixed load type it is read only.
            return ((InflowTypeEnum)field.GetValue(index) != InflowTypeEnum.FixedLoadType);
        }

        #endregion
    }
}
