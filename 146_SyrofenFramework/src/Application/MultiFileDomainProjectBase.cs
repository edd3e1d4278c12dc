/*
 * Project made of several files. The lead file is a settings file that supplies Options,
 * NumericPresentationManager and ComputeStatusIndicator. A database file is created by the
 * subclass and added to ProjectFiles, and DatabaseProjectFile reads it back by position. Scenario
 * compute status is tracked by pairing each scenario's timestamp in a result field of the
 * numerical engine with the ComputeStatusIndicator held in the settings file. PreSave copies those
 * timestamps into the indicator so they are saved with the settings, and PostOpen restores the
 * saved active scenario. Subclasses supply the settings extension, the formatters, the database
 * file and the field and engine names.
 */
namespace Syrofen.Framework.Application
{
	#region Using Directives

	#region using .NET Namespaces

	using System;
	using System.IO;
	using System.Collections;

	#endregion using .NET Namespaces

	#region using Syrofen Namespaces

	using Syrofen.Support;
	using Syrofen.Domain;
	using Syrofen.Support.Units;
	using Syrofen.Support.Support;
	using Syrofen.Support.Library;
	using Syrofen.Domain.DaoInterop;
	using Syrofen.Framework.Manager;


	#endregion using Syrofen Namespaces

	#endregion Using Directives

	public abstract class MultiFileDomainProjectBase : DomainProjectBase
	{
		#region Constructor

		public MultiFileDomainProjectBase(ProjectMode aprojectmode, UnitSystem aunitsystem, ProjectManagerBase aprojectmanager) 
			: base(aprojectmode, aunitsystem, aprojectmanager)
		{

			// The database file is the second file and gets its properties from
			// NewProjectFileProperties for the same mode and unit system as the project.
			// NewDatabaseProjectFile is a virtual call made from a base constructor, so an
			// override runs before the subclass constructor body and cannot rely on fields set
			// there.
			ProjectFileProperties pfp = NewProjectFileProperties(aprojectmode, aunitsystem);

			// We can only get the default formatters after the project manager is assigned
			IDomainDatabaseProjectFile dbpf = NewDatabaseProjectFile(pfp);
			dbpf.DomainGlobalUserOptions = (IDomainGlobalUserOptions)ProjectManager.ApplicationModel.UserOptions;

			// DatabaseProjectFile reads this entry back from index DATABASE_PROJECT_FILE_INDEX
			// (1), so it must end up at that position in ProjectFiles.
			ProjectFiles.Add(dbpf);
		}
		#endregion

		#region Compute Status

		public string ScenarioStatusText(int scenarioId)
		{
			return ComputeStatusIndicator.GetScenarioComputeStatusText(scenarioId);
		}

		public ScenarioComputeStatus GetScenarioComputeStatus()
		{
			// A closed project reports Compute rather than touching the data set.
			if(IsOpen)
				return GetScenarioComputeStatus(DomainDataSet.ScenarioManager.ActiveScenarioID);
			else
				return ScenarioComputeStatus.Compute;
		}
		
		public virtual ScenarioComputeStatus GetScenarioComputeStatus(int scenarioId)
		{
			if(IsOpen)
			{
				try
				{
					// The status returned is the one the indicator holds now. The timestamp lookup
					// below defaults to DateTime.Now when the field has no result or the value is
					// not a DateTime.
					ScenarioComputeStatus computeStatus = ComputeStatusIndicator.GetScenarioComputeStatus(scenarioId);

					INumericalEngine ne = DomainDataSet.NumericalEngine(NumericalEngineTypeName);
					IResultField field = (IResultField)DomainDataSet.ScenarioManager.ResultField(ComputeStatusResultFieldName, NumericalEngineTypeName);

					object value = DateTime.Now;
					if (field.HasResults(scenarioId))
					{
						value = field.GetValue(scenarioId);
					}

					DateTime simStart = DateTime.Now;
					if(value is DateTime)
					{
						simStart = ((DateTime)value);
					}

					if (ne.ResultDataConnection.HasResults(scenarioId))
					{
						ComputeStatusIndicator.GetScenarioStatus(scenarioId, simStart);
						return computeStatus;
					}
					else
					{
						return computeStatus;
					}
				}
				catch(Exception e)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, this, TraceLibrary.GetCurrentMethodName(), e);
					return ScenarioComputeStatus.Compute;
				}
			}
			else
				return ScenarioComputeStatus.Compute;
		}

		public virtual void SetScenarioStatus(int scenarioId, ScenarioComputeStatus status, bool wasModified)
		{
			try
			{
				// With the default empty field or engine names, this method does nothing, not even
				// updating WasModified.
				if (!String.IsNullOrEmpty(ComputeStatusResultFieldName) && !String.IsNullOrEmpty(NumericalEngineTypeName))
				{
					IField field = DomainDataSet.ScenarioManager.ResultField(ComputeStatusResultFieldName, NumericalEngineTypeName);
					
					DateTime simStart = DateTime.Now;
					if (((IResultField)field).HasResults(scenarioId))
					{
						object value = field.GetValue(scenarioId);
						if(value is DateTime)
						{
							simStart = ((DateTime)value);
						}
					}
					
					ComputeStatusIndicator.SetScenarioStatus(scenarioId, simStart, status);
					ComputeStatusIndicator.WasModified = wasModified;
				}
			}
			catch(Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, TraceLibrary.GetCurrentMethodName(), e);
				ComputeStatusIndicator.SetScenarioStatus(scenarioId, DateTime.Now, ScenarioComputeStatus.Compute);
				ComputeStatusIndicator.WasModified = wasModified;
			}
		}

		public string ScenarioStatusText()
		{
			return ScenarioStatusText(DomainDataSet.ScenarioManager.ActiveScenarioID);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Does nothing unless the database file is a DomainDatabaseFileWithResults.
		/// </summary>
		public void CopyCalculationFilesToNominalPath()
		{
			DomainDatabaseFileWithResults dbpf = DatabaseProjectFile as DomainDatabaseFileWithResults;
			if(dbpf != null)
			{
				dbpf.CopyCalculationFilesToNominalPath();
			}
		}

		public void CopyCalculationFilesToTransactionPath()
		{
			DomainDatabaseFileWithResults dbpf = DatabaseProjectFile as DomainDatabaseFileWithResults;
			if(dbpf != null)
			{
				dbpf.CopyCalculationFilesToTransactionPath();
			}
		}

		#endregion

		#region Public properties

		public override bool IsOpen
		{
			// Because of the short-circuit &&, DatabaseProjectFile.IsOpen is only read once the
			// base reports open.
			get
			{
				// Check order is important here.  We want to make sure all file are open before getting member objects in the base class
				return base.IsOpen && DatabaseProjectFile.IsOpen;
			}
		}

		public override NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return SettingsProjectFile.NumericPresentationManager;
			}
		}

		public override IProjectOptions Options
		{
			get
			{
				return SettingsProjectFile.Options;
			}
		}

		public ComputeStatusIndicator ComputeStatusIndicator
		{
			get
			{
				return SettingsProjectFile.ComputeStatusIndicator;
			}
		}

		/// <summary>
		/// Empty by default. Subclasses override the names below. While
		/// ComputeStatusResultFieldName or NumericalEngineTypeName is empty, SetScenarioStatus and
		/// PreSave skip their status work.
		/// </summary>
		protected virtual string NumericalEngineTypeName
		{
			get
			{
				return string.Empty;
			}
		}

		protected virtual string SimulationStartTimeFieldName
		{
			get
			{
				return string.Empty;
			}
		}

		protected virtual string SimulationStartDateFieldName
		{
			get
			{
				return string.Empty;
			}
		}

		protected virtual string ComputeStatusResultFieldName
		{
			get
			{
				return string.Empty;
			}
		}

		#endregion

		#region Private/Protected methods

		protected string DatabaseFullPath
		{
			get
			{
				return DatabaseProjectFile.NominalPath;
			}
		}

		protected override IDomainDatabaseProjectFile DatabaseProjectFile
		{
			get { return (IDomainDatabaseProjectFile)ProjectFiles[DATABASE_PROJECT_FILE_INDEX]; }
		}

		protected override ArrayList OwnedFileFullPaths 
		{ 
			get 
			{
				// Adds the database file's nominal path to the base list, so it counts among the
				// files the project owns.
				ArrayList list = base.OwnedFileFullPaths;
				list.Add(DatabaseFullPath);
				return list;
			} 
		}

		protected SettingsFile SettingsProjectFile
		{
			get { return (SettingsFile)LeadProjectFile; }
		}

		protected override void CheckLegalExtension(string astringPath)
		{
			base.CheckLegalExtension(astringPath);
			// Both extensions go through StringLibrary.CanonicalExtension before comparing, so
			// only paths whose extension matches the settings file extension pass. Any other path
			// throws a ProjectException with a localized message.
			if (!StringLibrary.CanonicalExtension(Path.GetExtension(astringPath)).Equals(CanonicalSettingsFileExtension))
			{
				throw new ProjectException(TextManager.Current["hfa.MultiFileDomainProjectCheckLegalExtensionProjectFilesMustEndIn", new string[] {CanonicalSettingsFileExtension}]);
			}
		}

		protected override IProjectFile NewLeadProjectFile(ProjectFileProperties apfp) 
		{
			return NewSettingsProjectFile(apfp);
		}

		protected virtual IProjectFile NewSettingsProjectFile(ProjectFileProperties apfp) 
		{
			// Changes the passed properties in place, setting extension and write context, before
			// the settings file is built from them.
			apfp.Extension = SettingsFileExtension;
			apfp.StorageWriteContext = ProjectManager.ApplicationModel.StorageWriteContext;
			return new DomainSettingsFile(apfp, DefaultFormatters, GraphElementManager, FlexTableStorageElement, ProjectReportOptions, GetDomainDataSet, UserNotificationManager);
		}

		/// <summary>
		/// Sealed to null, so subclasses of this class cannot supply a prototype project path.
		/// </summary>
		protected override sealed string PrototypeProjectPath { get { return null; } }

		protected override void PostOpen(ProjectProperties app)
		{
			base.PostOpen(app);

			//If the active scenario ID is valid, make the active scenario the saved active scenario as the scenario unadjusts itself when changing
			// units
			if (((DomainProjectOptions)Options).ActiveScenarioId > 0 && ScenarioManager.Exists(((DomainProjectOptions)Options).ActiveScenarioId))
			{
				ScenarioManager.ActiveScenarioID = ((DomainProjectOptions)Options).ActiveScenarioId;
			}
		}

		/// <summary>
		/// Writes the last simulation time from the results data so it can be stored in the project
		/// options and read during initialization
		/// </summary>
		protected override void PreSave(ProjectProperties app)
		{
			base.PreSave(app);
			// Skipped entirely while unit tests run.
			if (!TestUnitPermission.IsTestUnitRunning())
			{
				try
				{
					if (!String.IsNullOrEmpty(ComputeStatusResultFieldName) && !String.IsNullOrEmpty(NumericalEngineTypeName))
					{
						// Persist the active scenario to the project file.
						((DomainProjectOptions)Options).ActiveScenarioId = ScenarioManager.ActiveScenarioID;

						// save the simulation time stamps of all scenarios in the project before saving
						HmIDCollection idCollection = DomainDataSet.ScenarioManager.ElementIDs();
						// Only scenarios whose field value is a DateTime get a timestamp stored.
						// Others keep whatever the indicator already had.
						IField field = DomainDataSet.ScenarioManager.ResultField(ComputeStatusResultFieldName, NumericalEngineTypeName);

						foreach (int id in idCollection)
						{
							if (field.GetValue(id) is DateTime)
							{
								SettingsProjectFile.ComputeStatusIndicator.SetScenarioStatus(id, (DateTime)field.GetValue(id));
							}
						}
					}
				}
				catch (Exception e)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, this, TraceLibrary.GetCurrentMethodName(), e);
				}
			}
		}

		protected override void UpdateScenarioStatus(bool aboolIsDirty)
		{
			SettingsProjectFile.ComputeStatusIndicator.WasModified = aboolIsDirty;
		}

		protected virtual bool ValidResults(int aintScenarioId)
		{
			// Without a data set or scenario manager, results are never valid.
			if (DomainDataSet == null || (DomainDataSet != null && DomainDataSet.ScenarioManager == null))
				return false;

			IField field = null;

			try
			{
				field = DomainDataSet.ScenarioManager.ResultField(ComputeStatusResultFieldName, NumericalEngineTypeName);

				if(!((IResultField)field).HasResults(aintScenarioId))
					return false;

				if(!(field.GetValue(aintScenarioId) is DateTime))
					return false;

				// Valid only when the field has a DateTime result for the scenario and the
				// indicator confirms status for that timestamp. Any exception yields false.
				return ComputeStatusIndicator.GetScenarioStatus(aintScenarioId, (DateTime)field.GetValue(aintScenarioId));
			}
			catch(Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, TraceLibrary.GetCurrentMethodName(), e);
				return false;
			}
		}

		private string CanonicalSettingsFileExtension
		{
			get { return StringLibrary.CanonicalExtension(SettingsFileExtension);}
		}

		#endregion

		/// <summary>
		/// Position of the database file in ProjectFiles, which the constructor adds after the lead
		/// file.
		/// </summary>
		private static readonly int DATABASE_PROJECT_FILE_INDEX = 1;
		protected abstract string SettingsFileExtension { get; }
		protected abstract IList DefaultFormatters { get; }
		protected abstract IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp); 
	}
}
