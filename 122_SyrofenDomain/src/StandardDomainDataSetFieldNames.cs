/*
 * Holds string constants used as keys, grouped into calculation options, one label format key per
 * section shape, and a few general entries. Each value is spelled exactly like its identifier, so
 * a key can be found by searching for either. The struct has no instance state, and callers read
 * the constants directly. C# copies constant values into calling code at compile time, so a
 * changed value only takes effect in code that is rebuilt.
 */
namespace Syrofen.Domain
{
	public struct StandardDomainDataSetFieldNames
	{
		/// <summary>
		/// Each string holds only a key name, never the setting it names.
		/// </summary>
		public const string HmRoundToNearest = "HmRoundToNearest";
		public const string HmFrictionMethod = "HmFrictionMethod";
		public const string HmPressureFrictionMethod = "HmPressureFrictionMethod";
		public const string HmStructureLossMode = "HmStructureLossMode";
		
		/// <summary>
		/// There is one key per section shape, built as Hm, then the shape name, then LabelFormat,
		/// so a new shape needs its own key here.
		/// </summary>
		public const string HmCircularPipeLabelFormat = "HmCircularPipeLabelFormat";
		public const string HmBoxPipeLabelFormat = "HmBoxPipeLabelFormat";
		public const string HmEllipticalPipeLabelFormat = "HmEllipticalPipeLabelFormat";
		public const string HmCatalogPipeLabelFormat = "HmCatalogPipeLabelFormat";
		public const string HmVirtualLabelFormat = "HmVirtualLabelFormat";
		public const string HmIrregularChannelLabelFormat = "HmIrregularChannelLabelFormat";
		public const string HmTrapezoidalChannelLabelFormat = "HmTrapezoidalChannelLabelFormat";
		public const string HmTriangularChannelLabelFormat = "HmTriangularChannelLabelFormat";
		public const string HmRectangularChannelLabelFormat = "HmRectangularChannelLabelFormat";
		public const string HmArchPipeLabelFormat = "HmArchPipeLabelFormat";
		public const string HmBasketHandlePipeLabelFormat = "HmBasketHandlePipeLabelFormat";
		public const string HmEggPipeLabelFormat = "HmEggPipeLabelFormat";
		public const string HmSemiEllipsePipeLabelFormat = "HmSemiEllipsePipeLabelFormat";
		public const string HmSemiCircularPipeLabelFormat = "HmSemiCircularPipeLabelFormat";
		public const string HmCatenaryPipeLabelFormat = "HmCatenaryPipeLabelFormat";
		public const string HmGothicPipeLabelFormat = "HmGothicPipeLabelFormat";
		public const string HmModBasketHandlePipeLabelFormat = "HmModBasketHandlePipeLabelFormat";
		public const string HmRectRoundChannelLabelFormat = "HmRectRoundChannelLabelFormat";
		public const string HmRectTriangleChannelLabelFormat = "HmRectTriangleChannelLabelFormat";
		public const string HmPowerChannelLabelFormat = "HmPowerChannelLabelFormat";
		public const string HmParabolicChannelLabelFormat = "HmParabolicChannelLabelFormat";
		public const string HmIrregularClosedSectionLabelFormat = "HmIrregularClosedSectionLabelFormat";
		public const string HmHorseshoePipeLabelFormat = "HmHorseshoePipeLabelFormat";

		/// <summary>
		/// LastProductSaved and UnitHydrographSimulation are the only keys in this struct without
		/// the Hm prefix.
		/// </summary>
		public const string LastProductSaved = "LastProductSaved";
		public const string HmKinematicViscosity = "HmKinematicViscosity";
		public const string HmLiquidLabel = "HmLiquidLabel";

        public const string UnitHydrographSimulation = "UnitHydrographSimulation";
    }
}
