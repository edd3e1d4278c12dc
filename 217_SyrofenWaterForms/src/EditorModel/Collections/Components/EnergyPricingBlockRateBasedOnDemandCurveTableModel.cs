/*
 * Defines a table editor for a block rate based on demand curve with two numeric columns, energy
 * use per demand and energy price. Each column is backed by a unitized definition built from the
 * collection's field of that name and formatted by the formatter its domain field type names.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components
{
    public class EnergyPricingBlockRateBasedOnDemandCurveTableModel : WaterCollectionElementTableEditorModelBase
    {
        #region Constructors

        public EnergyPricingBlockRateBasedOnDemandCurveTableModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        { }

        #endregion

        /// <summary>
        /// Columns are looked up by field name, so these names must match the definitions created
        /// in InitializeFieldDefinitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BlockRateBasedOnDemandCurve_EnergyUsePerDemand"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BlockRateBasedOnDemandCurve_EnergyPrice"), 20));
        }

        /// <summary>
        /// Clearing first keeps a repeated call from adding each definition twice; each field must
        /// also be an IDomainField so its formatter name can be read.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Clear();
            IEditField field;

            field = (IEditField)CollectionFieldListManager.Field("BlockRateBasedOnDemandCurve_EnergyUsePerDemand");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = (IEditField)CollectionFieldListManager.Field("BlockRateBasedOnDemandCurve_EnergyPrice");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
        }
    }
}
