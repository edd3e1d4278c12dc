/*
 * Presents pond water-surface elevation against flow Q as a read-only table. Rows can't be added,
 * edited or removed, and both field definitions are marked read-only with a default of 0.0. The
 * same two fields also feed GetEqtCurveGraphFieldDefinitions, which builds graph definitions
 * against a graph model the caller supplies, while the GraphFieldDefinitions override yields null.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    public class EqtwCurveCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
    {
        #region Constructors...

        public EqtwCurveCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }
        #endregion

        #region EditorModel Support members...

        /// <summary>
        /// Accessor for the eqt curve grph field definitions...
        /// </summary>
        /// <param name="agraphmodel">An IGraghModel that owns this feature definition...</param>
        /// <returns>An array containing the X and Y graph field definitions for eqtw curves...</returns>
        public IGraphFieldDefinition[] GetEqtCurveGraphFieldDefinitions(IGraphModel agraphmodel)
        {
            // Index 0 is elevation on the left axis and index 1 is Q on the bottom axis, each with
            // the same formatter its table column uses.
            IGraphFieldDefinition[] fielddefs = new IGraphFieldDefinition[2];

            IUnitizedField field = null;

            // The cast requires these collection fields to be IUnitizedField; any other field type
            // makes the cast throw InvalidCastException.
            field = (IUnitizedField)CollectionFieldListManager.Field("OutletStructureRatingCurve_PondWaterSurfaceElevation");
            fielddefs[0] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, agraphmodel, field, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DistanceFineNoSep)]);

            field = (IUnitizedField)CollectionFieldListManager.Field("OutletStructureRatingCurve_Q");
            fielddefs[1] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, agraphmodel, field, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FlowFineNoSep)]);

            return fielddefs;
        }
        #endregion

        #region Overridden Methods...

        /// <summary>
        /// Constrains added elements...
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
        }
        /// <summary>
        /// Constrains elements from being edited...
        /// </summary>
        public override bool AllowEdit
        {
            get { return false; }
        }
        /// <summary>
        /// Constrains removal of elements...
        /// </summary>
        public override bool AllowRemove
        {
            get { return false; }
        }

        #endregion

        #region CollectionElementTableEditorModelBase

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            //Pond WSE
            field = CollectionFieldListManager.Field("OutletStructureRatingCurve_PondWaterSurfaceElevation");
         	// The default is fixed at 0.0 here rather than taken from the field, and the same
         	// holds for Q below.
         	FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0,
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DistanceFineNoSep)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			//Q
			field = CollectionFieldListManager.Field("OutletStructureRatingCurve_Q");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0,
					 NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FlowFineNoSep)])); 
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        }

        protected override void InitializeColumnDefinitions()
        {
            // Both columns bind by the names used in InitializeFieldDefinitions and get equal
            // widths.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("OutletStructureRatingCurve_PondWaterSurfaceElevation"), 25));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("OutletStructureRatingCurve_Q"), 25));
        }

        /// <summary>
        /// Returning null means this hook supplies no graph definitions. A graph for this data is
        /// set up through GetEqtCurveGraphFieldDefinitions instead.
        /// </summary>
        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            return null;
        }

        #endregion
    }
}
