using Syrofen.UserDataExtensions.Domain;

namespace Syrofen.UserDataExtensions.EditorModel
{
    /// <summary>
    /// The values of ITreeNodeModel.Type for the nodes of the UDX tree: an element type, which
    /// only groups fields, or a user field.
    /// </summary>
    public sealed class TreeNodeModelType
    {
        private TreeNodeModelType()
        {
        }

        public const int Categorical = (int)TreeNodeType.DomainElementType;

        public const int UDXField = (int)TreeNodeType.UserDataExtensionField;
    }
}
