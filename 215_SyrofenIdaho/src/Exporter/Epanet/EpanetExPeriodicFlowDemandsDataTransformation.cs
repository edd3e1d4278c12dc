/*
 * Yields 0.0 for every element, whatever its source value, so each value this transformation maps
 * is written as zero.
 */
using System.Collections;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExPeriodicFlowDemandsDataTransformation.
	/// </summary>
	public class EpanetExPeriodicFlowDemandsDataTransformation : DataTransformationBase
	{
		public EpanetExPeriodicFlowDemandsDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase dataExchange) 
			: base(field, fieldAttributes, dataExchange)
		{

		}
        /// <summary>
        /// Neither the context nor the source value is read; the double is boxed and returned as an
        /// object.
        /// </summary>
        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) {
            return 0.0;
        }
    }//end class EpanetExPeriodicFlowDemandsDataTransformation
}//end Syrofen.Idaho.Exporter.Epanet
