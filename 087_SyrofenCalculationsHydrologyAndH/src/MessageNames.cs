// The message keys, source keys and formatter keys that the loaders' notifications name.
namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading
{
    /// <summary>The message keys of the outlet structure loaders' notifications.</summary>
    public static class SignalName
    {
        /// <summary>
        /// Each string here spells its constant's name exactly. Editing a value therefore changes
        /// the key that notifications carry, even though the code that names the constant still
        /// compiles unchanged.
        /// </summary>
        public const string OutletStructureCulvertCCoefficientInvalid = "OutletStructureCulvertCCoefficientInvalid";
        public const string OutletStructureCulvertDownstreamInvertLessChannelInvert = "OutletStructureCulvertDownstreamInvertLessChannelInvert";
        public const string OutletStructureCulvertKCoefficientInvalid = "OutletStructureCulvertKCoefficientInvalid";
        public const string OutletStructureCulvertKeCoefficientInvalid = "OutletStructureCulvertKeCoefficientInvalid";
        public const string OutletStructureCulvertKrCoefficientInvalid = "OutletStructureCulvertKrCoefficientInvalid";
        public const string OutletStructureCulvertLengthInvalid = "OutletStructureCulvertLengthInvalid";
        public const string OutletStructureCulvertMCoefficientInvalid = "OutletStructureCulvertMCoefficientInvalid";
        public const string OutletStructureCulvertManningsNInvalid = "OutletStructureCulvertManningsNInvalid";
        public const string OutletStructureCulvertNumberBarrelsInvalid = "OutletStructureCulvertNumberBarrelsInvalid";
        public const string OutletStructureCulvertNumberCrossSectionsInvalid = "OutletStructureCulvertNumberCrossSectionsInvalid";
        public const string OutletStructureCulvertToleranceInvalid = "OutletStructureCulvertToleranceInvalid";
        public const string OutletStructureCulvertYCoefficientInvalid = "OutletStructureCulvertYCoefficientInvalid";
        /// <summary>
        /// The headwater keys follow the same rule: each value is the identifier written out as a
        /// string.
        /// </summary>
        public const string OutletStructureHWCountExceeded = "OutletStructureHWCountExceeded";
        public const string OutletStructureHWPondHasNoVolume = "OutletStructureHWPondHasNoVolume";
        public const string OutletStructureHWPondNotSpecified = "OutletStructureHWPondNotSpecified";
        public const string OutletStructureHWRangeInvalid = "OutletStructureHWRangeInvalid";
        public const string OutletStructureHWStepInvalid = "OutletStructureHWStepInvalid";
        public const string OutletStructureInvertLowerHeadwaterMinimum = "OutletStructureInvertLowerHeadwaterMinimum";
        public const string OutletStructureMinHWGreaterThanEqualMaxHW = "OutletStructureMinHWGreaterThanEqualMaxHW";
        public const string OutletStructureOrificeAreaInvalid = "OutletStructureOrificeAreaInvalid";
        public const string OutletStructureOrificeCircularDiameterInvalid = "OutletStructureOrificeCircularDiameterInvalid";
        /// <summary>
        /// This is the last key of the outlet structure group, and like the rest its value equals
        /// its name.
        /// </summary>
        public const string OutletStructureWeirLengthInvalid = "OutletStructureWeirLengthInvalid";
    }

    /// <summary>The message keys of the TR-55 worksheet loaders' notifications.</summary>
    public static class DomainMessage
    {
        /// <summary>
        /// As in the class above, each value repeats its identifier character for character.
        /// </summary>
        public const string TR55GraphicalPeakInflowAreaInvalid = "TR55GraphicalPeakInflowAreaInvalid";
        public const string TR55GraphicalPeakInflowCNInvalid = "TR55GraphicalPeakInflowCNInvalid";
        public const string TR55GraphicalPeakInflowSwampInvalid = "TR55GraphicalPeakInflowSwampInvalid";
        public const string TR55GraphicalPeakInflowTcInvalid = "TR55GraphicalPeakInflowTcInvalid";
        /// <summary>
        /// The value keeps the identifier's spelling, ending in Siz. A key spelled differently
        /// would be a different string.
        /// </summary>
        public const string TR55GraphicalPeakNumberStormsExceedSiz = "TR55GraphicalPeakNumberStormsExceedSiz";
        public const string TR55GraphicalPeakOutflowAreaInvalid = "TR55GraphicalPeakOutflowAreaInvalid";
        public const string TR55GraphicalPeakOutflowCNInvalid = "TR55GraphicalPeakOutflowCNInvalid";
        public const string TR55GraphicalPeakOutflowSwampInvalid = "TR55GraphicalPeakOutflowSwampInvalid";
        public const string TR55GraphicalPeakOutflowTcInvalid = "TR55GraphicalPeakOutflowTcInvalid";
        public const string TR55GraphicalPeakStormDepthInvalid = "TR55GraphicalPeakStormDepthInvalid";
        public const string TR55GraphicalPeakStormFreqInvalid = "TR55GraphicalPeakStormFreqInvalid";
        public const string TR55GraphicalPeakStormNotFound = "TR55GraphicalPeakStormNotFound";
        public const string TR55TabularHydrographAreaInvalid = "TR55TabularHydrographAreaInvalid";
        public const string TR55TabularHydrographCNInvalid = "TR55TabularHydrographCNInvalid";
        public const string TR55TabularHydrographStormDepthInvalid = "TR55TabularHydrographStormDepthInvalid";
        public const string TR55TabularHydrographStormFrequencyInvalid = "TR55TabularHydrographStormFrequencyInvalid";
        public const string TR55TabularHydrographTcInvalid = "TR55TabularHydrographTcInvalid";
        public const string TR55TabularHydrographTtInvalid = "TR55TabularHydrographTtInvalid";
        /// <summary>
        /// TableNoItem differs from HHLoadingMessages.TABLENOITEMS in letter case and in its final
        /// letter, so the two are distinct keys and one cannot stand for the other.
        /// </summary>
        public const string TableNoItem = "TableNoItem";
    }

    /// <summary>The message keys of the unit hydrograph and Q/Qp loaders' notifications.</summary>
    public static class HHLoadingMessages
    {
        /// <summary>
        /// The values here keep the identifiers' all-uppercase form, unlike the mixed-case keys in
        /// the classes above.
        /// </summary>
        public const string CATCHMENTDIMUHNOTSPECIFIED = "CATCHMENTDIMUHNOTSPECIFIED";
        public const string CATCHMENTGENUHNOTSPECIFIED = "CATCHMENTGENUHNOTSPECIFIED";
        public const string CATCHMENTGUHCONVOLUTIONTIMESTEPINVALID = "CATCHMENTGUHCONVOLUTIONTIMESTEPINVALID";
        public const string CATCHMENTGUHORDERINVALID = "CATCHMENTGUHORDERINVALID";
        public const string CATCHMENTQQPTEMPLATENOTSPECIFIED = "CATCHMENTQQPTEMPLATENOTSPECIFIED";
        public const string CATCHMENTUSERDEFINEDSHAPEFACTORINVALID = "CATCHMENTUSERDEFINEDSHAPEFACTORINVALID";
        public const string DIMENSIONLESSUHSORTORDERINVALID = "DIMENSIONLESSUHSORTORDERINVALID";
        /// <summary>
        /// The trailing digit 1 is part of the key string itself.
        /// </summary>
        public const string QQPVALUELARGERTHAN1 = "QQPVALUELARGERTHAN1";
        public const string TABLENOITEMS = "TABLENOITEMS";
        public const string TABLENOTENOUGHITEMS = "TABLENOTENOUGHITEMS";
        /// <summary>
        /// The three table keys TABLENOITEMS, TABLENOTENOUGHITEMS and TABLENOTSORTED are separate
        /// strings, so each condition gets its own key.
        /// </summary>
        public const string TABLENOTSORTED = "TABLENOTSORTED";
    }

    /// <summary>The message keys of the reach and link loaders' notifications.</summary>
    public static class ModelingMessages
    {
        /// <summary>
        /// These keys return to mixed case, and each value still equals its identifier.
        /// </summary>
        public const string InfiltrationAverageInvalid = "InfiltrationAverageInvalid";
        public const string InfiltrationConstantFlowRateInvalid = "InfiltrationConstantFlowRateInvalid";
        public const string InfiltrationHeadDepthInvalid = "InfiltrationHeadDepthInvalid";
        public const string InfiltrationKExponentInvalid = "InfiltrationKExponentInvalid";
        public const string ModifiedPulsApproximateExtrapolationInvalid = "ModifiedPulsApproximateExtrapolationInvalid";
        public const string ModifiedPulsUserDefinedRoutingSubreachesInvalid = "ModifiedPulsUserDefinedRoutingSubreachesInvalid";
        /// <summary>
        /// This and the other Network keys are plain strings, exactly as written.
        /// </summary>
        public const string NetworkBaseFlowInvalid = "NetworkBaseFlowInvalid";
        public const string NetworkChannelNotSpecified = "NetworkChannelNotSpecified";
        public const string NetworkChannelNotSpecifiedOrIncomplete = "NetworkChannelNotSpecifiedOrIncomplete";
        public const string NetworkOutfallBoundaryElementInvalid = "NetworkOutfallBoundaryElementInvalid";
        public const string NetworkTopologyUpstreamDownstreamSame = "NetworkTopologyUpstreamDownstreamSame";
    }

    /// <summary>The numeric formatter keys of notification parameters.</summary>
    public static class EvaluateActionNames
    {
        /// <summary>
        /// Unlike the message keys, these values are lowercase words rather than copies of the
        /// identifiers, so Area yields "area" and not "Area".
        /// </summary>
        public const string Area = "area";
        /// <summary>
        /// This holds the same string as constants.COEFFICIENT, and Elevation matches
        /// constants.ELEVATION, so either class yields the same formatter key.
        /// </summary>
        public const string Coefficient = "coefficient";
        public const string Diameter = "diameter";
        public const string Elevation = "elevation";
        public const string Length = "length";
    }

    /// <summary>The numeric formatter keys of notification parameters.</summary>
    public static class constants
    {
        /// <summary>
        /// COEFFICIENT and ELEVATION repeat values from EvaluateActionNames, while FLOW and
        /// INFILTRATIONRATE appear only in this class.
        /// </summary>
        public const string COEFFICIENT = "coefficient";
        public const string ELEVATION = "elevation";
        public const string FLOW = "flow";
        /// <summary>
        /// The value is a single lowercase word with no separator.
        /// </summary>
        public const string INFILTRATIONRATE = "infiltrationrate";
    }

    /// <summary>The element type id of the notifications raised before a calculation.</summary>
    public static class SectionID
    {
        /// <summary>
        /// SectionID.PreCalculation, CalculationMessageType.Warning and both eSourceMethod
        /// constants all equal 2. A notification given any of them therefore carries the same type
        /// id, and the number alone does not show which constant was used.
        /// </summary>
        public const int PreCalculation = 2;
    }

    /// <summary>The element type id of the outlet structure loaders' notifications.</summary>
    public static class CalculationMessageType
    {
        public const int Warning = 2;
    }

    /// <summary>The element type id of the notifications raised before a calculation and in validation.</summary>
    public static class eSourceMethod
    {
        /// <summary>
        /// PreCalculation and Validation hold the same value, so they cannot be told apart once a
        /// notification is built.
        /// </summary>
        public const int PreCalculation = 2;
        public const int Validation = 2;
    }

    /// <summary>The element type ids of the conduit and outfall notifications.</summary>
    public static class ModelingTypeIndex
    {
        /// <summary>
        /// The outfall id, 5, is listed before the pipe id, 3. The order has no effect, since each
        /// is a separate constant.
        /// </summary>
        public const int ModelingOutfall = 5;
        public const int ModelingPipe = 3;
    }

    /// <summary>The support element type ids of the worksheet notifications.</summary>
    public static class NotificationSource
    {
        /// <summary>
        /// These two support ids are consecutive, 115 and 116.
        /// </summary>
        public const int MinimumDrainTime = 115;
        public const int OverlayHydrograph = 116;
    }

    /// <summary>The table numbers that the empty-table notification names.</summary>
    public static class eTableDefinition
    {
        /// <summary>
        /// This table number, 3, also equals ModelingTypeIndex.ModelingPipe. The two belong to
        /// different sets of ids, so a matching number does not mean a matching meaning.
        /// </summary>
        public const int BoundaryConditionElevationFlowCurve = 3;
    }
}
