/*
 * Creates the drawing control's actions. Each factory method combines the application state held
 * by the base factory with the caller's arguments and returns a new action instance. The state is
 * read through GetQueryApplicationState, typed as either the general or the graphical application
 * state to match what each action's constructor accepts. The private QueryApplicationState
 * property is a shorthand for the graphical form. A few methods unpack loosely typed data or pick
 * between overloads before building. Two virtual methods return null unless a derived factory
 * overrides them.
 */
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
using Syrofen.Drawing.Control.Support.Actions.Tools;
using Syrofen.Drawing.Control.Support.Actions.Tools.GIS;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Steema;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.Maps;
using Syrofen.Maps.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Reporting.Presentation.XtraReports;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Drawing.Domain;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.RSS;
using Syrofen.Framework.Windows.Forms.Divil;

namespace Syrofen.Drawing.Control.Support.Actions
{
    public partial class GraphicalActionFactory : UIActionFactory
    {
        #region Constructor

        /// <summary>
        /// Passes the state to the base factory; every factory method below reads it back through
        /// the base class rather than through a field of this class.
        /// </summary>
        public GraphicalActionFactory(IQueryGraphicalApplicationState queryApplicationState)
            : base(queryApplicationState)
        {
        }

        #endregion

        #region Factories
        /// <summary>
        /// Builds an import action bound to a named file. The overload below takes a Boolean
        /// instead of a path, so the choice is fixed when the action is created.
        /// </summary>
        public virtual ImportPresentationSettingsAction GetImportPresentationSettingsAction(string animationFormTaskText, string fileName)
        {
            // QueryApplicationState here is the private property at the end of the class, so the
            // action receives the graphical form of the state.
            return new ImportPresentationSettingsAction(QueryApplicationState, animationFormTaskText, fileName);
        }

        public virtual ImportPresentationSettingsAction GetImportPresentationSettingsAction(string animationFormTaskText, bool fromLocalFile)
        {
            return new ImportPresentationSettingsAction(QueryApplicationState, animationFormTaskText, fromLocalFile);
        }

        /// <summary>
        /// The Graphics surface and the fit flag go straight to the action. The object-based
        /// overload below funnels into this one.
        /// </summary>
        public PrintNetworkAction GetPrintNetworkAction(Graphics graphics, Boolean fitToPage)
        {
            return new PrintNetworkAction(GetQueryApplicationState<IQueryApplicationState>(), graphics, fitToPage);
        }

        /// <summary>
        /// Overrides the base factory so the drawing control supplies its own
        /// FindSelectedDrawingElementsAction. Callers still see only an ActionBase that yields
        /// ElementIdentifier arrays.
        /// </summary>
        public override ActionBase<ElementIdentifier[], IQueryApplicationState> GetFindSelectedDrawingElementsAction(object data)
        {
            return new FindSelectedDrawingElementsAction(GetQueryApplicationState<IQueryApplicationState>(), data);
        }

        /// <summary>
        /// Unpacks an untyped argument into a Graphics and a fit-to-page flag, then delegates to
        /// the typed overload.
        /// </summary>
        public PrintNetworkAction GetPrintNetworkAction(Object data)
        {
            // Defaults are no Graphics and fit to page on; both are kept when data is null.
            Graphics graphics = null;
            Boolean fitToPage = true;

            // An object array must hold the Graphics at index 0 and a Boolean at index 1. For
            // example, { g, false } yields graphics g with fitToPage false.
            if (data != null && data is Object[])
            {
                graphics = (Graphics)((Object[])data)[0];
                fitToPage = (Boolean)((Object[])data)[1];
            }
            else
            {
                // Any other value is taken as the Graphics itself, with fitToPage left true. A
                // value of another type makes the cast throw InvalidCastException.
                graphics = (Graphics)data;
            }

            return GetPrintNetworkAction(graphics, fitToPage);
        }


        /// <summary>
        /// Both save-package factories use the graphical state. The Impl variant additionally
        /// receives the zip file name alongside the same data object.
        /// </summary>
        public SavePackageFileAction GetSavePackageFileAction(Object data)
        {
            return new SavePackageFileAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), data);
        }

        public SavePackageFileActionImpl GetSavePackageFileActionImpl(string zipfile,Object data)
        {
            return new SavePackageFileActionImpl(GetQueryApplicationState<IQueryGraphicalApplicationState>(), zipfile, data);
        }

        /// <summary>
        /// Receives the graphical state through the private property, together with the engine type
        /// name exactly as given.
        /// </summary>
        public UpdateActiveTimeStepAction GetUpdateActiveTimeStepAction(string engineTypeName)
        {
            return new UpdateActiveTimeStepAction(QueryApplicationState, engineTypeName);
        }

        public SelectEngineeringReferenceAction GetSelectEngineeringReferenceAction(string[] engineeringLibraryTypeNames)
        {
            return new SelectEngineeringReferenceAction(GetQueryApplicationState<IQueryApplicationState>(),
                                                        engineeringLibraryTypeNames);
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
        /// Returns null here, so callers must check for null unless a derived factory overrides
        /// this to build a real action.
        /// </summary>
        public virtual OpenActiveEngineCalculationSummaryActionBase GetOpenActiveEngineCalculationSummaryAction(Int32 scenarioId)
        {
            return null;
        }

        /// <summary>
        /// Also null by default; the callback and element type IDs are ignored unless a subclass
        /// overrides the method.
        /// </summary>
        public virtual Syrofen.Framework.Support.Actions.FeatureTrackingActionBase<bool, Syrofen.Framework.Support.IQueryApplicationState> GetXMLGeneratedReportAction(GetMetafileFromBoundsCallback getMetafileFromBoundsCallback, HmIDCollection graphableElementTypeIDs)
        {
            return null;
        }

        /// <summary>
        /// The two overloads differ only in whether a progress indicator is handed to the action.
        /// </summary>
        public SynchronizeDrawingAction GetSynchronizeDrawingAction()
        {
            return new SynchronizeDrawingAction(this.QueryApplicationState);
        }

        public SynchronizeDrawingAction GetSynchronizeDrawingAction(IProgressIndicator progressIndicator)
        {
            return new SynchronizeDrawingAction(this.QueryApplicationState, progressIndicator);
        }
        

        public RefreshAnnotationAction GetRefreshAnnotationAction()
        {
            return new RefreshAnnotationAction(this.QueryApplicationState);
        }

        /// <summary>
        /// The second overload adds selectedFields. Otherwise both forward the graphing arguments
        /// and the two form-model delegates unchanged.
        /// </summary>
        public DisplayGraphAction GetDisplayGraphAction(GraphRequestedEventArgs graphRequestedEventArgs,
            HmIDCollection domainElementTypeIDs, GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate del, GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate graphViewerDelegate)
        {
            return new DisplayGraphAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(),
                    graphRequestedEventArgs, domainElementTypeIDs, del, graphViewerDelegate);
        }

        public DisplayGraphAction GetDisplayGraphAction(GraphRequestedEventArgs graphRequestedEventArgs,
                                                        HmIDCollection domainElementTypeIDs, GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate del, GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate graphViewerDelegate, IDictionary selectedFields)
        {
            return new DisplayGraphAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(),
                    graphRequestedEventArgs, domainElementTypeIDs, del, graphViewerDelegate, selectedFields);
        }

        /// <summary>
        /// The four change-action factories below share one shape: each wraps the same
        /// DomainElementsChangedEventArgs with the graphical state. The caller picks which kind of
        /// change to handle by choosing the factory.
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

        /// <summary>
        /// Passes the host control, help object, topic and feature tracking mark.
        /// OpenHelpTopicAction uses the topic to choose between showing a help file and opening a
        /// web address.
        /// </summary>
        public OpenHelpTopicAction GetOpenHelpTopicAction(System.Windows.Forms.Control hostControl, HtmlHelp htmlHelp, GraphicalHelpType helpTopic, Guid featureTrackingMark)
        {
            return new OpenHelpTopicAction(this.GetQueryApplicationState<IQueryApplicationState>(), hostControl, htmlHelp, helpTopic, featureTrackingMark);
        }

        #endregion

        #region End Factories

        /// <summary>
        /// Asks the base for the state typed as the graphical interface. Factories that use
        /// QueryApplicationState go through this property; the others request the general
        /// IQueryApplicationState directly.
        /// </summary>
        private IQueryGraphicalApplicationState QueryApplicationState
        {
            get { return GetQueryApplicationState<IQueryGraphicalApplicationState>(); }
        }

        #endregion
    }
}
