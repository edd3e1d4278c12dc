namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Root is 0. Tree nodes of this type default to Root when unset.
    /// </summary>
    public enum GraphTreeNodeType
    {
        Root,
        Graph,
        Folder,
        // A column of a graph's data, which the custom report editor's graph paths (223) skip.
        Column
    };
}
