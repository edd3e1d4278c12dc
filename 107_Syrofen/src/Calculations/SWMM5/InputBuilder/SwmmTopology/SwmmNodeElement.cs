/*
 * Node entry for the engine input; it declares zero fields, so every GetValue or SetValue call on
 * it throws.
 */
namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    public class SwmmNodeElement : SwmmTopologyElement
    {
        public SwmmNodeElement(string elementID)
            : base(elementID)
        {
        }

        protected override void ApplyFields()
        {
            //No fields
        }

        protected override int FieldCount
        {
            get { return 0; }
        }
    }
}
