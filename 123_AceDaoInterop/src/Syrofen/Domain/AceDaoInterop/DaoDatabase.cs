/*
 * Managed owner of one native DAO database handle, plus cached relation and property wrappers. The
 * OpenDatabase overloads chain downward, filling in read-only from the file attribute, then an
 * empty database password, then the user "admin" with an empty password. Close and both Dispose
 * forms release the cached wrappers first and the native database after. A repeat call finds
 * everything null and does nothing further.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DaoInterop
{
	public partial class DaoDatabase:IDisposable
	{
		unsafe internal CDaoDatabase* pDatabase;
		string fileName;
		string dbPassword;
		string userName;
		string password;
		DaoRelation[] pRelations;
		DaoProperty[] pProperties;
		bool schemaLoad;

		public unsafe void Close()
		{
			DisposeCachedRelations();
			if (pProperties!=null)
			{
				for (int i=0;i<pProperties.Length;i++)
				{
					pProperties[i].Dispose();
				}
				pProperties=null;
			}
			if(pDatabase != null)
			{
				// This runs after the wrapper disposal above, so relation and property wrappers
				// are released while the database is still open. fileName is cleared together with
				// the handle.
				Module1.CloseDaoDatabase(pDatabase);
				pDatabase = null;
				fileName = null;
			}
		}
		public void CreateForeignKey(string  foreignKeyName, string tableName,string fieldName, string foreignTableName, string foreignFieldName)
		{
			CreateForeignKey (foreignKeyName,  tableName, fieldName,  foreignTableName,  foreignFieldName, 0);
		}
		private void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
			Close();
		}
		public virtual void Dispose()
		{
			Dispose (true);
		}
		public void OpenDatabase(string fileName, [MarshalAs (UnmanagedType.U1)] bool openExclusive,[MarshalAs (UnmanagedType.U1)] bool openReadOnly, string dbPassword)
		{
			OpenDatabase( fileName,  openExclusive, openReadOnly, dbPassword, "admin", string.Empty);
		}
		public void OpenDatabase(string fileName, [MarshalAs (UnmanagedType.U1)] bool openExclusive, [MarshalAs (UnmanagedType.U1)] bool openReadOnly)
		{
			OpenDatabase( fileName,  openExclusive,  openReadOnly, string.Empty);
		}
		public void OpenDatabase(string fileName, [MarshalAs (UnmanagedType.U1)] bool openExclusive)
		{
			// Stored before the chain continues because IsReadOnly reads FileName. Without it,
			// File.GetAttributes gets null, or a previous file's name, instead of this one.
			this.fileName = fileName;

			OpenDatabase( fileName,  openExclusive,  IsReadOnly);
		}
		public void BeginSchemaLoad()
		{
			schemaLoad=true;
		}
		public void EndSchemaLoad()
		{
			DisposeCachedRelations();
			schemaLoad=false;
		}
		public bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Reads the file's attributes on every call, so a missing file throws instead of
				// reporting false.
				bool readOnly = (File.GetAttributes(FileName) & FileAttributes.ReadOnly) > 0;

				return readOnly;
			}
		}
		public string FileName
		{
			get
			{
				return fileName;
			}
		}
		public bool IsReplicated
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				unsafe
				{
					bool result = Module1.IsDaoDatabaseReplicated(pDatabase);


					return result;
				}
			}
		}


		#region Static methods
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsOpenedExclusively(string fileName)
		{
			return IsOpenedExclusively(fileName, "");
		}


		[return: MarshalAs (UnmanagedType.U1)]
		public static bool CanOpenExclusively(string fileName)
		{
			return CanOpenExclusively(fileName, "");
		}


		#endregion

		private void DisposeCachedRelations()
		{
			if (pRelations!=null)
			{
				for (int i=0;i<pRelations.Length;i++)
				{
					pRelations[i].Dispose();
				}
				pRelations=null;
			}
		}
	}
}
