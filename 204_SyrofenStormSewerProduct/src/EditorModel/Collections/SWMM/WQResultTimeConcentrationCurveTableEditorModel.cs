/*
 * Shows a sorted table and graph of a water quality result curve, concentration against time, for
 * viewing only. Rows cannot be added or removed, and both field definitions are marked read-only,
 * so no value can be changed through the table. Both fields use 0.0 as their default. Their
 * formatters are looked up by the standard time and concentration formatter names rather than from
 * the field types.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.StormSewerProduct.Adapting.Collections.SWMM;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
    public class WQResultTimeConcentrationCurveTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
    {
        #region constructors
        public WQResultTimeConcentrationCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }
        #endregion constructors

        #region Overrides
        public override CollectionType CollectionType
        {
            get
            {
                // Reports a sorted collection type in place of the base setting.
                return CollectionType.Sorted;
            }
        }
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }
        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;
            
            field = CollectionFieldListManager.Field("ResultTimeConcentrationCurve_Time");
            // The default is given as 0.0 instead of the field's own default, and the formatter
            // comes from the standard time formatter name.
            FieldDefinitions.Add(new
            UnitizedDomainFieldDefinition(this, field, field.Name, 0.0,
            NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Same pattern as time, using the standard concentration formatter, and likewise
            // read-only.
            field = CollectionFieldListManager.Field("ResultTimeConcentrationCurve_Concentration");
            FieldDefinitions.Add(new
             UnitizedDomainFieldDefinition(this, field, field.Name, 0.0,
             NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

        }

        /// <summary>
        /// Time comes first and concentration second, each 20 wide, matching the definitions added
        /// earlier.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ResultTimeConcentrationCurve_Time"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ResultTimeConcentrationCurve_Concentration"), 20));
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] retVal = new IGraphFieldDefinition[2];

            // The row count at the moment of the call is passed as the capacity of both graph
            // definitions. For example, a curve of 48 rows gives each definition a capacity of 48.
            int capacity = Count;
            // Concentration goes in index 0 on the left axis and time in index 1 on the bottom
            // axis, which is the reverse of the column order.
            retVal[0] = new WQResultGraphFieldDefinition(capacity, AxisType.LeftAxis, NewGenericCollectionGraphModel(),
                (IUnitizedField)CollectionFieldListManager.Field("ResultTimeConcentrationCurve_Concentration"),
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration)]);
            retVal[1] = new WQResultGraphFieldDefinition(capacity, AxisType.BottomAxis, NewGenericCollectionGraphModel(),
                (IUnitizedField)CollectionFieldListManager.Field("ResultTimeConcentrationCurve_Time"),
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]);

            return retVal;

        }
        #endregion Overrides
    }
}
