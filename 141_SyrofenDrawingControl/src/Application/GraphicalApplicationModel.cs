/*
 * Serves as the shared application model for graphical products: it extends the licensed
 * application model and builds its factories and managers lazily, calling a creation hook on the
 * first read of each property and caching the result. Feature questions go to an IFeatureManager
 * that callers assign, and they answer false while none is set. Factory-defined and shared tooltip
 * customizations are each loaded on first access through LoadManagerStorageElement, which fills a
 * storage manager and file field by ref. SaveTooltips writes both back, and Stop runs it before
 * the base shutdown. Edit-permission changes, whether global or per project, refresh every domain
 * element.
 */
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Drawing.Control.Application
{
   /// <summary>
   /// Subclasses must supply NewGraphModel, NewEditorModelFactory and the four abstract flags
   /// (polygon element types, EPS, statistics, scenario comparison); the other creation hooks and
   /// flags are virtual and have defaults.
   /// </summary>
   public abstract class GraphicalApplicationModel : LicensedApplicationModel, IMappingApplicationModel
   {   /// <summary>
      /// Initializes a new <see cref="GraphicalApplicationModel"/>.
      /// </summary>
      /// <param name="args">
      /// The command line arguments from Main.
      /// </param>
      public GraphicalApplicationModel( object[] args ) : base( args )
      { 
      }

      /// <summary>
      /// Stops the application model.
      /// </summary>
      public override void Stop( ProjectProperties app )
      {
         // Tooltip customizations are written out before the base class stops the model, so the
         // save uses the storage fields as they stand at shutdown.
         SaveTooltips();
         base.Stop( app );
      }

      /// <summary>
      /// Public entry that forwards a user interface object to the inherited SetUserInterface, so
      /// code outside the class hierarchy can attach one.
      /// </summary>
      public void SetCOMUserInterface( IUserInterface aui )
      {
        SetUserInterface( aui );
      }

      /// <summary>
      /// Writes both tooltip storage managers to their files with the inherited
      /// StorageWriteContext. The storage and file fields stay null until the matching tooltip
      /// manager property has been read once.
      /// </summary>
      public void SaveTooltips()
      {
        StorageManagerHelper.SaveStorageManager( m_managerStorageTooltipsSharedWorkspace, m_fileTooltipsSharedWorkspace, StorageWriteContext );
        StorageManagerHelper.SaveStorageManager( m_managerStorageTooltipsPredefinedWorkspace, m_fileTooltipsPredefinedWorkspace, StorageWriteContext );
      }

      #region IApplicationModel Members

      public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt()
      {
         // The close prompt gets an owner window only when a user interface exists and its
         // OwnerWindow is an IWin32Window; otherwise the handler is built with a null owner.
         IWin32Window owner = UserInterface != null
            ? UserInterface.OwnerWindow as IWin32Window
            : null;
         return new WinFormProjectCloseQuestionHandler( owner );
      }

      public override IReportFormModelFactory ReportFormModelFactory
      {
         get
         {
            // Created on first read and reused afterwards. The default hook builds a
            // GraphicalReportFormModelFactory bound to this model, and
            // GraphicalDetailedReportFormModel reaches it through a cast to request its detailed
            // reports.
            if( m_graphicalReportFormModelFactory == null ) m_graphicalReportFormModelFactory = NewGraphicalReportFormModelFactory();

            return m_graphicalReportFormModelFactory;
         }
      }

      public override IEditorModelFactory EditorModelFactory
      {
         get
         {
            // NewEditorModelFactory is abstract, so each product decides which editor model
            // factory is cached here on first read.
            if( m_editorModelFactory == null ) m_editorModelFactory = NewEditorModelFactory();

            return m_editorModelFactory;
         }
      }

      public virtual SyrofenEditorFormModelFactory EditorFormModelFactory
      {
         get
         {
            // The default hook returns null, and a null result fails the cache check. The hook is
            // therefore called again on every read until a subclass override returns an instance.
            if( m_editorFormModelFactory == null ) m_editorFormModelFactory = NewEditorFormModelFactory();

            return m_editorFormModelFactory;
         }
      }

      #endregion IApplicationModel Members

      public abstract IGraphModel NewGraphModel( GraphElement graphElement );

      /// <summary>
      /// Starts null and is only set from outside. The feature flags below, the Drawing query
      /// element manager and the view associations mode manager all read it.
      /// </summary>
      public IFeatureManager FeatureManager
      {
         get
         {
            return m_featureManager;
         }
         set
         {
            m_featureManager = value;
         }
      }

      public IFactoryModel FactoryModel
      {
         get
         {
            // The default NewFactoryModel throws NotImplementedException, so reading this property
            // throws unless the subclass overrides that hook.
            if( m_factoryModel == null ) m_factoryModel = NewFactoryModel();

            return m_factoryModel;
         }
      }

      /// <summary>
      /// Both event channels are created with the model and never reassigned in this class, so
      /// these getters return the same non-null instance for the model's lifetime.
      /// </summary>
      public SymbologyDefinitionEventChannel SymbologyDefinitionEventChannel
      {
         get
         {
            return m_symbologyDefinitionEventChannel;
         }
      }

      public ViewAssociationsEventChannel ViewAssociationsEventChannel
      {
         get
         {
            return m_viewAssociationsEventChannel;
         }
      }

      public IViewAssociationsModeManager ViewAssociationsModeManager
      {
         get
         {
            // Built once with the FeatureManager value current at first read; assigning
            // FeatureManager afterwards does not rebuild this manager.
            if( m_viewAssociationsModeManager == null ) m_viewAssociationsModeManager = new ViewAssociationsModeManager( FeatureManager, this );

            return m_viewAssociationsModeManager;
         }
      }

      public override bool SupportsVariousDrawingStyles
      {
         get
         {
            // With no feature manager assigned, the application reports no support for various
            // drawing styles, and the same rule applies to multiple view independence below.
            if (FeatureManager != null)
               return FeatureManager.HasSupportForVariousDrawingStyles;

            return false;
         }
      }

      public virtual bool SupportsSymbologyDefinitions
      {
         get
         {
            // Always true here; a subclass can override it to report no symbology definition
            // support.
            return true;
         }
      }

      public override bool SupportsMultipleViewIndependence
      {
         get
         {
            if (FeatureManager != null)
               return FeatureManager.HasSupportForMultipleViewIndependence;

            return false;
         }
      }

      public IWorkspaceTooltipsManager TooltipsPredefinedWorkspaceManager
      {
        get
        {
          // The first read loads the factory-defined tooltip customizations, which also sets the
          // storage fields that SaveTooltips uses; later reads return the cached manager.
          if( m_managerTooltipsPredefinedWorkspace == null ) LoadPredefinedTooltips();
          return m_managerTooltipsPredefinedWorkspace;
        }
      }

      public IWorkspaceTooltipsManager TooltipsSharedWorkspaceManager
      {
         get
         {
            if( m_managerTooltipsSharedWorkspace == null ) LoadSharedTooltips();
            return m_managerTooltipsSharedWorkspace;
         }
      }

      #region IMappingProject Members
      public abstract bool SupportsPolygonElementTypes { get; }
      /// <summary>
      /// Gets a value indicating whether this <see cref="IMappingProject"/> supports EPS.
      /// </summary>
      /// <value>
      /// 	<c>true</c> if supports EPS; otherwise, <c>false</c>.
      /// </value>
      public abstract bool SupportsEPS { get;}

      /// <summary>
      /// Gets a value indicating whether this <see cref="IMappingProject"/> supports statistics.
      /// </summary>
      /// <value>
      /// <c>true</c> if supports statistics; otherwise, <c>false</c>.
      /// </value>
      public abstract bool SupportsStatistics { get;}

      /// <summary>
      /// Gets a value indicating whether this <see cref="IMappingProject"/> supports scenario comparison.
      /// </summary>
      /// <value>
      /// <c>true</c> if supports scenario comparison; otherwise, <c>false</c>.
      /// </value>
      public abstract bool SupportsScenarioComparison { get;}


      /// <summary>
      /// Gets a value indicating whether this instance supports compute center.
      /// </summary>
      /// <value>
      /// <c>true</c> if this instance supports compute center; otherwise, <c>false</c>.
      /// </value>
      public virtual bool SupportsComputeCenter
      {
         // Compute center and RSS reader default to false, while quick graph and batch run default
         // to true; each is virtual, so a product can change it.
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Gets a value indicating whether this instance supports quick graph.
      /// </summary>
      /// <value>
      /// <c>true</c> if this instance supports quick graph; otherwise, <c>false</c>.
      /// </value>
      public virtual bool SupportsQuickGraph
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Gets a value indicating whether this instance supports RSS reader.
      /// </summary>
      /// <value>
      /// <c>true</c> if this instance supports RSS reader; otherwise, <c>false</c>.
      /// </value>
      public virtual bool SupportsRssReader
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Gets a value indicating whether this instance supports BatchRun.
      /// </summary>
      /// <value>
      /// <c>true</c> if this instance supports BatchRun; otherwise, <c>false</c>.
      /// </value>
      public virtual bool SupportsBatchRun
      {
         get
         {
            return true;
         }
      }
      #endregion


      /// <summary>
      /// Default for the FactoryModel hook. It throws, so only products that override it can read
      /// FactoryModel.
      /// </summary>
      protected virtual IFactoryModel NewFactoryModel()
      {
        throw new NotImplementedException( "Create a product level factoryModel if the app needs one" );
      }

      protected abstract IEditorModelFactory NewEditorModelFactory();

      protected virtual SyrofenEditorFormModelFactory NewEditorFormModelFactory()
      {
         return null;
      }

      /// <summary>
      /// Virtual so a product can return a subclass of GraphicalReportFormModelFactory; the default
      /// is constructed with this model.
      /// </summary>
      protected virtual GraphicalReportFormModelFactory NewGraphicalReportFormModelFactory()
      {
         return new GraphicalReportFormModelFactory(this);
      }

      protected override QueryElementManager NewQueryElementManager ( QueryElementManagerType aqueryElementManagerType )
      {
         // Only the Drawing manager type gets the drawing-specific manager, which receives the
         // current FeatureManager; every other type falls back to the base creation.
         if( aqueryElementManagerType == QueryElementManagerType.Drawing )
            return new DrawingQueryElementManager( aqueryElementManagerType, FeatureManager );
         else
            return base.NewQueryElementManager( aqueryElementManagerType );
      }

      /// <summary>
      /// Hands the base class this model's own ViewAssociationsEventChannel, so base code and
      /// readers of the public property share one channel.
      /// </summary>
      protected override IViewAssociationsEventChannelBase GetViewAssociationsEventChannelBase()
      {
         return m_viewAssociationsEventChannel;
      }

      /// <summary>
      /// A change to the global allow-edit option and a per-project allow-edit change both end in
      /// the same full refresh of domain elements.
      /// </summary>
      protected override void GlobalUserOptions_AllowEditChanged( object sender, EventArgs e )
      {
         NotifyRefreshAllDomainElements();
      }

      protected override void ProjectManager_ProjectAllowEditChanged( object aobject, ProjectEventArgs apea )
      {
         NotifyRefreshAllDomainElements();
      }

      private void LoadPredefinedTooltips()
      {
         // The manager is created before storage is loaded because it is passed into
         // LoadManagerStorageElement, which fills the storage manager and file fields by ref for
         // later saving.
         m_managerTooltipsPredefinedWorkspace = new TooltipsCustomizationManager( WorkspaceManagerType.FactoryDefined, this, true );

         LoadManagerStorageElement( "Factory Defined Tooltips Customizations", "PredefinedTooltipCustomizations.xml",
                                    ref m_managerStorageTooltipsPredefinedWorkspace,
                                    ref m_fileTooltipsPredefinedWorkspace,
                                    m_managerTooltipsPredefinedWorkspace,
                                    true, true );
      }

      private void LoadSharedTooltips()
      {
        // Mirrors LoadPredefinedTooltips with the Shared workspace type and its own element name
        // and file name.
        m_managerTooltipsSharedWorkspace = new TooltipsCustomizationManager( WorkspaceManagerType.Shared, this, true );

        LoadManagerStorageElement( "Shared Tooltips Customizations", "SharedTooltipCustomizations.xml",
                                    ref m_managerStorageTooltipsSharedWorkspace,
                                    ref m_fileTooltipsSharedWorkspace,
                                    m_managerTooltipsSharedWorkspace,
                                    true, true );
      }

      private IDomainDataSet GetDomainDataSet()
      {
         // Returns the current project's DomainDataSet when a project is open and implements
         // IDomainProject; otherwise it returns null.
         if( ProjectManager.CurrentProject != null && ProjectManager.CurrentProject is IDomainProject)
            return ( ( IDomainProject ) ProjectManager.CurrentProject ).DomainDataSet;
         return null;
      }

      private GraphicalReportFormModelFactory m_graphicalReportFormModelFactory;
      private IEditorModelFactory m_editorModelFactory;
      private SymbologyDefinitionEventChannel m_symbologyDefinitionEventChannel = new SymbologyDefinitionEventChannel();
      private ViewAssociationsEventChannel m_viewAssociationsEventChannel = new ViewAssociationsEventChannel();
      private IFeatureManager m_featureManager;
      private SyrofenEditorFormModelFactory m_editorFormModelFactory;
      private IFactoryModel m_factoryModel;
      private IViewAssociationsModeManager m_viewAssociationsModeManager;
      /// <summary>
      /// The tooltip managers and their storage pairs stay null until the matching tooltips manager
      /// property is first read.
      /// </summary>
      private IWorkspaceTooltipsManager m_managerTooltipsSharedWorkspace = null;
      private IWorkspaceTooltipsManager m_managerTooltipsPredefinedWorkspace = null;
      private IStorageFile m_fileTooltipsSharedWorkspace = null;
      private IStorageFile m_fileTooltipsPredefinedWorkspace = null;
      private IStorageManager m_managerStorageTooltipsSharedWorkspace = null;
      private IStorageManager m_managerStorageTooltipsPredefinedWorkspace = null;

   }
}
