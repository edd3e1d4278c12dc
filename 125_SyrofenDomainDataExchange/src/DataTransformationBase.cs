/*
 * Base for field transformations: it stores the importer, the target field and the attribute
 * dictionary given at construction, and TransformValue passes each call straight to the subclass's
 * TransformValueImpl.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange{
	#region class DataTransformationBase

	public abstract class DataTransformationBase : IDataTransformation{

		#region Fields

		protected DataExchangeBase m_importer = null;
		protected IField m_field = null;
		protected IDictionary m_fieldAttributes = null;
		
		#endregion


		protected abstract object TransformValueImpl( DataTransformationContext context, object sourceValue );

		#region Constructors
		
		public DataTransformationBase( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange ){
			m_importer = dataExchange;
			m_field = field;
			m_fieldAttributes = fieldAttributes;
		}

		#endregion
		
		#region IDataTransformation Members

		/// <summary>
		/// Virtual so a subclass can wrap the call, while TransformValueImpl holds the conversion
		/// itself.
		/// </summary>
		public virtual object TransformValue(DataTransformationContext context, object sourceValue) {
			return TransformValueImpl(context,sourceValue);
		}
		#endregion
	}

	#endregion

}
