/*
 * Manages a project's database store. It finds a prototype database file, copies it to create a
 * new store, and opens the data source at either the nominal path or, in file mode, a temporary
 * working path. It also closes, flushes and compacts the store. Opening goes through
 * OpenProjectStore or CreateAndOpenProjectStore, which close any current store and call the
 * AboutToOpenDataSource hook before OpenDataSource sets the connection, opens it and then runs
 * CompactIfNeeded. Open counts are stored as extended properties inside the database and decide
 * when compaction is offered. After Save and SaveAs in file mode, the nominal file is opened once
 * with several connection flags set to false.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using System.Runtime.InteropServices;

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// Subclasses supply DataSource, DomainDataSet, the AboutToOpenDataSource and ClosedDataSource
	/// hooks and, if wanted, a prototype file name.
	/// </summary>
	public abstract class DomainDatabaseFile : ProjectFileBase, IDomainDatabaseProjectFile
	{
		public DomainDatabaseFile(ProjectFileProperties apfp, string astringDirectoryAppFiles)
		: base(apfp)
		{
			// PrototypeDatabaseFileName is virtual and is read during base construction, so an
			// override runs before the subclass's own constructor body and cannot rely on fields
			// that body sets. When it returns null the FileMover prototype path is left as it was.
			if (PrototypeDatabaseFileName!=null)
			{
				// GetPrototypePath yields null when the file is not in the application directory;
				// CheckMissingPrototype turns that into a ProjectException once a new store is
				// created.
				FileMover.PrototypePath = GetPrototypePath(astringDirectoryAppFiles); 
			}
		}

		public override void Create(ProjectProperties app)
		{
			// The shared FileMover prototype is replaced by the project's own only while
			// base.Create runs. The finally block puts the saved path back even when creation
			// throws, so later creations use the default prototype again.
			string prototypePath = FileMover.PrototypePath;
			if (app.PrototypeDatabasePath != null)
			{
				FileMover.PrototypePath = app.PrototypeDatabasePath;
			}
			try
			{
				base.Create(app);
			}
			finally
			{
				FileMover.PrototypePath = prototypePath;
			}
		}

		public override void Save(ProjectProperties app)
		{
			base.Save(app);
			// Runs after the base save, so it acts on the file that now sits at NominalPath.
			SetSuccessfulCloseFlag(app);
		}

		public override void SaveAs(ProjectProperties app)
		{
			base.SaveAs(app);
			SetSuccessfulCloseFlag(app);
		}

		public IDomainGlobalUserOptions DomainGlobalUserOptions
		{
			set { m_idomainglobaluseroptions = value; }
			protected get { return m_idomainglobaluseroptions; }
		}

		public override bool IsOpen
		{
			get
			{
				// A null DataSource counts as closed, so code guarded by IsOpen never touches a
				// missing source.
				return DataSource != null && DataSource.IsOpen();
			}
		}

		public override uint TotalNumberOfOpens
		{
			get
			{
				// Returns 0 when closed instead of reading the database. The setter has no such
				// guard, and Convert.ToInt32 throws OverflowException for values above
				// Int32.MaxValue.
				if (!IsOpen) { return 0; }
				return Convert.ToUInt32(DataSource.GetExtendedPropertyValue("HMITotalNumberOfOpens"));
			}
			set 
			{
				DataSource.SetExtendedPropertyValue("HMITotalNumberOfOpens", Convert.ToInt32(value));
			}
		}

		public IScenarioManager ScenarioManager { get { return DomainDataSet != null ? DomainDataSet.ScenarioManager : null; } }
		public IDataSource DomainDataSource { get { return DataSource; } }
		public abstract IDomainDataSet DomainDataSet { get; }
        
		//Project properties overrides
		protected override bool ShouldContinueOnCheckExistsFailed(ProjectProperties app)
		{
			// Under SQLite, a missing project file is accepted only when an older-format file sits
			// beside it: for nominal path "proj" that is "proj." followed by the Jet 4.0
			// extension. Other connection types never continue.
			if (DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.Sqlite)
			{
				return System.IO.File.Exists(app.NominalProjectPath + "." + DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Jet4pt0));
			}
			return false;
		}

		protected override string HandleMissingProjectFile(ProjectProperties app)
		{
			if (DomainApplicationModel.GetDataSourceConnectionType() != ConnectionType.Sqlite) { return base.HandleMissingProjectFile(app); }
			// The cast requires HmiProduct to be a HmiProductBeta, otherwise it throws
			// InvalidCastException.
			Framework.Support.SQLiteConverter lssqlctc = new Framework.Support.SQLiteConverter((HmiProductBeta)HmiProduct, UserInterface);

			string sqlitedbpath = FileMover.TemporaryPath(FixExtension(app.NominalProjectPath));
			// The converter gets a temporary target path and may report a different one through
			// the out parameter, which replaces sqlitedbpath. Any messages it returns are shown to
			// the user.
			IList alistMessages = (IList)lssqlctc.ConvertDatabaseToSQLiteIfNeeded(app.NominalProjectPath + "." + DomainApplicationModel.GetDatabaseFileExtension(ConnectionType.Jet4pt0), true, sqlitedbpath, out sqlitedbpath);
			if (alistMessages != null) { PostUserNotification(alistMessages); }
			// A conversion that left no file ends in an ApplicationException instead of returning
			// an unusable path.
			if (!System.IO.File.Exists(sqlitedbpath)) { throw new ApplicationException(); }
			return sqlitedbpath;
		}
        
		protected override void CloseProjectStore()
		{
			if (IsOpen)
			{
				// Nothing happens when the store is already closed; after Close, ClosedDataSource
				// lets the subclass react.
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "CloseProjectStore", NominalPath);
				DataSource.Close();
				ClosedDataSource();
			}
		}

		protected virtual void CompactIfNeeded(IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator)
		{
			if (IsOpen && m_idomainglobaluseroptions != null)
			{
				// Compaction runs when forced, or when prompting is enabled and the count strictly
				// exceeds the threshold: with OpensBetweenCompactPrompt 10, a count of 11
				// qualifies and 10 does not.
				if ((m_idomainglobaluseroptions.OpensBetweenCompactPromptEnabled && NumberOfOpensSinceLastCompact > m_idomainglobaluseroptions.OpensBetweenCompactPrompt)
					|| m_idomainglobaluseroptions.ForceCompactOnOpen)
				{
					// The question is skipped for a forced compact, while a test unit runs, or
					// without a handler; only an explicit No cancels.
					if (!m_idomainglobaluseroptions.ForceCompactOnOpen
						&& !TestUnitPermission.IsTestUnitRunning()
						&& null != aimsgHandler)
					{
						MessageHandlerResult loresult = aimsgHandler.ShowQuestion(TextManager.Current[Compact_Message_Key], TextManager.Current["compactDatabase"], false);
						if (loresult == MessageHandlerResult.No) { return; }
					}
					
					TraceLibrary.WriteLine(HmTraceLevel.Release, this, "CompactIfNeeded", "NumberOfOpensSinceLastCompact=" + NumberOfOpensSinceLastCompact + " OpensBetweenCompactPrompt=" + m_idomainglobaluseroptions.OpensBetweenCompactPrompt);
					// The source is closed before it is re-initialized with the separate
					// compaction progress indicator.
					DataSource.Close();
					IProgressIndicator lprogressindicatorCompact = NewCompactProgressIndicator();
					try
					{
						DataSource.Initialize(aimsgHandler, lprogressindicatorCompact);
						DataSource.Compact(CompactOperationContext.BasicOperations);
					}
					catch (Exception e)
					{
						// A failed compaction is shown as a warning and swallowed, so the store is
						// still reopened below.
						if (!TestUnitPermission.IsTestUnitRunning() && null!=aimsgHandler)
						{
							aimsgHandler.ShowWarning(TextManager.Current["hfa.warning.DomainDatabaseCompactFailedWithMessage",
								TextManager.Current["CompactFailed"], e.Message]);						
						}
					}
					finally
					{
						lprogressindicatorCompact.Done();
					}

					// Reopens with the caller's progress indicator, then lowers the stored total
					// of opens by one.
					OpenDataSource(aimsgHandler, aiprogressIndicator);
					TotalNumberOfOpens = TotalNumberOfOpens - 1;
				}
			}
		}
		protected virtual void CreateAndOpenDataSource(string astringPathNominal, string astringPathTransaction, IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator)
		{
			CheckMissingPrototype();
			// Copies the prototype to where the store is opened before it is opened; CheckMissingPrototype
			// must pass first. In file mode that is the temporary copy (and the nominal file when the mover
			// saves new files); in database mode the store is the nominal file itself, which New never writes.
			if (IsFileMode)
			{
				FileMover.New(astringPathNominal);
			}
			else
			{
				FileMover.CopyPrototype(astringPathNominal);
			}
			OpenDataSource(astringPathTransaction, aimsgHandler, aiprogressIndicator);
		}

		protected override string CreateAndOpenProjectStore(string astringPathNominal, IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator)
		{
			// Any open store is closed first. The returned path is the one actually opened: the
			// temporary copy in file mode, the nominal path otherwise.
			CloseProjectStore();
			AboutToOpenDataSource();
			string lsPath = IsFileMode? FileMover.TemporaryPath(astringPathNominal) : astringPathNominal;
			CreateAndOpenDataSource(astringPathNominal, lsPath, aimsgHandler, aiprogressIndicator);
			return lsPath;
		}

		protected virtual string DevelopmentPrototypeDirectory { get { return null; } }

		protected override void FlushProjectStore()
		{
			base.FlushProjectStore();
			DataSource.Flush();
		}

		protected uint NumberOfOpensSinceLastCompact
		{
			// Reads the database without an IsOpen check; CompactIfNeeded reaches it only after
			// confirming the source is open.
			get { return Convert.ToUInt32(DataSource.GetExtendedPropertyValue("HMINumberOfOpensSinceLastCompact")); }
		}

		protected virtual void OpenDataSource(string astringPathTransaction, IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Release, this, "OpenDataSource", astringPathTransaction);
			DataSource.SetConnectionProperty(ConnectionProperty.FileName, astringPathTransaction);
			// A connection type already set on the source is kept; only an unset one takes the
			// application default.
			if (!DataSource.IsConnectionPropertySet(ConnectionProperty.ConnectionType))
			{
				DataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, DomainApplicationModel.GetDataSourceConnectionType());
			}
			OpenDataSource(aimsgHandler, aiprogressIndicator);
			
			// CompactIfNeeded reopens through the two-argument overload, so it does not re-enter
			// this method.
			CompactIfNeeded(aimsgHandler, aiprogressIndicator);
		}

		protected virtual void OpenDataSource(IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator)
		{
			try
			{
				DataSource.Initialize(aimsgHandler, aiprogressIndicator);
				DataSource.Open();
			}
			catch (COMException exc)
			{
				// A COMException closes a half-opened source. A cancelled open is rethrown as
				// itself, and every other COM or application failure is wrapped in a
				// ProjectException.
				if (DataSource.IsOpen()) { DataSource.Close(); }
				if(exc is CancelledDatabaseOpenException) { throw exc ; }
				throw new ProjectException(exc);
			}
			catch (ApplicationException exc)
			{
				throw new ProjectException(exc);
			}
		}

		protected override void OpenProjectStore(string astringPathTransaction, IMessageQuestionHandler aimsgHandler, IProgressIndicator aiprogressIndicator)
		{
			CloseProjectStore();
			AboutToOpenDataSource();
			OpenDataSource(astringPathTransaction, aimsgHandler, aiprogressIndicator);
		}

		protected virtual string PrototypeDatabaseFileName { get { return null; } }

		protected abstract void AboutToOpenDataSource();

		protected virtual IProgressIndicator NewCompactProgressIndicator() { return new NullProgressIndicator(); }

		protected abstract void ClosedDataSource();

		protected abstract DataSourceBase DataSource { get; }


		/// <summary>
		/// Text key for the compaction question. It is static, so setting it changes the prompt for
		/// every instance.
		/// </summary>
		static String m_Compact_Message_Key = "userPromptBeforeCompactingDatabase";
		public static String Compact_Message_Key
		{
			get { return m_Compact_Message_Key; }
			set { m_Compact_Message_Key = value; }
		}

		private IDomainGlobalUserOptions m_idomainglobaluseroptions;
		
		private void CheckMissingPrototype()
		{
			// File.Exists returns false for null, so an unresolved prototype path also throws
			// here.
			if (!System.IO.File.Exists(FileMover.PrototypePath))
			{
				throw new ProjectException(TextManager.Current["hfa.error.ProjectExceptionMissingPrototypeFile", PrototypeDatabaseFileName]);
			}
		}

		private string GetPrototypePath(string astringDirectoryAppFiles)
		{
			// Only the application-files directory is searched; a null directory or a missing file
			// yields null.
			ArrayList directories = new ArrayList();
			directories.Add(astringDirectoryAppFiles);

			foreach (string directory in directories)
			{
				if (directory != null)
				{
					string prototype = System.IO.Path.GetFullPath(System.IO.Path.Combine(directory, PrototypeDatabaseFileName));
					if (System.IO.File.Exists(prototype)) { return prototype; }
				}
			}
			return null;
		}

		private void SetSuccessfulCloseFlag(ProjectProperties app)
		{
			// Does nothing outside file mode. Otherwise a fresh GenericDataSource is opened on
			// NominalPath with the read-only, ownership, transaction-failure and close-not-clean
			// properties all false, then closed again.
			if (!IsFileMode) { return; }
			GenericDataSource lgds = new GenericDataSource();
			lgds.SetConnectionProperty(ConnectionProperty.FileName, NominalPath);
			lgds.SetConnectionProperty(ConnectionProperty.ReadOnlyFlag, false);
			lgds.SetConnectionProperty(ConnectionProperty.OwnershipFlag, false);
			lgds.SetConnectionProperty(ConnectionProperty.TransactionFailure, false);
			lgds.SetConnectionProperty(ConnectionProperty.ReadOnlyFlag, false);
			lgds.SetConnectionProperty(ConnectionProperty.CloseNotClean, false);
			lgds.SetConnectionProperty(ConnectionProperty.ConnectionType, DomainApplicationModel.GetDataSourceConnectionType());
			// Open failures are only traced, so the save itself still succeeds, and the finally
			// block closes the source if Open got that far.
			try
			{
				lgds.Open();
			}
			catch (Exception exc) { TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SetSuccessfulCloseFlag", exc); }
			finally { if (lgds.IsOpen()) { lgds.Close(); } }
		}
	}
}
