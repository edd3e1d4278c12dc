/*
 * Returns 0 on the first call for an element ID and the source value on later calls, remembering
 * IDs for the instance's lifetime.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	public class GemsAndToIfLogicalOperatorDataTransformation : DataTransformationBase
	{
		private IDictionary m_compositeActionIDsInitialized;
		public GemsAndToIfLogicalOperatorDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer) :base(field, fieldAttributes, importer) 
		{
			m_compositeActionIDsInitialized = new Hashtable();
		}

		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{			
			bool initialized = m_compositeActionIDsInitialized.Contains( context.ElementID );
			// The ID is marked after the lookup, so element 7's first call yields 0 and its second
			// yields the source value.
			m_compositeActionIDsInitialized[context.ElementID] = true;
			
			return initialized ? sourceValue : 0;
		}
	}
}
