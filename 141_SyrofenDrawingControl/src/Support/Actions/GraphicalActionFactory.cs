using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;

using Ionic.Zip;

using Syrofen.Reporting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog.Forms.Support.Actions;
using Syrofen.Framework.ProgressIndication.Forms;
using Syrofen.Framework.Reporting.Application;
using Syrofen.Framework.Support.Design;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.Analysis;
using Syrofen.Drawing.Control.Support.Actions.Components;
using Syrofen.Drawing.Control.Support.Actions.Drawing;
using Syrofen.Drawing.Control.Support.Actions.File;
using Syrofen.Drawing.Control.Support.Actions.File.Import;
using Syrofen.Drawing.Control.Support.Actions.Graphing;
using Syrofen.Drawing.Control.Support.Actions.Reports;
using Syrofen.Framework.Support.Actions;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Domain.DataExchange.IModel.Forms;
using Syrofen.Domain.DataExchange.DesignSync;
using Syrofen.Domain.ExternalTools;
using Syrofen.Drawing.Control.Forms.Reports;
using Syrofen.Drawing.Control.Support.Actions.Tools;
using Syrofen.Drawing.Control.Support.Actions.Tools.GIS;
using Syrofen.Drawing.Control.Support.Actions.Tools.UserData;
using Syrofen.Drawing.Control.Support.Adapting;
using Syrofen.Framework;
using Syrofen.Framework.ChangeLog;
using Syrofen.Framework.ChangeLog.Forms;
using Syrofen.Framework.Extensions;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.FeatureTracking;
using Syrofen.Framework.Support.Licensing;
using Syrofen.Framework.Support.Services;
using Syrofen.Framework.Support.Services.RSS;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Datagrid;
using Syrofen.Framework.Windows.Forms.Datagrid.TimeStep;
using Syrofen.Framework.Windows.Forms.Dialogs;
using Syrofen.Framework.Windows.Forms.DocumentControl;
using Syrofen.Framework.Windows.Forms.Graphing;
using Syrofen.Framework.Windows.Forms.LD;
using Syrofen.Framework.Windows.Forms.Painters;
using Syrofen.Framework.Windows.Forms.SandDock;
using Syrofen.Framework.Windows.Forms.Sharepoint;
using Syrofen.Framework.Windows.Forms.Splat3D;
using Syrofen.Framework.Windows.Forms.Steema;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support.DragDrop;
using Syrofen.Framework.Windows.Forms.Support.Settings;
using Syrofen.Framework.Windows.Forms.Support.ToolManager;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.Maps;
using Syrofen.Maps.Domain.Caching;
using Syrofen.Maps.Domain.Caching.BackgroundImage;
using Syrofen.Maps.RasterImageSources.GoogleMaps;
using Syrofen.Maps.Support;
using Syrofen.Platform.ActivityLog;
using Syrofen.ProjectWiseFacade;
using Syrofen.Reporting.Presentation.XtraReports;
using Syrofen.Reporting.Presentation.XtraReports.Build;
using Syrofen.Reporting.Support;
using Syrofen.Support;
using Syrofen.Support.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Domain.Graphing;
using Syrofen.Drawing.Domain.Support;
using Syrofen.Drawing.RenderingStyles;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.ModelBuilder;
using Syrofen.ModelBuilder.Forms;
using Syrofen.RSS;
using Syrofen.Framework.Windows.Forms.Divil;

namespace Syrofen.Drawing.Control.Support.Actions
{
    /// <summary>
    /// Factory for the graphical program's UI actions. Each method only builds an action; nothing
    /// runs until the caller executes it. Most actions receive the application state narrowed to
    /// the interface they need.
    /// </summary>
    public class GraphicalActionFactory : UIActionFactory
    {
        #region Constructor

        /// <summary>
        /// The state passed here is the graphical application state, and every factory method reads
        /// back from it, so it must implement both IQueryGraphicalApplicationState and
        /// IQueryApplicationState.
        /// </summary>
        public GraphicalActionFactory(IQueryGraphicalApplicationState queryApplicationState)
            : base(queryApplicationState)
        {
        }

        #endregion

        #region Factories
        /// <summary>
        /// Builds an import of presentation settings from a named file; the task text is passed
        /// through for the progress display.
        /// </summary>
        public virtual ImportPresentationSettingsAction GetImportPresentationSettingsAction(string animationFormTaskText, string fileName)
        {
            return new ImportPresentationSettingsAction(QueryApplicationState, animationFormTaskText, fileName);
        }

        /// <summary>
        /// Overload that leaves the file to the action, choosing between a local file and another
        /// source by the flag.
        /// </summary>
        public virtual ImportPresentationSettingsAction GetImportPresentationSettingsAction(string animationFormTaskText, bool fromLocalFile)
        {
            return new ImportPresentationSettingsAction(QueryApplicationState, animationFormTaskText, fromLocalFile);
        }

        public OpenTrackChangesPasswordAction GetOpenTrackChangesPasswordAction(bool isUnlocking)
        {
            return new OpenTrackChangesPasswordAction(GetQueryApplicationState<IQueryApplicationState>(), isUnlocking);
        }

        /// <summary>
        /// Opens the password prompt in the mode matching the current project's lock: unlocking
        /// when change tracking is locked, locking otherwise. This needs a current project; with no
        /// open project the data set lookup fails.
        /// </summary>
        public OpenTrackChangesPasswordAction GetOpenTrackChangesPasswordAction()
        {
            IQueryApplicationState queryApplicationState = GetQueryApplicationState<IQueryApplicationState>();
            IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            return GetOpenTrackChangesPasswordAction(domainProject.DomainDataSet.ChangeTrackingLocked);
        }

        public DefaultChangeTrackingOptionsAction GetDefaultChangeTrackingAction(Boolean resetShowPrompt)
        {
            return new DefaultChangeTrackingOptionsAction(GetQueryApplicationState<IQueryApplicationState>(), resetShowPrompt);
        }

        public OpenChangeLogAction GetOpenChangeLogAction()
        {
            return GetOpenChangeLogAction(null);
        }

        /// <summary>
        /// An element ID of 0 is passed through to mean no particular element.
        /// </summary>
        public OpenChangeLogAction GetOpenChangeLogAction(IMessageQuestionHandler messageQuestionHandler)
        {
            return GetOpenChangeLogAction(0, messageQuestionHandler);
        }

        public OpenChangeLogAction GetOpenChangeLogAction(Int32 elementID)
        {
            return GetOpenChangeLogAction(elementID, null);
        }

        /// <summary>
        /// The project is captured now, when the action is built. Requests that arrive after
        /// another project becomes current are ignored by the zoom handler below.
        /// </summary>
        public OpenChangeLogAction GetOpenChangeLogAction(Int32 elementID, IMessageQuestionHandler messageQuestionHandler)
        {
            IDomainManager domainManager = GetQueryApplicationState<IQueryGraphicalApplicationState>().QueryLayoutController<LayoutControllerBase>().DomainManager;
            ISelectionInteraction selectionInteraction = GetQueryApplicationState<IQueryGraphicalApplicationState>().QueryFeatureManager<FeatureManagerBase>();
            // The domain manager may not support selection sets, in which case the action receives
            // null here.
            ISelectionSetInteraction selectionSetInteraction = domainManager as ISelectionSetInteraction;
            ISelectedElementsProvider selectedElementsProvider = GetQueryApplicationState<IQueryGraphicalApplicationState>().QueryFeatureManager<FeatureManagerBase>();
            IDomainProject currentProject = GetQueryApplicationState<IQueryApplicationState>().QueryCurrentProject<IDomainProject>();

            // Zoom handler given to the change log. It centres the view on the element at the
            // current zoom level and never changes the scale.
            ZoomToElementHandler zoomToElementHandler = (Int32 id) =>
            {
                //Project Application model
                IDomainApplicationModel pam = GetQueryApplicationState<IQueryApplicationState>().QueryApplicationModel<IDomainApplicationModel>();
                // The change log can outlive a project switch; zooming with a stale project would
                // address elements of a different data set.
                if (currentProject != pam.ProjectManager.CurrentProject) return;
                
                // IDs of zero or below, and IDs no longer in the data set, such as deleted
                // elements, are ignored without a message.
                if (id > 0 && ((IDomainDataSetGISIDLinks)currentProject.DomainDataSet).IsElementAvailable(id))
                {
                    // Only domain elements have a drawable type to centre on; other modeling
                    // element kinds are skipped.
                    if (currentProject.DomainDataSet.ModelingElementType(id) == ModelingElementType.DomainElement)
                    {
                        // The layout controller is fetched again at call time rather than
                        // captured, so the current controller is used.
                        LayoutControllerBase lcb = GetQueryApplicationState<IQueryGraphicalApplicationState>().QueryLayoutController<LayoutControllerBase>();
                        Int32 domainElementTypeId = currentProject.DomainDataSet.DomainElementTypeID(id);
                        lcb.FeatureManager.CenterOn(currentProject, domainElementTypeId, id, lcb.FeatureManager.GetCurrentZoom());
                    }
                }
            };

            return new OpenChangeLogAction(GetQueryApplicationState<IQueryApplicationState>(), elementID, selectionSetInteraction, selectedElementsProvider, selectionInteraction, zoomToElementHandler);
            
        }

        public TrackChangesAction GetTrackChangesAction(bool showPrompt)
        {
            return GetTrackChangesAction(showPrompt, null);
        }

        /// <summary>
        /// A null question handler is allowed; the shorter overloads pass null.
        /// </summary>
        public TrackChangesAction GetTrackChangesAction(bool showPrompt, IMessageQuestionHandler messageQuestionHandler)
        {
            return new TrackChangesAction(GetQueryApplicationState<IQueryApplicationState>(), showPrompt, messageQuestionHandler);
        }

        public TrackChangesAction GetTrackChangesAction(bool showPrompt, bool changeTrackingEnabled, bool onProjectOpen)
        {
            return GetTrackChangesAction(showPrompt, changeTrackingEnabled, onProjectOpen, null);
        }

        /// <summary>
        /// Explicit form used when opening a project or setting tracking directly instead of
        /// toggling it.
        /// </summary>
        public TrackChangesAction GetTrackChangesAction(bool showPrompt, bool changeTrackingEnabled, bool onProjectOpen, IMessageQuestionHandler messageQuestionHandler)
        {
            return new TrackChangesAction(GetQueryApplicationState<IQueryApplicationState>(), showPrompt, changeTrackingEnabled, onProjectOpen, messageQuestionHandler);
        }

        public PrintNetworkAction GetPrintNetworkAction(Graphics graphics, Boolean fitToPage)
        {
            return new PrintNetworkAction(GetQueryApplicationState<IQueryApplicationState>(), graphics, fitToPage);
        }

        public override ActionBase<bool, IQueryApplicationState> GetExcelExportAction(Object data)
        {
            return new ExcelExportAction(GetQueryApplicationState<IQueryApplicationState>(), data);
        }

        public override ActionBase<bool, IQueryApplicationState> GetCSVExportAction(Object data)
        {
            return new CSVExportAction(GetQueryApplicationState<IQueryApplicationState>(), data);
        }

        public override ActionBase<ElementIdentifier[], IQueryApplicationState> GetFindSelectedDrawingElementsAction(object data)
        {
            return new FindSelectedDrawingElementsAction(GetQueryApplicationState<IQueryApplicationState>(), data);
        }

        /// <summary>
        /// Accepts either a Graphics object or an array holding a Graphics object at index 0 and a
        /// Boolean fit-to-page flag at index 1. Any other shape causes an invalid-cast exception.
        /// Passing a Graphics object alone means fitting to the page. Null gives a null Graphics
        /// object with fit-to-page on.
        /// </summary>
        public PrintNetworkAction GetPrintNetworkAction(Object data)
        {
            Graphics graphics = null;
            Boolean fitToPage = true;

            if (data != null && data is Object[])
            {
                graphics = (Graphics)((Object[])data)[0];
                fitToPage = (Boolean)((Object[])data)[1];
            }
            else
            {
                graphics = (Graphics)data;
            }

            return GetPrintNetworkAction(graphics, fitToPage);
        }

        public virtual PublishIModelAction GetPublishIModelAction(Object data)
        {
            return new PublishIModelAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), data);
        }

        public virtual FlexTableExportAction GetFlexTableExportAction(Object data)
        {
            return new FlexTableExportAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), data);
        }

        public PublishMapMobileIModelAction GetPublishMapMobileIModelAction(Object data)
        {
            return new PublishMapMobileIModelAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), data);
        }

        /// <summary>
        /// Returns null in this class; derived factories that support this export override it, and
        /// callers must check for null.
        /// </summary>
        public virtual DesignSyncExportAction GetDesignSyncExportAction(Boolean createNewRepository)
        {
            return null;
        }

        public SavePackageFileAction GetSavePackageFileAction(Object data)
        {
            return new SavePackageFileAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), data);
        }

        /// <summary>
        /// The action writes the package to the given zip file path instead of asking for one.
        /// </summary>
        public SavePackageFileActionImpl GetSavePackageFileActionImpl(string zipfile,Object data)
        {
            return new SavePackageFileActionImpl(GetQueryApplicationState<IQueryGraphicalApplicationState>(), zipfile, data);
        }

        public UpdateActiveTimeStepAction GetUpdateActiveTimeStepAction(string engineTypeName)
        {
            return new UpdateActiveTimeStepAction(QueryApplicationState, engineTypeName);
        }

        public SelectEngineeringReferenceAction GetSelectEngineeringReferenceAction(string[] engineeringLibraryTypeNames)
        {
            return new SelectEngineeringReferenceAction(GetQueryApplicationState<IQueryApplicationState>(),
                                                        engineeringLibraryTypeNames);
        }

        /// <summary>
        /// Overloads with an ArcGIS helper pass it through to the model builder; this one builds
        /// without a helper.
        /// </summary>
        public virtual ModelBuilderAction GetModelBuilderAction()
        {
            return new ModelBuilderAction(this.QueryApplicationState);
        }

        public virtual ModelBuilderAction GetModelBuilderAction(ISyrofenArcGisHelper arcGisHelper)
        {
            return new ModelBuilderAction(this.QueryApplicationState, arcGisHelper);
        }

        public OpenExternalToolsAction GetOpenExternalToolsAction()
        {
            return new OpenExternalToolsAction(GetQueryApplicationState<IQueryApplicationState>());
        }

        public OpenUserDataExtensionsAction GetOpenUserDataExtensionsAction()
        {
            return new OpenUserDataExtensionsAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
        }

        public OpenGISIDFlexTableForm GetOpenGISIDFlexTableForm()
        {
            return new OpenGISIDFlexTableForm(GetQueryApplicationState<IQueryGraphicalApplicationState>());
        } 

        public OpenDeletedGISIDFlexTableForm GetOpenDeletedGISIDFlexTableForm()
        {
            return new OpenDeletedGISIDFlexTableForm(GetQueryApplicationState<IQueryGraphicalApplicationState>());
        }

        public virtual CustomerTableAction GetCustomerTableAction()
        {
            return new CustomerTableAction(QueryApplicationState);
        }

        public virtual CustomerTableAction GetCustomerTableAction(ISyrofenArcGisHelper arcGisHelper)
        {
            return new CustomerTableAction(QueryApplicationState, arcGisHelper);
        }

        public OpenMultiElementReportAction GetOpenMultiElementReportAction(Graphics graphics, ElementIdentifier[] elementsToReport)
        {
            return new OpenMultiElementReportAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(),
                                          graphics, elementsToReport);
        }

        public OpenScenarioSummaryReportAction GetOpenScenarioSummaryReportAction(Int32 scenarioID)
        {
            return new OpenScenarioSummaryReportAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), scenarioID);
        }

        /// <summary>
        /// Returns null here; only derived factories that have an engine summary supply one.
        /// </summary>
        public virtual OpenActiveEngineCalculationSummaryActionBase GetOpenActiveEngineCalculationSummaryAction(Int32 scenarioId)
        {
            return null;
        }

        /// <summary>
        /// Returns null here; derived factories supply the report.
        /// </summary>
        public virtual Syrofen.Framework.Support.Actions.FeatureTrackingActionBase<bool, Syrofen.Framework.Support.IQueryApplicationState> GetXMLGeneratedReportAction(GetMetafileFromBoundsCallback getMetafileFromBoundsCallback, HmIDCollection graphableElementTypeIDs)
        {
            return null;
        }

        public SynchronizeDrawingAction GetSynchronizeDrawingAction()
        {
            return new SynchronizeDrawingAction(this.QueryApplicationState);
        }

        /// <summary>
        /// Overload that reports progress through the given indicator.
        /// </summary>
        public SynchronizeDrawingAction GetSynchronizeDrawingAction(IProgressIndicator progressIndicator)
        {
            return new SynchronizeDrawingAction(this.QueryApplicationState, progressIndicator);
        }
        

        public RefreshAnnotationAction GetRefreshAnnotationAction()
        {
            return new RefreshAnnotationAction(this.QueryApplicationState);
        }

        public DisplayGraphAction GetDisplayGraphAction(GraphRequestedEventArgs graphRequestedEventArgs,
            HmIDCollection domainElementTypeIDs, GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate del, GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate graphViewerDelegate)
        {
            return new DisplayGraphAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(),
                    graphRequestedEventArgs, domainElementTypeIDs, del, graphViewerDelegate);
        }

        /// <summary>
        /// Adds the fields chosen in advance for the graph to the arguments of the shorter
        /// overload.
        /// </summary>
        public DisplayGraphAction GetDisplayGraphAction(GraphRequestedEventArgs graphRequestedEventArgs,
                                                        HmIDCollection domainElementTypeIDs, GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate del, GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate graphViewerDelegate, IDictionary selectedFields)
        {
            return new DisplayGraphAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(),
                    graphRequestedEventArgs, domainElementTypeIDs, del, graphViewerDelegate, selectedFields);
        }

        /// <summary>
        /// This method and the three below build actions that respond to element change events.
        /// Each action receives the event arguments unchanged.
        /// </summary>
        public IsActiveChangedAction GetIsActiveChangedAction(DomainElementsChangedEventArgs arguments)
        {
            return new IsActiveChangedAction(this.GetQueryApplicationState<IQueryGraphicalApplicationState>(), arguments);
        }

        public StartNodeChangedAction GetStartNodeChangedAction(DomainElementsChangedEventArgs arguments)
        {
            return new StartNodeChangedAction(this.GetQueryApplicationState<IQueryGraphicalApplicationState>(), arguments);
        }

        public StopNodeChangedAction GetStopNodeChangedAction(DomainElementsChangedEventArgs arguments)
        {
            return new StopNodeChangedAction(this.GetQueryApplicationState<IQueryGraphicalApplicationState>(), arguments);
        }

        public GeometryChangedAction GetGeometryChangedAction(DomainElementsChangedEventArgs arguments)
        {
            return new GeometryChangedAction(this.GetQueryApplicationState<IQueryGraphicalApplicationState>(), arguments);
        }

        public OpenHelpTopicAction GetOpenHelpTopicAction(System.Windows.Forms.Control hostControl, HtmlHelp htmlHelp, GraphicalHelpType helpTopic, Guid featureTrackingMark)
        {
            return new OpenHelpTopicAction(this.GetQueryApplicationState<IQueryApplicationState>(), hostControl, htmlHelp, helpTopic, featureTrackingMark);
        }

        #endregion

        #region End Factories

        /// <summary>
        /// Typed shortcut to the base state, used by the factory methods that need the graphical
        /// interface.
        /// </summary>
        private IQueryGraphicalApplicationState QueryApplicationState
        {
            get { return GetQueryApplicationState<IQueryGraphicalApplicationState>(); }
        }

        #endregion
    }
}
