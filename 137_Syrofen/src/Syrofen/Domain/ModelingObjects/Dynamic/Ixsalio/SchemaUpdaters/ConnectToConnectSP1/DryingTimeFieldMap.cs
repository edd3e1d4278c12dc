/*
 * Alternator field map that copies a source drying-time value into "LossMethodType_DryingTime"
 * only for elements using the target loss method. ProcessSourceValue yields the value when it is a
 * double and the loss method read from the field given to ApplyLossMethodField matches; otherwise
 * it yields NaN. ValueMeetsCondition fails NaN and non-double values. ApplyLossMethodField must be
 * called before any value is processed.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectToConnectSP1
{
    public class DryingTimeFieldMap : Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support.DynamicAlternatorFieldMap
    {
        /// <summary>
        /// Set only by ApplyLossMethodField. It may be the same object another map holds, as in
        /// CatchmentMap, and this map changes its active alternative.
        /// </summary>
        private IAlternativeField _InfiltrationMethodField;

        #region Construction
        public DryingTimeFieldMap( string sourceField, LossMethodTypeEnum targetLossMethod )
            : base( sourceField, "LossMethodType_DryingTime" )
        {
            TargetLossMethod = targetLossMethod;
        }
        #endregion

        #region Methods
        public void ApplyLossMethodField( IAlternativeField altField )
        {
            _InfiltrationMethodField = altField;
        }

        protected override void SetValue( object sourceVal, int fromElementID, int toElementID,
                                                IField toField, int altID )
        {
            // Skips read-only fields and null values.
            if ( toField is IEditField && (sourceVal != null) )
            {
                ( (IEditField)toField ).SetValue( toElementID, sourceVal );
            }
        }

        public override object ProcessSourceValue( int elementID, int altID, object val )
        {
            // Example: a boxed 2.5 for an element whose loss method equals TargetLossMethod
            // returns 2.5. The same element seen by a map for another method returns NaN, as does
            // a boxed int or null.
            double? residualVal = val as double?;
            if (residualVal.HasValue)
            {
                // The field is switched to altID first, so the loss method is read from the
                // alternative being processed.
                _InfiltrationMethodField.ActiveAlternativeID = altID;
                if( TargetLossMethod == (LossMethodTypeEnum)_InfiltrationMethodField.GetValue( elementID ) )
                {
                    return residualVal.Value;
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Fails NaN from ProcessSourceValue as well as null or non-double values.
        /// </summary>
        protected override bool ValueMeetsCondition( object val )
        {
            double? residualVal = val as double?;
            return residualVal.HasValue && !double.IsNaN( residualVal.Value );
        }
        #endregion

        #region Accessors
        private LossMethodTypeEnum TargetLossMethod
        { get; set; }
        #endregion
    }
}
