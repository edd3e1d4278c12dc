/*
 * Two file-transfer signals, each tied to the lowercase name in its Name attribute.
 */
namespace Bentley.Collaboration.Core.Models
{
    public enum FileTransferExtensionItemType
    {
        [Matrix.Attributes.Name("cancel")]
        Cancel,
        [Matrix.Attributes.Name("deny")]
        Deny
    }
}
