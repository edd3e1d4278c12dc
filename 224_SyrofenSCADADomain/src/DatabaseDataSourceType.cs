/*
 * Lists the database kinds a data source can use: Excel and Access file versions, plus ODBC,
 * OLEDB, SQL Server and Oracle connections. Each member carries display text in a
 * DescriptionAttribute, which can be read through reflection.
 */
using System.ComponentModel;

namespace Syrofen.SCADA.Domain
{
    public enum DatabaseDataSourceType
    {
        /// <summary>
        /// Numbering starts at 1, so the zero default of this enum matches no listed source.
        /// </summary>
        [DescriptionAttribute("Excel 3.0")]
        Excel30 = 1,
        [DescriptionAttribute("Excel 4.0")]
        Excel40,
        [DescriptionAttribute("Excel 95/5.0 (5.0)")]
        Excel50,
        [DescriptionAttribute("Excel 2003/XP/2000/97 (8.0)")]
        Excel80,
        [DescriptionAttribute("Excel 2007 (12.0)")]
        Excel120,

        [DescriptionAttribute("Access 2.0")]
        Access20,
        [DescriptionAttribute("Access 97/7.0 (3.0)")]
        Access30,
        [DescriptionAttribute("Access 2003/2002/2000 (4.0)")]
        Access40,
        [DescriptionAttribute("Access 2007 (12.0)")]
        Access120,

        [DescriptionAttribute("ODBC Source")]
        OdbcConnection,
        [DescriptionAttribute("OLEDB Source")]
        OleDbConnection,

        [DescriptionAttribute("SQL Server Source")]
        SqlConnection,

        [DescriptionAttribute("Oracle Source")]
        OracleConnection
    }
}
