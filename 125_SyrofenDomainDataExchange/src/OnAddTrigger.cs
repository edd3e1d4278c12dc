/*
 * Provides a base class that keeps a data set, importer and manager attributes for on-add
 * triggers. Also provides a trigger that does nothing when an element is added and always allows
 * the add.
 */
using System.Collections;

namespace Syrofen.Domain.DataExchange
{
	internal sealed class NullTrigger : IOnAddTrigger, IShouldAddTrigger
	{
		public NullTrigger() { }
		public void OnAdd(DataTransformationContext context) { }
		/// <summary>
		/// Allows every add and leaves targetElementID as given.
		/// </summary>
		public bool ShouldAdd(string managerType, IDictionary managerAttributes, int sourceElementID, ref int targetElementID)
		{
			return true;
		}
	}

	public abstract class OnAddTriggerBase : IOnAddTrigger
	{
		protected IDomainDataSet m_domainDataSet;
		protected DataExchangeBase m_importer;
		protected IDictionary m_managerAttributes;
		// Default implementation of an empty trigger method that does nothing
		public static IOnAddTrigger Null = new NullTrigger();

		public OnAddTriggerBase(IDomainDataSet ds, DataExchangeBase importer, IDictionary managerAttributes)
		{
			m_domainDataSet = ds;
			m_importer = importer;
			m_managerAttributes = managerAttributes;
		}

		public abstract void OnAdd(DataTransformationContext context);
	}
}
