/*
 * Looks up pond element fields by field name and alternative name, using a pond element manager
 * resolved once from the data set when the object is built.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.GravityDerived.Support
{
	public class ProfilingFieldAccessorFromPond
	{
		// Class Level Variables
		private IDomainElementManager m_PondManager;

		public ProfilingFieldAccessorFromPond(IDomainDataSet domainDataSet)
		{
         m_PondManager = domainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
		}

		public IField GetField(string fieldName, string alternativeName)
		{
			return m_PondManager.DomainElementField(fieldName, alternativeName);
		}
	}
}
