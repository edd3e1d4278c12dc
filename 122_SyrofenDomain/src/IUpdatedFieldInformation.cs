/*
 * Describes one field update: old and new names, new source, update kind and whether it is a
 * result field.
 */
namespace Syrofen.Domain
{
    public interface IUpdatedFieldInformation
    {
        string OldFieldName { get; }
        string NewFieldName { get; }
        string NewSource { get; }
        FieldUpdateTypeEnum FieldUpdateType { get; }
        bool IsResultField { get; }
    }
}
