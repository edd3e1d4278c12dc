/*
 * Gives a tap node's invert as the connection elevation computed by the gravity-derived engine,
 * read from a result field rather than from a physical alternative.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Calculations.GravityDerived.Support
{
    public class TapNodeHelper : NodeHelper
    {
        public TapNodeHelper( IDomainDataSet dataSet )
            : base( dataSet)
        {
            InitializeFields();
        }

        protected override void InitializeFields()
        {
            _TapConnectionField = DataSet.FieldManager.ResultField("TapNodeDerivedResults_ConnectionElevation",
                "GravityDerivedEngine", "TapNodeDerivedResults");
        }

        public override double GetInvert(int elementID, int physID)
        {
            // physID is not used; the value is whatever result the field holds for the element.
            Double tapElevation = (double)_TapConnectionField.GetValue( elementID );

            return tapElevation;
        }

        public override double GetGroundElevation( int elementID, int physID )
        {
            // Tap nodes report no ground elevation, so callers get NaN.
            return double.NaN;
        }

        private IField _TapConnectionField;
    }
}
