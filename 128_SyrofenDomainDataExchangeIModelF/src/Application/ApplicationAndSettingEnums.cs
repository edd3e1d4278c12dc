namespace Syrofen.Domain.DataExchange.IModel.Forms.Application
{
    /// <summary>
    /// Which elements an export covers.
    /// </summary>
    public enum Selections
    {
        All,
        CurrentSelection,
        SelectionSet
    }

    public enum ExportMode
    {
        i_model,
        Excel
    }

    public enum FlexTableType
    {
        Project,
        Shared,
        Predefined,
        Default
    }
}
