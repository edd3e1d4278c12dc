/*
 * Builds a two-column table editor model for dimensionless unit hydrograph curve points in the
 * engineering library, with sorting and value setting both switched off.
 * InitializeFieldDefinitions builds one percent-formatted definition for each of the fields
 * DimensionlessUnitHydrographCurve_TOverTp and DimensionlessUnitHydrographCurve_QOverQp from the
 * collection field list manager. InitializeColumnDefinitions then looks those definitions up by
 * name, so it needs the field definitions to be built first.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
    #region DimensionlessUnitHydrographLibraryCurve
    /// <summary>
    /// Table model whose rows are the curve's points and whose two columns are the ratio fields
    /// named below.
    /// </summary>
    public class DimensionlessUnitHydrographLibraryCurve : StormSewerCollectionElementTableEditorModelBase
    {
        public DimensionlessUnitHydrographLibraryCurve(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm) : base(aicflm, stringName, anpm)
        {
        }

        #region ITableEditorModel Members
        /// <summary>
        /// Gets a value indicating whether the owner supports sorting using its column definitions.
        /// </summary>
        public override bool SupportsSorting
        {
            // Rows stay in stored order because the point sequence forms the curve.
            get { return false; }
        }

        #endregion

        #region EditorModelBase Member Overrides

        /// <summary>
        /// The Count - 1 index after each Add always points at the definition just added, which is
        /// then barred from setting values.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            //build up the field definitions for the dimensionless unit hydrograph curve collection field list manager
            IField dfdefinition = null;

            // The cast to IEditField below throws InvalidCastException if the manager returns a
            // field that does not implement it.
            dfdefinition = this.CollectionFieldListManager.Field("DimensionlessUnitHydrographCurve_TOverTp");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this,
                dfdefinition,
                dfdefinition.Name,
                ((IEditField)dfdefinition).DefaultValue,
                NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent)]
                )
                );
            ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // The second column uses the same Percent formatter and the same set-values
            // restriction as the first.
            dfdefinition = this.CollectionFieldListManager.Field("DimensionlessUnitHydrographCurve_QOverQp");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                dfdefinition,
                dfdefinition.Name,
                ((IEditField)dfdefinition).DefaultValue,
                NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent)]
                )
                );
            ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
        }

        /// <summary>
        /// Both lookups use the exact field names used in InitializeFieldDefinitions, so renaming
        /// one side breaks the column.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // Width 15 is the column width handed to ColumnDefinition.
            base.ColumnDefinitions.Add(
                new ColumnDefinition(
                this.FieldDefinitionNamed("DimensionlessUnitHydrographCurve_TOverTp"),
                15)
                );

            // Added second, so this column appears to the right of the first one.
            base.ColumnDefinitions.Add(
                new ColumnDefinition(
                this.FieldDefinitionNamed("DimensionlessUnitHydrographCurve_QOverQp"),
                15)
                );
        }

        #endregion

    }
    #endregion
}
