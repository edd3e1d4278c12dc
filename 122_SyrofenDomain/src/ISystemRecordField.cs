/*
 * Declares a field that reports the alternative type it belongs to.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    public interface ISystemRecordField : IField
    {
        IAlternativeType AlternativeType { get; }
    }
}
