/*
 * Points the unit demand adjustments table at the SCADA unit demand adjustment fields and adds an
 * identifier and an enabled flag to each row. The string overrides supply the field name for each
 * role of the inherited table. A new row gets its GUID identifier after the base has handled the
 * addition. The enabled flag is inserted as the first column, and the identifier has a definition
 * but no column.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.EditorModel.Collections.Scenarios;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.EditorModel.Collections.SCADA
{
    public class SCADAUnitDemandAdjustmentsCollectionTableEditorModel : UnitDemandAdjustmentsCollectionTableEditorModel
    {
        public SCADAUnitDemandAdjustmentsCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm,
            IDomainProject project)
            : base(aicflm, stringName, anpm, project)
        {
        }

        protected override void ItemAdded(int newIndex)
        {
            base.ItemAdded(newIndex);
            IEditField identifierField =
                CollectionFieldListManager.Field("SCADAUnitDemandAdjustmentsCollection_Identifier") as IEditField;
            // A fresh GUID string is written as the identifier after the base has handled the new
            // index.
            identifierField.SetValue(newIndex, Guid.NewGuid().ToString());
        }

        protected override void InitializeFieldDefinitions()
        {
            // The inherited definitions come first, and the two SCADA fields are appended after
            // them.
            base.InitializeFieldDefinitions();

            IField field = null;
            field = CollectionFieldListManager.Field("SCADAUnitDemandAdjustmentsCollection_Identifier");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue)));

            field = CollectionFieldListManager.Field("SCADAUnitDemandAdjustmentsCollection_Enabled");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue)));
        }

        protected override void InitializeColumnDefinitions()
        {
            base.InitializeColumnDefinitions();
            // Insertion at index 0, done after the base columns exist, makes the enabled flag the
            // leftmost column, 15 wide.
            ColumnDefinitions.Insert(0, new ColumnDefinition(FieldDefinitionNamed("SCADAUnitDemandAdjustmentsCollection_Enabled"), 15));
        }

        /// <summary>
        /// These overrides name the SCADA fields that fill each role of the inherited table; each
        /// must be present in the collection's field list.
        /// </summary>
        protected override string UnitDemandOrderIndex
        {
            get
            {
                return "SCADAUnitDemandAdjustmentsCollection_UnitDemandOrderIndex";
            }
        }

        protected override string UnitDemandID
        {
            get
            {
                return "SCADAUnitDemandAdjustmentsCollection_UnitDemandID";
            }
        }

        /// <summary>
        /// This operation name, alone among them, carries no collection prefix.
        /// </summary>
        protected override string UnitDemandOperation
        {
            get
            {
                return "SCADAUnitDemandOperation";
            }
        }

        protected override string UnitDemandScopeID
        {
            get
            {
                return "SCADAUnitDemandAdjustmentsCollection_UnitDemandScopeID";
            }
        }

        protected override string UnitDemandAdjustmentValue
        {
            get
            {
                return "SCADAUnitDemandAdjustmentsCollection_UnitDemandAdjustmentValue";
            }
        }
    }
}
