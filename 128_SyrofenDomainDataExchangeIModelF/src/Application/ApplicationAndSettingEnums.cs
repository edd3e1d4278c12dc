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
        Excel,
        // The modes 141's flex-table publish and mobile-map publish actions open the form in.
        Filtered = 201,
        Mobile2D = 202
    }

    public enum FlexTableType
    {
        Project,
        Shared,
        Predefined,
        Default
    }
}
