/*
 * Ties the shared link logic to the lateral link element manager and answers both link rise and
 * full-flow area with NaN for every element.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.GravityDerived.Support
{
	public class LateralLinkHelper : LinkHelper
	{
		public LateralLinkHelper(IDomainDataSet dataSet)
			: base(dataSet)
		{ }

		protected override DomainElementType LinkType
		{
			get { return DomainElementType.LateralLinkElementManager; }
		}

		public override double GetLinkRise(int elementID, int physID, int scenarioID)
		{
			return double.NaN;
		}

		public override double GetFullFlowArea(int elementID, int physID, int scenarioID)
		{
			return double.NaN;
		}
	}
}
