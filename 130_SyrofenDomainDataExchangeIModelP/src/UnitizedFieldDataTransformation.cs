/*
 * Moves double values equal to Double.MinValue or Double.MaxValue inward by 1e295 before passing
 * them to the generic transformation. All other values, and any value not boxed as exactly Double,
 * pass through unchanged.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    internal partial class UnitizedFieldDataTransformation : GenericDataTransformation
    {
        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            if ((sourceValue != null) && (sourceValue.GetType() == typeof(Double)))
            {
                double dVal = (Double)sourceValue;
                // Only the exact extremes match, because near ±1.8e308 the spacing between doubles
                // far exceeds Double.Epsilon. Shifting by 1e295 moves the value a few hundred
                // representable steps inward.
                if ((dVal < 0) && (Math.Abs(dVal - Double.MinValue) < Double.Epsilon))
                {
                    sourceValue = dVal + 1e295;
                }
                if ((dVal > 0) && (Math.Abs(dVal - Double.MaxValue) < Double.Epsilon))
                {
                    sourceValue = dVal - 1e295;
                }
            }
            return base.TransformValueImpl(context, sourceValue);
        }
    }
}
