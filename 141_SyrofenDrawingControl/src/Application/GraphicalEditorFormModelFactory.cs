/*
 * Builds the form and docking-control models for graphical products, with each call returning a
 * new model. Each model is made from the inherited DomainApplicationModel and, for some models,
 * from the FeatureManager or DomainElementTypeIDs held here. Those values, along with the options,
 * layout controller, parent form model, delegates and list, are plain settable properties with no
 * defaults. Whoever owns the factory must therefore assign them before calling the methods that
 * read them, or those models receive null. Subclasses supply the shortest-path helper, used by the
 * profile element creator, and the project inventory report. The detailed report overloads build
 * GraphicalDetailedReportFormModel, taking the first params title or a localized default.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Application;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Mapping.Adapting;

namespace Syrofen.Drawing.Control.Application
{
   /// <summary>
   /// A product must implement NewProfileShortestPathHelper and NewProjectInventoryReportFormModel;
   /// every other creation method here has a default body that it may override.
   /// </summary>
   public abstract class GraphicalEditorFormModelFactory : SyrofenEditorFormModelFactory
   {
      /// <summary>
      /// Accepts only a GraphicalApplicationModel. The protected GraphicalApplicationModel property
      /// recovers it by casting DomainApplicationModel and gives null if that cast fails.
      /// </summary>
      public GraphicalEditorFormModelFactory( GraphicalApplicationModel graphicalApplicationModel )
         : base( graphicalApplicationModel )
      {
      }

      /// <summary>
      /// Abstract hook that NewProfileElementCreatorFormModel calls to obtain the helper it hands
      /// to the profile creator model.
      /// </summary>
      public abstract IProfileShortestPathHelper NewProfileShortestPathHelper();

      public abstract IReportFormModel NewProjectInventoryReportFormModel ();

      public virtual ProfileElementCreatorFormModel NewProfileElementCreatorFormModel( IDomainApplicationModel domainappmodel,
                                                                                       IFeatureManager featureManager
                                                                                       )
      {
        // The shortest-path helper comes from the abstract hook, which is called once for each
        // profile creator model built.
        return new ProfileElementCreatorFormModel( domainappmodel, featureManager, NewProfileShortestPathHelper() );
      }

      /// <summary>
      /// Create a instance of the BackgroundLayerTreeUserControlModel.
      /// </summary>
      /// <returns>A non-null instance of SyrofenDockingUserControlModel.</returns>
      public override SyrofenDockingUserControlModel NewBackgroundLayerTreeUserControlModel()
      {
         // The layer tree gets its own NumericFormatter, built on each call, with Unit.Feet and
         // Unit.Meters among its units and the BackgroundLayer_Unit key.
         return new BackgroundLayerTreeUserControlModel( "BackgroundLayerTreeUserControlModel", DomainApplicationModel, 
                     new NumericFormatter(200, "BackgroundLayer_Unit", Unit.Feet, "f", 2,Unit.Meters,Unit.Feet,true, "Background Layer"));
      }

      /// <summary>
      /// Creates the compute center control.
      /// </summary>
      public virtual SyrofenDockingUserControlModel NewComputeCenterControlModel()
      {
         // Returns null by default; a subclass can override it to provide a compute center model.
         return null;
      }

      public override SyrofenDockingUserControlModel NewSelectionSetUserControlModel()
      {
         // The navigator, selection set and property grid models all receive the FeatureManager
         // value current at call time, which is null if it was never assigned.
         return new SelectionSetUserControlModel( DomainApplicationModel, FeatureManager );
      }

      public override SyrofenDockingUserControlModel NewDrawingNavigatorUserControlModel()
      {
         return new DrawingNavigatorUserControlModel( DomainApplicationModel, FeatureManager );
      }

      /// <summary>
      /// Creates the Property Grid for selected element(s).
      /// </summary>
      /// <returns>A non-null instance of SyrofenDockingUserControlModel.</returns>
      public override SyrofenDockingUserControlModel NewPropertyGridUserControlModel()
      {
         return new PropertyGridUserControlModel( DomainApplicationModel, FeatureManager );
      }

      public virtual ElementLabelGeneratorEditorFormModel NewElementLabelFormMode()
      {
         return new ElementLabelGeneratorEditorFormModel( DomainApplicationModel );
      }

      /// <summary>
      /// Creates the ExternalReferences form.  
      /// </summary>
      public virtual ExternalReferencesFormModel NewExternalReferencesFormModel()
      {
         // The external references model is given this factory as well as the application model.
         return new SelectableExternalReferencesFormModel( DomainApplicationModel, this );
      }

      /// <summary>
      /// Create a instance of the NetworkScaledPrintPreviewReportFormModel.
      /// </summary>
      /// <returns>
      /// A non-null instance of NetworkScaledPrintPreviewReportFormModel.
      /// </returns>
      /// <seealso cref="NetworkScaledPrintPreviewReportFormModel"/>
      public virtual NetworkScaledPrintPreviewReportFormModel NewNetworkPrintPreviewReportFormModel()
      {
         // The title comes from the localized PrintPreview text, and the help keyword is fixed.
         return new NetworkScaledPrintPreviewReportFormModel( "ScaledPrintPreview", DomainApplicationModel, TextManager.Current["PrintPreview"],
                                                               "35079" );
      }

      public virtual TimeSeriesFormModel NewTimeSeriesFormModel()
      {
         return new TimeSeriesFormModel( DomainApplicationModel, FeatureManager );
      }

      /// <summary>
      /// Create a instance of the GraphicalDetailedReportFormModel.
      /// </summary>
      /// <param name="elementTypeId">The element type of the element drawn in a report.</param>
      /// <param name="elementId">The element id of the element drawn in a report.</param>
      /// <returns>
      /// A non-null instance of GraphicalDetailedReportFormModel.
      /// </returns>
      /// <seealso cref="GraphicalDetailedReportFormModel"/>
      public virtual IReportFormModel NewDetailedReportFormModel( int elementTypeId, int elementId, Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate measureStringDelegate )
      {
         // Defaults to a domain (not support) element, no editor model and no title, so the title
         // becomes the localized ReportForm text. Casting null to IReportEditorModelEx selects the
         // overload below rather than the TChart one; an uncast null would be ambiguous between
         // them.
         return NewDetailedReportFormModel( elementTypeId, elementId, false, ( IReportEditorModelEx )null, measureStringDelegate );
      }

      public virtual IReportFormModel NewDetailedReportFormModel( int elementTypeId, int elementId, bool isSupportElement, IReportEditorModelEx reportEditorModel, Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate measureStringDelegate, params string[] reportTitle )
      {
         // Only the first reportTitle entry is used. A call with no titles gets the ReportForm
         // text, while passing "Pump" and "Extra" gives the title "Pump". The form model built
         // here has no graph image.
         return new GraphicalDetailedReportFormModel( DomainApplicationModel, elementTypeId, elementId,
                                             reportTitle.Length == 0 ? TextManager.Current["ReportForm"] : reportTitle[ 0 ], 
                                             isSupportElement, measureStringDelegate );
      }

      public virtual IReportFormModel NewDetailedReportFormModel( int elementTypeId, int elementId, bool isSupportElement,
                                               Steema.TeeChart.TChart graphImage, Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate measureStringDelegate, params string[] reportTitle )
      {
         // Applies the same title rule as the overload above, but hands the TChart to the form
         // model, which passes it to the report factory as the graph image.
         return new GraphicalDetailedReportFormModel( DomainApplicationModel, elementTypeId, elementId,
                                                reportTitle.Length == 0 ? TextManager.Current["ReportForm"] : reportTitle[ 0 ], 
                                                isSupportElement, graphImage, measureStringDelegate );
      }

      public virtual IReportFormModel NewBasicTabularReportFormModel( ITableEditorModel tableModel, string title,
                                                                      Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate measureStringDelegate )
      {
         if( title == null )
            title = string.Empty;

         return new XtraBasicTableReportFormModel( DomainApplicationModel, title, tableModel, measureStringDelegate );
      }

      public override SyrofenDockingUserControlModel NewUserNotificationUserControlModel()
      {
         return new XtraReportUserNotificationUserControlModel( DomainApplicationModel, null );
      }

      public override SyrofenDockingUserControlModel NewQueryUserControlModel()
      {
        // The query manager and workspace manager models receive the DomainElementTypeIDs
        // collection assigned to this factory, which is null if none was set.
        return new QueryManagerUserControlModel( DomainApplicationModel, DomainElementTypeIDs );
      }

      public virtual SyrofenDockingUserControlModel NewWorkspaceManagerUserControlModel()
      {
        return new WorkspaceManagerUserControlModel( DomainApplicationModel, DomainElementTypeIDs );
      }

      public virtual SyrofenDockingUserControlModel NewToolTipsCustomizationUserControlModel()
      {
        // The tooltip customization, view associations and RSS models are made from the
        // application model alone.
        return new TooltipsCustomizationTreeViewUserControlModel( DomainApplicationModel );
      }

      public virtual SyrofenDockingUserControlModel NewViewAssociationsDockingUserControlModel()
      {
         return new ViewAssociationsDockingUserControlModel( DomainApplicationModel );
      }

      public virtual SyrofenDockingUserControlModel NewRSSFeedsUserControlModel()
      {
         return new RssReaderDockingControlModel( DomainApplicationModel );
      }

      /// <summary>
      /// Create a new instance of a QuickGraph DockingControl using the default form model
      /// </summary>
      /// <param name="parentFormUIModel">The parent form of the docking UI</param>
      /// <param name="quickGraphFormModelDelegate">A delegate method used to get the current scenario</param>
      /// <returns>
      /// A new instance of a QuickGraph Viewer
      /// </returns>
      public virtual SyrofenDockingUserControlModel NewQuickGraphDockingUserControlModel( GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate quickGraphFormModelDelegate,
         GraphicalParentFormUIModelBase parentFormUIModel, GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate newScenarioAnimationOptionsControlModelDelegate )
      {
         // Both delegates and the parent form model are passed through unchanged to the quick
         // graph model.
         return new QuickGraphViewerDockingControlModel( DomainApplicationModel, parentFormUIModel, quickGraphFormModelDelegate, newScenarioAnimationOptionsControlModelDelegate );
      }

      /// <summary>
      /// FeatureManager and the properties after it are plain storage with no defaults, and they
      /// stay null until assigned.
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

      public IGraphicalGlobalUserOptions GraphicalGlobalUserOptions
      {
         get
         {
            return m_graphicalGlobalUserOptions;
         }
         set
         {
            m_graphicalGlobalUserOptions = value;
         }
      }

      public ILayoutController LayoutController
      {
         get
         {
            return m_layoutController;
         }

         set
         {
            m_layoutController = value;
         }
      }

      public GraphicalParentFormModelBase GraphicalParentFormModel
      {
         get
         {
            return m_graphicalParentFormModel;
         }
         set
         {
            m_graphicalParentFormModel = value;
         }
      }

      public HmIDCollection DomainElementTypeIDs
      {
         get
         {
            return m_domainElementTypeIDs;
         }
         set
         {
            m_domainElementTypeIDs = value;
         }
      }

      public InitializeFieldsDelegate InitializeFieldsDelegate
      {
         get
         {
            return m_initializeFieldsDelegate;
         }

         set
         {
            m_initializeFieldsDelegate = value;
         }
      }

      public InitializeFieldsList InitializeFieldsList
      {
         get
         {
            return m_initializeFieldsList;
         }

         set
         {
            m_initializeFieldsList = value;
         }
      }

      public GetContourElementTypesDelegate GetContourElementTypesDelegate
      {
         get
         {
            return m_getContourElementTypesDelegate;
         }

         set
         {
            m_getContourElementTypesDelegate = value;
         }
      }

      protected IGraphicalProject CurrentProject
      {
         get
         {
            // Null when no project is open or when the current project is not an
            // IGraphicalProject.
            return DomainApplicationModel.ProjectManager.CurrentProject as IGraphicalProject;
         }
      }

      protected GraphicalApplicationModel GraphicalApplicationModel
      {
         get
         {
            // Null when the application model is not a GraphicalApplicationModel.
            return DomainApplicationModel as GraphicalApplicationModel;
         }
      }

      #region Private members
      private IFeatureManager m_featureManager;
      private IGraphicalGlobalUserOptions m_graphicalGlobalUserOptions;
      private ILayoutController m_layoutController;
      private GraphicalParentFormModelBase m_graphicalParentFormModel;
      private HmIDCollection m_domainElementTypeIDs;
      private InitializeFieldsDelegate m_initializeFieldsDelegate;
      private InitializeFieldsList m_initializeFieldsList;
      private GetContourElementTypesDelegate m_getContourElementTypesDelegate;
      #endregion
   }
}
