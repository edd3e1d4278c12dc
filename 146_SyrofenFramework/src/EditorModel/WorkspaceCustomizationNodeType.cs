/*
 * Node kinds in the workspace customization tree: element types, categories, fields and rules.
 */
namespace Syrofen.Framework.EditorModel
{
    public enum WorkspaceCustomizationNodeType
    {
        ElementType,
        Category,
        Field,
        Rule
    }
}
