/*
 * Extends IDataSource for database tables, naming the signal fields and listing available columns.
 */
using System.Collections.Generic;

namespace Syrofen.SCADA.Domain
{
    public interface IDatabaseDataSource : IDataSource
    {

        /// <summary>
        /// Hides the inherited Connection with a database-typed one, so implementers must provide
        /// both.
        /// </summary>
        IDatabaseDataSourceConnection Connection { get; }

        DatabaseDataSourceFormat SourceFormat { get; set; }
        string SignalNameField { get; }
        string SignalValueField { get; }
        string SignalDateTimeField { get; }
        string SignalQuestionableField { get; }

        IEnumerable<ColumnInfo> GetAvailableColumns();

    }
}
