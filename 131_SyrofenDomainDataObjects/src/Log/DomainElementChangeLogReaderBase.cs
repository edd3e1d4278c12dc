/*
 * Holds the SQLite connection and schema definition that change-log readers share. It supplies
 * commands bound to that connection, a lazily created TextRetriever, and single-column primary-key
 * setup, leaving the row-loading step to subclasses through the abstract ReadLog.
 */
#region Using Directives

using System.Data;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.SQLite;

#endregion

namespace Syrofen.Domain.DataObjects.Log
{
    public abstract class DomainElementChangeLogReaderBase 
    {
        #region Instance Variables

        TextRetriever _textRetriever;

        #endregion
        
        #region Constructors
        
        public DomainElementChangeLogReaderBase(SQLiteConnection logConnection, DomainElementChangeLogSchemaDefinition schemaDefinition) {
            LogConnection = logConnection;
            SchemaDefinition = schemaDefinition;
        }

        #endregion

        #region Protected Properties

        protected SQLiteConnection LogConnection { get; private set; }
        protected DomainElementChangeLogSchemaDefinition SchemaDefinition { get; private set; }
        /// <summary>
        /// The TextRetriever is created on first use and reused afterward.
        /// </summary>
        protected TextRetriever TextRetriever {
            get {
                if(_textRetriever == null) {
                    _textRetriever = new TextRetriever();
                }
                
                return _textRetriever;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Subclasses fill changeLogTable from the rows that sql returns, recording each row's ID
        /// in rowids. totalcount scales progress.
        /// </summary>
        protected abstract void ReadLog(DataTable changeLogTable, IDomainDataSet domainDataSet, IProcessInProgress process, int totalcount, HmIDCollection rowids, string sql, IDomainElementChangeLogDataRowLoader dataRowLoader);

        protected SQLiteCommand NewSQLiteCommand(string sql){ 
            // Every command runs on the shared log connection, which the caller must have opened.
            return new SQLiteCommand(sql, LogConnection); 
        }

        protected void SetPrimaryKey(DataTable dataTable, string columnName) {
            // Replaces any existing key with this single column.
            dataTable.PrimaryKey = new DataColumn[] { dataTable.Columns[columnName] };
        }

        #endregion
    }
}
