// The storm-sewer field names that the drainage import's processors (163) register their fields
// under: each constant is the field's name in the
// storm-sewer model, the same names the importers write through (SetValue("RunoffMethodType", ...)).
namespace Syrofen.StormSewer.Support.InRoads
{
    /// <summary>
    /// Every constant in these classes holds a string spelled exactly as its own name, and that
    /// text is the field's name in the model.
    /// </summary>
    public static class ConduitSyrofenFields
    {
        public const string Physical_NumberOfBarrels = "Physical_NumberOfBarrels";
        /// <summary>
        /// The same text as CrossSectionSyrofenFields.Physical_ManningsN, so conduits and cross
        /// sections use one field name for it.
        /// </summary>
        public const string Physical_ManningsN = "Physical_ManningsN";
    }

    public static class PumpSyrofenFields
    {
        public const string Physical_GroundElevation = "Physical_GroundElevation";
    }

    public static class StormJunctionFields
    {
        /// <summary>
        /// The same text as CrossSectionSyrofenFields.Physical_InvertElevation, so junctions and
        /// cross sections share this field name.
        /// </summary>
        public const string Physical_InvertElevation = "Physical_InvertElevation";
    }

    /// <summary>
    /// These strings must match the model's field names exactly, since a misspelt constant would
    /// name a field that does not exist.
    /// </summary>
    public static class CatchmentSyrofenFields
    {
        public const string RationalMethodType_RationalCCoefficient = "RationalMethodType_RationalCCoefficient";
        public const string UnitHydrographMethodType = "UnitHydrographMethodType";
        public const string LossMethodType = "LossMethodType";
        public const string ScsCnType_CN = "ScsCnType_CN";
        public const string ScsUnitHydrographMethodType = "ScsUnitHydrographMethodType";
        public const string TriangularType_ShapeFactor = "TriangularType_ShapeFactor";
        public const string RunoffMethodType = "RunoffMethodType";
        public const string RainfallRunoff_UseLocalRainfall = "RainfallRunoff_UseLocalRainfall";
    }

    public static class CrossSectionSyrofenFields
    {
        public const string Physical_ManningsN = "Physical_ManningsN";
        public const string Physical_InvertElevation = "Physical_InvertElevation";
        public const string Physical_Material = "Physical_Material";
    }

    public static class SectionFields
    {
        public const string CxDataType = "CxDataType";
    }
}
