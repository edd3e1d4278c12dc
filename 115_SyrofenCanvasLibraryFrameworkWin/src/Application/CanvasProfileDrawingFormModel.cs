/*
 * Form model for a profile drawing canvas. It holds the profile canvas manager, a canvas feature
 * manager and a lazily built tool manager, and it relays canvas updates and feature redraw
 * callbacks as RefreshCanvasDrawing and tool changes as ToolChanged. The constructor builds the
 * canvas if needed, stores the settings and hooks these events, and Dispose unhooks them before
 * releasing the child models and the canvas manager. Around this, it creates the option,
 * annotation and report form models, exports the canvas to DXF, reads window colors and handle
 * size from user options with fixed fallbacks, and saves the annotation settings as defaults to an
 * XML file in the user settings directory.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.Support.Library;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.FeatureManager;
using System.Collections.Generic;
using System.IO;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Application
{
    public class CanvasProfileDrawingFormModel : SyrofenFormModel
    {
        #region Class Data Members

        public const string ZOOM_IN_TOOL_NAME = "ZoomInTool";

        public const string ZOOM_OUT_TOOL_NAME = "ZoomOutTool";

        public const string ZOOM_WINDOW_TOOL_NAME = "ZoomWindowTool";

        public const string PAN_TOOL_NAME = "PanTool";

        public const string LINE_PRIMITIVE_TOOL_NAME = "LinePrimitiveTool";

        public const string BORDER_PRIMITIVE_TOOL_NAME = "BorderPrimitiveTool";

        public const string TEXT_PRIMITIVE_TOOL_NAME = "TextPrimitiveTool";

        public const string SELECTION_TOOL_NAME = "SelectionTool";

        private UndoManager m_undoManager;

        private IProfileCanvasManager m_profileCanvasManager;

        private ElementSymbologyManagerCollection m_annotationSettings;

        private CanvasDrawingControlModel m_controlModel;

        private ICanvasOptions m_canvasOptions;

        private IGroundProfileOptions m_groundProfileOptions;

        private IField m_fieldLabel;

        private ICanvasToolManager m_canvasToolManager;

        private System.Windows.Forms.IWin32Window m_win32Window;

        private ScenarioAnimationOptionsControlModel m_controlModelScenarioAnimation;

        private IFeatureAnnotationManager m_canvasFeatureManager;

        private IFeatureManager m_featureManager;

        private CanvasAnnotationDefinition[] m_defaultAnnotationDefinitions;

        private IList<ICanvasAnnotationTableFieldDescriptor> m_listFieldDescriptors;

        private GetCanvasAnnotationTableFieldElementManagerDelegate m_getCanvasAnnotationTableFieldElementManagerDelegate;

        public static readonly string ANNOTATION_DEFAULTS_STORAGE_FILE_LABEL = "EngineeringProfileAnnotationDefinitionDefaults" ;

        public static readonly string ANNOTATION_DEFAULTS_STORAGE_FILE_NAME = "EngineeringProfileAnnotationDefinitionDefaults.xml";

        private readonly string ANNOTATION_DEFAULTS_STORAGE_FILE_PATH;

        #endregion

        #region Constructors

        public CanvasProfileDrawingFormModel(IApplicationModel aapplicationModel, IProfileCanvasManager profileCanvasManager, ICanvasProfileSettings canvasProfileSettings,
            GetCanvasAnnotationTableFieldElementManagerDelegate getCanvasAnnotationTableFieldElementManagerDelegate, IList<ICanvasAnnotationTableFieldDescriptor> listFieldDescriptors,
            IFeatureManager featureManager) :
            base("CanvasProfileDrawingFormModel", aapplicationModel)
        {
            // Created first and from the parameter, not the field, because BuildCanvas below takes
            // it through the CanvasFeatureManager property and m_profileCanvasManager is not yet
            // assigned.
            m_canvasFeatureManager = new CanvasFeatureManager(profileCanvasManager.Canvas, profileCanvasManager, FeatureManager_RedrawCanvas);

            // A canvas manager that is already built is reused as is, and canvasProfileSettings is
            // then only used for the fields below.
            if (!profileCanvasManager.IsCanvasBuilt)
            {
                profileCanvasManager.BuildCanvas(canvasProfileSettings, DomainApplicationModel, CanvasFeatureManager);
            }

            m_profileCanvasManager = profileCanvasManager;
            m_canvasOptions = canvasProfileSettings.CanvasOptions;
            m_groundProfileOptions = canvasProfileSettings.GroundProfileOptions;
            m_annotationSettings = canvasProfileSettings.CanvasAnnotationSettings;
            m_defaultAnnotationDefinitions = canvasProfileSettings.DefaultAnnotationDefinitions;
            m_getCanvasAnnotationTableFieldElementManagerDelegate = getCanvasAnnotationTableFieldElementManagerDelegate;
            m_listFieldDescriptors = listFieldDescriptors;
            m_featureManager = featureManager;

            // Must follow the field assignments: it reads ProfileCanvasManager, and its first read
            // of CanvasToolManager builds all tools, which capture ProfileCanvasManager,
            // UndoManager and Win32Window as they are at this point.
            InitializeEvents();
            // A readonly field, so it can only be set here; SetAnnotationDefinitionsAsDefaults
            // depends on it.
            ANNOTATION_DEFAULTS_STORAGE_FILE_PATH = Path.Combine(ApplicationDescription.LocalUserSettingsDirectory, ANNOTATION_DEFAULTS_STORAGE_FILE_NAME);
        }

        public override void Dispose()
        {
            // Runs first because it reads ProfileCanvasManager, which SafeDispose below is handed
            // by reference.
            DisposeEvents();

            if (m_controlModel != null) { m_controlModel.Dispose(); }
            m_controlModel = null;

            if (m_controlModelScenarioAnimation != null) { m_controlModelScenarioAnimation.Dispose(); }
            m_controlModelScenarioAnimation = null;

            DisposeLibrary.SafeDispose(ref m_profileCanvasManager);

            base.Dispose();
        }

        #endregion

        #region Class Events Handlers

        public event EventHandler RefreshCanvasDrawing;

        public event ToolChangedEventHandler ToolChanged;

        #endregion

        #region Public Methods

        /// <summary>
        /// The editor gets the same options instance held here, so its in-place edits and Cancel
        /// restores act directly on this model's options.
        /// </summary>
        public CanvasOptionsEditorFormModel NewCanvasOptionsFormModel()
        {
            return new CanvasOptionsEditorFormModel(DomainApplicationModel, this.CanvasOptions);
        }

        public CanvasAnnotationTableOptionsFormModel NewAnnotationTableOptionsFormModel()
        {
            // The delegate is invoked at this point, so each new form model gets whatever element
            // manager the delegate returns now.
            return new CanvasAnnotationTableOptionsFormModel(DomainApplicationModel, CanvasAnnotationTableFieldElementManager, FieldDescriptors);
        }

        public GroundProfileOptionsFormModel NewGroundProfileOptionsFormModel()
        {
            return new GroundProfileOptionsFormModel(DomainApplicationModel, this.GroundProfileOptions);
        }

        /// <summary>
        /// Builds a report generator with a single dynamic image section fed by the callback; the
        /// report title comes from the text manager key with the title argument, and PDF export is
        /// turned off on the returned model.
        /// </summary>
        public IReportModel NewReportModel(Syrofen.Framework.Windows.Forms.XtraReports.Support.GenerateDynamicImageCallback generateDynamicImageCallback, bool fitToPage, string title)
        {
            Syrofen.Framework.Support.IReportGenerator profilereportGenerator = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator("ProfileReport", Syrofen.Support.Support.TextManager.Current["Canvas_ProfileReport", title], 0, 0);
            Syrofen.Framework.Support.IReportSection profileReportImage = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportDynamicImageSection("ProfileImage", Syrofen.Support.Support.TextManager.Current["Canvas_ProfileImage"], profilereportGenerator, generateDynamicImageCallback, fitToPage, true);
            profilereportGenerator.ReportSections.Add(profileReportImage);

            Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel profileReportModel = new Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(CurrentProject, new Syrofen.Framework.Support.ReportGeneratorCollection(new Syrofen.Framework.Support.IReportGenerator[] { profilereportGenerator }));
            profileReportModel.SupportsPDFExport = false;
            return profileReportModel;
        }

        /// <summary>
        /// An unknown name leaves the current tool unchanged and raises no error.
        /// </summary>
        public void SelectCanvasTool(string canvasToolName)
        {
            ICanvasTool tool = CanvasToolManager.GetToolNamed(canvasToolName);
            if (tool != null)
            {
                CanvasToolManager.SetCurrentTool(tool);
            }
        }

        public string UndoOperation()
        {
            // Returns the undo manager's last action label only; nothing is undone here.
            return UndoManager.LastActionLabel;
        }

        public void UpdateOnCanvasOptions()
        {
            // These update methods pass straight through to the canvas manager, which redraws or
            // rebuilds as it sees fit and may then raise CanvasUpdated.
            ProfileCanvasManager.UpdateOnCanvasOptions();
        }

        public void UpdateOnGroundProfileOptions()
        {
            ProfileCanvasManager.UpdateOnGroundProfileOptions();
        }

        public void UpdateOnAnnotationTableToggleOption()
        {
            ProfileCanvasManager.UpdateOnAnnotationTableToggleOption();
        }

        public void UpdateOnAnnotationTableOptions()
        {
            ProfileCanvasManager.UpdateOnAnnotationTableOptions();
        }

        public Syrofen.Framework.Application.SyrofenDockingUserControlModel NewProfileAnnotationControlModel()
        {
            // The factory is the host's: the graphical application model (part 141, not in the
            // build) holds it, so it is reached late-bound.
            return ((SyrofenEditorFormModelFactory)((dynamic)DomainApplicationModel).EditorFormModelFactory).NewEngineeringProfileAnnotationControlModel(
                new object[] { this.CanvasFeatureManager, this.Canvas.ID, this.AnnotationSettings, this.DefaultAnnotationDefinitions, this });
        }

        public bool ExportToDXF(string fileName, ICanvasDriver canvasDriver)
        {
            // The tracking mark is recorded before writing, so it is set whatever WriteDXFFile
            // returns.
            this.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EngineeringProfileExportToDXF);
            CanvasDXFExporter canvasDxfExporter = new CanvasDXFExporter();
            // Uses the canvas manager's station and elevation display units and
            // GeometryPoint.Empty where the translated export passes the bottom-left corner and
            // caller-chosen units.
            return canvasDxfExporter.WriteDXFFile(this.ProfileCanvasManager.Canvas, fileName,
                this.ProfileCanvasManager, canvasDriver, this.ProfileCanvasManager.StationDisplayUnit,
                this.ProfileCanvasManager.ElevationDisplayUnit, GeometryPoint.Empty);
        }

        /// <summary>
        /// Shifts the drawing so that the bottom-left corner of the visible extents becomes the
        /// origin. For example, extents whose left is 1200 and bottom is 85 are written with that
        /// point at 0,0. The output base point is returned as that bottom-left point.
        /// </summary>
        public bool ExportToTranslatedDXF(string fileName, ICanvasDriver canvasDriver, Syrofen.Support.Units.Unit horizontalLengthUnit,
            Syrofen.Support.Units.Unit verticalLengthUnit, out GeometryPoint bottomLeftBasePoint)
        {
            this.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EngineeringProfileExportToDXF);
            // The extents depend on the given driver, so the shift matches what that driver shows.
            GeometryRectangle visibleExtents = this.ProfileCanvasManager.Canvas.GetVisibleExtents(canvasDriver, GeometryPoint.Empty);
            GeometryPoint translatePoint = new GeometryPoint(visibleExtents.Left, visibleExtents.Bottom);
            // The out value is set before writing, so the caller has it even when WriteDXFFile
            // returns false.
            bottomLeftBasePoint = translatePoint;
            CanvasDXFExporter canvasDxfExporter = new CanvasDXFExporter();
            return canvasDxfExporter.WriteDXFFile(this.ProfileCanvasManager.Canvas, fileName,
                this.ProfileCanvasManager, canvasDriver, horizontalLengthUnit,
                verticalLengthUnit, translatePoint);
        }

        public void InsertDXFFileInDrawing(string fileName, GeometryPoint bottomLeftBasePoint)
        {
            // The base point is passed through unchanged; the point returned by
            // ExportToTranslatedDXF is one value that can be given here.
            this.FeatureManager.InsertDXFFileInDrawing((IDomainProject)this.Project, this.ProfileID, fileName, bottomLeftBasePoint);
        }
        
        public bool HasSupportForExportToNative()
        {
            return this.FeatureManager.HasSupportForInsertingDXFInDrawing;
        }

        public DrawingColor GetWindowBackgroundColor()
        {
            // Falls back to a fixed color when the application model is not an
            // IDomainApplicationModel or has no user options; the foreground getter below follows
            // the same rule.
            IDomainApplicationModel domainApplicationModel = this.ApplicationModel as IDomainApplicationModel;
            if ((domainApplicationModel != null) && (domainApplicationModel.UserOptions != null))
            {
                return domainApplicationModel.UserOptions.WindowBack;
            }
            else
            {
                return new DrawingColor(255, 255, 255, 255);
            }
        }

        public DrawingColor GetWindowForgroundColor()
        {
            IDomainApplicationModel domainApplicationModel = this.ApplicationModel as IDomainApplicationModel;
            if ((domainApplicationModel != null) && (domainApplicationModel.UserOptions != null))
            {
                return domainApplicationModel.UserOptions.WindowFore;
            }
            else
            {
                return new DrawingColor(0, 0, 0, 255);
            }
        }

        public DrawingColor GetWindowSelectionColor()
        {
            IDomainApplicationModel graphicalApplicationModel = this.ApplicationModel as IDomainApplicationModel;
            if (graphicalApplicationModel != null)
            {
                // Needs the user options to be IGraphicalGlobalUserOptions; null user options also
                // fail this cast and reach the fixed fallback.
                IGraphicalGlobalUserOptions graphicalGlobalUserOptions = graphicalApplicationModel.UserOptions as IGraphicalGlobalUserOptions;
                if (graphicalGlobalUserOptions != null)
                {
                    return graphicalGlobalUserOptions.DrawingObjectSelectionColor;
                }
            }

            return new DrawingColor(255, 0, 0, 255);
        }

        public int GetSelectionHandleSizeInPixels()
        {
            IDomainApplicationModel domainApplicationModel = this.ApplicationModel as IDomainApplicationModel;
            if (domainApplicationModel != null)
            {
                // Same lookup as the selection color; any failed cast gives the fixed 6 pixels.
                IGraphicalGlobalUserOptions graphicalGlobalUserOptions = domainApplicationModel.UserOptions as IGraphicalGlobalUserOptions;
                if (graphicalGlobalUserOptions != null)
                {
                    return graphicalGlobalUserOptions.DrawingObjectSelectionHandleSizeInPixels;
                }
            }

            return 6;
        }

        public void SetAnnotationDefinitionsAsDefaults()
        {
            Syrofen.Support.Storage.IStorageFile annotationDefaultsStorageFile = new Syrofen.Support.Storage.XmlStorageFileBase(ANNOTATION_DEFAULTS_STORAGE_FILE_LABEL, ANNOTATION_DEFAULTS_STORAGE_FILE_PATH);
            Syrofen.Support.Storage.StorageManagerBase annotationDefaultsStorageManager = new Syrofen.Support.Storage.StorageManagerBase(annotationDefaultsStorageFile);
            annotationDefaultsStorageManager.Register(AnnotationSettings);
            annotationDefaultsStorageManager.Write(new Syrofen.Support.Storage.StorageWriteContext(StorageWriteContext.Product, new Version(1, 0, 0, 0), string.Empty));
            annotationDefaultsStorageManager.Close();
        }
        
        #endregion

        #region Public Properties

        public IProject CurrentProject
        {
            get
            {
                return DomainApplicationModel.ProjectManager.CurrentProject; ;
            }
        }


        public override string HelpId
        {
            get { return StandardHelpIDs.EngineeringProfileViewerForm; }
        }

        public CanvasDrawingControlModel CanvasDrawingControlModel
        {
            get
            {
                if (m_controlModel == null)
                {
                    // Shares this model's tool manager, so tool selection here and in the control
                    // act on the same tools.
                    m_controlModel = new CanvasDrawingControlModel(DomainApplicationModel, this.Canvas, CanvasToolManager);
                }
                return m_controlModel;
            }
        }

        public int ProfileID
        {
            // The profile ID is the canvas ID, which is also the key used to read the label field.
            get { return Canvas.ID; }
        }

        public string ProfileLabel
        {
            // Reads the label field's value for this profile and casts it to string.
            get { return (string)LabelField.GetValue(ProfileID); }
        }

        public IProject Project
        {
            get { return DomainApplicationModel.ProjectManager.CurrentProject; }
        }

        public string ProjectLabel
        {
            get { return Project.Label; }
        }

        public IProjectEventChannel ProjectEventChannel
        {
            get { return DomainApplicationModel.ProjectManager; }
        }

        public ICanvasOptions CanvasOptions
        {
            get { return m_canvasOptions; }
            set { m_canvasOptions = value; }
        }

        public IGroundProfileOptions GroundProfileOptions
        {
            get
            {
                // Settings without ground profile options get a fresh GroundProfileOptions on
                // first read, which is kept from then on.
                if (m_groundProfileOptions == null)
                {
                    m_groundProfileOptions = new GroundProfileOptions();
                }
                return m_groundProfileOptions;
            }
        }

        public ElementSymbologyManagerCollection AnnotationSettings
        {
            get { return m_annotationSettings; }
        }

        public CanvasAnnotationDefinition[] DefaultAnnotationDefinitions
        {
            get { return m_defaultAnnotationDefinitions; }
        }

        public UndoManager UndoManager
        {
            get
            {
                if (m_undoManager == null)
                {
                    // Created once and cached; the same instance is given to the selection and
                    // primitive tools and read by UndoOperation.
                    m_undoManager = new UndoManager(100);
                }
                return m_undoManager;
            }
        }

        public System.Windows.Forms.IWin32Window Win32Window
        {
            get { return m_win32Window; }
            set { m_win32Window = value; }
        }
        
        public ScenarioAnimationOptionsControlModel ScenarioAnimationControlModel
        {
            get
            {
                if (m_controlModelScenarioAnimation == null)
                {
                    m_controlModelScenarioAnimation = new ScenarioAnimationOptionsControlModel(DomainApplicationModel);
                }
                return m_controlModelScenarioAnimation;
            }
        }

        public IProfileCanvasManager ProfileCanvasManager
        {
            get { return m_profileCanvasManager; }
        }
        #endregion

        #region Protected Properties

        protected ICanvasToolManager CanvasToolManager
        {
            get
            {
                if (m_canvasToolManager == null)
                {
                    m_canvasToolManager = NewCanvasToolManager();
                }
                return m_canvasToolManager;
            }
        }

        protected IFeatureAnnotationManager CanvasFeatureManager
        {
            get { return m_canvasFeatureManager; }
        }

        protected IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Called from the constructor through InitializeEvents, so an override runs before a
        /// derived class's constructor body. The selection and three primitive tools share the
        /// canvas manager and undo manager; the zoom and pan tools get only a name, which
        /// SelectCanvasTool uses to find them.
        /// </summary>
        protected virtual ICanvasToolManager NewCanvasToolManager()
        {
            ICanvasTool[] canvasTools = new ICanvasTool[]
            {
                new SelectionCanvasTool(SELECTION_TOOL_NAME,ProfileCanvasManager,UndoManager),
                new ZoomInCanvasTool(ZOOM_IN_TOOL_NAME),  
                new ZoomOutCanvasTool(ZOOM_OUT_TOOL_NAME),
                new ZoomWindowCanvasTool(ZOOM_WINDOW_TOOL_NAME),  
                new PanCanvasTool(PAN_TOOL_NAME),
                new LinePrimitiveCanvasTool(LINE_PRIMITIVE_TOOL_NAME,ProfileCanvasManager,UndoManager),
                new BorderPrimitiveCanvasTool(BORDER_PRIMITIVE_TOOL_NAME,ProfileCanvasManager,UndoManager),
                new TextPrimitiveCanvasTool(TEXT_PRIMITIVE_TOOL_NAME,ProfileCanvasManager,UndoManager,Win32Window),
            };

            return new CanvasToolManager(canvasTools);
        }

        protected void OnRefreshCanvasDrawing()
        {
            // Copying the delegate to a local keeps a subscriber that unsubscribes between the
            // check and the call from causing a null call.
            EventHandler handler = RefreshCanvasDrawing;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Private Properties

        private ICanvas Canvas
        {
            get { return ProfileCanvasManager.Canvas; }
        }

        private IField LabelField
        {
            get
            {
                if (m_fieldLabel == null)
                {
                    // The field is looked up in the project that is current on first read and
                    // cached; later project changes do not refresh it.
                    m_fieldLabel = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.FieldManager.ModelingElementField("Label", Syrofen.Domain.ModelingElementType.All, 0);
                }
                return m_fieldLabel;
            }
        }

        private IList<ICanvasAnnotationTableFieldDescriptor> FieldDescriptors
        {
            get { return m_listFieldDescriptors; }
        }

        private ICanvasAnnotationTableFieldElementManager CanvasAnnotationTableFieldElementManager
        {
            // Not cached: the delegate runs on every read.
            get { return m_getCanvasAnnotationTableFieldElementManagerDelegate(); }
        }
        #endregion

        #region Private Methods

        private void InitializeEvents()
        {
            // Both subscriptions are removed in DisposeEvents, which must match these exactly.
            ProfileCanvasManager.CanvasUpdated += ProfileCanvasManager_CanvasUpdated;
            CanvasToolManager.ToolChanged += CanvasToolManager_ToolChanged;
        }

        private void DisposeEvents()
        {
            ProfileCanvasManager.CanvasUpdated -= ProfileCanvasManager_CanvasUpdated;
            CanvasToolManager.ToolChanged -= CanvasToolManager_ToolChanged;
        }

        private void OnToolChanged(object sender, ICanvasTool canvasTool, bool toolPushedToRestoreStack)
        {
            // Passes the tool manager's sender through, so ToolChanged subscribers see the tool
            // manager rather than this model as the sender.
            if (ToolChanged != null)
            {
                ToolChanged.Invoke(sender, canvasTool, toolPushedToRestoreStack);
            }
        }
        #endregion

        #region Private Event Handlers

        private void ProfileCanvasManager_CanvasUpdated(object sender, EventArgs e)
        {
            OnRefreshCanvasDrawing();
        }

        /// <summary>
        /// Adapts the feature manager's redraw callback, given to it in the constructor, to the
        /// same RefreshCanvasDrawing event raised for canvas updates; the canvas argument is not
        /// used.
        /// </summary>
        private void FeatureManager_RedrawCanvas(ICanvas canvas)
        {
            OnRefreshCanvasDrawing();
        }

        private void CanvasToolManager_ToolChanged(object sender, ICanvasTool canvasTool, bool toolPushedToRestoreStack)
        {
            OnToolChanged(sender, canvasTool, toolPushedToRestoreStack);
        }
        #endregion

    }
}
