using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    // The constructor of UnitizedFieldDataTransformation: the data exchange makes each
    // transformation through this signature.
    internal partial class UnitizedFieldDataTransformation
    {
        public UnitizedFieldDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {
        }
    }
}
