/*
 * Writes one of two fixed values to the target field, depending on a boolean source value.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public class SupportElementConditionalFieldMap : SupportElementFieldMap
    {
        private object _TrueValue;
        private object _FalseValue;

        public SupportElementConditionalFieldMap(string sourceField, string field, int sourceElementType, int elementType, object trueVal, object falseValue)
            : base(sourceField, field, sourceElementType, elementType)
        {
            _TrueValue = trueVal;
            _FalseValue = falseValue;
        }

        protected override void SetValue(int id, object val)
        {
            // A null source is treated as false, so an element with no source value gets
            // _FalseValue; a non-null value that is not a boxed bool fails the cast.
            bool boolVal = val != null ? (bool)val : false;
            if (boolVal)
            {
                base.SetValue(id, _TrueValue);
                return;
            }
            base.SetValue(id, _FalseValue);
        }
    }
}
