/*
 * Backs the project store with a StorageManagerBase over the StorageFile that subclasses supply,
 * reading and writing it whole. Open closes the manager, points the storage file at the
 * transaction path and reads it. Save closes the manager and writes with the properties' write
 * context before the base class moves files. An open flag is set after Create or Open returns and
 * cleared on Close.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
	public abstract class StorageProjectFileBase : ProjectFileBase
	{
		private bool m_boolOpen;
		private IStorageWriteContext m_istoragewritecontext;
		private StorageManagerBase m_storagemanagerbase;

		protected abstract StorageFileBase StorageFile { get; }

		public StorageProjectFileBase( ProjectFileProperties apfp ) : base( apfp )
		{
			m_boolOpen = false;
			// StorageFile is abstract and read here during base construction, so subclasses must
			// supply it from state that exists before their constructor body, such as a field
			// initializer.
			m_storagemanagerbase = new StorageManagerBase( StorageFile );
			m_istoragewritecontext = apfp.StorageWriteContext;
		}

		public override bool IsOpen
		{
			get
			{
				return m_boolOpen;
			}
		}

		public override uint TotalNumberOfOpens
		{
			get
			{
				return StorageFile.Header.TotalNumberOfOpens;
			}
			set
			{
				StorageFile.Header.TotalNumberOfOpens = value;
			}
		}

		public override void Close()
		{
			base.Close();
			m_boolOpen = false;
		}

		public override void Create( ProjectProperties app )
		{
			base.Create( app );
			// Set only after base.Create returns without throwing.
			m_boolOpen = true;
		}

		public override void Open( ProjectProperties app )
		{
			base.Open( app );
			m_boolOpen = true;
		}

		public override void Save( ProjectProperties app )
		{
			Write();
			base.Save( app );
		}

		public override void SaveAs( ProjectProperties app )
		{
			string stringPath = FixExtension( app.NominalProjectPath );

			// Outside File mode there is no temporary copy, so the storage file and both paths
			// switch to the new path before writing, and the write goes straight to it.
			if( Mode != ProjectMode.File )
			{
				StorageFile.FullPath = stringPath;
				NominalPath = stringPath;
				TransactionPath =  stringPath;
			}
			Write();
			base.SaveAs( app );
		}

		protected StorageManagerBase StorageManager
		{
			get 
			{
				return m_storagemanagerbase;
			}
		}

		protected IStorageWriteContext StorageWriteContext
		{
			get
			{
				return m_istoragewritecontext;
			}
		}

		protected override void CloseProjectStore()
		{
			StorageManager.Close();
		}

		protected override string CreateAndOpenProjectStore( string astringPathNominal, IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator )
		{
			// In File mode the store is pointed at a temporary path from the mover instead of the
			// nominal file.
			string stringPathTransaction = IsFileMode ? FileMover.TemporaryPath( astringPathNominal ) : astringPathNominal;
			StorageFile.FullPath = stringPathTransaction;
			return stringPathTransaction;
		}

		protected override void OpenProjectStore( string astringPathTransaction, IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator )
		{
			CloseProjectStore();
			StorageFile.FullPath = astringPathTransaction;
			StorageManager.Read();
			// Version details are traced only for DomainSettingsFile instances.
			if( this is DomainSettingsFile
				&& StorageFile != null
				&& StorageFile.Header != null )
			{
					TraceLibrary.WriteTimeStampLine( HmTraceLevel.Debug, "      Created In:  " + StorageFile.Header.ProductVersionCreated.ToString() );
					TraceLibrary.WriteTimeStampLine( HmTraceLevel.Debug, "Last Modified In:  " + StorageFile.Header.ProductVersionLastModified.ToString() );
			}
		}
		/// <summary>
		/// The manager is closed before each write; Save and SaveAs call this before the base class
		/// flushes and moves files.
		/// </summary>
		protected void Write()
		{
			CloseProjectStore();
			StorageManager.Write( StorageWriteContext );
		}
	}
}
