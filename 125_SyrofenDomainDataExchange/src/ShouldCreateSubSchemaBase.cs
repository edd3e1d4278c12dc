/*
 * Base for sub-schema decisions: it keeps the domain data set and data exchange given at
 * construction, and subclasses decide from the sub-schema's attribute dictionary whether it is
 * created.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange
{
	#region class ShouldCreateSubSchemaBase

	public abstract class ShouldCreateSubSchemaBase: IShouldCreateSubSchema
	{
		#region Fields
		protected IDomainDataSet m_domainDataSet;
		protected DataExchangeBase m_dataExchange;
		#endregion

		public abstract bool ShouldCreateSubSchema(System.Collections.IDictionary subSchemaAttributes);

		#region Constructors
		public ShouldCreateSubSchemaBase( IDomainDataSet ds, DataExchangeBase dataExchange ){
			m_domainDataSet=ds;
			m_dataExchange=dataExchange;
		}
		#endregion
	}

	#endregion
}
