using System.Collections;

using Syrofen.Framework;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Gems
{
    /// <summary>
    /// A time stored as seconds from midnight becomes that time of day on 1 January 2000, the date
    /// the time-of-day fields carry; a null time stays null.
    /// </summary>
    public class GemsSecondsToDateTimeDataTransformation : DataTransformationBase
    {
        public GemsSecondsToDateTimeDataTransformation(IField field,
            IDictionary fieldAttributes, DataExchangeBase importer) :
            base(field, fieldAttributes, importer) { }

        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            if (sourceValue == null || sourceValue == System.DBNull.Value)
                return System.DBNull.Value;
            return new System.DateTime(2000, 1, 1).AddSeconds(System.Convert.ToDouble(sourceValue));
        }
    }
}
