namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// The node types that the workspace customization tree passes as ints when it adds an
    /// element.
    /// </summary>
    public static class WorkspaceCustomizationTreeNodeModelTypes
    {
        public const int VisibilityRule = (int)WorkspaceCustomizationNodeType.Rule;
    }
}
