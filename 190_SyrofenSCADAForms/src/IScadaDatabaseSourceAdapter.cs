/*
 * Extends the SCADA source adapter and IAdvancedSQL with database access: the database connection,
 * its connection string, the available columns and tables, and settable source path, table name
 * and persistence string.
 */
#region Imports

using Syrofen.SCADA.Domain;

#endregion

namespace Syrofen.SCADA.Forms
{
    public interface IScadaDatabaseSourceAdapter : IScadaSourceAdapter, IAdvancedSQL
    {
        #region Methods (4) 

        // Public Methods (4) 

        IDatabaseDataSourceConnection GetDBConnection();

        string GetConnectionString();

        ColumnInfo[] GetAvailableColumns();
        string[] GetTables();

        #endregion Methods 

        #region Properties (3) 
		
		string DatabaseSourcePath { get; set; }

        string ProjectWisePersistenceSerializeString { get; set; }

        string TableName { get; set; }

        #endregion Properties 
    }
}
