namespace Syrofen.Domain.DataExchange.IModel.Forms.Application
{
    /// <summary>
    /// The file format FlexTables are exported to (declared nowhere in the first commit; written from its callers).
    /// </summary>
    public enum ExportType
    {
        CommaDelimitedFile,
        Excel
    }
}
