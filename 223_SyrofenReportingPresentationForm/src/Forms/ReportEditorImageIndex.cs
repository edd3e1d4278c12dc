namespace Syrofen.Reporting.Presentation.Forms.Forms
{
    /// <summary>
    /// The images of the report tree's toolbar, in the order the editor adds them to its list.
    /// </summary>
    public enum RptTreeContextMenuImageIndex
    {
        New,
        Delete,
        Duplicate,
        ShiftUp,
        ShiftDown,
        ExpandAll,
        CollapseAll
    }

    /// <summary>
    /// The images of the editor's main toolbar, in the order the editor adds them to its list.
    /// </summary>
    public enum RptToolbarContextMenuImageIndex
    {
        New,
        Import,
        Export,
        GenerateReport,
        Help
    }
}
