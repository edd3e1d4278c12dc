namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    /// <summary>
    /// The graphs a graph or data table section names: a graph saved in the project, or one made
    /// on the fly from an element's fields (GraphSectionElement's and DataTableSectionElement's
    /// GraphType 0 and 1).
    /// </summary>
    public static class ModelGraphInfo
    {
        public enum GraphType
        {
            SAVED = 0,
            ON_THE_FLY = 1
        }
    }
}
