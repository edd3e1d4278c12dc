using System;
using System.Collections;
using System.IO;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Support.Actions;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.FlowMaster.Application
{
	/// <summary>
	/// The application model of the hydraulic calculator: its description, its projects (one
	/// FlowMasterProject a project store) and the user's settings of the program window.
	/// </summary>
	public class FlowMasterApplicationModel : DomainApplicationModel
	{
		private const string ApplicationSettingsFileName = "FlowMasterApplicationSettings.xml";

		private readonly FlowMasterApplicationDescription m_description = new FlowMasterApplicationDescription();
		private ApplicationSettings m_applicationSettings;

		public FlowMasterApplicationModel(object[] args)
			: base(args)
		{
			// The factory attribute tables (one table a worksheet type, read by the tabular reports)
			// ship beside the program and are installed where the FlexTable manager reads them.
			string factoryTables = Path.Combine(m_description.AppFilesDirectory, SharedFlexTableManager.AttributeFlexTableFileName);
			string installedTables = Path.Combine(m_description.CommonApplicationSettingsDirectory, SharedFlexTableManager.AttributeFlexTableFileName);
			if (File.Exists(factoryTables) && (!File.Exists(installedTables) || File.GetLastWriteTimeUtc(installedTables) < File.GetLastWriteTimeUtc(factoryTables)))
				File.Copy(factoryTables, installedTables, true);

			// The actions of the program (the import of a project database among them).
			SetActionFactory(new FlowMasterActionFactory(new QueryApplicationState(this)));
		}

		public override IApplicationDescription Description
		{
			get { return m_description; }
		}

		/// <summary>
		/// The window and new-worksheet choices of the user, read from the user's settings folder on
		/// first use and written back by SetWindowSettings.
		/// </summary>
		public ApplicationSettings ApplicationSettings
		{
			get
			{
				if (m_applicationSettings == null)
				{
					m_applicationSettings = ApplicationSettings.Load(Path.Combine(m_description.LocalUserSettingsDirectory, ApplicationSettingsFileName), StorageWriteContext);
				}
				return m_applicationSettings;
			}
		}

		/// <summary>
		/// True when the program is given out under another company's name than the maker's.
		/// </summary>
		public bool IsOtherCompany
		{
			get { return !(m_description.CompanyInformation is SyrofenCompanyInformation); }
		}

		/// <summary>
		/// True when the licence in use is one taken from a licence server.
		/// </summary>
		public bool IsNetworkLicense
		{
			get { return LicensedFeatureSet.IsCheckedOut; }
		}

		/// <summary>
		/// Whether the licence lets the inlet, open channel, pipe, and weir and orifice worksheets
		/// calculate: each follows the licence's analysis right.
		/// </summary>
		public bool IsInletsEnabled
		{
			get { return IsWorksheetAnalysisEnabled; }
		}

		public bool IsOpenChannelsEnabled
		{
			get { return IsWorksheetAnalysisEnabled; }
		}

		public bool IsPipesEnabled
		{
			get { return IsWorksheetAnalysisEnabled; }
		}

		public bool IsWeirsAndOrificesEnabled
		{
			get { return IsWorksheetAnalysisEnabled; }
		}

		private bool IsWorksheetAnalysisEnabled
		{
			get { return LicensedFeatureSet.IsAnalysisEnabled(null, 0, null, 0); }
		}

		/// <summary>
		/// The licensed feature set is the licence of the calculator's release (its product id and
		/// display version), which the worksheets ask before they solve.
		/// </summary>
		public new ActiveLicenseFeatureModel LicensedFeatureSet
		{
			get { return (ActiveLicenseFeatureModel)base.LicensedFeatureSet; }
		}

		protected override DefaultLicensedFeatureModel NewLicensedFeatureModel(bool shouldCheckForLicense)
		{
			return new ActiveLicenseFeatureModel(WindowOwner, EmptyProject, shouldCheckForLicense, (int)m_description.ProductId, m_description.DisplayVersion, null);
		}

		public override bool SupportsVariousDrawingStyles
		{
			get { return false; }
		}

		public override bool SupportsMultipleViewIndependence
		{
			get { return false; }
		}

		/// <summary>
		/// A project is worked on in a temporary copy of its file, which Save writes back; a new
		/// project has no file until it is saved.
		/// </summary>
		protected override ProjectMode DefaultProjectMode
		{
			get { return ProjectMode.File; }
		}

		public override IProject InstantiateProject()
		{
			return new FlowMasterProject(ProjectMode, ProjectManagerBase);
		}

		public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt()
		{
			return null;
		}

		public override IEditorModelFactory EditorModelFactory
		{
			get { return null; }
		}

		public override IReportFormModelFactory ReportFormModelFactory
		{
			get { return null; }
		}

		protected override Hashtable NewNumericFormatterMap()
		{
			return new Hashtable();
		}

		protected override ReportSectionFactoryBase NewReportSectionFactory()
		{
			return null;
		}

		protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e)
		{
		}

		protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea)
		{
		}
	}
}
