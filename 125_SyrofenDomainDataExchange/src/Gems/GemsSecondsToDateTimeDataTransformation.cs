using System.Collections;

using Syrofen.Framework;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Gems
{
    /// <summary>
    /// Passes construction straight to the base class and adds no transformation logic of its own.
    /// </summary>
    public class GemsSecondsToDateTimeDataTransformation : DataTransformationBase
    {
        public GemsSecondsToDateTimeDataTransformation(IField field,
            IDictionary fieldAttributes, DataExchangeBase importer) :
            base(field, fieldAttributes, importer) { }
    }
}
