/*
 * Holds the names of standard alternatives as string constants: a first group of four HMI-prefixed
 * names, then a second group whose values equal their member names.
 */
namespace Syrofen.Domain
{
    /// <summary>
    /// It has only const members, so the strings compile into callers and the struct itself carries
    /// no instance state.
    /// </summary>
    public struct StandardAlternativeName
    {
        /// <summary>
        /// These four values differ from their member names: HmiGeometry holds HmiDataSetGeometry,
        /// and the other three use an upper-case HMI prefix, so a comparison has to use the value,
        /// not the member name.
        /// </summary>
        public const string HmiGeometry = "HmiDataSetGeometry";
        public const string HmiTopology = "HMIDataSetTopology";
        public const string HmiActiveTopology = "HMIActiveTopology";
        public const string HmiUserDefinedExtensions = "HMIUserDefinedExtensions";

        /// <summary>
        /// From here each value is the member name spelled exactly.
        /// </summary>
        public const string Physical = "Physical";
        public const string BoundaryCondition = "BoundaryCondition";
        public const string InitialCondition = "InitialCondition";
        public const string Hydrologic = "Hydrologic";
        public const string Output = "Output";
        public const string RainfallRunoff = "RainfallRunoff";
        public const string WaterQuality = "WaterQuality";
        public const string SanitaryLoading = "SanitaryLoading";
        public const string InfiltrationAndInflow = "InfiltrationAndInflow";
        public const string Scada = "Scada";
        public const string Demand = "Demand";
        public const string InitialSettings = "InitialSettings";
        public const string Operational = "Operational";
        public const string Age = "Age";
        public const string Constituent = "Constituent";
        public const string Trace = "Trace";
        public const string FireFlow = "FireFlow";
        public const string EnergyCost = "EnergyCost";
        public const string PressureDependentDemand = "PressureDependentDemand";
        public const string PipeBreak = "PipeBreak";
        public const string Flushing = "Flushing";
        public const string CapitalCost = "CapitalCost";
        public const string Headloss = "Headloss";
        public const string Design = "Design";
        public const string SystemFlows = "SystemFlows";
        public const string Hammer = "Hammer";
        public const string Conflict = "Conflict";
        public const string NetworkData = "NetworkData";
        public const string Surface = "Surface";
    }
}
