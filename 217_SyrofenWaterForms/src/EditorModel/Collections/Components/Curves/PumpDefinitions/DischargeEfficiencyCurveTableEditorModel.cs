/*
 * Defines a two-column grid for a discharge–efficiency curve. InitializeFieldDefinitions looks up
 * the discharge and efficiency fields in the collection field list manager and wraps each in a
 * unitized definition, formatted as flow or as a decimal ratio. InitializeColumnDefinitions then
 * finds those definitions again by name to build the columns, so it depends on the field step
 * having run first. Rows can be added, edited and removed, but the grid offers neither sorting nor
 * column label editing.
 */
#region

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions
{
    public class DischargeEfficiencyCurveTableEditorModel : SelectableCollectionElementTableEditorModelBase
    {
        public DischargeEfficiencyCurveTableEditorModel
            (ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        #region Selectable EditorModelBase

        public override bool AllowNew => true;

        public override bool AllowEdit => true;

        public override bool AllowRemove => true;

        #endregion

        #region TableEditorModel

        public override bool SupportsSorting => false;

        public override bool SupportsColumnLabelEditing => false;

        #endregion

        #region EditorModelBase

        protected override void InitializeFieldDefinitions()
        {
            IEditField ief = null;

            ief = (IEditField)CollectionFieldListManager.Field("DischargeEfficiencyCurve_Discharge");
            // Each definition takes the field's default value and the presentation manager's
            // formatter for the standard Flow category, so discharge values are shown in flow
            // units.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, 
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));
            
            ief = (IEditField)CollectionFieldListManager.Field("DischargeEfficiencyCurve_Efficiency");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, 
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DecimalRatio)]));
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DischargeEfficiencyCurve_Discharge"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DischargeEfficiencyCurve_Efficiency"), 15));
        }
        #endregion
    }
}
