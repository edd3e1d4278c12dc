namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Root is 0. Tree nodes of this type default to Root when unset.
    /// </summary>
    public enum GraphTreeNodeType
    {
        Root,
        Graph,
        Folder
    };
}
