/*
 * Maps a boolean source field onto one of two fixed target values.
 */
namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public class SupportElementConditionalFieldMap : SupportElementFieldMap
    {
        object _TrueValue;
        object _FalseValue;

        public SupportElementConditionalFieldMap(string sourceField, string field, int sourceElementType, 
            int elementType, object trueVal, object falseValue) : 
            base(sourceField, field, sourceElementType, elementType) 
        {
            _TrueValue = trueVal;
            _FalseValue = falseValue;
        }

        protected override void SetValue(int id, object val)
        {
            // Unboxing expects a bool; a null or non-bool source value throws here. For example,
            // with trueVal 1 and falseValue 0, a true source writes 1.
            bool sourceVal = (bool)val;
            if (sourceVal)
            {
                base.SetValue(id, _TrueValue);
            }
            else
            {
                base.SetValue(id, _FalseValue);
            }
        }

    }
}
