/*
 * Supplies the storm sewer product's side of the parent form UI model: it decides how files are
 * opened, imported, dragged in and checked, and it builds estimated storage graphs, contour
 * setups, table editors and LandXML exports. Most members are overrides that the base parent form
 * model calls, and they return product-specific models, factories, data sources or fixed lists.
 * Many of them reach `ApplicationModel` (the product application model) and
 * `CurrentGraphicalProject` for the domain data set. File handling goes from `AreFilesSupported`
 * and `OpenFileWithSpecifiedExtensionImpl` to import actions, seed files or a plain open, and
 * otherwise falls through to the base.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Mapping.Support;
using Syrofen.Sewer.DataExchange.Submodels;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Support.Contours;
using Syrofen.StormSewerProduct.Application.Graphing;
using Syrofen.StormSewerProduct.Application.Import;
using Syrofen.StormSewerProduct.Application.Scenarios;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components.Calculators;
using Syrofen.StormSewerProduct.Forms;
using Syrofen.StormSewerProduct.UserControls;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.Contours;
using Syrofen.StormSewerProduct.Support.Drawing;
using Syrofen.StormSewerProduct.Support.File.Export.LandXML;
using Syrofen.StormSewerProduct.Support.PondMaker;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Application.DockingManagers;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.StormSewer;
using Syrofen.Drawing.Control.Components;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.Application;

#endregion

namespace Syrofen.StormSewerProduct.Application
{
    public partial class StormSewerProductParentFormUIModel : StormSewerParentFormUIModelBase
    {
        #region Public Methods

        /// <summary>
        /// Determines if the given filename is a SewerGEMS connections
        /// database.
        /// </summary>
        /// <param name="astringFilename">
        /// The file name to check.
        /// </param>
        /// <returns>
        /// True if the file specified is a valid SewerGEMS connections
        /// database; false otherwise.
        /// </returns>
        public  bool IsSewerGEMSDataSource(string astringFilename)
        {
            // A throwaway Jet 4.0 data source is set up for the given file and compared against
            // the schema version file in the application files directory; it is disposed before
            // returning.
            IxsalioDataSource ads = new IxsalioDataSource();
            ads.ExpectedSchemaVersionFileName = Path.Combine(ApplicationModel.Description.AppFilesDirectory, "Syrofen.Domain.SchemaVersion.bin");
            ads.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Jet4pt0);
            ads.SetConnectionProperty(ConnectionProperty.FileName, astringFilename);
            ads.SetConnectionProperty(ConnectionProperty.ReadOnlyFlag, false);

            bool result = false;
            // The cheap `IsDataSource` check comes first, so `Open` is only tried on files that
            // pass it; a failing check returns false with nothing shown to the user.
            if (ads.IsDataSource())
            {
                try
                {
                    // Opening the file is the real test. An `ApplicationException` from `Open` or
                    // from the check below is traced, shown to the user and turns the result to
                    // false, and the `finally` closes the source either way.
                    ads.Open();
                    IDomainDataSet dataSet = ads.DynamicDomainDataSet;
                    // Only data sets whose type is named "GarvivikDataSet" get the extra
                    // CheckIfValidCsd check. Any other type is accepted as soon as Open succeeds.
                    if (dataSet.DomainDataSetType().Name == "GarvivikDataSet")
                    {
                        // Any `ApplicationException` that `CheckIfValidCsd` throws lands in the
                        // catch below, so `result` is set to true only when the check returns
                        // normally.
                        CheckIfValidCsd(ads);
                        result = true;
                    }
                    else
                    {
                        result = true;
                    }
                }
                catch(ApplicationException ae)
                {
                    TraceLibrary.WriteLine(
                        TraceLibrary.CurrentTraceLevel,
                        this,
                        "IsSewerGEMSDataSource",
                        ae.Message);

                    result = false;
                    ShowException(ae);
                }
                finally
                {
                    ads.Close();
                }
            }
            else   // Not a data source
            {
                result = false;
            }

            // The read-only flag is set before `Dispose`, once the connection has been closed.
            ads.SetConnectionProperty(ConnectionProperty.ReadOnlyFlag, true);
            ads.Dispose();
            return result;
        }

        /// <summary>
        /// this function is used to expose function DisplayUserNotifications()
        /// </summary>
        public  void ShowUserNotifications()
        {
            // Public wrapper so callers outside the class hierarchy can reach the protected
            // `DisplayUserNotifications`.
            DisplayUserNotifications();
        }

        /// <summary>
        /// Builds a graph model for one estimated storage entry of element `id`. It reads that
        /// element's estimated storage list from the PondPack result field and picks the row whose
        /// `EstimatedStorageGraphList_ID` equals `index`. That row's storage method then chooses
        /// which hydrograph collection feeds an `EstimatedStorageHydrographTableEditorModel`, whose
        /// graph model is returned. The method returns null when there are no results, when no
        /// single row matches, or when the follow-up lookup fails.
        /// </summary>
        public  IGraphModel NewEstimatedStorageGraphModel(int id, int index)
        {
            IDomainDataSet domainDataSet = CurrentGraphicalProject.DomainDataSet;
            INumericalEngine engine = domainDataSet.NumericalEngine("PondPackNumericalEngine");
            // The result connection for the element is opened on demand, so `HasResults` and the
            // field read below see the stored results.
            if (!engine.ResultDataConnection.IsActive(id))
            {
                engine.ResultDataConnection.Open(id);
            }
            IList lst = new ArrayList();
            if (engine.ResultDataConnection.HasResults(id))
            {
                IResultNonTimeVariantField resultField = domainDataSet.FieldManager.ResultField("EstimatedStorageGraphList", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults") as IResultNonTimeVariantField;
                // The collection result value is read with `id` used for both arguments. It comes
                // back as a list manager whose sub-fields are looked up by name just below.
                ICollectionFieldListManager listManagerCFLM = (ICollectionFieldListManager)resultField.GetValue(id, id);
                IField fieldLabel = listManagerCFLM.Field("EstimatedStorageGraphList_Label");
                IField fieldID = listManagerCFLM.Field("EstimatedStorageGraphList_ID");
                IField fieldStorageMethod = listManagerCFLM.Field("EstimateStorageCalculationType");
                IField fieldLowerBoundID = listManagerCFLM.Field("HydrographType_LowerBoundaryID");
                IField fieldLinearOutFlowID = listManagerCFLM.Field("HydrographType_LinearOutflowID");
                IField fieldCurvilinearID = listManagerCFLM.Field("HydrographType_CurvilinearID");
                IField fieldUpperBoundID = listManagerCFLM.Field("HydrographType_UpperBoundaryID");

                FilterContextCollection ctxC = new FilterContextCollection();
                ctxC.Add(
                    fieldID
                    , ComparisonOperator.EqualTo
                    , index
                    );
                HmIDCollection IDS = (HmIDCollection)
                    ((ISelectableManager)listManagerCFLM).SelectElementIDs(new SortContextCollection(), ctxC);
                // Exactly one matching row is required, so a missing or duplicated `index`
                // produces null.
                if (IDS.Count == 1)
                {
                    IField childField = null;
                    // The filter collection is reused. Clearing it drops the `ID == index`
                    // condition, so the next selection uses only the condition that the switch
                    // adds.
                    ctxC.Clear();
                    // For a row whose method is `LinearOutflow` and whose ID is 3, this picks
                    // `LinearOutflowCollection` as the child and filters on
                    // `HydrographType_LinearOutflowID == 3`. The `Custom` method has no case here,
                    // so it leaves `childField` null and the filter empty.
                    switch ((PondMakerEstimatedStorageMethodEnum)fieldStorageMethod.GetValue(IDS[0]))
                    {
                        case PondMakerEstimatedStorageMethodEnum.LowerBoundary:
                            childField = listManagerCFLM.Field("LowerBoundaryCollection");
                            ctxC.Add(fieldLowerBoundID, ComparisonOperator.EqualTo, (int)fieldID.GetValue(IDS[0]));
                            break;
                        case PondMakerEstimatedStorageMethodEnum.LinearOutflow:
                            childField = listManagerCFLM.Field("LinearOutflowCollection");
                            ctxC.Add(fieldLinearOutFlowID, ComparisonOperator.EqualTo, (int)fieldID.GetValue(IDS[0]));
                            break;
                        case PondMakerEstimatedStorageMethodEnum.CurvilinearOutflowEstimate:
                            childField = listManagerCFLM.Field("CurvilinearCollection");
                            ctxC.Add(fieldCurvilinearID, ComparisonOperator.EqualTo, (int)fieldID.GetValue(IDS[0]));
                            break;
                        case PondMakerEstimatedStorageMethodEnum.UpperBoundary:
                            childField = listManagerCFLM.Field("UpperBoundaryCollection");
                            ctxC.Add(fieldUpperBoundID, ComparisonOperator.EqualTo, (int)fieldID.GetValue(IDS[0]));
                            break;
                    }
                    // For the four bounded methods, the inflow hydrograph comes from the single
                    // row matched by the hydrograph type filter, and the plotted data comes from
                    // the chosen child collection of the original row.
                    if ((PondMakerEstimatedStorageMethodEnum)fieldStorageMethod.GetValue(IDS[0]) != PondMakerEstimatedStorageMethodEnum.Custom)
                    {
                        IField inflowField = listManagerCFLM.Field("InflowHydrographCollection");
                        HmIDCollection IDS2 = (HmIDCollection)
                            ((ISelectableManager)listManagerCFLM).SelectElementIDs(new SortContextCollection(), ctxC);
                        // Zero or several rows sharing the hydrograph type ID give null instead of
                        // a graph.
                        if (IDS.Count == 1 && IDS2.Count == 1)
                        {
                            ICollectionFieldListManager listManagerInFlow
                                = (ICollectionFieldListManager)inflowField.GetValue(IDS2[0]);
                            var estimatedStorageHydrographTableEditorModel
                                = new EstimatedStorageHydrographTableEditorModel(
                                  childField.GetValue(IDS[0]) as ICollectionFieldListManager
                                , listManagerInFlow, childField.Name
                                , CurrentGraphicalProject.NumericPresentationManager
                                , new CollectionEventArgs(ApplicationModel)
                                );
                            return estimatedStorageHydrographTableEditorModel.GraphModel();
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        // For `Custom`, the cleared filter gets the `ID == index` condition back.
                        // The inflow collection of that row is then passed as both the data and
                        // the inflow source, named after the inflow field.
                        IField inflowField = listManagerCFLM.Field("InflowHydrographCollection");
                        ctxC.Add(fieldID, ComparisonOperator.EqualTo, index);
                        HmIDCollection IDS2 = (HmIDCollection)
                            ((ISelectableManager)listManagerCFLM).SelectElementIDs(new SortContextCollection(), ctxC);
                        ICollectionFieldListManager listManagerInFlow
                                = (ICollectionFieldListManager)inflowField.GetValue(IDS2[0]);
                        var estimatedStorageHydrographTableEditorModel
                            = new EstimatedStorageHydrographTableEditorModel(
                              listManagerInFlow, listManagerInFlow
                            , inflowField.Name
                            , CurrentGraphicalProject.NumericPresentationManager
                            , new CollectionEventArgs(ApplicationModel)
                            );
                        return estimatedStorageHydrographTableEditorModel.GraphModel();
                    }
                }
            }
            return null;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Turns on terrain model (DTM) support for this product; the base class reads the flag.
        /// </summary>
        public override bool SupportDTM
        {
            get
            {
                return true;
            }
        }

        #endregion Protected Methods

        #region SyrofenParentFormUIModelBase interface implemented by DerivedClasses
        /// <summary>
        /// Graphable element types are whatever `ValidGraphElementTypeIDs` holds; no further
        /// filtering happens here.
        /// </summary>
        public override HmIDCollection GetGraphableElementTypeIDs()
        {
            return ValidGraphElementTypeIDs;
        }

        /// <summary>
        /// Exposes the base form model to callers that need the untyped `SyrofenFormModel`.
        /// </summary>
        public SyrofenFormModel UnderlyingFormModel
        {
            get { return base.FormModel; }
        }
        public override Framework.Application.IProjectApplicationModel ApplicationModel
        {
            // The application model is taken from the product parent form model instead of being
            // stored on this instance.
            get { return  StormSewerProductParentFormModel.StormSewerProductApplicationModel; }    
        }

        public override LayoutControllerBase LayoutController
        {
            get { return StormSewerProductParentFormModel.LayoutController; }
        }
        #endregion

        public override ScenarioManagerUserControlModel ScenarioManagerControlModel
        {
            get
            {
                // Created lazily on first access and cached in `m_controlModelScenarioManager`.
                // The cast throws if the docking factory returns a scenario model of another type.
                if (m_controlModelScenarioManager == null)
                {
                    m_controlModelScenarioManager = (StormSewerProductScenarioUserControlModel)NewDockingUserControlModel(DockingManagerType.Scenario);
                }

                return m_controlModelScenarioManager;
            }
        }

        public override bool SupportExtendedPeriodSimulation
        {
            // Read from the application description on each access; the description must be a
            // `StormSewerProductApplicationDescriptionBase`, or the cast throws.
            get { return ((StormSewerProductApplicationDescriptionBase)this.ApplicationModel.Description).SupportExtendedPeriodSimulation; }
        }

        /// <summary>
        /// Fixed capability flags for this product: workspace management and EGL in profiles are
        /// on, tooltip customization and attribute profiling are off.
        /// </summary>
        public override bool SupportsWorkspaceManagement
        {
            get { return true; }
        }
        public override bool SupportsTooltipsCustomization
        {
            get { return false; }
        }

        public override bool SupportsAttributeProfiling
        {
            get { return false; }
        }

        public override bool SupportsEGLInProfiles
        {
            get { return true; }
        }

        protected override UserNotificationUserControlProxy NewUserNotificationUserControlProxy(
            string name
            )
        {
            // The proxy created here wraps the product's user and design standard notifications
            // control, which `DoUserNotificationsLazyInitialization` later casts back out of the
            // proxy.
            return new UserAndDesignStandardNotificationsProxy(name);
        }

        /// <summary>
        /// The notifications panel the proxy above wraps is the product's user and design standard
        /// notifications control, not the base's list: it is loaded and wired the base's way, on its
        /// own type.
        /// </summary>
        protected override void DoUserNotificationsLazyInitialization()
        {
            // The proxy has to be initialized before `WrappedControl` is read and cast, and
            // `PostInitialization` runs only after the control is loaded and its handlers are
            // attached.
            UserNotificationProxy.DoLazyInitialization();
            StormSewerProductUserAndDesignStandardNotificationUserControl control =
                (StormSewerProductUserAndDesignStandardNotificationUserControl)UserNotificationProxy.WrappedControl;
            control.LoadUserControl(
                NewDockingUserControlModel(DockingManagerType.UserNotifications));
            // Both the double-click event and the control's zoom-to-element hook go to the same
            // handler, so both kinds of request zoom the same way.
            control.UserNotificationDoubleClicked += new ZoomToElementHandler(SyrofenParentFormUIModel_UserNotificationDoubleClicked);
            control.SetZoomToElementHandler(new ZoomToElementHandler(SyrofenParentFormUIModel_UserNotificationDoubleClicked));
            UserNotificationProxy.PostInitialization();
        }

        protected override void NotifyUserAboutSqlite()
        {
            
        }

        protected override IPondMakerFactory GetPondMakerFactory()
        {
            // The pond maker factory is given the application model and the parent form model.
            return new StormSewerProductPondMakerFactory(ApplicationModel,ParentFormModel);
        }

        /// <summary>
        /// Finds the flex table to open among the predefined flex table manager elements and hands
        /// the first match, or null if none matches, to the base overload. Entries that are not
        /// `FlexTableManagerElement` are skipped.
        /// </summary>
        protected override void OpenTableEditor(int elementTypeId, int flexTableId, bool openOnSelection)
        {
            IDomainProject domainProject = (IDomainProject)ParentFormModel.CurrentProject;
            FlexTableManager flexTableManager = SharedFlexTableManager.CurrentPredefined(ApplicationModel, domainProject.DomainDataSet);
            ElementListManagerElementCollection elements = flexTableManager.Elements();

            FlexTableManagerElement flexTableManagerElem = null;
            for (int iIndex = 0; iIndex < elements.Count; iIndex++)
            {
                if (elements[iIndex] is FlexTableManagerElement)
                {
                    FlexTableManagerElement ftme = (FlexTableManagerElement)elements[iIndex];
                    int tableType = ftme.GetTableType();
                    int tableID = ftme.GetFlexTableID();
                    // A table whose type equals its own flex table ID is matched on element type
                    // alone. For example, a table with type 5 and ID 5 matches a request for
                    // element type 5 whatever `flexTableId` is. This test runs first, so it also
                    // decides pipe-node and multiple-element tables whose type and ID are equal.
                    if (tableType == tableID)
                    {
                        if (ftme.GetTableType() != elementTypeId)
                        {
                            continue;
                        }
                        flexTableManagerElem = ftme;
                        break;
                    }
                    else if (ftme.IsPipeNodeFlexTable)
                    {
                        if (tableType != elementTypeId || tableID != flexTableId)
                        {
                            continue;
                        }
                        flexTableManagerElem = ftme;
                        break;
                    }
                    else if (ftme.SpecialTableTag == "MultipleElementsFlexTable")
                    {
                        if (tableType != elementTypeId || tableID != flexTableId)
                        {
                            continue;
                        }
                        flexTableManagerElem = ftme;
                        break;
                    }
                    else if (tableID == flexTableId)
                    {
                        flexTableManagerElem = ftme;
                        break;
                    }
                }
            }

            base.OpenTableEditor(flexTableManagerElem, openOnSelection);
        }

        /// <summary>
        /// Only the first dropped file is inspected. Its lowercased extension, leading dot
        /// included, must be a key of the product's supported extensions dictionary; when it is,
        /// that file's path becomes the new project name.
        /// </summary>
        protected override bool AreFilesSupported(ArrayList filenames, ref string newProjName)
        {
            // Return false if no files are dragged
            if (filenames.Count <= 0)
            {
                return false;
            }

            IDictionary<string, string> di = StormSewerProductApplicationDescriptionBase.SupportedExtensions;

            // `Path.GetExtension` gives the extension with its dot, or an empty string when there
            // is none. An empty string matches only if the dictionary has an empty key.
            string fileExtension = Path.GetExtension((string)filenames[0]).ToLowerInvariant();

            if (di.ContainsKey(fileExtension))
            {
                newProjName = (string)filenames[0];
                return true;
            }
            return false;
        }


        /// <summary>
        /// Starts from the base map of fields set during a design run and then forces the entries
        /// for element types 2 and 12 to the product's own inlet and node lists. Those lists
        /// replace whatever the base put under those keys.
        /// </summary>
        public override IHmIDToObjectDictionary GetFieldsSetDuringDesignRunByElementType()
        {
            IHmIDToObjectDictionary fieldsDuringDesign = base.GetFieldsSetDuringDesignRunByElementType();

            // `Add` is used only when the key is missing and the indexer otherwise, so that key 2
            // is set in both cases and `Add` is never called on a key that already exists.
            if (!fieldsDuringDesign.Contains(2))
            {
                fieldsDuringDesign.Add(2, GetInletFieldsSetDuringDesignRunImpl());
            }
            else
            {
                fieldsDuringDesign[2] = GetInletFieldsSetDuringDesignRunImpl();
            }

            if (!fieldsDuringDesign.Contains(12))
            {
                fieldsDuringDesign.Add(12,GetNodeFieldsSetDuringDesignRunImpl());
            }
            else
            {
                fieldsDuringDesign[12] = GetNodeFieldsSetDuringDesignRunImpl();
            }

            return fieldsDuringDesign; 
        }


        protected override Syrofen.Mapping.Support.IMultipleSelectEx NewActiveTopologyMultipleSelect(IDomainDataSet domainDataSet, SelectionSetItemCollection currentSelection, DomainSelectionEventChannel domainSelectionEventChannel)
        {
            // Active topology multiple selection uses the product's own selector, built from the
            // same data set, selection and event channel.
            return new StormSewerProductActiveTopologyMultipleSelect(domainDataSet, currentSelection, domainSelectionEventChannel);
        }

        /// <summary>
        /// Imports a SewerGEMS Connections Database into the current project.
        /// </summary>
        /// <param name="fileName">
        /// The SewerGEMS Connections Database file name.
        /// </param>
        /// <param name="isLocal">
        /// True to reference the specified Connections Database as the local
        /// file for this project; false otherwise.
        /// </param>
        /// <returns>
        /// True if the Import succeeds; false otherwise.
        /// </returns>
        protected override bool ImportDatabaseImpl(string fileName, bool isLocal)
        {
            // The import runs as a product action built with the local flag, the file name and the
            // editor form model factory, and the method reports its `WasSuccessful` result. The
            // factory must be a `WaterEditorFormModelFactory`, or the cast throws.
            return ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetStormSewerProductImportDatabaseAction(isLocal, fileName, (Syrofen.Water.Forms.Application.WaterEditorFormModelFactory)EditorFormModelFactory).Execute().WasSuccessful;
        }

        protected override ProjectExplorerListViewControlModel NewProjectExplorerListViewControlModel()
        {
            return new GraphicalProjectExplorerListViewControlModel((IDomainApplicationModel)ApplicationModel, this);
        }

        protected override IImporterDataSource NewImporterDataSource(IDomainDataSet domainDataSet)
        {
            // Import and export go through SewerGEMS submodel data sources; the exporter also
            // receives the map of element types to elements.
            return new SewerGemsSubmodelToDomainDataSource(domainDataSet);
        }

        protected override IImporterDataSource NewExporterDataSource(
            IDomainDataSet domainDataSet
            , IDictionary elementTypeToElementsMap
            )
        {
            return new SewerGemsDomainToSubmodelDataSource(
                domainDataSet
                , elementTypeToElementsMap
                );
        }

        protected override IDataSource NewDataSource()
        {
            // New data sources for this product are Ixsalio data sources, the same kind
            // `IsSewerGEMSDataSource` probes.
            return new IxsalioDataSource();
        }

        protected override ActionFactory NewActionFactory()
        {
            // The action factory is built around the query for the graphical application state.
            return new StormSewerProductActionFactory(GetQueryApplicationState<IQueryGraphicalApplicationState>());
        }

        protected override bool OpenFileWithSpecifiedExtensionImpl(string fileName, bool aboolAsDatabase)
        {
            // The extension is lowercased and the path is rebuilt with it, so `Model.STM` in some
            // folder becomes `Model.stm` in that same folder before any action sees it. Each
            // comparison below matches only when the constant is lowercase and includes its
            // leading dot.
            string extension = Path.GetExtension(fileName).ToLowerInvariant();

            fileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + extension);

            // The order of checks sets precedence. Foreign model formats go to import actions
            // first, then the seed file extensions go to `NewFromSeedFile`, and only then is the
            // general supported extension list tried. An extension that is both a seed extension
            // and a supported one is therefore treated as a seed file.
            if (extension.ToLowerInvariant() == SEWERCAD5EXTENSION)
            {
                return ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetImportSwrAction(fileName, (WaterEditorFormModelFactory)this.EditorFormModelFactory).Execute();
            }
            else if (extension.ToLowerInvariant() == STORMCADEXTENSION)
            {
                return ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetImportStmAction(fileName).Execute();
            }
            else if (extension.ToLowerInvariant() == SWMM5EXTENSION)
            {
                return ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetImportSwmm5Action(fileName, true).Execute();
            }
            else if (extension.ToLowerInvariant() == MICROSTATION_DGN)
            {
                return ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenDGNEmbeddedModelAction(fileName).Execute();
            }
            else if (extension.ToLowerInvariant() == "." + ((StormSewerProductApplicationDescriptionBase)ApplicationModel.Description).SeedFileExtension.ToLowerInvariant())
            {
                return NewFromSeedFile(fileName);
            }
            else if (extension.ToLowerInvariant() == StormSewerProductApplicationDescriptionBase.SEWERG__SS2_SEED_FILE_EXTENSION)
            {
                return NewFromSeedFile(fileName);
            }
            else if (extension.ToLowerInvariant() == StormSewerProductApplicationDescriptionBase.SEWER_SEED_FILE_EXTENSION)
            {
                return NewFromSeedFile(fileName);
            }
            else if (extension.ToLowerInvariant() == StormSewerProductApplicationDescriptionBase.CSD_SS2_SEED_FILE_EXTENSION)
            {
                return NewFromSeedFile(fileName);
            }
            else if (extension.ToLowerInvariant() == StormSewerProductApplicationDescriptionBase.STMC__SS2_SEED_FILE_EXTENSION)
            {
                return NewFromSeedFile(fileName);
            }
            else if (StormSewerProductApplicationDescriptionBase.SupportedExtensions.ContainsKey(extension))
            {
                // A supported native file that fails to open triggers `OnOpenFailed` and returns
                // false. When it opens, the project is marked untitled, so saving it asks for a
                // new name instead of writing back to the opened file.
                if (!OpenFile(fileName))
                {
                    OnOpenFailed();
                    return false;
                }
                CurrentGraphicalProject.IsUntitled = true;
                return true;
            }

            // Any unrecognized extension resets the open status to success before the base
            // implementation takes over.
            OpenFileStatusType = OpenFileStatusType.Succes;
            return base.OpenFileWithSpecifiedExtensionImpl(fileName, aboolAsDatabase);
        }


        /// <summary>
        /// Lists the fields offered for contouring: one ground elevation field taken from the field
        /// manager by two numeric arguments, then physical and result fields from three element
        /// managers. The manager stored as `deManagerJunction` supplies the elevation, flow, depth
        /// and grade fields, `deManageInlet` supplies the pressure results, and `deManagerConduit`
        /// supplies the hydraulic grade line in and out results.
        /// </summary>
        protected override FieldCollection GetFieldsAvailbleForContouring()
        {
            IDomainElementManager deManagerJunction = CurrentGraphicalProject.DomainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
            IDomainElementManager deManageInlet = CurrentGraphicalProject.DomainDataSet.DomainElementManager((int)DomainElementType.PressureJunctionElementManager);
            FieldCollection fields = new FieldCollection();
            fields.Add(CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", 4, 20));
            fields.Add(deManagerJunction.DomainElementField("Physical_InvertElevation", "Physical"));
            fields.Add(deManagerJunction.DomainElementField("Physical_RimElevation", "Physical"));
            fields.Add(deManagerJunction.ResultField("StandardStatistics_MaximumRENDATIA", "StandardStatistics"));
            fields.Add(deManagerJunction.ResultField("FlowOutResults_TotalFlowOut", "IxsalioProductEngine", "FlowOutResults"));
            fields.Add(deManagerJunction.ResultField("FlowSummaryResults_TotalHydrographVolume", "FlowSummaryResults"));
            fields.Add(deManagerJunction.ResultField("BasicDepthResults_Depth", "IxsalioProductEngine", "BasicDepthResults"));
            fields.Add(deManagerJunction.ResultField("BasicHydraulicGradeResults_HydraulicGrade", "IxsalioProductEngine", "BasicHydraulicGradeResults"));
            fields.Add(deManagerJunction.ResultField("BasicEnergyGradeLineResults_EnergyGradeLine", "IxsalioProductEngine", "BasicEnergyGradeLineResults"));
            fields.Add(deManageInlet.ResultField("PressureJunctionResults_Pressure", "PressureJunctionResults"));
            fields.Add(deManageInlet.ResultField("PressureNodeStatisticResults_MaximumPressure", "PressureNodeStatisticResults"));
            IDomainElementManager deManagerConduit = CurrentGraphicalProject.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            fields.Add(deManagerConduit.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults"));
            fields.Add(deManagerConduit.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults"));
            return fields;
        }

        /// <summary>
        /// Initializes the contour element type array
        /// </summary>
        /// <returns>contour element type array</returns>
        protected override IContourElementType[] InitializeContourElementTypes(IDomainDataSet domainDataSet)
        {
            // The array size has to equal the number of assignments below, which is 13. Adding a
            // contour type without enlarging the array throws `IndexOutOfRangeException`.
            IContourElementType[] elementTypes = new IContourElementType[13];
            int idx = 0;

            elementTypes[idx++] = new ContourElementTypeBase(8, domainDataSet);
            elementTypes[idx++] = new ContourElementTypeBase(800, domainDataSet);
            elementTypes[idx++] = new ContourElementTypeBase(1, domainDataSet);

            elementTypes[idx++] = new CrossSectionContouringElementType(domainDataSet);

            elementTypes[idx++] = new ContourElementTypeBase(2, domainDataSet);
            elementTypes[idx++] = new StormSewerGravityNodeContourElementType(203, domainDataSet);
            elementTypes[idx++] = new OutfallContouringElementType(domainDataSet);
            elementTypes[idx++] = new JunctionChamberContouringElementType(domainDataSet);
            elementTypes[idx++] = new WetWellContouringElementType(domainDataSet);
            elementTypes[idx++] = new PressureJunctionContouringElementType(domainDataSet);
            elementTypes[idx++] = new StormSewerAirValveContourElementType(301, domainDataSet);
            elementTypes[idx++] = new PumpContouringElementType(domainDataSet);
            elementTypes[idx++] = new StormSewerVariableSpeedPumpBatteryContourElementType(72, domainDataSet);

            return elementTypes;
        }

        protected override bool ImportPresentationSettingsFromXmlFile(string fileName)
        {
            // The presentation XML is read only when the application description allows
            // presentation file import. The project manager is then told that the current project
            // changed.
            if (((StormSewerProductApplicationDescriptionBase)ApplicationModel.Description).SupportsPresentationFileImport)
            {
                StormSewerProductXmlStorageElementFormModel storageElementFormModel = new StormSewerProductXmlStorageElementFormModel(ApplicationModel, true, fileName);
                storageElementFormModel.ReadXML();
                ((ProjectManagerBase)CurrentGraphicalProject.ProjectManager).NotifyCurrentProjectChanged();
                
                return true; 
            }
           return true;
        }
        /// <summary>
        /// Gets Element type IDs supported by the current active topology.
        /// </summary>
        /// <returns>Element type IDs supported by the current active topology.</returns>
        protected override int[] GetElementTypesSupportedByActiveTopology()
        {
            // Active topology supports exactly these six element type IDs, listed in this order.
            return new int[] {20, 57, 21, 22, 23, 26};
        }
        protected override ScenarioAnimationOptionsControlModel NewScenarioAnimationOptionsControlModel()
        {
            // The scenario animation options, graph viewer and quick graph viewer models are
            // product types built from the application model cast to `IDomainApplicationModel`.
            // The requested `graphElement` is not passed on; only the event arguments are.
            return new StormSewerProductScenarioAnimationOptionsControlModel(ApplicationModel as IDomainApplicationModel);
        }

        protected override GraphViewerFormModelBase NewGraphViewerFormModel
            (Syrofen.Framework.Manager.GraphElement graphElement, GraphRequestedEventArgs eventargs)
        {
            return new StormSewerProductGraphViewerFormModel(ApplicationModel as IDomainApplicationModel, eventargs);
        }

        protected override QuickGraphViewerFormModelBase NewQuickGraphViewerFormModel
            (Syrofen.Framework.Manager.GraphElement graphElement, GraphRequestedEventArgs eventargs)
        {
            return new StormSewerProductQuickGraphViewerFormModel
                (ApplicationModel as IDomainApplicationModel, eventargs);
        }

        /// <summary>
        /// Results for the export are read from the "IxsalioProductEngine" engine. The exporter's
        /// notifications are returned, possibly as an empty array.
        /// </summary>
        protected override IUserNotification[] ExportLandXml
            (
            IDomainDataSet dataSet
            , string fileName
            , Syrofen.Support.Units.UnitConversionManager.UnitSystemIndex systemIndex
            , IStormSewerProject project
            )
        {
            StormSewerProductLandXMLExporter ssLandXmlExporter = new StormSewerProductLandXMLExporter();
            // The unit system and the project are passed straight to the exporter.
            ssLandXmlExporter.Export(dataSet, fileName, systemIndex, project,
                "IxsalioProductEngine");

            return ssLandXmlExporter.Notifications.ToArray();
        }

        #region verify smalltalk import
        /// <summary>
        /// Scans the strings produced by the import and adds one warning for each entry that equals
        /// `pressurekutters` exactly, so a different casing does not match. Two such entries give
        /// two warnings, and an empty array gives an empty result.
        /// </summary>
        protected override IUserNotification[] ValidateSmalltalkImport(string[] outFileStrings)
        {
            List<IUserNotification> notifications = new List<IUserNotification>();

            for (int iIndex = 0; iIndex < outFileStrings.Length; iIndex++)
            {
                string outFileString = outFileStrings[iIndex];

                if (outFileString == "pressurekutters")
                {
                    // The warning has -1 for both numeric arguments, the message key's name as
                    // text, the `SewerCADImportValidation` source, and the key's integer value as
                    // a string.
                    StandardUserNotification userNotification = new StandardUserNotification(
                        -1
                        , NotificationLevel.Warning
                        , MessageKeys.SWCKuttersNotValidPressureFrictionMethod.ToString()
                        , "SewerCADImportValidation"
                        , -1
                        , ((int)MessageKeys.SWCKuttersNotValidPressureFrictionMethod).ToString());
                    notifications.Add(userNotification);
                }
            }
            return notifications.ToArray();
        }
        #endregion
    }
}
