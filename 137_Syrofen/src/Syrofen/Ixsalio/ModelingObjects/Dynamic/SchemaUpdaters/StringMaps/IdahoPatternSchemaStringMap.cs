/*
 * Supplies the string map for the Idaho pattern support element. It pairs seven pattern field
 * labels with their counterparts, all in the IdahoPattern group and all with false as the last
 * argument.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
	public class IdahoPatternSchemaStringMap : SupportElementSchemaStringMap
	{
		public override int SupportElType
		{
			get { return (int)SupportElementType.IdahoPatternElementManager; }
		}

		protected override void InitializeMap()
		{
			Add("Pattern_StartingMultiplier",
				"IdahoPattern_PatternStartingMultiplier",
				"IdahoPattern", false);

			// The start time entry pairs with the same starting-multiplier label as the entry
			// above, so two entries share one target.
			Add("Pattern_StartTime",
				"IdahoPattern_PatternStartingMultiplier",
				"IdahoPattern", false);

			Add("PatternType",
				"PatternFormat",
				"IdahoPattern", false);

			// Curve, count and time-from-start keep identical labels on both sides, while the
			// curve multiplier drops part of its label.
			Add("PatternCurve",
				"PatternCurve",
				"IdahoPattern", false);

			Add("PatternCurveCount",
				"PatternCurveCount",
				"IdahoPattern", false);

			Add("PatternCurve_TimeFromStart",
				"PatternCurve_TimeFromStart",
				"IdahoPattern", false);

            Add("PatternCurve_PatternMultiplier",
				"PatternCurve_Multiplier",
				"IdahoPattern", false);
		}
	}
}
