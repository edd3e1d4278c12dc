/*
 * Reads pond fields through the domain element manager for element type 7, which is fetched once
 * in the constructor. GetField passes both the field name and the alternative name on to that
 * manager, and PondSource reports Pond.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Hydraulics.OutletStructures
{
	public class MontanaPondFieldAccessorFromPond : IMontanaPondFieldAccessor
	{
		private const int PondElementType = 7;

		private IDomainElementManager m_PondManager;

		public MontanaPondFieldAccessorFromPond(IDomainDataSet domainDataSet)
		{
			m_PondManager = domainDataSet.DomainElementManager(PondElementType);
		}

		public IField GetField(string fieldName, string alternativeName)
		{
			return m_PondManager.DomainElementField(fieldName, alternativeName);
		}

		public HHPondSource PondSource => HHPondSource.Pond;
	}
}
