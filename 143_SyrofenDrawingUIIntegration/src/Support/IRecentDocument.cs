/*
 * Interface extending ILabeled with a read-only document specification and tooltip text.
 */
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support
{
    public interface IRecentDocument : ILabeled 
    {
        SyrofenDocumentSpecification DocumentSpecification { get; }

        string Tooltip { get; }
    }
}
