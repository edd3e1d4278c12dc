/*
 * Base for should-add triggers: it keeps the domain data set and data exchange passed in, and
 * subclasses decide in ShouldAdd whether a source element needs a new target, reporting any
 * existing target through targetElementID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange{
	#region class ShouldAddTriggerBase

	public abstract class ShouldAddTriggerBase: IShouldAddTrigger
	{
		#region Fields
		protected IDomainDataSet m_domainDataSet;
		protected DataExchangeBase m_dataExchange;
		#endregion

		public abstract bool ShouldAdd( string managerType,
			System.Collections.IDictionary managerAttributes, int sourceElementID, ref int targetElementID );

		#region Constructors
		public ShouldAddTriggerBase( IDomainDataSet ds, DataExchangeBase dataExchange ){
			m_domainDataSet=ds;
			m_dataExchange=dataExchange;
		}
		#endregion
	}

	#endregion

}
