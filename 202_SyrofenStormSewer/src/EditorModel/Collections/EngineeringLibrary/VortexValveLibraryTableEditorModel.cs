/*
 * Builds a two-column table editor model for vortex valve head and flow curve points in the
 * engineering library. InitializeFieldDefinitions creates one definition for the head field,
 * formatted as velocity head, and one for the flow field, formatted as discharge. Value setting is
 * turned off on both definitions and sorting is disabled. InitializeColumnDefinitions looks up
 * both definitions by name, so it needs them to be built first.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
    #region VortexValveLibraryTableEditorModel
    /// <summary>
    /// Its rows are head and flow pairs taken from the HeadFlowCurve fields of the collection field
    /// list manager.
    /// </summary>
    public class VortexValveLibraryTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        /// <summary>
        /// Passes the constructor arguments straight to the base model.
        /// </summary>
        public VortexValveLibraryTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        #region ITableEditorModel Members
        /// <summary>
        /// Gets a value indicating whether the owner supports sorting using its column definitions.
        /// </summary>
        public override bool SupportsSorting
        {
            // Points keep their stored order, so the head and flow pairs are not rearranged.
            get { return false; }
        }

        #endregion

        #region EditorModelBase Member Overrides

        /// <summary>
        /// A single IField variable is reused for each field in turn.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            //build up the field definitions for the VortexValve engineering library.
            IField engineeringLibDimensionlessUnitHydrographCurvesfield = null;

            // The same variable is later reassigned to the flow field, so each definition must be
            // built before that reassignment.
            engineeringLibDimensionlessUnitHydrographCurvesfield = this.CollectionFieldListManager.Field("HeadFlowCurve_Head");
            // The head field uses the VelocityHead formatter, and the definition is blocked from
            // setting values right after it is added.
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                engineeringLibDimensionlessUnitHydrographCurvesfield,
                engineeringLibDimensionlessUnitHydrographCurvesfield.Name,
                ((IEditField)engineeringLibDimensionlessUnitHydrographCurvesfield).DefaultValue,
                NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VelocityHead)]
                )
                );
            ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // The cast to IEditField below throws InvalidCastException if the manager returns a
            // field that does not implement it.
            engineeringLibDimensionlessUnitHydrographCurvesfield = this.CollectionFieldListManager.Field("HeadFlowCurve_Flow");
            // The flow field uses the DischargeOrFlow formatter, and the Count - 1 line that
            // follows targets this new definition.
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                engineeringLibDimensionlessUnitHydrographCurvesfield,
                engineeringLibDimensionlessUnitHydrographCurvesfield.Name,
                ((IEditField)engineeringLibDimensionlessUnitHydrographCurvesfield).DefaultValue,
                 NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DischargeOrFlow)]
                )
                );
            ((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
        }

        /// <summary>
        /// The two names must match those used in InitializeFieldDefinitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // Each column is given width 20, wider than the 15 used in the other curve tables.
            base.ColumnDefinitions.Add(
                new ColumnDefinition(
                this.FieldDefinitionNamed("HeadFlowCurve_Head"),
                20)
                );

            // Added second, so flow appears to the right of head.
            base.ColumnDefinitions.Add(
                new ColumnDefinition(
                this.FieldDefinitionNamed("HeadFlowCurve_Flow"),
                20)
                );
        }
        #endregion

    }

}
#endregion
