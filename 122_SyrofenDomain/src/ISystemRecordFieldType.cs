/*
 * Declares a field type that reports its alternative type.
 */
namespace Syrofen.Domain
{
    public interface ISystemRecordFieldType : IFieldType
    {
        IAlternativeType AlternativeType { get; }
    }
}
