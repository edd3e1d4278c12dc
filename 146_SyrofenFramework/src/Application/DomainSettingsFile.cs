/*
 * Holds a project's settings (tree expansion states, queries, workspaces, named views, scenario
 * comparisons, column layouts, batch runs and others) as storage elements registered with the
 * StorageManager. It also keeps a scenario-comparison side file in step with the project file.
 * Create, Save and SaveAs first write CurrentSchemaVersion into the schema element, so the version
 * stored is always the one set there. Open, Create and SaveAs derive the comparison file's nominal
 * path from the project's NominalPath. In file mode that file is worked on through a FileMover
 * working path that Save copies back and Close passes to FileMover.Abandon.
 */
using System;
using System.Collections;

using Syrofen.Support.Storage;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
  public class DomainSettingsFile : SettingsFile
  {
		public DomainSettingsFile(ProjectFileProperties apfp, IList ailistNumericFormatter, GraphElementManager agraphmanager,
			FlexTableManagerStorageElement flexTableManagerStorageElement, 
			ReportOptionsBase areportOptions, GetDomainDataSetDelegate getDomainDataSetDelegate, IUserNotificationManager unm): base(apfp, ailistNumericFormatter, areportOptions)
			{
				m_scenarioTreeExpandedStateStorageElement = new TreeExpandedStateManager(TreeExpandedStateID.Scenarios);
				m_alternativeTreeExpandedStateStorageElement = new TreeExpandedStateManager(TreeExpandedStateID.Alternatives); 
				// Assigned before the registrations below, which read it back through the
				// FlexTableManagerStorageElement property.
				m_flexTableManagerStorageElement = flexTableManagerStorageElement;
 				m_prototypeTreeExpandedStateStorageElement = new TreeExpandedStateManager(TreeExpandedStateID.Prototypes);

				m_managerQueryProject = new QueryElementManager(QueryElementManagerType.Project);
				// Registered below through the ProjectWorkspaceManager property, which returns
				// this field.
				m_managerWorkspaceProject = new WorkspaceManager(WorkspaceManagerType.Project,getDomainDataSetDelegate, true);

				m_managerQuerySets = new QuerySetElementManager();

				m_namedViewTreeExpandedStateStorageElement = new TreeExpandedStateManager(TreeExpandedStateID.NamedViews);
				m_managerNamedViewProject = new NamedViewsElementManager();

				m_storageScenarioAnimationSettings = new ScenarioAnimationSettingsStorageElement();

				m_engLibraryTreeExpandedStateStorageElement = new TreeExpandedStateManager(TreeExpandedStateID.Libraries);
				m_scenarioComparisonManager = new ScenarioComparisonElementManager();
				m_multipleViewManager = new MultipleViewManager();
				m_customerExtSetupManager = new CustomerExtSetupManager();
				m_tableWidthManager = new ColumnDefinitionsManager();

				m_batchRunStorageElement = new Syrofen.Framework.Support.ScenarioBatchRunStorageElement();
				
				// This first access creates the schema element through the virtual
				// NewSchemaVersionStorageElement, so a subclass override runs before that
				// subclass's constructor body. The graph manager and notification manager passed
				// in are registered alongside the elements built here.
				StorageManager.Register(SchemaVersionStorageElement);
				StorageManager.Register(agraphmanager);
				StorageManager.Register(m_scenarioTreeExpandedStateStorageElement);
				StorageManager.Register(m_alternativeTreeExpandedStateStorageElement);
				StorageManager.Register(FlexTableManagerStorageElement);
				StorageManager.Register(m_prototypeTreeExpandedStateStorageElement);
				StorageManager.Register(m_managerQueryProject);
				StorageManager.Register(m_managerQuerySets);
				StorageManager.Register(m_namedViewTreeExpandedStateStorageElement);
				StorageManager.Register(m_managerNamedViewProject);
				StorageManager.Register(m_storageScenarioAnimationSettings);
				StorageManager.Register(m_engLibraryTreeExpandedStateStorageElement);
				StorageManager.Register(ProjectWorkspaceManager);

				StorageManager.Register(unm);
				StorageManager.Register(m_scenarioComparisonManager);
				StorageManager.Register(m_multipleViewManager);
				StorageManager.Register(m_customerExtSetupManager);
				StorageManager.Register(m_tableWidthManager);
				StorageManager.Register(m_batchRunStorageElement);

		}


		public override void Create(ProjectProperties app)
		{
			// Stamping before base.Create means the schema element already holds
			// CurrentSchemaVersion when the base creates the settings; the comparison file paths
			// are then set from the new NominalPath.
			SchemaVersionStorageElement.SchemaVersion = CurrentSchemaVersion;
			base.Create (app);
			OpenScenarioComparisonFile();
		}
		public override void Save(ProjectProperties app)
		{
			SchemaVersionStorageElement.SchemaVersion = CurrentSchemaVersion;
			base.Save (app);
			// In file mode the settings working copy at TransactionPath is copied to NominalPath,
			// and then the comparison file is copied too if its working copy exists.
			if (IsFileMode) 
			{ 
				FileMover.Save(NominalPath, TransactionPath); 
				SaveScenarioComparisonFile();
			}
		}
		public override void SaveAs(ProjectProperties app)
		{
			SchemaVersionStorageElement.SchemaVersion = CurrentSchemaVersion;

			base.SaveAs (app);

			// Runs after base.SaveAs, so NominalPath already names the new project location.
			ReDirectScenarioComparisonFile(app);
		}

		public override void Open(ProjectProperties app)
		{
			base.Open(app);
			OpenScenarioComparisonFile();
		}

		public override void Close()
		{
			// The comparison file is released before the base closes, while IsFileMode and the
			// paths still describe the open project.
			CloseScenarioComparisonFile();
			base.Close();
		}


        public TreeExpandedStateManager ScenarioTreeExpandedState
		{ get { return ScenarioTreeExpandedStateStorageElement; } }


		public TreeExpandedStateManager AlternativeTreeExpandedState
		{ get { return AlternativeTreeExpandedStateStorageElement; } }

		public FlexTableManagerStorageElement FlexTableManagerStorageElement
		{ get { return m_flexTableManagerStorageElement; } }

		public TreeExpandedStateManager PrototypeTreeExpandedState
			{ get { return PrototypeTreeExpandedStateStorageElement; } }

		public TreeExpandedStateManager NamedViewTreeExpandedState
		{ get { return NamedViewTreeExpandedStateStorageElement; } }

		public QueryElementManager ProjectQueryManager
			{ get { return m_managerQueryProject; } }

		public IWorkspaceManager ProjectWorkspaceManager
			{ get { return m_managerWorkspaceProject; } }

		public QuerySetElementManager QuerySetElementManager
		{ get{ return m_managerQuerySets;} }

		public NamedViewsElementManager ProjectNamedViewManager
		    { get { return m_managerNamedViewProject; } }

		public IObjectListManager ScenarioComparisonManager
			{ get { return m_scenarioComparisonManager; } }

		public TreeExpandedStateManager EngineeringLibraryTreeExpandedState
			{ get { return EngineeringLibraryTreeExpandedStateStorageElement; } }

		public MultipleViewManager MultipleViewManager
			{ get { return m_multipleViewManager; } }


		/// <summary>
		/// The version held by the storage element; it can differ from CurrentSchemaVersion until
		/// the next Create, Save or SaveAs overwrites it.
		/// </summary>
		public System.Version SchemaVersion
		{
			get { return SchemaVersionStorageElement.SchemaVersion; }
		}

		public System.Version CurrentSchemaVersion
		{
			get { return m_domainSchemaVersion; }
			set { m_domainSchemaVersion = value; }
		}

		public DomainSchemaVersionStorageElement SchemaVersionStorageElement
		{
			get 
			{
				// Built on first access through the virtual factory; the constructor's
				// registration is normally that first access.
				if (m_elementDomainSchema == null)
				{
					m_elementDomainSchema = NewSchemaVersionStorageElement();
				}
				return m_elementDomainSchema;
			}
		}

        public ScenarioAnimationSettingsStorageElement ScenarioAnimationSettingsStorageElement
        { get { return m_storageScenarioAnimationSettings; } }

		
		public Syrofen.Framework.Manager.CustomerExtSetupManager CustomerExtSetupManager
		{
			get
			{
				return m_customerExtSetupManager;
			}

			// Only replaces the field; the instance registered in the constructor stays registered
			// with the StorageManager.
			set
			{
				m_customerExtSetupManager = value;
			}

		}

		public ColumnDefinitionsManager TableWidthsManager
		{
			get
			{
				return m_tableWidthManager;
			}

			// Only replaces the field; the instance registered in the constructor stays registered
			// with the StorageManager.
			set
			{
				m_tableWidthManager = value;
			}

		}

		public ScenarioBatchRunStorageElement ScenarioBatchRunStorageElement
		{
			get
			{
				return m_batchRunStorageElement;
			}
		
		}


		protected virtual TreeExpandedStateManager NewScenarioTreeExpandedState()
		{
			return new TreeExpandedStateManager(TreeExpandedStateID.Scenarios);
		}

		protected virtual TreeExpandedStateManager NewAlternativeTreeExpandedState()
		{
			return new TreeExpandedStateManager(TreeExpandedStateID.Alternatives);
		}

		protected virtual TreeExpandedStateManager NewPrototypeTreeExpandedState()
		{
			return new TreeExpandedStateManager(TreeExpandedStateID.Prototypes);
		}
		
		protected virtual TreeExpandedStateManager NewNamedViewTreeExpandedState()
		{
			return new TreeExpandedStateManager(TreeExpandedStateID.NamedViews);
		}

		/// <summary>
		/// Settings files of this type use the domain-specific project options.
		/// </summary>
		protected override ProjectOptionsBase NewProjectOptions()
		{
			return new DomainProjectOptions();
		}

		protected virtual DomainSchemaVersionStorageElement NewSchemaVersionStorageElement()
		{
			return new DomainSchemaVersionStorageElement();
		}

		protected TreeExpandedStateManager ScenarioTreeExpandedStateStorageElement	{ get { return m_scenarioTreeExpandedStateStorageElement; } }
		protected TreeExpandedStateManager AlternativeTreeExpandedStateStorageElement	{ get { return m_alternativeTreeExpandedStateStorageElement; } }
		protected TreeExpandedStateManager PrototypeTreeExpandedStateStorageElement	{ get { return m_prototypeTreeExpandedStateStorageElement; } }
		protected TreeExpandedStateManager NamedViewTreeExpandedStateStorageElement	{ get { return m_namedViewTreeExpandedStateStorageElement; } }
		protected TreeExpandedStateManager EngineeringLibraryTreeExpandedStateStorageElement	{ get { return m_engLibraryTreeExpandedStateStorageElement; } }

        private void CloseScenarioComparisonFile()
		{
			// The cast holds because ScenarioComparisonManager returns the
			// ScenarioComparisonElementManager built in the constructor.
			ScenarioComparisonElementManager lsecm = (ScenarioComparisonElementManager)ScenarioComparisonManager;
			// Only file mode has a working copy, and only one that exists on disk is passed to
			// FileMover.Abandon.
			if (IsFileMode && System.IO.File.Exists(lsecm.TransactionalPath))
			{
				FileMover.Abandon(lsecm.NominalPath, lsecm.TransactionalPath);
			}
		}
		
		private void ReDirectScenarioComparisonFile(ProjectProperties app)
		{
			ScenarioComparisonElementManager lsecm = (ScenarioComparisonElementManager)ScenarioComparisonManager;
			// The old nominal path is captured before it is derived again from the new
			// NominalPath, because FileMover.SaveAs needs both.
			string oldnominalpath = lsecm.NominalPath;
			lsecm.InitializeNominalPathFromProjectPath(NominalPath);

			if (IsFileMode && System.IO.File.Exists(lsecm.TransactionalPath))
			{ 
				FileMover.SaveAs(oldnominalpath, lsecm.NominalPath, lsecm.TransactionalPath); 
			}
		}

		private void OpenScenarioComparisonFile()
		{
			ScenarioComparisonElementManager lsecm = (ScenarioComparisonElementManager)ScenarioComparisonManager;
			lsecm.InitializeNominalPathFromProjectPath(NominalPath);
	
			// For an existing comparison file in file mode, FileMover.Open supplies the working
			// path. Otherwise the working path is a temporary path not yet on disk in file mode,
			// or the nominal path itself outside it. The existence checks in Save and Close then
			// skip a file that was never written.
			if (IsFileMode && System.IO.File.Exists(lsecm.NominalPath))
			{ 			
				lsecm.InitializeTransactionalPath(FileMover.Open(lsecm.NominalPath)); 
			}
			else
			{
				lsecm.InitializeTransactionalPath(IsFileMode? FileMover.TemporaryPath(lsecm.NominalPath) : lsecm.NominalPath );
			}
		}


		private void SaveScenarioComparisonFile()
		{
			// Nothing is copied outside file mode, or when no working copy was ever written.
			if( !IsFileMode )
			{
				return;
			}
			ScenarioComparisonElementManager lsecm = (ScenarioComparisonElementManager) ScenarioComparisonManager;
			if( !System.IO.File.Exists( lsecm.TransactionalPath ) )
			{
				return;
			}
			FileMover.Save( lsecm.NominalPath, lsecm.TransactionalPath );
		}



		private MultipleViewManager m_multipleViewManager;


		private TreeExpandedStateManager m_scenarioTreeExpandedStateStorageElement;
		private TreeExpandedStateManager m_alternativeTreeExpandedStateStorageElement;
		private FlexTableManagerStorageElement m_flexTableManagerStorageElement;
		private TreeExpandedStateManager m_prototypeTreeExpandedStateStorageElement;
		private TreeExpandedStateManager m_namedViewTreeExpandedStateStorageElement;


		//	Named Sets
		private QueryElementManager m_managerQueryProject;
			
		//	Project Workspaces
		private IWorkspaceManager m_managerWorkspaceProject;

		private QuerySetElementManager m_managerQuerySets;

		//	Named View
		private NamedViewsElementManager m_managerNamedViewProject;

		//	Scenario Comparison
		private ScenarioComparisonElementManager m_scenarioComparisonManager;

		// Schema Version Control (SVC)
		private System.Version m_domainSchemaVersion = new System.Version(1, 0, 0, 0);
		private DomainSchemaVersionStorageElement m_elementDomainSchema;

        // Scenario Animation
        private ScenarioAnimationSettingsStorageElement m_storageScenarioAnimationSettings;

		//	Library Building Blocks
		private TreeExpandedStateManager m_engLibraryTreeExpandedStateStorageElement;


		// customer_Extensions
		private CustomerExtSetupManager m_customerExtSetupManager;

		private ColumnDefinitionsManager m_tableWidthManager;

		private ScenarioBatchRunStorageElement m_batchRunStorageElement;
  }
}
