/*
 * Reads fields through the support element manager for element type 121, which is fetched once in
 * the constructor. GetField forwards only fieldName and ignores alternativeName, and PondSource
 * reports PondMaker.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Hydraulics.OutletStructures
{
	public class MontanaPondFieldAccessorFromPondMaker : IMontanaPondFieldAccessor
	{
		private const int PondMakerElementType = 121;

		private ISupportElementManager m_PondMakerManager;

		public MontanaPondFieldAccessorFromPondMaker(IDomainDataSet domainDataSet)
		{
			m_PondMakerManager = domainDataSet.SupportElementManager(PondMakerElementType);
		}

		public IField GetField(string fieldName, string alternativeName)
		{
			return m_PondMakerManager.SupportElementField(fieldName);
		}

		public HHPondSource PondSource => HHPondSource.PondMaker;
	}
}
