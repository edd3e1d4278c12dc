/*
 * Runs the life cycle of a project file on disk: create, open, save, save-as and close. Subclasses
 * handle the store itself through CreateAndOpenProjectStore, OpenProjectStore, CloseProjectStore
 * and FlushProjectStore. Two paths are kept: NominalPath, the file the user names, and
 * TransactionPath, the file the store works on. In File mode the TempFileMover supplies the
 * transaction copy, moves it back on Save and SaveAs, and abandons it on Close; in other modes the
 * nominal path is used directly. FixExtension appends the configured extension to incoming paths.
 * Under optimistic locking the nominal file's last write time is recorded so Save can notice
 * outside changes.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using System.IO;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using System.Collections;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Application
{
	public abstract class ProjectFileBase : IProjectFile
	{
		protected ProjectMode m_projectmode;
		private string m_stringExtension;
		private string m_stringPathNominal;
		private string m_ResultsNominalPath;
		private string m_stringPathTransaction;
		private TempFileMover m_tempfilemover;
		private UnitSystem m_unitsystemDefault;
        private IUserNotificationManager m_iusernotificationmanager;
		/// <summary>
		/// Last write time of the nominal file as read at the last create, open or save under
		/// optimistic locking; Close resets it to DateTime.MinValue.
		/// </summary>
		private DateTime m_datetimeFileLastModified;
        private int m_hmiProduct;
        private IUserInterface m_userInterface;

		public abstract bool IsOpen { get; }
		public abstract uint TotalNumberOfOpens { get; set; }

		protected abstract string CreateAndOpenProjectStore( string astringPathNominal, IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator );
		protected abstract void CloseProjectStore();
		protected abstract void OpenProjectStore( string astringPathTransaction, IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator );

		public ProjectFileBase( ProjectFileProperties apfp )
		{
			m_projectmode					= apfp.ProjectMode;
			m_tempfilemover					= apfp.TempFileMover;
			m_stringExtension				= apfp.Extension;
			m_unitsystemDefault				= apfp.UnitSystem;
            m_iusernotificationmanager      = apfp.UserNotificationManager;
            m_userInterface                 = apfp.UserInterface;
            m_hmiProduct                    = apfp.HmiProduct;
            m_stringPathNominal				= null;
            m_stringPathTransaction			= null;
		}

		/// <summary>
		/// Represents the Project file to IProjectFileSource
		/// </summary>
		public string NominalPath
		{
			get
			{
				return m_stringPathNominal;
			}
			set
			{
				m_stringPathNominal = value;
			}
		}

        /// <summary>
        /// Represents the if the results files are stored separately
        /// </summary>
        public string ResultsNominalPath
        {
            get
            {
                return m_ResultsNominalPath;
            }
            set
            {
                m_ResultsNominalPath = value;
            }
        }

		/// <summary>
		/// Represents the temporary file to IProjectFileSource
		/// </summary>
		public string TransactionPath
		{
			get
			{
				return m_stringPathTransaction;
			}
			set
			{
				m_stringPathTransaction = value;
			}
		}

		public ProjectMode Mode
		{
			get
			{
				return m_projectmode;
			}
		}

		/// <summary>
		/// Checks the extension-fixed nominal path. A subclass can override
		/// ShouldContinueOnCheckExistsFailed to return true and skip the ProjectException.
		/// </summary>
		public virtual void CheckExists( ProjectProperties app )
		{
			string stringPathNominal = FixExtension( app.NominalProjectPath );
			if( !File.Exists( stringPathNominal ) )
			{
				if( ShouldContinueOnCheckExistsFailed( app ) )
				{
					return;
				}
				throw new ProjectException( TextManager.Current["hfa.error.ProjectExceptionPathExpectedNotFound", stringPathNominal] );
			}
		}

		/// <summary>
		/// The store is closed first. In File mode the mover is then told to abandon the
		/// transaction copy, and the transaction path and timestamp are cleared.
		/// </summary>
		public virtual void Close()
		{
			CloseProjectStore();

			if( IsFileMode )
			{
				FileMover.Abandon( NominalPath, TransactionPath );
			}
			TransactionPath = null;
			m_datetimeFileLastModified = DateTime.MinValue;
		}

		public virtual void Create( ProjectProperties app )
		{
			TraceLibrary.WriteLine( HmTraceLevel.Debug1, this, "Create" );
			
			try
			{
				string stringPathNominal = app.NominalProjectPath;
				stringPathNominal = FixExtension(stringPathNominal);

				// Any existing file at the target path is deleted before the store is created. An
				// IOException here or later is rethrown as ProjectException.
				File.Delete( stringPathNominal );
				if( IsOpen )
				{
					Close();
				}

				// The subclass creates the store and returns the path it works on; NominalPath is
				// set only after that succeeds.
				TransactionPath = CreateAndOpenProjectStore( stringPathNominal, app.MessageQuestionHandler, app.ProgressIndicator );
				NominalPath = stringPathNominal;
				UpdateLastModifiedTimeStamp( app );
			}
			catch( IOException exception )
			{
				throw new ProjectException( exception.Message );
			}
		}

		public virtual bool IsReadOnly( string astringPathNominal )
		{
			return FileLibrary.IsReadOnlySafely( FixExtension( astringPathNominal ) );
		}

		public virtual void Open( ProjectProperties app )
		{
			TraceLibrary.WriteLine( HmTraceLevel.Debug1, this, "Open" );
		
			try
			{
				string stringPathNominal = app.NominalProjectPath;
				stringPathNominal = FixExtension(stringPathNominal);

				if( IsOpen )
				{
					Close();
				}
				
				// In File mode an existing project is opened through a copy from the mover. A
				// missing one goes to HandleMissingProjectFile, whose default
				// FileNotFoundException is an IOException and so becomes a ProjectException.
				if( IsFileMode )
				{
					if( File.Exists( stringPathNominal ) )
					{
						TransactionPath = FileMover.Open( stringPathNominal );
					}
					else
					{
						TransactionPath = HandleMissingProjectFile( app );
					}
				}
				else
				{
					// Outside File mode the store works on the nominal file itself.
					TransactionPath = stringPathNominal;
				}

				OpenProjectStore( TransactionPath, app.MessageQuestionHandler, app.ProgressIndicator );
				NominalPath = stringPathNominal;
				UpdateLastModifiedTimeStamp( app );
			}
			catch( IOException exception )
			{
				throw new ProjectException( exception.Message );
			}
		}

		/// <summary>
		/// Changes only the nominal path; the store and transaction path stay as they are.
		/// </summary>
		public void Relocate( string astringPathNominal )
		{
			string stringPathNominal = FixExtension( astringPathNominal );
			NominalPath = stringPathNominal;
		}

		public virtual void Save( ProjectProperties app )
		{
			TraceLibrary.WriteLine( HmTraceLevel.Debug1, this, "Save" );

			// The store is flushed and the optimistic lock checked before any file is moved, so a
			// refused save leaves the nominal file untouched.
			FlushProjectStore();
			CheckOptimisticLock( app );
			try
			{
				if( IsFileMode )
				{
					FileMover.Save( NominalPath, TransactionPath );
				}
			}
			catch( IOException exception )
			{
				throw new ProjectException( exception.Message );
			}
			UpdateLastModifiedTimeStamp( app );
		}

		public virtual void SaveAs( ProjectProperties app )
		{
			string stringPathNominal = FixExtension( app.NominalProjectPath );

			FlushProjectStore();
			try
			{
				// The mover copies to the new path in File mode, or whenever the new path differs
				// from the path the store is working on.
				if( IsFileMode || stringPathNominal != TransactionPath  )
				{
					FileMover.SaveAs( NominalPath, stringPathNominal, TransactionPath );
				}
			}
			catch( IOException ex )
			{
				throw new ProjectException( ex.Message );
			}
			// The new path becomes nominal only after the copy succeeds, and its timestamp is then
			// recorded.
			NominalPath = stringPathNominal;
			UpdateLastModifiedTimeStamp( app );
		}

		/// <summary>
		/// Refreshes the stored timestamp only if the nominal file exists; otherwise the previous
		/// value stays.
		/// </summary>
		internal void UpdateLastModifiedTimeStamp()
		{
			if(File.Exists( NominalPath))
			{
				m_datetimeFileLastModified = ReadFileLastModifiedTimeStamp( NominalPath );
			}
		}

		protected virtual bool ShouldContinueOnCheckExistsFailed( ProjectProperties app )
		{
			return false;
		}

		protected virtual string HandleMissingProjectFile( ProjectProperties app )
		{
			throw new FileNotFoundException( app.NominalProjectPath );
		}

		protected void PostUserNotification( Exception exception )
		{
            // Without a notification manager the exception is only traced.
            if( m_iusernotificationmanager == null )
			{
				TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "AddUserNotification", exception );
				return;
			}
            m_iusernotificationmanager.AddException( exception, "ProjectFileSource" );
		}

		protected void PostUserNotification( IList notifications )
		{
            m_iusernotificationmanager.AddRange( notifications );
		}

		protected UnitSystem DefaultUnitSystem
		{
			get
			{
				return m_unitsystemDefault;
			}
		}

		protected string Extension
		{
			get
			{
				return m_stringExtension;
			}
		}

		protected TempFileMover FileMover
		{
			get
			{
				return m_tempfilemover;
			}
		}

        protected IUserInterface UserInterface
        {
            get
            {
                return m_userInterface;
            }
        }

        protected int HmiProduct
        {
            get
            {
                return m_hmiProduct;
            }
        }

        /// <summary>
        /// Appends Extension when it is set and not already present: with Extension ".prj", "a"
        /// becomes "a.prj" and "a.prj" stays as it is.
        /// </summary>
        protected virtual string FixExtension( string astringPath )
		{
			if( Extension == null || IsThisExtension( astringPath ) )
			{
				return astringPath;
			}
			return astringPath + Extension;
		}

	

		/// <summary>
		/// Save and SaveAs call this before moving files; subclasses that buffer data can override
		/// it.
		/// </summary>
		protected virtual void FlushProjectStore()
		{
		}

		protected bool IsFileMode
		{
			get
			{
				return Mode == ProjectMode.File;
			}
		}

		/// <summary>
		/// When the canonical extension holds more than one dot, the path's last extension alone
		/// cannot match it, so the end of the path is compared, ignoring case. Otherwise the two
		/// canonical forms are compared exactly.
		/// </summary>
		protected bool IsThisExtension( string astringPath )
		{
			string stringExtensionCanonical = StringLibrary.CanonicalExtension( Extension );
			string stringPathCanonical = StringLibrary.CanonicalExtension( Path.GetExtension( astringPath ) );
			if( stringExtensionCanonical.IndexOf( '.' ) != stringExtensionCanonical.LastIndexOf( '.' ) )
			{
				return astringPath.EndsWith( stringExtensionCanonical, StringComparison.InvariantCultureIgnoreCase );
			}
			return stringExtensionCanonical.Equals( stringPathCanonical );
		}

		/// <summary>
		/// If the nominal file's write time differs from the recorded one, the user is asked, and
		/// only an explicit No aborts with ProjectException. Without a question handler the save
		/// goes ahead.
		/// </summary>
		private void CheckOptimisticLock( ProjectProperties app )
		{
            if (app.FileLockType == LockType.Optimistic && File.Exists( NominalPath ) )
			{
				DateTime datetimeFileLastModified = ReadFileLastModifiedTimeStamp( NominalPath );
				if( m_datetimeFileLastModified.CompareTo( datetimeFileLastModified ) != 0 && 
					app.MessageQuestionHandler != null &&
					app.MessageQuestionHandler.ShowQuestion(NominalPath + TextManager.Current["userPromptForFileLock"], Path.GetFileNameWithoutExtension(NominalPath), false) == MessageHandlerResult.No )
				{
					throw new ProjectException( NominalPath + TextManager.Current["filenotsaved"] );
				}
			}
		}

		private DateTime ReadFileLastModifiedTimeStamp( string afilePath )
		{
			return File.GetLastWriteTime( afilePath );
		}

		/// <summary>
		/// The timestamp is tracked only under optimistic locking.
		/// </summary>
		private void UpdateLastModifiedTimeStamp( ProjectProperties app )
		{
            if (app.FileLockType == LockType.Optimistic)
			{
				UpdateLastModifiedTimeStamp();
			}
		}
	}
}
