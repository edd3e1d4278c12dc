/*
 * Yields null for every element, whatever its source value. The pattern time step transformation
 * here also returns null when it has nothing to write.
 */
using System.Collections;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExPeriodicHeadPatternDataTransformation.
	/// </summary>
	public class EpanetExPeriodicHeadPatternDataTransformation : DataTransformationBase
	{
		public EpanetExPeriodicHeadPatternDataTransformation(IField field, 
			IDictionary fieldAttributes, DataExchangeBase dataExchange) 
			: base(field, fieldAttributes, dataExchange)
		{

		}
        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) {
            return null;
        }
    }//end class
}//end namespace
