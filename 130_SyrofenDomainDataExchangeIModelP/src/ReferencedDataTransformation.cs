/*
 * At construction, binds the Label field of physical modeling elements, taken from the data set of
 * the dataExchange argument with 0 as the last argument, and keeps it in m_labelFld.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    public partial class ReferencedDataTransformation : DataTransformationBase
    {
        public ReferencedDataTransformation(IField field, System.Collections.IDictionary fieldAttributes,
            DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {
            m_labelFld =
                dataExchange.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Physical, 0);
        }

        private IField m_labelFld;
    }
}
