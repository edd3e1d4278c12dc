/*
 * Builds the ACE OLE DB connection string for an Excel 8.0 workbook.
 */
namespace Syrofen.SCADA.Domain
{
    public class Excel80DataSourceConnection : ExcelDataSourceConnectionBase
    {
        public Excel80DataSourceConnection(string dataSourcePath)
            : base(dataSourcePath)
        {
        }

        protected override string BuildConnectionString()
        {
            // HDR=Yes reads the first row as column names and IMEX=1 reads mixed-type columns as
            // text; quotes keep the inner semicolon.
            return ConnectionConstants.MS_ACE_OLEDB_PROVIDER +
                    ConnectionConstants.DATA_SOURCE + DataSourcePath +
                    ConnectionConstants.EXTENDED_PROPERTIES + "\"Excel 8.0;HDR=Yes;IMEX=1\";";
        }
    }
}
