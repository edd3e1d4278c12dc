/*
 * Declares the column layout of an "INLET_CURVE" table section. It has three text columns that
 * start empty, followed by two flow columns that start at "0" and carry a cubic-metres-per-second
 * unit and a cubic-feet-per-second unit.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
	public class BentleyInletCurveInputSection : SwmmInputTableSectionRegular
	{
		public const string NAME = "Name";
		public const string INLET_CURVE_TYPE = "Type";
		public const string INLET_CURVE_TYPE_INLET = "Inlet";
		public const string BYPASS_LINK = "BypassLink";
		public const string BYPASS_LINK_NONE = "None";
		public const string X = "TotalFlow";
		public const string Y = "CapturedFlow";

		public BentleyInletCurveInputSection() : base("INLET_CURVE")
		{
		}

		protected override void InitializeHeader()
		{
			//Nothing to do since the MiscSwmmInputSection's header generated via loop in base class
		}

		protected override void InitializeFields()
		{
			AddField(NAME, "");
			AddField(INLET_CURVE_TYPE, "");
			AddField(BYPASS_LINK, "");
			// The total-flow and captured-flow columns get the same unit pair, so both values in a
			// row are expressed in the same units.
			AddField(X, "0", Unit.CubicMetersPerSecond, Unit.CubicFeetPerSecond);
			AddField(Y, "0", Unit.CubicMetersPerSecond, Unit.CubicFeetPerSecond);
		}

	}
}
