/*
 * Validator arguments for one curve-row value: the field, the element ID and type, and the value
 * go to the base class, and this class adds the collection label.
 */
namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public class CurveRowValidatorArgs : ValidatorArgs
    {
        string _CollectionLabel;

        public CurveRowValidatorArgs(string collectionLabel, string collectionField, int elementID, int elementType, double val) : base(collectionField, elementID, elementType, val)
        {
            _CollectionLabel = collectionLabel;
        }

        public string CollectionLabel
        {
            get
            {
                return _CollectionLabel;
            }
        }
    }
}
