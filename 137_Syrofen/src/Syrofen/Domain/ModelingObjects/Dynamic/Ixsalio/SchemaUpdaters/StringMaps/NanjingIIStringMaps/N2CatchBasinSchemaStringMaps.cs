/*
 * Renames catch basin result fields in a schema update, pairing each old name with a new name and
 * the group that prefixes it.
 */
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.StringMaps.NanjingIIStringMaps
{
	public class N2CatchBasinSchemaStringMaps : DomainElementSchemaStringMap
	{
		public override int DomElementType
		{
			get { return (int)DomainElementType.CatchBasinElementManager; }
		}
		protected override void InitializeMap()
		{
            Add("CatchbasinNodeResults_GutterDepth", "CatchBasinGutterResults_Depth", "CatchBasinGutterResults", true);
            Add("CatchbasinNodeResults_GutterSpread", "CatchBasinGutterResults_Spread", "CatchBasinGutterResults", true);
            // The ditch entries map to the same gutter depth and spread targets as the gutter
            // entries above, so two old fields end in each target.
            Add("CatchbasinNodeResults_DitchDepth", "CatchBasinGutterResults_Depth", "CatchBasinGutterResults", true);
            Add("CatchbasinNodeResults_DitchTopWidth", "CatchBasinGutterResults_Spread", "CatchBasinGutterResults", true);
            Add("StandardNodeStatistics_MaximumOverflow", "OverflowStatistics_MaximumOverflow", "OverflowStatistics", true);
            Add("StandardNodeStatistics_TimeToMaximumOverflow", "OverflowStatistics_TimeToMaximumOverflow", "OverflowStatistics", true);
        }
	}
}
