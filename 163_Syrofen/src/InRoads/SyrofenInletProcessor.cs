/*
 * Adds inlet fields to the gravity surface structure fields of the base processor. Each
 * alternative field is bound to the catch basin manager, using the id fetched for its alternative.
 * All catalog fields share one flag combination of the inlet manager and its default inlet type
 * family. Lengths take the import's length unit, curb opening height and local depression take its
 * dimension unit, and the remaining fields are registered without a unit.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;

namespace Syrofen.InRoads
{
    /// <summary>
    /// Registers inlet fields across the system flows, physical and design alternatives, plus inlet
    /// type catalog fields.
    /// </summary>
    public class SyrofenInletProcessor : SyrofenInRoadsGravitySurfaceStructureProcessor
    {
        // InRoadsImporter.InletProcessor builds this one
        // with the data set and the project's units.
        public SyrofenInletProcessor(IDomainDataSet dataSet, Syrofen.StormSewer.Support.InRoads.InRoadsUnits units)
            : base(dataSet, units)
        {
        }

        /// <summary>
        /// This value is passed to the base processor as the inlet's reference type; the manhole
        /// processor returns 1 and the outfall processor returns 5.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return 2;
        }

        protected override void InitializeFields(bool useUdx)
        {
            // Base registration runs first, and this method adds to it rather than replacing it.
            base.InitializeFields(useUdx);

            int idAnalysis;
            int idDesign;

            // Additional flow lives in the system flows alternative, so its id is fetched
            // separately before the physical and design ids.
            int idSystemFlows = GetAlternativeId(AlternativeType.SystemFlowsAlternative);
            AddAlternativeField("SystemFlows_AdditionalFlow", AlternativeType.SystemFlowsAlternative, DomainElementType.CatchBasinElementManager,
                                      idSystemFlows);

            // Both ids are fetched once and reused for every physical and design field below.
            idAnalysis = GetAlternativeId(AlternativeType.PhysicalAlternative);
            idDesign = GetAlternativeId(AlternativeType.DesignAlternative);

            // InletType is registered here as an alternative field and again below as a catalog
            // field, each under its own manager.
            AddAlternativeField("InletType", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis);
            AddAlternativeField("HydologicRatingCurveListItem", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis);

            // The design alternative fields cover structure elevation, local inlet constraints and
            // the inlet design choice.
            AddAlternativeField("Design_DesignStructureElevation", AlternativeType.DesignAlternative, DomainElementType.CatchBasinElementManager,
                                      idDesign);
            AddAlternativeField("Design_SpecifyLocalInletConstraints", AlternativeType.DesignAlternative, DomainElementType.CatchBasinElementManager,
                                      idDesign);
            AddAlternativeField("Design_LocalMaximumSpreadInSag", AlternativeType.DesignAlternative, DomainElementType.CatchBasinElementManager, idDesign);
            AddAlternativeField("Design_LocalMaximumDepthInSag", AlternativeType.DesignAlternative, DomainElementType.CatchBasinElementManager, idDesign);
            AddAlternativeField("Design_LocalMinimumEfficiencyGrade", AlternativeType.DesignAlternative, DomainElementType.CatchBasinElementManager,
                                      idDesign);
            AddAlternativeField("Design_DesignInletDesign", AlternativeType.DesignAlternative, DomainElementType.CatchBasinElementManager, idDesign);

            AddAlternativeField("InletLocation", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis);
            AddAlternativeField("CatalogInletType_InletID", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager,
                                      idAnalysis);

            // Curb opening length, grate length and gutter width pass Units.LengthUnit, so their
            // imported values carry a length unit.
            AddAlternativeField(
                "Physical_CurbOpeningLength", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis, Units.LengthUnit);
            AddAlternativeField("Physical_GrateLength", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis,
                                      Units.LengthUnit);
            // The clogging factor, depressed gutter, cross slopes, capture efficiency,
            // longitudinal slope and Manning's n are registered with no unit.
            AddAlternativeField("Physical_GrateCloggingFactor", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis);
            AddAlternativeField("Physical_DepressedGutter", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis);
            AddAlternativeField(
                "Physical_GutterCrossSlope", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis);
            AddAlternativeField(
                "Physical_RoadCrossSlope", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis);
            AddAlternativeField("PercentCaptureType_PercentCaptureEfficiency", AlternativeType.PhysicalAlternative,
                                      DomainElementType.CatchBasinElementManager, idAnalysis);
            AddAlternativeField(
                "Physical_GutterWidth", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis, Units.LengthUnit);
            AddAlternativeField(
                "OnGradeType_LongitudinalSlope", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis);
            AddAlternativeField(
                "OnGradeType_ManningsN", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager, idAnalysis);

            // Every catalog field uses the same bitwise OR of the inlet manager and the default
            // inlet type family as its support element type.
            AddSupportElementField("InletType", SupportElementType.InletElementManager | SupportElementType.DefaultInletTypeFamily);
            AddSupportElementField(
                "InletType_DefaultGrateLength", SupportElementType.InletElementManager | SupportElementType.DefaultInletTypeFamily);
            AddSupportElementField("InletType_GrateWidth",
                                         SupportElementType.InletElementManager | SupportElementType.DefaultInletTypeFamily);
            AddSupportElementField("InletType_DefaultCurbOpeningLength",
                                         SupportElementType.InletElementManager | SupportElementType.DefaultInletTypeFamily);
            // Curb opening height uses the import's dimension unit rather than the general length unit.
            AddSupportElementField("InletType_CurbOpeningHeight",
                                         SupportElementType.InletElementManager | SupportElementType.DefaultInletTypeFamily,
                                         Units.DimensionUnit);
            // Structure length and width are registered without a unit, unlike the grate and curb
            // sizes above.
            AddSupportElementField(
                "Inlet_StructureLength", SupportElementType.InletElementManager | SupportElementType.DefaultInletTypeFamily);
            AddSupportElementField(
                "Inlet_StructureWidth", SupportElementType.InletElementManager | SupportElementType.DefaultInletTypeFamily);

            AddSupportElementField("DesignLengthCollection", SupportElementType.InletElementManager | SupportElementType.DefaultInletTypeFamily);
            // The local depression uses the dimension unit, while its width uses the length unit.
            AddSupportElementField(
                "InletType_LocalDepression", SupportElementType.InletElementManager | SupportElementType.DefaultInletTypeFamily,
                Units.DimensionUnit);
            AddSupportElementField(
                "InletType_DepressionWidth", SupportElementType.InletElementManager | SupportElementType.DefaultInletTypeFamily,
                Units.LengthUnit);
        }
    }
}
