using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections.Specialized;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Static utility class to handle interaction with the .NET SQL client
	/// </summary>
	/// <remarks>
	/// Generally speaking, this class shoud only be called when provider is a SqlClient.
	/// </remarks>
	public sealed class SqlClientLibrary
	{
		//////////////////////////////////////////////////////////////////////
		// Data
		//////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Shorter command timeout.
		/// </summary>
		static readonly int SHORT_COMMAND_TIMEOUT = 5;


		/// <summary>
		/// Batch separator.
		/// </summary>
		static readonly string BATCH_SEPARATOR = "GO";


		/// <summary>
		/// Security mode for now is always assumed to be Windows Authentication.
		/// </summary>
		static readonly string STANDARD_SECURITY = "sspi";



		//////////////////////////////////////////////////////////////////////
		// Static methods.
		//////////////////////////////////////////////////////////////////////


		/// <summary>
		/// Adds a value parameter for the value attribute on a SqlCommand.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="type"></param>
		/// <param name="textLength"></param>
		/// <remarks>By adding parameters with a SqlCommand, the command can be executed for performance benefits.</remarks>
		public static void AddValueParameter( SqlCommand command, FieldDataType type, int textLength )
		{
			AddValueParameter( command, "@AttributeValue", type, textLength );
		}


		/// <summary>
		/// Adds a value parameter for the specified parameter name.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="type"></param>
		/// <param name="textLength"></param>
		/// <remarks>By adding parameters with a SqlCommand, the command can be executed for performance benefits.</remarks>
		public static void AddValueParameter( SqlCommand command, string paramName, FieldDataType type, int textLength )
		{
			switch( type )
			{
				case FieldDataType.Integer:
					command.Parameters.Add( paramName, SqlDbType.Int );
					break;
				case FieldDataType.Real:
					command.Parameters.Add( paramName, SqlDbType.Float );
					break;
				case FieldDataType.DateTime:
					command.Parameters.Add( paramName, SqlDbType.DateTime );
					break;
				case FieldDataType.Boolean:
					command.Parameters.Add( paramName, SqlDbType.Bit );
					break;
				case FieldDataType.Text:
					command.Parameters.Add( paramName, SqlDbType.NVarChar, textLength );
					break;
				case FieldDataType.LongText:
					command.Parameters.Add( paramName, SqlDbType.NVarChar );
					break;
				case FieldDataType.LongBinary:
					command.Parameters.Add( paramName, SqlDbType.Image );
					break;
				case FieldDataType.Referenced:
					command.Parameters.Add( paramName, SqlDbType.Int );
					break;
				default:
					throw new ArgumentOutOfRangeException( "type", TextManager.Current[ "ex_UnsupportedAttributeType" ] );
			}
		}



		public static StringCollection AllDatabases( SqlConnection aconnection )
		{
			// Lists every database on the server, system databases included.
			SqlCommand cmd		= new SqlCommand( "SELECT name FROM master..sysdatabases", aconnection );
			StringCollection sc	= new StringCollection();

			if( aconnection.State!=ConnectionState.Open )
				aconnection.Open();

			SqlDataReader r		= cmd.ExecuteReader();
			try
			{ 
				while( r.Read() )
					sc.Add( r.GetString( 0 ) );
			}
			finally
			{
				r.Close();
			}

			return sc;
		}


		/// <summary>
		/// Import a datatable into the current database, via an open connection.
		/// </summary>
		/// <param name="adatatable"></param>
		/// <param name="asqlconnection"></param>
		/// <returns></returns>
		public static int BulkInsert( DataTable adatatable, SqlConnection asqlconnection )
		{
			// Produce a delimited text file version of our data.
			string stringFileDataTable = WriteBulkDataFile( adatatable );

			// Build up the bulk insert sql command.
			string stringBulkInsert = "BULK INSERT " + adatatable.TableName + " FROM '" + stringFileDataTable + "' WITH ( KEEPNULLS, TABLOCK )";

			// Execute the command.
			SqlCommand sqlcommandBulkInsert = new SqlCommand( stringBulkInsert, asqlconnection );
			// The command uses the default timeout, not the short one, so large loads are not cut
			// off after 5 seconds.
			int ret = sqlcommandBulkInsert.ExecuteNonQuery();

			// Clean up (physically) after ourselves.
			adatatable.AcceptChanges();
			File.Delete( stringFileDataTable );

			return ret;
		}


		/// <summary>
		/// Creates a database.
		/// </summary>
		/// <param name="asServer"></param>
		/// <param name="asDatabase"></param>
		public static void CreateDatabase( string asServer, string asDatabase )
		{
			// Pooling is on, and no database is named, so the connection uses the login's default
			// database.
			SqlConnection sqlconnection = NewSqlConnection( asServer, null, true );
			try
			{
				CreateDatabase( asDatabase , sqlconnection );
			}
			finally
			{
				sqlconnection.Close();
			}
		}


		/// <summary>
		/// Create the database.
		/// </summary>
		public static void CreateDatabase( string asDatabase, SqlConnection aconnection )
		{
			if( aconnection.State != ConnectionState.Open )
				aconnection.Open();

			SqlCommand sqlcommandCreateDatabase = new SqlCommand( "CREATE DATABASE " + asDatabase, aconnection );
			sqlcommandCreateDatabase.ExecuteNonQuery();
		}


		/// <summary>
		/// Create a SQL server database and populate it with a SQL script.
		/// </summary>
		/// <param name="asDatabase">The database name.</param>
		/// <param name="asPathScript">The script path.</param>
		/// <param name="aconnection">The connection.</param>
		/// <remarks>
		/// Even if we want our code to explicitly reference the provider, we
		/// still have to share concepts like SQL, or database.
		/// </remarks>
		public static void CreateDatabaseAndExecuteDdlScript( string asDatabase, string asPathScript, SqlConnection aconnection )
		{
			// Create the database.
			CreateDatabase( asDatabase, aconnection );

			// Make the database active.
			ExecuteCommandNonQuery( "USE " + asDatabase, aconnection );

			// Import the schema script.
			ExecuteDdlScript( asPathScript, aconnection );
		}


		/// <summary>
		/// Drops a database without making any assumptions about the schema.
		/// </summary>
		/// <param name="asServer">Name of the SQL server.</param>
		/// <param name="asDatabase">Name of the database to drop.</param>
		public static void DropDatabase( string asServer, string asDatabase )
		{
			SqlConnection sqlconnection = NewSqlConnection( asServer, null, true );
			try
			{
				sqlconnection.Open();

				// DROP DATABASE fails if other connections still use the database, and pooled
				// connections can keep it in use.
				SqlCommand sqlcommandDropDatabase = new SqlCommand( "DROP DATABASE " + asDatabase, sqlconnection );
				sqlcommandDropDatabase.ExecuteNonQuery();
			}
			finally
			{
				sqlconnection.Close();
			}
		}



		/// <summary>
		/// Executes command non query.
		/// </summary>
		public static void ExecuteCommandNonQuery( string asServer, string asDatabase, string asCommand, bool aboolPooling )
		{
			SqlConnection sqlconnection = NewSqlConnection( asServer, asDatabase, aboolPooling );
			try
			{
				ExecuteCommandNonQuery( asCommand, sqlconnection );
			}
			finally
			{
				sqlconnection.Close();
			}
		}


		/// <summary>
		/// Executes command non query.
		/// </summary>
		public static void ExecuteCommandNonQuery( string asCommand, SqlConnection aconnection )
		{
			if( aconnection.State != ConnectionState.Open )
				aconnection.Open();

			SqlCommand sqlcommand = new SqlCommand( asCommand, aconnection );
			sqlcommand.CommandTimeout = SHORT_COMMAND_TIMEOUT;
			sqlcommand.ExecuteNonQuery();
		}


		/// <summary>
		/// Executes the file as a series of DDL commands in the order they are
		/// received.
		/// </summary>
		/// <param name="asPathScript"></param>
		/// <param name="aconnection"></param>
		public static void ExecuteDdlScript( string asPathScript, SqlConnection aconnection )
		{
			StreamReader streamReader = File.OpenText( asPathScript );
			try
			{
				ExecuteDdlScript( streamReader, aconnection );
			}
			finally
			{
				streamReader.Close();
			}
		}


		/// <summary>
		/// Same as above, but we pass a text stream rather than a file path.
		/// </summary>
		public static void ExecuteDdlScript( StreamReader astreamreader, SqlConnection aconnection )
		{
			string stringCommand = string.Empty;

			for( string stringLine = astreamreader.ReadLine(); stringLine != null; stringLine = astreamreader.ReadLine() )
			{
				// Only a line that is just "GO", ignoring case and spaces, ends a batch. Text
				// after the last GO is never executed, so the script must end with GO.
				if( !StringLibrary.EqualsIgnoreCase( stringLine.Trim(), BATCH_SEPARATOR ) )
					stringCommand += stringLine + "\n";
				else
				{
					ExecuteCommandNonQuery( stringCommand, aconnection );
					stringCommand = string.Empty;
				}
			}
		}


		/// <summary>
		/// Creates a new connection to any of our supported SQL servers.
		/// </summary>
		/// <param name="asServer">Server name.</param>
		/// <param name="asDatabase">Database name.</param>
		/// <param name="aboolPooling">True fpr connection pooling.</param>
		public static SqlConnection NewSqlConnection( string asServer, string asDatabase, bool aboolPooling )
		{
			// Build up the connectior's string.
			string stringConnection =	"Connect Timeout=" + SHORT_COMMAND_TIMEOUT +
										";Integrated Security=" + STANDARD_SECURITY +
										";Pooling=" + ( aboolPooling ? "true" : "false" ) +
										";Server=" + asServer;

			// A blank database name leaves out Database=, so the login's default database is used.
			if( !StringLibrary.IsBlank( asDatabase ) )
				stringConnection += ";Database=" + asDatabase;

			// Create it.
			return new SqlConnection( stringConnection );
		}


		//////////////////////////////////////////////////////////////////////
		//	Helper methods
		//////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Produce a delimited text file version of the datatable.
		/// </summary>
		static string WriteBulkDataFile( DataTable adatatable )
		{
			// Get a file to write out the delimited data.
			string stringFilePath = Path.GetTempFileName();
			StreamWriter streamwriter = new StreamWriter( stringFilePath );

			// The first column is replaced by a running row number starting at 0, counted over
			// added rows only.
			int index = 0;

			// Write out the datatable in text delimited form.
			for( int i = 0; i < adatatable.Rows.Count; ++i )
			{
				DataRow datarow = adatatable.Rows[ i ];
				if( datarow.RowState == DataRowState.Added )
				{
					streamwriter.Write( index );

					// Skip the first column, since its the identifier.
					for( int j = 1 ; j < adatatable.Columns.Count ; ++j )
					{
						// Every value is preceded by a tab, the field terminator BULK INSERT reads,
						// so none follows the last one; nulls are written as empty text.
						streamwriter.Write( '\t' );
						streamwriter.Write( datarow[ j ] );
					}

					streamwriter.WriteLine();
					++index;
				}
			}

			streamwriter.Close();

			return stringFilePath;
		}



		//////////////////////////////////////////////////////////////////////
		// CTOR
		//////////////////////////////////////////////////////////////////////

		private SqlClientLibrary()
		{
		}
	}
}
