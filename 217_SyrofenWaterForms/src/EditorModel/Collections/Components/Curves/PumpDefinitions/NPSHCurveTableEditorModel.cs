/*
 * Describes a two-column grid for an NPSH curve: flow, formatted as flow, against NPSHr, formatted
 * as characteristic head. Both field definitions are built from the collection field list manager,
 * and the columns are then bound to them by name. The grid also allows inserting rows.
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
    public class NPSHCurveTableEditorModel : WaterCollectionElementTableEditorModelBase
    {
        public NPSHCurveTableEditorModel
            (ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        #region EditorModelBase

        public override bool AllowInsert => true;

        #endregion   

        #region WaterCollectionElementTableEditorModelBase

        protected override void InitializeFieldDefinitions()
        {
            IField Field = null;

            Field = CollectionFieldListManager.Field("NPSHCurve_Flow");
            // Field is declared as IField and cast to IEditField only to read its default value,
            // so both fields must also be edit fields or the cast throws.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, Field, Field.Name, ((IEditField)Field).DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));

            Field = CollectionFieldListManager.Field("NPSHCurve_NPSHr");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, Field, Field.Name, ((IEditField)Field).DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CharacteristicHead)]));
        }

        protected override void InitializeColumnDefinitions()
        {
            // Columns here are 25 wide, against 15 in the sibling pump curve grids.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NPSHCurve_Flow"), 25));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NPSHCurve_NPSHr"), 25));
        }
        #endregion
    }
}
