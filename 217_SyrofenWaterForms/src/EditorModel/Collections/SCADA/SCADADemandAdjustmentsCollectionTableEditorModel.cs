/*
 * Points the demand adjustments table at the SCADA normal demand adjustment fields and adds an
 * identifier and an enabled flag to each row. The string overrides give the field names used for
 * each role of the inherited table. New rows receive a GUID identifier once the base has handled
 * the addition. Enabled becomes the first column, while the identifier is defined but never shown.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.Collections.Scenarios;
using Syrofen.Framework.Adapting;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Water.Forms.EditorModel.Collections.SCADA
{
    public class SCADADemandAdjustmentsCollectionTableEditorModel : DemandAdjustmentsCollectionTableEditorModel
    {
        public SCADADemandAdjustmentsCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm,
            IDomainProject project)
            : base(aicflm, stringName, anpm, project)
        {
        }

        protected override void ItemAdded(int newIndex)
        {
            base.ItemAdded(newIndex);
            IEditField identifierField =
                CollectionFieldListManager.Field("SCADANormalDemandAdjustmentsCollection_Identifier") as IEditField;
            // Each added row gets a fresh GUID string, written after base handling for the same
            // index.
            identifierField.SetValue(newIndex, Guid.NewGuid().ToString());
        }

        protected override void InitializeFieldDefinitions()
        {
            // Base definitions are built first, so the identifier and enabled definitions come
            // after them in the list.
            base.InitializeFieldDefinitions();

            IField field = null;
            field = CollectionFieldListManager.Field("SCADANormalDemandAdjustmentsCollection_Identifier");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue)));

            field = CollectionFieldListManager.Field("SCADANormalDemandAdjustmentsCollection_Enabled");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((field as IEditField).DefaultValue)));
        }

        protected override void InitializeColumnDefinitions()
        {
            base.InitializeColumnDefinitions();
            // Inserting at index 0 after the base columns are built puts the enabled flag
            // leftmost, with width 15.
            ColumnDefinitions.Insert(0, new ColumnDefinition(FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollection_Enabled"), 15));
        }

        /// <summary>
        /// Each override returns the SCADA field name for one role of the inherited table; every
        /// name must exist in the collection field list manager.
        /// </summary>
        protected override string DemandPatternID
        {
            get
            {
                return "SCADANormalDemandAdjustmentsCollection_DemandPatternID";
            }
        }

        /// <summary>
        /// Unlike the other names, this one has no collection prefix.
        /// </summary>
        protected override string NormalDemandOperation
        {
            get
            {
                return "SCADANormalDemandOperation";
            }
        }

        protected override string NormalDemandScopeID
        {
            get
            {
                return "SCADANormalDemandAdjustmentsCollection_NormalDemandScopeID";
            }
        }

        protected override string NormalDemandAdjustmentValue
        {
            get
            {
                return "SCADANormalDemandAdjustmentsCollection_NormalDemandAdjustmentValue";
            }
        }

        protected override string NormDemandAdjustmentOrderIndex
        {
            get
            {
                return "SCADANormalDemandAdjustmentsCollection_NormDemandAdjustmentOrderIndex";
            }
        }

    }
}
