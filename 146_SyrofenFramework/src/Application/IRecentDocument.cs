/*
 * Describes a labeled recent document with its document specification and tooltip text.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{

    public interface IRecentDocument : ILabeled
    {
        SyrofenDocumentSpecification DocumentSpecification { get; }
        string Tooltip { get; }
    }
}
