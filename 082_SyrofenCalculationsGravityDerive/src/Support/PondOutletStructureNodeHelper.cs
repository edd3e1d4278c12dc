/*
 * Gives a pond outlet structure node the elevations of the pond upstream of it. Its invert is that
 * pond's start invert and its ground elevation is that pond's top elevation, each found through a
 * new PondLinkHelper.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.GravityDerived.Support
{
	public class PondOutletStructureNodeHelper : NodeHelper
	{
		public PondOutletStructureNodeHelper(IDomainDataSet dataset)
			: base(dataset)
		{
			InitializeFields();
		}

		protected override void InitializeFields()
		{
			AddField("Physical_UpstreamPondID", AlternativeType.PhysicalAlternative, DomainElementType.PondOutletStructureElementManager);
		}

		public override double GetInvert(int elementID, int physID)
		{
			object val = GetValue(elementID, "Physical_UpstreamPondID", physID);

			// Bulleting proof
			if (val == null)
				return 0.0;
			// The value is unboxed below, so a missing or non-integer upstream pond reference
			// returns 0.0 rather than throwing.
			if (!(val is int))
				return 0.0;

			int upstreamPondID = (int)val;

			// get invert and ground elevation from pond munger
			double startInvert, stopInvert;
			PondLinkHelper pondHelper = new PondLinkHelper(DataSet);
			// Only the start invert is used; the stop invert is discarded.
			pondHelper.GetBoundingInverts(upstreamPondID, out startInvert, out stopInvert);

			return startInvert;
		}

		public override double GetGroundElevation(int elementID, int physID)
		{
			// This is used for headwater calcs.
			object val = GetValue(elementID, "Physical_UpstreamPondID", physID);

			// Bulleting proof
			if (val == null)
				return 0.0;
			// Same guard as GetInvert: no valid upstream pond means a ground elevation of 0.0.
			if (!(val is int))
				return 0.0;

			int upstreamPondID = (int)val;

			PondLinkHelper pondHelper = new PondLinkHelper(this.DataSet);
			double topEl = pondHelper.GetPondTopElevation(upstreamPondID);

			return topEl;
		}

	}
}
