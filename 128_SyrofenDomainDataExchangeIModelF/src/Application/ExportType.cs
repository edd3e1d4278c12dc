namespace Syrofen.Domain.DataExchange.IModel.Forms.Application
{
    /// <summary>
    /// The file format FlexTables are exported to.
    /// </summary>
    public enum ExportType
    {
        CommaDelimitedFile,
        Excel
    }
}
