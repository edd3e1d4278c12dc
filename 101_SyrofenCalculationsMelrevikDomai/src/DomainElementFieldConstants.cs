namespace Syrofen.Calculations.Melrevik.Domain
{
    /// <summary>
    /// Names of the topology fields the result connection reads.
    /// </summary>
    public static class DomainElementFieldConstants
    {
        public const string HMIActiveTopologyIsActive = "HMIActiveTopologyIsActive";
        public const string HMITopologyStartNodeID = "HMITopologyStartNodeID";
    }

    /// <summary>
    /// Names of the tables (alternatives) that hold those fields.
    /// </summary>
    public static class DomainElementTableNameConstants
    {
        public const string HMIActiveTopology = "HMIActiveTopology";
        public const string HMIDataSetTopology = "HMIDataSetTopology";
    }
}
