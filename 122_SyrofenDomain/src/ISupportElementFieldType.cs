/*
 * Declares a field type that names its support element type and table.
 */
namespace Syrofen.Domain
{
    public interface ISupportElementFieldType : IFieldType
    {
        ISupportElementType SupportElementType { get; }
        string TableName { get; }
    }
}
