using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    // The transform of ReferencedDataTransformation: a field that refers to another element (an end
    // node, a catalog entry) is written as that element's label.
    public partial class ReferencedDataTransformation
    {
        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            if (sourceValue == null)
            {
                return null;
            }
            return m_labelFld.GetValue((int)sourceValue);
        }
    }
}
