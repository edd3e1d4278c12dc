/*
 * Column name constants for the schema version table, including its rowid column.
 */
using System;
namespace Syrofen.Domain.DataObjects.Log
{
    public struct VersionTableColumnNames
    {
        public const string RowID = "rowid";
        public const string Version = "Version";
    }
}
