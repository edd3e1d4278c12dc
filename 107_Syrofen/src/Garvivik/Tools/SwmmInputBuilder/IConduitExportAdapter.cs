/*
 * Conduit exporter adapter adding a pond outlet ID, a complex-control flag and a control element
 * adapter.
 */
using Syrofen.Domain;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public interface IConduitExportAdapter : IElementExporterAdapter
    {
        int GetPondOutletID();
        bool IsOnlyComplexControlStructure { get; }
        ControlElementInputAdapter ControlElementAdapter { get; }
    }
}
