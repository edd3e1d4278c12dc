/*
 * Defines the calculation option fields with their default values: four integer method codes and
 * three boolean engine flags. It also provides protected helpers for adding collection and
 * reference fields.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.FenleLix.Domain.Bentley
{
    public class CalculationOptions : BentleyElement
    {
        public override string ItemType
        {
            get { return "CalcOptions"; }
        }

        /// <summary>
        /// Registers each option as a primitive field, so the options can be read and written by
        /// label through the BentleyElement indexer.
        /// </summary>
        protected override void InitializeFields()
        {
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("FlowProfileMethod", 0, FieldDataType.Integer));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("AverageVelocityMethod", 
                4, FieldDataType.Integer));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("HmFrictionMethod", 
                2, FieldDataType.Integer));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("DarcyFrictionFactorMethod", 
                1, FieldDataType.Integer));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("GVFEngine_CacheTravelTimeInCarrierPipes", 
                true, FieldDataType.Boolean));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("GVFEngine_EnsureNoRationalFlowReduction", true, 
                FieldDataType.Boolean));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("GVFEngine_UseFenleLixPipeFlowTimeMethod", true, 
                FieldDataType.Boolean));
        }

        /// <summary>
        /// Wraps the given definitions as the row template of a new collection field, with no
        /// scenario category.
        /// </summary>
        protected void AddCollectionFieldDefintion(string fieldLabel, params FieldDefinition[] definitions)
        {
            Fields.AddCollectionFieldDefinition(new CollectionFieldDefinition(fieldLabel, definitions));
        }

        protected void AddReferenceFieldDefinition(string fieldLabel)
        {
            Fields.AddPrimitiveFieldDefinition(new ReferenceFieldDefinition(fieldLabel));
        }
    }
}
