/*
 * Abstract base for node exporters to InRoads; it only forwards its arguments to the domain
 * element exporter.
 */
using System.Runtime.InteropServices;

using Syrofen.Domain;


namespace Syrofen.StormSewer.Support.InRoads.Export
{
    /// <summary>
    /// Export a Node Domain element to InRoads
    /// </summary>
    public abstract class InRoadsNodeExporter : InRoadsDomainElementExporter
    {
        /// <summary>
        /// The sync flag is marshalled as a one-byte value for unmanaged callers.
        /// </summary>
        public InRoadsNodeExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, [MarshalAs(UnmanagedType.U1)] bool syncMode)
            : base(proj, processor, dataSet, syncMode)
        {
        }
    }
}
