using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Globalization;
using System.Reflection;

using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Static OLE DB library.
	/// </summary>
	public sealed class OleDbLibrary
	{
		/// <summary>
		/// Jet SQL comment prefix.
		/// </summary>
		const string JET_SQL_COMMENT = "--";

		/// <summary>
		/// Prototype Jet database resource.
		/// </summary>
		static readonly string PROTOTYPE_DATABASE_RESOURCE_PATH = "Syrofen.Support.Resources.Prototype.mdb";

		/// <summary>
		/// Shorter command timeout.
		/// </summary>
		static readonly int SHORT_COMMAND_TIMEOUT = 5;


		/// <summary>
		/// The 64-bit provider name, chosen when the process runs with 8-byte pointers.
		/// </summary>
		static readonly string ACE_CONNECTION_STRING = "Microsoft.ACE.OLEDB.12.0";
		static readonly string JET_CONNECTION_STRING = "Microsoft.JET.OLEDB.4.0";

		/// <summary>
		/// Adds a value parameter for the value attribute on an OleDbCommand.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="type"></param>
		/// <param name="textLength"></param>
		/// <remarks>By adding parameters with an OleDbCommand, the command can be executed for performance benefits.</remarks>
		public static void AddValueParameter( OleDbCommand command, FieldDataType type, int textLength )
		{
			// Uses "@AttributeValue" as the parameter name, the one that attribute value commands
			// bind to.
			AddValueParameter( command, "@AttributeValue", type, textLength );
		}


		/// <summary>
		/// Adds a value parameter for the specified parameter name.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="type"></param>
		/// <param name="textLength"></param>
		/// <remarks>By adding parameters with an OleDbCommand, the command can be executed for performance benefits.</remarks>
		public static void AddValueParameter( OleDbCommand command, string paramName, FieldDataType type, int textLength )
		{
			switch( type )
			{
				case FieldDataType.Integer:
					command.Parameters.Add( paramName, OleDbType.Integer );
					break;
				case FieldDataType.Real:
					command.Parameters.Add( paramName, OleDbType.Double );
					break;
				case FieldDataType.DateTime:
					command.Parameters.Add( paramName, OleDbType.Date );
					break;
				case FieldDataType.Boolean:
					command.Parameters.Add( paramName, OleDbType.Boolean );
					break;
				case FieldDataType.Text:
					// Only Text is given a length, so textLength has no effect for the other
					// types.
					command.Parameters.Add( paramName, OleDbType.VarWChar, textLength );
					break;
				case FieldDataType.LongText:
					command.Parameters.Add( paramName, OleDbType.VarWChar );
					break;
				case FieldDataType.LongBinary:
					command.Parameters.Add( paramName, OleDbType.LongVarBinary );
					break;
				case FieldDataType.Referenced:
					command.Parameters.Add( paramName, OleDbType.Integer );
					break;
				default:
					// The Referenced case above is stored as an integer, like Integer; any other
					// type throws here.
					throw new ArgumentOutOfRangeException( "type", TextManager.Current[ "ex_UnsupportedAttributeType" ] );
			}
		}


		/// <summary>
		/// Creates a Jet Database from the resource.
		/// </summary>
		public static void CreateJetDatabase( string asPathDatabase )
		{
			// Copying a prototype file is how the database gets made, so an existing file at this
			// path is replaced.
			ReflectionLibrary.ExtractResource( Assembly.GetExecutingAssembly(), PROTOTYPE_DATABASE_RESOURCE_PATH, asPathDatabase );
		}


		/// <summary>
		/// Creates a Jet Database from the resource and executes the the DDL script.
		/// </summary>
		/// <param name="asPathDatabase">Database path.</param>
		/// <param name="asPathScript">Script path.</param>
		/// <param name="ailistConstraint"></param>
		public static void CreateJetDatabaseAndExecuteDdlScript( string asPathDatabase, string asPathScript, IList ailistConstraint )
		{
			// Create the database.
			CreateJetDatabase( asPathDatabase );

			// Import the schema script.
			ExecuteJetDdlScriptFile( asPathScript, asPathDatabase, ailistConstraint );
		}


		/// <summary>
		/// Drops a Jet database.
		/// </summary>
		public static void DropJetDatabase( string asPathDatabase )
		{
			File.Delete( asPathDatabase );
		}


		/// <summary>
		/// Executes command non query.
		/// </summary>
		public static void ExecuteCommandNonQuery( string asPathDatabase, string asCommand )
		{
			OleDbConnection oleDbConnection = NewOleDbJetConnection( asPathDatabase );
			try
			{
				ExecuteCommandNonQuery( asCommand, oleDbConnection );
			}
			finally
			{
				oleDbConnection.Close();
			}
		}


		/// <summary>
		/// Executes command non query.
		/// </summary>
		public static void ExecuteCommandNonQuery( string asCommand, OleDbConnection aconnection )
		{
			if( aconnection.State != ConnectionState.Open )
				aconnection.Open();

			OleDbCommand oleDbCommand = new OleDbCommand( asCommand, aconnection );
			// Every script statement gets a 5-second timeout, so a statement that runs longer
			// fails the script.
			oleDbCommand.CommandTimeout = SHORT_COMMAND_TIMEOUT;
			oleDbCommand.ExecuteNonQuery();
		}


		/// <summary>
		/// Executes the file as a series of DDL commands in the order they are
		/// received.
		/// </summary>
		public static void ExecuteJetDdlScriptFile( string asPathScript, string asPathDatabase, IList ailistConstraint )
		{
			// The reader is closed even if a statement fails; statements before the failing one
			// stay applied.
			StreamReader streamReader = File.OpenText( asPathScript );
			try
			{
				ExecuteJetDdlScript( streamReader, asPathDatabase, ailistConstraint );
			}
			finally
			{
				streamReader.Close();
			}
		}


		/// <summary>
		/// Executes the steam as a series of DDL commands in the order they are
		/// received.
		/// </summary>
		public static void ExecuteJetDdlScript( StreamReader astreamreader, string asPathDatabase, IList ailistConstraint )
		{
			OleDbConnection oleDbConnection = NewOleDbJetConnection( asPathDatabase );
			try
			{
				ExecuteDdlScript( astreamreader, oleDbConnection, ailistConstraint );
			}
			finally
			{
				oleDbConnection.Close();
			}
		}


		/// <summary>
		/// Executes the file as a series of DDL commands in the order they are
		/// received.
		/// </summary>
		public static void ExecuteDdlScript( StreamReader astreamreader, OleDbConnection aconnection, IList ailistConstraint )
		{
			ArrayList arrayCommand = new ArrayList();
			ArrayList arrayError = new ArrayList();
			// Parsing runs on the whole script before any statement is executed, so a statement
			// recognized as a constraint goes to the constraint list and is never run here.
			ParseDdlScript( astreamreader, arrayCommand, ailistConstraint, arrayError );
			foreach( string sql in arrayCommand )
				ExecuteCommandNonQuery( sql, aconnection );
		}


		/// <summary>
		/// Parses a DDL script resource.
		/// </summary>
		public static void ParseDdlScriptResource( string asPathScript, Assembly aassembly, IList ailistCommand, IList ailistConstraint, IList ailistError )
		{
			Stream streamResource = aassembly.GetManifestResourceStream( asPathScript );
			using( StreamReader streamReader = new StreamReader( streamResource ) )
				ParseDdlScript( streamReader, ailistCommand, ailistConstraint, ailistError );
		}


		/// <summary>
		/// Uses constraint information in a SQL statement to populate a list of constraints.
		/// </summary>
		/// <remarks>
		/// Details of constraint parsing and conventions:
		/// 
		/// The constraints MUST be the only thing on a line.
		/// The constraints must use the "alter table [table] add constraint [constraint]"
		/// syntax.  We don't support any other syntaxes.
		/// </remarks>
		public static void ParseDdlCommand( string astringSql, IList ailistCommand, IList ailistConstraint, IList ailistError )
		{
			// With no constraint list, foreign key statements are treated as ordinary commands and
			// executed.
			if( ailistConstraint != null )
			{
				// Kludge: We parse the constraint individually, we don't support composite constraints.
				IConstraintDefinition constraintfk;
				// The whole statement is tested against the foreign key pattern, which takes one
				// column per side, so a composite key does not match and is kept as a command.
				if( ( constraintfk = ParseConstraint( astringSql ) ) != null )
				{
					ailistConstraint.Add( constraintfk );
					return;
				}
			}
			ailistCommand.Add( astringSql );
		}


		/// <summary>
		/// Parses a DDL script.
		/// </summary>
		public static void ParseDdlScript( StreamReader astreamreader, IList ailistCommand, IList ailistConstraint, IList ailistError )
		{
			// Lines are joined with "\n" until a blank or "--" comment line ends the statement, so
			// there must be no blank line inside a statement.
			string stringCommand = string.Empty;

			for( string stringLine = astreamreader.ReadLine(); stringLine != null; stringLine = astreamreader.ReadLine() )
			{
				if( !IsBlankOrCommentLine( stringLine ) )
					stringCommand += stringLine + "\n";
				else if( !StringLibrary.IsBlank( stringCommand ) )
				{
					ParseDdlCommand( stringCommand, ailistCommand, ailistConstraint, ailistError );
					stringCommand = string.Empty;
				}
			}

			// Command ended by end-of-file without a separator.
			if( !StringLibrary.IsBlank( stringCommand ) )
				ParseDdlCommand( stringCommand, ailistCommand, ailistConstraint, ailistError );
		}


		/// <summary>
		/// Creates a data adapter for the specified table.
		/// </summary>
		/// <param name="aconnection">An OleDbConnection</param>
		/// <param name="asTable">A table name</param>
		/// <returns>A DbDataAdapater.</returns>
		/// <remarks>Creates a data adapter with all table columns of the specified table for all table rows.</remarks>
		public static DbDataAdapter NewDataAdapterForTable( OleDbConnection aconnection, string asTable )
		{
			return NewDataAdapterForTable( aconnection, asTable, null, null );
		}


		/// <summary>
		/// Creates a data adapter for the specified table using the specified clause.
		/// </summary>
		/// <param name="aconnection">An OleDbConnection.</param>
		/// <param name="asTable">A table name</param>
		/// <param name="asClause"></param>
		/// <returns>A DbDataAdapater.</returns>
		/// <remarks>Creates a data adapter with all table columns of the specified table for all table rows filtered by the specificed SQL clear.  If a clause is not provided, everything is selected, otherwise you can filter the
		/// rows provided by the data adapter.</remarks>
		public static DbDataAdapter NewDataAdapterForTable( OleDbConnection aconnection, string asTable, string asClause )
		{
			return NewDataAdapterForTable( aconnection, asTable, null, asClause );
		}


		/// <summary>
		/// Creates a data adapter for the specified table using the specified columns.
		/// </summary>
		/// <param name="aconnection">An OleDbConnection.</param>
		/// <param name="asTable">A table name</param>
		/// <param name="argsColumn">An array of column names.</param>
		/// <returns>A DbDataAdapater.</returns>
		/// <remarks>Creates a data adapter with the specified table columns of the specified table for all table rows filtered by the specificed SQL clear.  If a clause is not provided, everything is selected, otherwise you can filter the
		/// rows provided by the data adapter.</remarks>
		public static DbDataAdapter NewDataAdapterForTable( OleDbConnection aconnection, string asTable, string[] argsColumn )
		{
			return NewDataAdapterForTable( aconnection, asTable, argsColumn, null );
		}


		/// <summary>
		/// Creates a data adapter for the specified table using the specified columns using the specified clause.
		/// </summary>
		/// <param name="aconnection">An OleDbConnection.</param>
		/// <param name="asTable">A table name</param>
		/// <param name="argsColumn">An array of column names.</param>
		/// <param name="asClause"></param>
		/// <returns>A DbDataAdapater.</returns>
		/// <remarks>Creates a data adapter with the specified table columns of the specified table for all table rows filtered by the specificed SQL clear.  If a clause is not provided, everything is selected, otherwise you can filter the
		/// rows provided by the data adapter.</remarks>
		public static DbDataAdapter NewDataAdapterForTable( OleDbConnection aconnection, string asTable, string[] argsColumn, string asClause )
		{
			string stringSelect = "SELECT ";
			// A null or empty column array selects every column.
			if( ArrayLibrary.IsEmpty( argsColumn ) )
				stringSelect += "*";
			else
				stringSelect += ArrayLibrary.ToSelectList( argsColumn );	

			stringSelect += " FROM " + asTable;

			if( !StringLibrary.IsBlank( asClause ) )
				stringSelect += " " + asClause;

			OleDbDataAdapter dataadapter = new OleDbDataAdapter( stringSelect, aconnection );
			// The command builder is linked to the adapter and makes its insert, update and delete
			// commands; the brackets quote the column names.
			OleDbCommandBuilder commandbuilder = new OleDbCommandBuilder( dataadapter );
			commandbuilder.QuotePrefix    = "[";
			commandbuilder.QuoteSuffix    = "]";

			return dataadapter;
		}


		/// <summary>
		/// Creates a dataset.
		/// </summary>
		public static DataSet NewDataSet( OleDbConnection aconnection, string asTableName )
		{
			return NewDataSet( aconnection, asTableName, null, null );
		}


		/// <summary>
		/// Creates a dataset.
		/// </summary>
		public static DataSet NewDataSet( OleDbConnection aconnection, string asTableName, string[] argsColumn )
		{
			return NewDataSet( aconnection, asTableName, argsColumn, null );
		}


		/// <summary>
		/// Creates a dataset.
		/// </summary>
		public static DataSet NewDataSet( OleDbConnection aconnection, string asTableName, string asClause )
		{
			return NewDataSet( aconnection, asTableName, null, asClause );
		}


		/// <summary>
		/// Creates a dataset.
		/// </summary>
		public static DataSet NewDataSet( OleDbConnection aconnection, string asTableName, string[] argsColumn, string asClause )
		{
			DbDataAdapter dataadapter = NewDataAdapterForTable( aconnection, asTableName, argsColumn, asClause );

			DataSet dataset = new DataSet();
			// The invariant locale keeps sorting and comparison in the data set the same whatever
			// the user's culture.
			dataset.Locale	= CultureInfo.InvariantCulture;
			dataadapter.Fill( dataset, asTableName );

			return dataset;
		}


		/// <summary>
		/// Creates a data table.
		/// </summary>
		public static DataTable NewDataTable( OleDbConnection aconnection, string asTableName )
		{
			// The data set holds exactly one table, so index 0 is the table that was named.
			return NewDataSet( aconnection, asTableName ).Tables[ 0 ];
		}


		/// <summary>
		/// Creates a new microsoft jet (ole db) connection.
		/// </summary>
		public static OleDbConnection NewOleDbJetConnection( string asDatabase )
		{
			// Connector string.
			string sConnect = NewOleDbJetConnectionProviderString() + "data source = " + asDatabase;

			return new OleDbConnection( sConnect );
		}


		/// <summary>
		/// Gives "provider=...;" so that a data source can follow. A 64-bit process cannot load the
		/// 32-bit Jet provider, so ACE is used there.
		/// </summary>
		public static string NewOleDbJetConnectionProviderString()
		{
			string provider;

			// help protect against us (I mean others) from putting x64 DLLs in a x32 app directory, and
			// then forgetting to change this.  now we can still get little errors in the connection string
			// when the JET version is not available.
			if( ProcessLibrary.IsRunningAs64Bit )
			{
				provider = ACE_CONNECTION_STRING;
			}
			else
			{
				provider = JET_CONNECTION_STRING;
			}

			return String.Format( "provider={0};", provider );
		}

		public static string FixupOleDbJetConnectionStringsIfX64( string connectionString )
		{
			if( connectionString != null && ProcessLibrary.IsRunningAs64Bit )
			{
				// A case-insensitive replacement, so "microsoft.jet.oledb.4.0" is also changed to
				// the ACE name.
				int startIndex = connectionString.IndexOf( OleDbLibrary.JET_CONNECTION_STRING, StringComparison.InvariantCultureIgnoreCase );
				if( startIndex >= 0 )
				{
					connectionString = connectionString.Remove( startIndex, OleDbLibrary.JET_CONNECTION_STRING.Length );
					connectionString = connectionString.Insert( startIndex, OleDbLibrary.ACE_CONNECTION_STRING );
				}
			}

			return connectionString;
		}


		/// <summary>
		/// Updates a data row.
		/// </summary>
		/// <param name="adr">The DataRow to update.</param>
		/// <param name="asTableName">The database table.</param>
		/// <param name="asIdFieldName">The identifier field name.</param>
		/// <param name="aconnection">An open connection.</param>
		/// <param name="aboolManageConnection">Indicates whether or not the connection is managed.</param>
		public static void UpdateRow( DataRow adr, string asTableName, string asIdFieldName, OleDbConnection aconnection, bool aboolManageConnection )
		{
			// The key column in the WHERE clause is asIdFieldName; that name is also used to
			// read the key value from the row.
			OleDbCommand oledbcommand = new OleDbCommand( "SELECT * FROM " + asTableName + " WHERE " + asIdFieldName + "=?", aconnection );
			oledbcommand.Parameters.AddWithValue( "@ID", adr[ asIdFieldName ] );

			if( aboolManageConnection )
			{
				// When managed, the connection must be closed before the call, because Open on an
				// open connection throws.
				aconnection.Open();
			}

			OleDbDataReader oledbdatareader = oledbcommand.ExecuteReader();

			oledbdatareader.Read();

			// Loop through the columns.
			foreach( DataColumn dc in adr.Table.Columns )
			{
				// Read-only columns are skipped, because writing to them throws.
				if( !dc.ReadOnly )
				{
					adr[ dc.ColumnName ] = oledbdatareader[ dc.ColumnName ];
				}
			}

			oledbdatareader.Close();

			if( aboolManageConnection )
			{
				aconnection.Close();
			}

			// AcceptChanges makes the values just read the row's original values, so the refresh
			// does not appear as a pending change.
			adr.AcceptChanges();
		}


		//////////////////////////////////////////////////////////////////////
		// Helper Methods.
		//////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Determine if it is a blank or comment line
		/// </summary>
		private static bool IsBlankOrCommentLine( string asLine )
		{
			// A line counts as a comment only when "--" begins it after trimming.
			return StringLibrary.IsBlank( asLine ) || asLine.Trim().StartsWith( JET_SQL_COMMENT );
		}


		/// <summary>
		/// Parse DDL constraint, return ConstraintDefinition.
		/// </summary>
		static IConstraintDefinition ParseConstraint( string astringSql )
		{
			IConstraintDefinition fkd = ForeignKeyDefinition.FromString( astringSql );
			if( fkd != null )
				return fkd;
			return null;
		}



		//////////////////////////////////////////////////////////////////////
		// CTOR
		//////////////////////////////////////////////////////////////////////

		private OleDbLibrary()
		{
		}
	}
}
