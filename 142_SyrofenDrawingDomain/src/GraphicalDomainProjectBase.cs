/*
 * Manages the graphical side of a multi-file project: a separate drawing file alongside the
 * database and settings files, plus the managers for background layers, symbology, contours,
 * tooltips, view associations and labeling. When the application context reports AutoCAD
 * observing, no drawing file is created and every drawing-backed accessor returns null. Otherwise
 * the constructor adds the drawing file and stores its slot, and DrawingProjectFile reads it from
 * that slot. The settings file supplies most per-project options, and the open-count properties
 * compare the database and drawing files to tell whether the drawing must be resynchronized.
 * Lifecycle overrides save and restore active prototype IDs, carry renamed fields forward after a
 * schema update, prime views and tooltips on open, and dispose background data on close.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.ModelBuilder;
using Syrofen.ModelBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using IField = Syrofen.Support.Support.IField;

namespace Syrofen.Drawing.Domain
{
    public abstract partial class GraphicalDomainProjectBase : MultiFileDomainProjectBase, IGraphicalProject, IMappingProject, ILabeledElementDomainProject, IDomainProject, IProject, ILabeled
    {
        #region public static data members

        /// <summary>
        /// Static, so one subscriber list is shared by every project instance; OnReferenceFileAdded
        /// raises it with the project as sender.
        /// </summary>
        public static event ReferenceFileEventHandler ReferenceFileAdded;

        #endregion public static data members

        #region private data members

        /// <summary>
        /// Set from ProjectProperties.NeedImport in both Create and PostOpen, so it reflects the
        /// most recent create or open call.
        /// </summary>
        bool _boolNeedDrawingImport;

        #region symbology, labeling, contouring and formatting data member

        /// <summary>
        /// Created lazily by the ElementSymbologyManagerCollection property;
        /// UpdatePersistedFieldInformation goes through that property, so it may be created there.
        /// </summary>
        private ElementSymbologyManagerCollection _elementSymbologyManagerCollection;
        private ContourDefinitionManager _contourDefinitionManager;
        private IWorkspaceTooltipsManager _tooltipsWorkspaceManager;
        private ViewAssociationsManager _viewAssociationsManager;
        /// <summary>
        /// Created on first read of PostCalculationProcessor, through the overridable
        /// NewPostCalculationProcessorElement factory.
        /// </summary>
        private PostCalculationProcessorElement _pcpElement;

        #endregion symbology, labeling, contouring and formatting data members

        #endregion private data members

        #region private static data members

        /// <summary>
        /// Starts at 2 and is held per instance. Each constructor that adds a drawing file
        /// overwrites it with the index that Add returned, and the project then reads the
        /// drawing file from that slot.
        /// </summary>
        private int DRAWING_PROJECT_FILE_INDEX = 2;

        #endregion private static data members

        #region constructor

        /// <summary>
        /// The base constructor runs first, so ProjectFiles, UserNotificationManager and
        /// ProjectManager are usable here.
        /// </summary>
        public GraphicalDomainProjectBase(ProjectMode aprojectmode, UnitSystem aunitsystem, ProjectManagerBase aprojectmanager)
            : base(aprojectmode, aunitsystem, aprojectmanager)
        {
            // Under AutoCAD observing no drawing file is added, and DRAWING_PROJECT_FILE_INDEX
            // keeps its initial value; DrawingProjectFile returns null before it reads that slot.
            if (!IsAutoCADObserving)
            {
                ProjectFileProperties drawingFileProperties = new ProjectFileProperties(ProjectMode.File, aunitsystem, NewPrototypeTempFileMover());
                drawingFileProperties.UserNotificationManager = UserNotificationManager;
                // NewDrawingProjectFile is virtual, so a subclass's override runs here before the
                // subclass constructor body has executed.
                DRAWING_PROJECT_FILE_INDEX = ProjectFiles.Add(NewDrawingProjectFile(drawingFileProperties));
            }
        }

        #endregion constructor

        #region abstract properties

        /// <summary>
        /// Supplied by each concrete domain project.
        /// </summary>
        protected abstract IList DefaultElementLabelGenerators { get; }

        /// <summary>
        /// GetDefaultLayerColor and GetDefaultLayerLineWidthMultiplier cast each entry to
        /// ElementSymbologyElementType, so every item in this list must be of that type.
        /// </summary>
        protected abstract IList DefaultElementSymbologyRootElements { get; }

        #endregion abstract properties

        #region drawing properties

        public BackgroundLayerDefinitionManager BackgroundLayerManager
        {
            get
            {
                // The same AutoCAD guard as DrawingProjectFile; testing it here first avoids
                // dereferencing the null file.
                if (IsAutoCADObserving)
                {
                    return null;
                }

                return DrawingProjectFile.BackgroundLayerManager;
            }
        }

        /// <summary>
        /// Provides reference to the BackgroundLayerFolder Manager.
        /// </summary>
        public BackgroundLayerFolderDefinitionManager BackgroundLayerFolderManager
        {
            get
            {
                if (IsAutoCADObserving)
                {
                    return null;
                }

                return DrawingProjectFile.BackgroundLayerFolderManager;
            }
        }

        /// <summary>
        /// Null under AutoCAD observing; PostClose disposes it when present.
        /// </summary>
        public IBackgroundLayerBingMapsDefinitionData BingMapsBackgroundDefinition
        {
            get
            {
                if (IsAutoCADObserving)
                {
                    return null;
                }

                return DrawingProjectFile.BingMapsBackgroundDefinition;
            }
        }

        public ElementSymbologyManagerCollection ElementSymbologyManagerCollection
        {
            get
            {
                // Created on first access with this project and the application model as an
                // IMappingApplicationModel. The `as` cast yields null if the model is not one.
                if (_elementSymbologyManagerCollection == null)
                {
                    _elementSymbologyManagerCollection
                        = new ElementSymbologyManagerCollection(ProjectManager.ApplicationModel as IMappingApplicationModel, this);
                }

                return _elementSymbologyManagerCollection;
            }
        }

        public ViewAssociationsManager ViewAssociationsManager
        {
            get
            {
                // When the lead file is a GraphicalDomainSettingsFile, the manager comes from that
                // file and the project's own field is not used.
                if (!(LeadProjectFile is GraphicalDomainSettingsFile))
                {
                    if (_viewAssociationsManager == null)
                    {
                        // The hard cast throws InvalidCastException if the application model does
                        // not implement IMappingApplicationModel.
                        _viewAssociationsManager
                            = new ViewAssociationsManager(((IMappingApplicationModel)ProjectManagerBase.ApplicationModel).ViewAssociationsEventChannel);
                    }

                    return _viewAssociationsManager;
                }


                // the setting is project specific, inactive if needed.
                return ((GraphicalDomainSettingsFile)LeadProjectFile).ViewAssociationsManager;

            }
        }

        public ContourDefinitionManager ContourDefinitionManager
        {
            get
            {
                // As with the view associations: the settings file's manager, else one of the
                // project's own, made on first use.
                if (!(LeadProjectFile is GraphicalDomainSettingsFile))
                {
                    if (_contourDefinitionManager == null)
                    {
                        // Passes the GetCurrentDomainDataSet method rather than a data set, so the
                        // manager reads whichever data set is current when it needs one.
                        _contourDefinitionManager = new ContourDefinitionManager(GetCurrentDomainDataSet);
                    }

                    return _contourDefinitionManager;
                }

                return ((GraphicalDomainSettingsFile)LeadProjectFile).ContourDefinitionManager;
            }
        }

        public IWorkspaceTooltipsManager TooltipsProjectWorkspaceManager
        {
            get
            {
                // Outside the settings-file case, a manager is built only while a unit test is
                // running; otherwise this branch returns null.
                if (!(LeadProjectFile is GraphicalDomainSettingsFile))
                {
                    if (!TestUnitPermission.IsTestUnitRunning())
                    {
                        return
                            null;
                    }

                    if (_tooltipsWorkspaceManager == null)
                    {
                        // Built for the project workspace with the application model as a
                        // DomainApplicationModel, which is null if the model is another type.
                        _tooltipsWorkspaceManager
                            = new TooltipsCustomizationManager(WorkspaceManagerType.Project,
                                ProjectManager.ApplicationModel as DomainApplicationModel,
                                true);
                    }

                    return _tooltipsWorkspaceManager;
                }

                // the setting is project specific, inactive if needed.
                return ((GraphicalDomainSettingsFile)LeadProjectFile).TooltipsManager;
            }
        }

        /// <summary>
        /// gets the Drawing object.
        /// </summary>
        public Drawing Drawing
        {
            get
            {
                if (IsAutoCADObserving)
                {
                    return null;
                }

                return DrawingProjectFile.Drawing;
            }
        }

        /// <summary>
        /// gets the drawing options.
        /// </summary>
        public DrawingOptions DrawingOptions
        {
            get
            {
                // Unlike the drawing accessors, this has no AutoCAD guard; it relies on the
                // settings file being a GraphicalDomainSettingsFile, since the cast in
                // GraphicalDomainSettingsFile throws otherwise.
                return GraphicalDomainSettingsFile.DrawingOptions;
            }
        }

        public ElementLabelGeneratorManager ElementLabelGeneratorManager
        {
            get
            {
                return GraphicalDomainSettingsFile.ElementLabelGeneratorManager;
            }
        }

        /// <summary>
        /// PreSave writes the active prototype IDs into this element and PostOpen reads them back
        /// out.
        /// </summary>
        public ActivePrototypeIdStorageElement ActivePrototypeIdStorageElement
        {
            get
            {
                return GraphicalDomainSettingsFile.ActivePrototypeIdStorageElement;
            }
        }

        /// <summary>
        /// identifies whether the project needs drawing import
        /// </summary>
        public bool NeedDrawingImport
        {
            get
            {
                return _boolNeedDrawingImport;
            }

            set
            {
                _boolNeedDrawingImport = value;
            }
        }

        /// <summary>
        /// identifies whether the project needs drawing synchronization.
        /// </summary>
        public bool NeedDrawingSynchronization
        {
            get
            {
                // True if element type IDs changed, or if the database has been opened more often
                // than the drawing. For example, database opens 7 and drawing opens 5 gives true.
                // With no drawing file only the first test counts.
                return ElementTypeIDsWereChanged || (DrawingProjectFile != null && DatabaseProjectFile.TotalNumberOfOpens > DrawingProjectFile.TotalNumberOfOpens);
            }
        }

        /// <summary>
        /// gets the database total number of opens.
        /// </summary>
        public uint DatabaseTotalNumberOfOpens
        {
            get
            {
                return DatabaseProjectFile.TotalNumberOfOpens;
            }
        }

        /// <summary>
        /// gets the drawing total number of opens.
        /// </summary>
        public uint DrawingTotalNumberOfOpens
        {
            get
            {
                if (DrawingProjectFile != null)
                {
                    return DrawingProjectFile.TotalNumberOfOpens;
                }

                // Zero when there is no drawing file, as under AutoCAD observing.
                return 0;
            }
        }

        /// <summary>
        /// identifies whether element type IDs were changed. This in turn requires drawing synchronization at the next open.
        /// </summary>
        public bool ElementTypeIDsWereChanged
        {
            get
            {
                // False under AutoCAD observing, because DrawingProjectFile is null there.
                return DrawingProjectFile != null && DrawingProjectFile.ElementTypeIDsWereChanged;
            }
        }
        #endregion

        #region IProject implementation

        /// <devdoc>
        /// gets the project size.
        /// </devdoc>
        public override ProjectSize ProjectSize
        {
            get
            {
                // There is no drawing to count under AutoCAD observing, so a fixed middle size is
                // reported.
                if (IsAutoCADObserving)
                {
                    return ProjectSize.Medium;
                }

                // Counts objects on all drawing layers, not only domain elements.
                int drawingElementCount = DrawingElementCount();

                // The bounds are exclusive upper limits. For example, 99 is Tiny, 100 is Small,
                // 5000 is Medium, 39999 is Large and 40000 or more is Huge.
                if (drawingElementCount < 100)
                {
                    return ProjectSize.Tiny;
                }
                else if (drawingElementCount < 1000)
                {
                    return ProjectSize.Small;
                }
                else if (drawingElementCount < 10000)
                {
                    return ProjectSize.Medium;
                }
                else if (drawingElementCount < 40000)
                {
                    return ProjectSize.Large;
                }

                return ProjectSize.Huge;
            }
        }

        #endregion

        #region flatten symbols

        /// <summary>
        /// A new array is built on each read, in a fixed order, so callers can change it without
        /// affecting later reads.
        /// </summary>
        public DrawingSymbol[] AllDecorationSymbols
        {
            get
            {
                ArrayList alsymbol = new ArrayList();
                alsymbol.Add(DrawingSymbol.Circle);
                alsymbol.Add(DrawingSymbol.Image);
                alsymbol.Add(DrawingSymbol.LineSymbol);
                alsymbol.Add(DrawingSymbol.Polygon);
                alsymbol.Add(DrawingSymbol.Square);
                alsymbol.Add(DrawingSymbol.Text);
                alsymbol.Add(DrawingSymbol.Polyline);

                return (DrawingSymbol[])alsymbol.ToArray(typeof(DrawingSymbol));
            }
        }
        #endregion

        /// <summary>
        /// The element is created once per project on first read and reused after that.
        /// </summary>
        public PostCalculationProcessorElement PostCalculationProcessor
        {
            get
            {
                if (_pcpElement == null)
                {
                    _pcpElement = NewPostCalculationProcessorElement();
                }

                return _pcpElement;
            }
        }

        public override void Create(ProjectProperties app)
        {
            // Set before base.Create so the flag is already in place while the base creation steps
            // run.
            NeedDrawingImport = app.NeedImport;

            base.Create(app);
        }

        /// <summary>
        /// synchronize the total number of opens.
        /// </summary>
        public void SynchronizeTotalNumberOfOpens()
        {
            // Copies the database's open count into the settings file and, when present, the
            // drawing file. Afterwards NeedDrawingSynchronization depends only on
            // ElementTypeIDsWereChanged.
            SettingsProjectFile.TotalNumberOfOpens = DatabaseProjectFile.TotalNumberOfOpens;

            if (DrawingProjectFile != null)
            {
                DrawingProjectFile.TotalNumberOfOpens = DatabaseProjectFile.TotalNumberOfOpens;
            }
        }

        ///<summary>
        /// Update project file tp be consistent with changes to reference files as performed by ProjectWise native
        /// messages.
        ///</summary>
        ///<param name="filename">The reference file that was just deleted.</param>
        ///<remarks>If the deleted file was not actually one of the project file's reference files
        /// nothing is done.</remarks>
        public void HandleBackgroundReferenceDeleted(string filename)
        {
            // Acts only for projects managed in ProjectWise; for local projects the call does
            // nothing.
            if (((IProjectWiseAwareProject)this).InProjectWise)
            {
                foreach (Document doc in ClientProject.SharedDocuments)
                {
                    // The match is case-insensitive under the current culture, and only the first
                    // matching shared document is removed.
                    if (string.Compare(doc.LocalPath, filename, true, CultureInfo.CurrentCulture) == 0)
                    {
                        //The Remove method will call HandleReferenceFileRemoved which will handle the actual work
                        RemoveReferenceFile(doc);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Check if results are valid.
        /// </summary>
        /// <returns></returns>
        public virtual bool ValidResults()
        {
            // With no data set or scenario manager there are no results to check, so false is
            // returned.
            if (DomainDataSet != null
                && DomainDataSet.ScenarioManager != null)
            {
                return ValidResults(DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
            return false;
        }

        public bool IsEmpty()
        {
            // Passes false to DomainElementTypes and stops at the first element type whose manager
            // holds any element.
            DomainElementTypeCollection collection = DomainDataSet.DomainDataSetType().DomainElementTypes(false);
            foreach (IDomainElementType domaintype in collection)
            {
                if(DomainDataSet.DomainElementManager(domaintype.Id).Count > 0)
                {
                    return false;
                }
            }
            
            // Drawing is null under AutoCAD observing, so then only domain elements decide
            // emptiness.
            if (Drawing != null)
            {
                // Only the polygon, link and node layers are checked; objects on any other layer
                // do not make the project non-empty.
                ILayerDefinition layer = Drawing.GetLayerDefinition((int)DrawingLayer.Polygons);
                if (layer != null && layer.DrawingObjects.Count > 0)
                {
                    return false;
                }
                layer = Drawing.GetLayerDefinition((int)DrawingLayer.Links);
                if (layer != null && layer.DrawingObjects.Count > 0)
                {
                    return false;
                }
                layer = Drawing.GetLayerDefinition((int)DrawingLayer.Nodes);
                if (layer != null && layer.DrawingObjects.Count > 0)
                {
                    return false;
                }
            }
            return true;

        }

        /// <summary>
        /// Linear search over the default symbology root elements; an unknown type ID gives black.
        /// </summary>
        public Color GetDefaultLayerColor(int elementTypeId)
        {
            foreach (ElementSymbologyElementType elemType in DefaultElementSymbologyRootElements)
            {
                if (elemType.ID == elementTypeId)
                {
                    return elemType.DefaultColor;
                }
            }
            return Color.Black;
        }

        public double GetDefaultLayerLineWidthMultiplier(int elementTypeId)
        {
            foreach (ElementSymbologyElementType elemType in DefaultElementSymbologyRootElements)
            {
                // Only link element types carry a line width multiplier; a node type with a
                // matching ID is skipped.
                if ((elemType is ElementSymbologyLinkElementType) && elemType.ID == elementTypeId)
                {
                    return (elemType as ElementSymbologyLinkElementType).LineWidthMultiplier;
                }
            }
            // A multiplier of 1.0 leaves the line width unchanged when no link default matches.
            return 1.0;
        }

        /// <summary>
        /// Under AutoCAD observing BackgroundLayerManager is null, so this reports no reference
        /// files.
        /// </summary>
        public override bool HasReferenceFiles
        {
            get
            {
                if (BackgroundLayerManager == null)
                {
                    return false;
                }
                return BackgroundLayerManager.Elements().Count > 0;
            }
        }

        public override string[] ReferencedFileFullPaths
        {
            get
            {
                // Without a background layer manager the base class's path list is used.
                if (BackgroundLayerManager == null)
                {
                    return base.ReferencedFileFullPaths;
                }
                // get list of paths. We can get paths from BackgroundLayerManager
                IList laylist = BackgroundLayerManager.Elements();
                ArrayList fileNames = new ArrayList();
                // Every background layer is cast to BackgroundLayerFileDefinitionData, and each
                // can add several paths, such as a file with its supporting files.
                for (int i = 0; i < laylist.Count; i++)
                {
                    BackgroundLayerFileDefinitionData Blayder = (BackgroundLayerFileDefinitionData)laylist[i];
                    fileNames.AddRange(Blayder.GetAllFilenamesNeeded());
                }
                return (string[])fileNames.ToArray(typeof(string));
            }
        }

        /// <summary>
        /// Handle reference file added in project wise
        /// </summary>
        /// <param name="document"></param>
        /// <param name="app"></param>
        protected override bool HandleReferenceFileAdded(Document document, ProjectProperties app)
        {
            // A shapefile depends on its .shx and .dbf companions. Both are derived from the
            // document name by swapping the extension, so roads.shp expects roads.shx and
            // roads.dbf.
            if (document.LocalPath.ToLowerInvariant().EndsWith(".shp"))
            {
                string[] paths = new string[2];
                paths[0] = Path.ChangeExtension(document.Name, ".shx");
                paths[1] = Path.ChangeExtension(document.Name, ".dbf");

                // Verify that the supporting files are also added to the project.
                bool errorFound = true;
                // Each companion is checked in the same ProjectWise datasource and folder as the
                // shapefile. The loop stops at the first one not found, leaving the flag false.
                for (int i = 0; i < paths.Length; i++)
                {
                    errorFound = ProjectWiseManager.Exists(document.OwningDatasource.Name, document.FolderNamePath, paths[i]);

                    if (!errorFound)
                    {
                        break;
                    }
                }
                // If either companion is missing, the user is warned with all three names, the
                // file is rejected by returning false, and no event is raised.
                if (!errorFound)
                {
                    app.MessageQuestionHandler.ShowWarning(TextManager.Current["hdd.warning.GraphicalDomainProjectReferenceFileAddedRequiresSupportFilesToWork", new[] { document.Name, paths[0], paths[1] }]);
                    return false;
                }
                // if found, make sure to add it tot he client project.
                for (int i = 0; i < paths.Length; i++)
                {
                    // Both companions are added as shared references, so they are fetched together
                    // with the shapefile.
                    ClientProject.Add(document.FolderNamePath, paths[i], ReferenceType.Shared);
                }
            }

            // Reached for every accepted file, shapefile or not, and notifies all subscribers with
            // the local path.
            OnReferenceFileAdded(document.LocalPath);
            return true;
        }

        /// <summary>
        /// Handle create reference files
        /// </summary>
        /// <param name="ailistDocument"></param>
        protected override void HandleReferenceFilesCreated(IList ailistDocument)
        {
            // Receives Document objects; UpdateReferencedFilePaths reads their local paths.
            UpdateReferencedFilePaths(ailistDocument);
        }
        /// <summary>
        /// Handle create reference files local
        /// </summary>
        /// <param name="ailistPath"></param>
        protected override void HandleReferenceFilesCreatedLocal(IList ailistPath)
        {
            // Receives plain path strings; the same update handles both forms.
            UpdateReferencedFilePaths(ailistPath);
        }

        /// <summary>
        /// Update the project reference files when we deal with ProjectWise and project owenr changes.
        /// </summary>
        /// <param name="app"></param>
        protected override void HandleReferenceFilesProjectMoved(ProjectProperties app)
        {
            // After the project moves, each file layer's relative path is recomputed against the
            // new nominal project path, while its absolute filename is kept.
            if (BackgroundLayerManager != null)
            {
                IList blaylist = BackgroundLayerManager.Elements();

                foreach (IBackgroundLayerDefinitionData blayder in blaylist)
                {
                    EnumBackgoundLayerDefinitionDataType type = blayder.LayerDefinitionDataType;
                    switch (type)
                    {
                        // Only file layers carry a path; other layer types, such as map services,
                        // are left unchanged.
                        case EnumBackgoundLayerDefinitionDataType.File:
                            BackgroundLayerFileDefinitionData Blayder = (BackgroundLayerFileDefinitionData)blayder;

                            Blayder.RelativePath = RelativePathLocator.RelativePath(Blayder.Filename, app.NominalProjectPath);

                            break;
                    }
                }
            }
        }

        protected DrawingFile DrawingProjectFile
        {
            get
            {
                if (IsAutoCADObserving)
                {
                    return null;
                }

                // This depends on the constructor having stored the slot of the drawing file in
                // this project's index.
                return (DrawingFile)this.ProjectFiles[DRAWING_PROJECT_FILE_INDEX];
            }
        }

        /// <summary>
        /// Null when there is no drawing file, so OwnedFileFullPaths then lists only the base
        /// class's files.
        /// </summary>
        protected string DrawingFullPath
        {
            get
            {
                if (DrawingProjectFile != null)
                {
                    return DrawingProjectFile.NominalPath;
                }

                return null;
            }
        }

        protected GraphicalDomainSettingsFile GraphicalDomainSettingsFile
        {
            get
            {
                return (GraphicalDomainSettingsFile)SettingsProjectFile;
            }
        }

        /// <summary>
        /// Adds the drawing file to the paths the base class reports as owned by this project.
        /// </summary>
        protected override ArrayList OwnedFileFullPaths
        {
            get
            {
                ArrayList alstrPaths = base.OwnedFileFullPaths;

                if (DrawingFullPath != null)
                {
                    alstrPaths.Add(DrawingFullPath);
                }

                return alstrPaths;
            }
        }

        /// <summary>
        /// Overridable so derived projects can supply their own processor type; it is called once,
        /// from PostCalculationProcessor.
        /// </summary>
        protected virtual PostCalculationProcessorElement NewPostCalculationProcessorElement()
        {
            return new PostCalculationProcessorElement(GetCurrentDomainDataSet);
        }

        /// <summary>
        /// Used as a delegate by the contour manager and post-calculation processor, so they always
        /// see the data set that is current at the time of the call.
        /// </summary>
        protected IDomainDataSet GetCurrentDomainDataSet()
        {
            return DomainDataSet;
        }

        /// <summary>
        /// counts the drawing element count.
        /// </summary>
        /// <returns></returns>
        protected int DrawingElementCount()
        {
            // Drawing is dereferenced without a check, so callers must first rule out AutoCAD
            // observing, as ProjectSize does.
            int count = 0;

            foreach (ILayerDefinition layer in Drawing.GetLayerDefinitions())
            {
                count = count + layer.DrawingObjects.Count;
            }

            return count;
        }

        protected override void PreSave(ProjectProperties app)
        {
            // The base class saves first; the active prototype IDs are then written into the
            // settings element when there is a data set.
            base.PreSave(app);

            if (DomainDataSet != null)
            {
                ActivePrototypeIdStorageElement.SetActivePrototypeIds(DomainDataSet);
            }
        }

        protected override void PostCreate(ProjectProperties app)
        {
            // sync the total number of opens count.
            SynchronizeTotalNumberOfOpens();
            base.PostCreate(app);
        }

        /// <summary>
        /// Performs post-open tasks.
        /// This method is called whenever a project is opened.
        /// </summary>
        /// <param name="app">The project properties</param>
        protected override void PostOpen(ProjectProperties app)
        {
            // Refreshed on every open from the project properties.
            NeedDrawingImport = app.NeedImport;

            if (DomainDataSet != null)
            {
                ActivePrototypeIdStorageElement.GetActivePrototypeIds(DomainDataSet);
            }

            // The order matters: graph elements and persisted field data are updated for schema
            // changes before views and tooltips are primed, and the base PostOpen runs last.
            FixupGraphElements();
            UpdatePersistedFieldInformation();
            InitializeViewAssociations();
            InitializeTooltipCustomizations();
            AddPWFeatureTrackingMark(app);

            //for unit test has no effect outside a unit test
            // Replaces FontInfo with null font info
            if (TestUnitPermission.IsTestUnitRunning() && Drawing != null)
            {
                // In unit tests the drawing gets a NullFontInfo in place of its font information.
                Drawing.FontInfo = new NullFontInfo();
            }

            base.PostOpen(app);
        }

        protected override void PostClose()
        {
            if (BackgroundLayerManager != null)
            {
                // Releases the data sets held by background layers and the Bing Maps definition
                // before the base class finishes closing; both are null under AutoCAD observing.
                BackgroundLayerManager.DisposeDrawingDataSets();
            }

            if (BingMapsBackgroundDefinition != null)
            {
                BingMapsBackgroundDefinition.Dispose();
            }
            
            base.PostClose();
        }

        /// <summary>
        /// Subclasses may override this; NewDrawingProjectFile stamps it onto the drawing file's
        /// properties.
        /// </summary>
        protected virtual string DrawingFileExtension
        {
            get
            {
                return ".dwh";
            }
        }

        public bool IsAutoCADObserving
        {
            get
            {
                IApplicationContext context = ProjectManager.ApplicationModel.Context;

                // False when the application model has no context.
                return context != null && context.IsAutoCADObserving;
            }
        }

        protected virtual IProjectFile NewDrawingProjectFile(ProjectFileProperties apfp)
        {
            apfp.Extension = DrawingFileExtension;
            // The drawing file shares the application's storage write context, user options and
            // licensed feature set.
            apfp.StorageWriteContext = ProjectManager.ApplicationModel.StorageWriteContext;
            return new DrawingFile(apfp,
                                   ProjectManager.ApplicationModel.UserOptions,
                ProjectManager.ApplicationModel.LicensedFeatureSet);
        }

        protected override UndoManager NewUndoManager()
        {
            // MaxUndoLevels limits the number of undo steps kept.
            return new GraphicalUndoManager(MaxUndoLevels);
        }



        /// <summary>
        /// gets the simulation base date and time.
        /// </summary>
        /// <returns></returns>
        protected DateTime GetSimulationBaseDateTime()
        {
            // Uses the active scenario; with no data set, it returns the default DateTime.
            if (DomainDataSet != null)
            {
                return GetSimulationBaseDateTime(DomainDataSet.ScenarioManager.ActiveScenarioID);
            }

            // The default DateTime is midnight on 1 January 0001, and it stands for no base time.
            return new DateTime();
        }

        /// <summary>
        /// gets the simulation base date and time.
        /// </summary>
        /// <returns></returns>
        protected DateTime GetSimulationBaseDateTime(int scenarioId)
        {
            if (DomainDataSet == null)
            {
                return new DateTime();
            }

            // The start time comes from the active engine library for the given scenario.
            return ActiveEngineLibrary.GetSimulationStartDateTime(DomainDataSet, scenarioId);
        }

        private void OnReferenceFileAdded(string filename)
        {
            // The static event is null when there are no subscribers, so it is raised only if
            // someone is listening.
            if (ReferenceFileAdded != null)
            {
                ReferenceFileAdded(this, new ReferenceFileEventArgs(filename));
            }
        }

        private void UpdateReferencedFilePaths(IList ailistDocument)
        {
            if (BackgroundLayerManager == null)
            {
                return;
            }

            //update the background layer manager to be consistent with the ProjectWise Manager.
            int backgroundLayerListIndex = 0;
            // Entries may be Document objects or plain strings; anything else makes the string
            // cast throw.
            for (int counter = 0; counter < ailistDocument.Count; counter++)
            {
                string backgroundLayerFileName;

                if (ailistDocument[counter] is Document)
                {
                    backgroundLayerFileName = ((Document)ailistDocument[counter]).LocalPath;
                }
                else
                {
                    backgroundLayerFileName = (string)ailistDocument[counter];
                }

                // Supporting files are skipped and do not advance the layer index. Non-supporting
                // entries are matched to background layers by position. For example, if entries 1
                // and 2 are supporting files, entry 3 updates layer 1.
                if (BackgroundLayerDefinitionManager.IsSupportingFile(backgroundLayerFileName) == false)
                {
                    //No supporting file should be appended to the backgroundlayer manager
                    IBackgroundLayerFileDefinitionData blayer = (IBackgroundLayerFileDefinitionData)BackgroundLayerManager.ElementAt(backgroundLayerListIndex);
                    blayer.Filename = backgroundLayerFileName;
                    blayer.RelativePath = RelativePathLocator.RelativePath(backgroundLayerFileName, FullPath);
                    // If the list holds more non-supporting files than there are layers, ElementAt
                    // is asked for an index past the end.
                    backgroundLayerListIndex++;
                }
            }
        }

        protected override IDomainDataSet GetDomainDataSet()
        {
            return DomainDataSet;
        }

        private void FixupGraphElements()
        {
            // The schema results stay null when the data source does not implement the schema
            // update interface; each graph element receives them either way.
            IDataSourceSchemaUpdateResults schemaResults = null;

            if (DomainDataSet != null && DomainDataSet.DomainDataSetManager != null)
            {
                schemaResults = DomainDataSet.DomainDataSetManager.DataSource as IDataSourceSchemaUpdateResults;
            }

            // Each graph element is given the project's numeric presentation manager and a chance
            // to replace elements swapped out by a schema update.
            ElementListManagerElementCollection elements = GraphElementManager.Elements();
            for (int i = 0; i < elements.Count; i++)
            {
                GraphElement ge = (GraphElement)elements[i];
                ge.ObservedDataElementManager.SetNumericPresentationManager(NumericPresentationManager);
                ge.UpdateElementsThatWereReplacedDuringSchemaUpdate(schemaResults);
            }
        }

        /// <summary>
        /// After a schema update, what the project keeps by field (symbology, contours, time
        /// series and the model builder's connections) follows the renamed fields.
        /// </summary>
        private void UpdatePersistedFieldInformation()
        {
            IDataSourceSchemaUpdateResults schemaResults = null;
            if (DomainDataSet != null && DomainDataSet.DomainDataSetManager != null)
            {
                schemaResults = DomainDataSet.DomainDataSetManager.DataSource as IDataSourceSchemaUpdateResults;
            }

            // Nothing persisted needs to change unless the schema update renamed or changed
            // fields.
            if (schemaResults == null || schemaResults.HasFieldChanges == false)
            {
                return;
            }

            // Symbology, contours, time series and model builder connections are each updated from
            // the same schema results.
            ElementSymbologyManagerCollection.UpdatedPersistedFieldInformation(schemaResults);
            ContourDefinitionManager.UpdatedPersistedFieldInformation(DomainDataSet, schemaResults);
            UpdateTimeSeriesFieldData(schemaResults);
            UpdatePersistedModelBuilderFieldInformation(this);
        }

        private void UpdatePersistedModelBuilderFieldInformation(IDomainProject project)
        {
            // Looks up the schema results again from the given project, so it returns early when
            // the project reports no field changes.
            IDataSourceSchemaUpdateResults schemaResults = null;
            IDomainDataSet domainDataSet = project.DomainDataSet;
            if (domainDataSet != null && domainDataSet.DomainDataSetManager != null)
            {
                schemaResults = domainDataSet.DomainDataSetManager.DataSource as IDataSourceSchemaUpdateResults;
            }

            if (schemaResults == null || schemaResults.HasFieldChanges == false)
            {
                return;
            }


            // The model builder connection manager is loaded from its own file, updated and
            // written back immediately.
            HmExternalDBConnectionManager externalDBConnectionManager = HmExternalDBConnectionManager.OpenFromFile(project, false, null, new SnapshotDiffPreviewOptionsElement());

            externalDBConnectionManager.UpdatePersistedFieldInformation(schemaResults);
            externalDBConnectionManager.SaveToFile();
        }

        private void UpdateTimeSeriesFieldData(IDataSourceSchemaUpdateResults schemaUpdateResults)
        {
            if (schemaUpdateResults == null || schemaUpdateResults.HasFieldChanges == false)
            {
                return;
            }

            // Only domain types that define a time series support element have time series to
            // update.
            if (DomainDataSet.DomainDataSetType().SupportElementTypeExists((int)DomainSupportElementType.TimeSeries))
            {
                //Iterate through all time series. If they don't have any schema changes, then don't do anything.
                ISupportElementManager timeseriesManager = DomainDataSet.SupportElementManager((int)DomainSupportElementType.TimeSeries);
                IField timeSeriesOwningElementTypeField = timeseriesManager.SupportElementField("TimeSeries_DomainElementType");
                IField hydraulicsResultRecordIdField = timeseriesManager.SupportElementField("TimeSeries_AssociatedResultRecord");
                IField hydraulicsResultFieldNameField = timeseriesManager.SupportElementField("TimeSeries_AssociatedField");

                HmIDCollection timeSeriesIds = timeseriesManager.ElementIDs();
                for (int counter = 0; counter < timeSeriesIds.Count; counter++)
                {
                    // Each time series records its owning element type, result record and field
                    // name; the rename lookup uses the element type and the field name.
                    int domainElementType = (int)timeSeriesOwningElementTypeField.GetValue(timeSeriesIds[counter]);
                    string resultRecordId = (string)hydraulicsResultRecordIdField.GetValue(timeSeriesIds[counter]);
                    string resultFieldName = (string)hydraulicsResultFieldNameField.GetValue(timeSeriesIds[counter]);

                    IUpdatedFieldInformation updatedFieldInfo = schemaUpdateResults.GetUpdatedDomainFieldInformation(domainElementType, resultFieldName);
                    // Only changed fields are rewritten: the time series gets the new source and
                    // field name, and other update types are left as they are.
                    if (updatedFieldInfo.FieldUpdateType == FieldUpdateTypeEnum.Change)
                    {
                        ((IEditField)hydraulicsResultRecordIdField).SetValue(timeSeriesIds[counter], updatedFieldInfo.NewSource);
                        ((IEditField)hydraulicsResultFieldNameField).SetValue(timeSeriesIds[counter], updatedFieldInfo.NewFieldName);
                    }
                }
            }
        }

        private void InitializeTooltipCustomizations()
        {
            // Element type IDs are initialized only once, on the first open where they are still
            // null.
            if (TooltipsProjectWorkspaceManager.DomainElementTypeIDs == null)
            {
                TooltipsProjectWorkspaceManager.InitializeDomainElementTypeIDs(DomainDataSet);
            }
        }

        /// <summary>
        /// Primes the ViewAssociationsManager.
        /// </summary>
        private void InitializeViewAssociations()
        {
            // Does nothing when there is no view associations manager or no event channel to drive
            // it.
            if (ViewAssociationsManager == null)
            {
                return;
            }

            if (((IMappingApplicationModel)this.ProjectManagerBase.ApplicationModel).ViewAssociationsEventChannel == null)
            {
                return;
            }

            IMicroStationFeatureManager microStationFeatureManager =
                    ((IMappingApplicationModel)this.ProjectManagerBase.ApplicationModel).FeatureManager as IMicroStationFeatureManager;

            // Views start from the active scenario and active symbology definition. The view index
            // comes from the MicroStation feature manager when one is present, otherwise it is 0.
            ViewAssociationsManager.InitializeViews(DomainDataSet.ScenarioManager.ActiveScenarioID,
                this.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID,
                (microStationFeatureManager != null) ? microStationFeatureManager.GetActiveViewIndex() : 0);
        }

        private void AddPWFeatureTrackingMark(ProjectProperties app)
        {
            // A feature tracking mark is recorded only when the project was opened through a
            // ProjectWise client project.
            if (app.ClientProject != null)
            {
                ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FilePWOpen);
            }
        }
    }
}
