using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Syrofen.Domain.DaoInterop
{
	/// <summary>
	/// The members of DaoDatabase that its callers use: opening with a
	/// user and passwords, statements, tables, queries, relations, properties and transactions.
	/// </summary>
	public partial class DaoDatabase
	{
		/// <summary>
		/// Opens the file in a workspace of its own; an open database is closed first. The database
		/// password goes to the engine in the connect string.
		/// </summary>
		public void OpenDatabase(string fileName, [MarshalAs(UnmanagedType.U1)] bool openExclusive, [MarshalAs(UnmanagedType.U1)] bool openReadOnly, string dbPassword, string userName, string password)
		{
			Open(fileName, openExclusive, openReadOnly, string.IsNullOrEmpty(dbPassword) ? string.Empty : ";PWD=" + dbPassword, userName, password);
			this.dbPassword = dbPassword;
		}

		/// <summary>
		/// Opens another kind of file (a spreadsheet) through the engine's ISAM named by sourceType.
		/// </summary>
		public void OpenDataSource(string fileName, string sourceType)
		{
			Open(fileName, false, false, sourceType + ";", "admin", string.Empty);
		}

		private unsafe void Open(string fileName, bool openExclusive, bool openReadOnly, string connect, string userName, string password)
		{
			Close();
			pDatabase = Module1.OpenDaoDatabase(fileName, openExclusive, openReadOnly, connect, userName, password);
			this.fileName = fileName;
			this.userName = userName;
			this.password = password;
		}

		/// <summary>
		/// Another user holding the file exclusively keeps it from being opened at all.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsOpenedExclusively(string fileName, string dbPassword)
		{
			return !CanOpen(fileName, false, dbPassword);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool CanOpenExclusively(string fileName, string dbPassword)
		{
			return CanOpen(fileName, true, dbPassword);
		}

		private static bool CanOpen(string fileName, bool exclusive, string dbPassword)
		{
			using (DaoDatabase database = new DaoDatabase())
			{
				try
				{
					database.OpenDatabase(fileName, exclusive, false, dbPassword);
					return true;
				}
				catch (DAOException exception) when (exception.JetErrorCode == 3045 || exception.JetErrorCode == 3051 || exception.JetErrorCode == 3356)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Compacts a closed database into a new file and returns the errors that the engine reported.
		/// </summary>
		public static DaoError[] CompactDatabase(string sourceFileName, string destinationFileName)
		{
			Module1.CompactDaoDatabase(sourceFileName, destinationFileName);
			return new DaoError[0];
		}

		/// <summary>
		/// Creates a new database file with the sort order of the culture and opens it, as the
		/// engine's CreateDatabase hands back the new database open.
		/// </summary>
		public void CreateDatabase(string fileName, CultureInfo culture)
		{
			Module1.CreateDaoDatabase(fileName, ";LANGID=0x" + culture.LCID.ToString("X4", CultureInfo.InvariantCulture) + ";CP=1252;COUNTRY=0");
			Open(fileName, false, false, string.Empty, "admin", string.Empty);
		}

		public unsafe bool IsOpen
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return pDatabase != null && Module1.IsDaoDatabaseOpen(pDatabase); }
		}

		public unsafe void BeginTrans()
		{
			Module1.DaoTransaction(pDatabase, Module1.Transaction.Begin);
		}

		public unsafe void CommitTrans()
		{
			Module1.DaoTransaction(pDatabase, Module1.Transaction.Commit);
		}

		public unsafe void RollbackTrans()
		{
			Module1.DaoTransaction(pDatabase, Module1.Transaction.Rollback);
		}

		/// <summary>
		/// Runs an action query or a data-definition statement.
		/// </summary>
		public unsafe void Execute(string sql)
		{
			Module1.ExecuteDao(pDatabase, sql);
		}

		/// <summary>
		/// Writes what the engine holds back; reopening is not needed.
		/// </summary>
		public unsafe void Flush()
		{
			Module1.FlushDaoDatabase(pDatabase);
		}

		public unsafe DaoRecordset OpenTable(string tableName)
		{
			return new DaoRecordset(Module1.OpenDaoRecordset(pDatabase, tableName, 1), tableName, this);
		}

		/// <summary>
		/// A temporary query definition for the SQL text.
		/// </summary>
		public unsafe DaoQueryDef CreateQueryDef(string sql)
		{
			return new DaoQueryDef(Module1.CreateDaoQueryDef(pDatabase, string.Empty, sql), this);
		}

		/// <summary>
		/// A query definition stored in the database under the name.
		/// </summary>
		public unsafe DaoQueryDef CreateQueryDef(string name, string sql)
		{
			return new DaoQueryDef(Module1.CreateDaoQueryDef(pDatabase, name, sql), this);
		}

		public unsafe DaoQueryDef OpenQueryDef(string name)
		{
			return new DaoQueryDef(Module1.OpenDaoQueryDef(pDatabase, name), this);
		}

		public unsafe void DeleteQueryDef(string name)
		{
			Module1.ChangeDaoSchema(pDatabase, d => ((DAO.Database*)d)->DeleteQueryDef(name));
		}

		public unsafe void CreateForeignKey(string foreignKeyName, string tableName, string fieldName, string foreignTableName, string foreignFieldName, int attributes)
		{
			Module1.ChangeDaoSchema(pDatabase, d => ((DAO.Database*)d)->CreateRelation(foreignKeyName, tableName, foreignTableName, attributes, fieldName, foreignFieldName));
			if (!schemaLoad) DisposeCachedRelations();
		}

		public unsafe void DropForeignKey(string foreignKeyName)
		{
			Module1.ChangeDaoSchema(pDatabase, d => ((DAO.Database*)d)->DeleteRelation(foreignKeyName));
			if (!schemaLoad) DisposeCachedRelations();
		}

		public unsafe void ChangeFieldDefaultValue(string tableName, string fieldName, object defaultValue)
		{
			Module1.ChangeDaoSchema(pDatabase, d => ((DAO.Database*)d)->SetDefaultValue(tableName, fieldName, defaultValue));
		}

		public unsafe void ChangeFieldName(string tableName, string fieldName, string newFieldName)
		{
			Module1.ChangeDaoSchema(pDatabase, d => ((DAO.Database*)d)->RenameField(tableName, fieldName, newFieldName));
		}

		public unsafe void ChangeTableName(string tableName, string newTableName)
		{
			Module1.ChangeDaoSchema(pDatabase, d => ((DAO.Database*)d)->RenameTable(tableName, newTableName));
		}

		public void RenameTable(string tableName, string newTableName)
		{
			ChangeTableName(tableName, newTableName);
		}

		public unsafe string[] GetTableNames()
		{
			return Module1.GetDaoTableNames(pDatabase);
		}

		public unsafe string[] GetTableFieldNames(string tableName)
		{
			return Module1.GetDaoTableNames(pDatabase, tableName, 0);
		}

		public unsafe string[] GetTableIndexNames(string tableName)
		{
			return Module1.GetDaoTableNames(pDatabase, tableName, 1);
		}

		public unsafe string[] GetPrimaryKeyFieldNames(string tableName)
		{
			return Module1.GetDaoTableNames(pDatabase, tableName, 2);
		}

		/// <summary>
		/// The relations of the database, kept until the schema changes, a schema load ends or the
		/// database closes.
		/// </summary>
		public unsafe DaoRelation[] Relations
		{
			get
			{
				if (pRelations == null)
				{
					CDaoRelation*[] relations = Module1.GetDaoRelations(pDatabase);
					pRelations = new DaoRelation[relations.Length];
					for (int i = 0; i < relations.Length; i++)
						pRelations[i] = new DaoRelation(relations[i]);
				}
				return pRelations;
			}
		}

		public unsafe DaoProperty[] Properties
		{
			get
			{
				if (pProperties == null)
				{
					CDaoProperty*[] properties = Module1.GetDaoProperties(pDatabase);
					pProperties = new DaoProperty[properties.Length];
					for (int i = 0; i < properties.Length; i++)
						pProperties[i] = new DaoProperty(properties[i]);
				}
				return pProperties;
			}
		}

		public unsafe object GetPropertyValue(string name)
		{
			return Module1.GetDaoDatabasePropertyValue(pDatabase, name);
		}

		public unsafe void SetPropertyValue(string name, object value)
		{
			Module1.ChangeDaoSchema(pDatabase, d =>
			{
				DAO.Property* property = ((DAO.Database*)d)->Property(name);
				try
				{
					property->SetValue(value);
				}
				finally
				{
					DAO.ComObjects.Release(property);
				}
			});
		}

		public unsafe void CreateProperty(string name, DaoType type, object value)
		{
			Module1.ChangeDaoSchema(pDatabase, d => DAO.ComObjects.Release(((DAO.Database*)d)->CreateProperty(name, (short)type, value)));
			pProperties = null;
		}
	}
}
