namespace Syrofen.Calculations.Melrevik.Domain
{
    /// <summary>
    /// The result record type name of the GVF conduit results (GVFConduitRecordDataBroker).
    /// </summary>
    public static class GVFConduitReporterRegistry
    {
        public const string TypeName = "GVFConduitResults";
    }
}
