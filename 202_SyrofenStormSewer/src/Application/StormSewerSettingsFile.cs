/*
 * Settings file for the storm sewer product. It extends the graphical domain settings file with
 * profile settings, canvas profile settings, a storm event tree expanded-state manager, and the
 * project design standard definitions and messages managers. All base-class arguments are passed
 * through unchanged. The constructor creates these managers and registers each with
 * StorageManager. The fields are set only in the constructor, so the properties return the same
 * instances for the file's lifetime.
 */
namespace Syrofen.StormSewer.Application
{
  using System.Collections;
  using Syrofen.Framework.Adapting;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Manager;
  using Syrofen.Support.Library;
  using Syrofen.Support.Support;
  using Syrofen.Support.Storage;
  using Syrofen.Support.User;
  using Syrofen.Domain.ModelingObjects;
  using Syrofen.Drawing.Domain;
  using Syrofen.StormSewer.EditorModel;
  using Syrofen.Mapping.Support;
  using Syrofen.Framework.Windows.Forms.Support;
  using Syrofen.Domain.ModelingObjects.Water;
  using Syrofen.Framework.Support;
  using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
  using Syrofen.Drawing.Control.Application;
  using Syrofen.CanvasLibrary.Framework;
  using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;

  using Syrofen.DesignStandards;
  using Syrofen.DesignStandards.Forms;

  public class StormSewerSettingsFile : GraphicalDomainSettingsFile, IDesignStandardSettingsFile
	{
		#region Constructors

		public StormSewerSettingsFile(ProjectFileProperties apfp,
                                  IList ailistNumericFormatter,
                                  IList ailistElementLabelGenerator,
                                  ElementSymbologyManagerCollection aESMC,
                                  IList ailistElementSymbologyRootNodes,
                                  GraphElementManager agraphManager,
                                  FlexTableManagerStorageElement flexTableManagerStorageElement,
                                  ReportOptionsBase areportOptions,
                                  GetDomainDataSetDelegate getDomainDataSetDelegate,
                                  ContourDefinitionManager contourDefinitionManager,
                                  DrawingStyleEnum drawingStyle,
                                  IUserNotificationManager unm,
                                  IMappingApplicationModel mappingApplicationModel,
																  IMappingProject mappingProject)
                                  : base(apfp,
                                         ailistNumericFormatter,
                                         ailistElementLabelGenerator,
                                         aESMC,
                                         ailistElementSymbologyRootNodes,
                                         agraphManager,
                                         flexTableManagerStorageElement,
                                         areportOptions,
                                         getDomainDataSetDelegate,
                                         contourDefinitionManager,
                                         drawingStyle,
                                         unm,
                                         mappingApplicationModel,
                                         mappingProject)
		{
			// Every manager is created before any registration. m_canvasProfileSettingsManager
			// must be set before the CanvasProfileSettingsManager property is read in the
			// registrations below; otherwise that property returns null.
			m_profileSettingsElementManagerStorageElement = new ProfileSettingsElementManager();
			// The canvas manager gets the same mapping application model and mapping project that
			// were passed to the base constructor.
			m_canvasProfileSettingsManager = new CanvasProfileSettingsManager(mappingApplicationModel, mappingProject);
			// The tree state manager is identified by the StormEventTreeExpandedStateManager
			// settings file id, cast to int.
			m_stormEventTreeExpandedManager = new Syrofen.Framework.Adapting.TreeExpandedStateManager((int)SettingsFileId.StormEventTreeExpandedStateManager);
			// The definitions manager is created with the Project manager type.
			m_projectDesignStandardDefinitionsManager = new DesignStandardQueryBasedDefinitionsManager(Syrofen.DesignStandards.DesignStandardDefinitionManagerType.Project);
			m_designStandardMessagesManager = new DesignStandardQueryBasedMessagesManager();
			// Six storage elements are registered: the five managers, plus the canvas manager's
			// annotation table field element manager, which is registered separately from its
			// owner.
			StorageManager.Register(m_profileSettingsElementManagerStorageElement);
			StorageManager.Register(CanvasProfileSettingsManager);
			StorageManager.Register(CanvasProfileSettingsManager.CanvasAnnotationTableFieldElementManager);
			StorageManager.Register(m_stormEventTreeExpandedManager);
			StorageManager.Register(m_projectDesignStandardDefinitionsManager);
			StorageManager.Register(m_designStandardMessagesManager);
		}

		#endregion

		#region Properties

		public ProfileSettingsElementManager ProfileSettingsStorageElement
		{
			get { return m_profileSettingsElementManagerStorageElement; }
		}

		public ICanvasProfileSettingsManager CanvasProfileSettingsManager
		{
			get { return m_canvasProfileSettingsManager; }
		}

		public TreeExpandedStateManager StormEventTreeExpandedStateManager
		{
			get { return m_stormEventTreeExpandedManager; }
		}

		#region IDesignStandardSettingsFile Members

		/// <summary>
		/// Returns the instance created in the constructor, exposed as IDesignStandardManager for
		/// IDesignStandardSettingsFile.
		/// </summary>
		public IDesignStandardManager ProjectDesignStandardDefinitionsManager
		{
			get { return m_projectDesignStandardDefinitionsManager; }
		}

		public IDesignStandardMessageManager DesignStandardMessagesManager
		{
			get { return m_designStandardMessagesManager; }
		}

		#endregion

		#endregion

		#region Class_Data

		private ProfileSettingsElementManager m_profileSettingsElementManagerStorageElement;
		private ICanvasProfileSettingsManager m_canvasProfileSettingsManager;
		private TreeExpandedStateManager m_stormEventTreeExpandedManager;
		private DesignStandardQueryBasedDefinitionsManager m_projectDesignStandardDefinitionsManager;
		private DesignStandardQueryBasedMessagesManager m_designStandardMessagesManager;
		#endregion

	}
}
