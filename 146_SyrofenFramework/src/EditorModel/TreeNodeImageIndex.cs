namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Indices into the query tree's image list, which holds, in order: the query manager root,
    /// a query, a closed folder, a protected query and the unavailable mark (QueryTreeNodeModel
    /// and QueryTreeEditorModel give the query and unavailable images by number).
    /// </summary>
    public enum TreeNodeImageIndex
    {
        RootQueryMgr = 0,
        QueryFolder = 2
    }
}
