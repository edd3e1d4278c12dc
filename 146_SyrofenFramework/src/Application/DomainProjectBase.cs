/*
 * Ties a project to its domain data set and its settings file, and drives the open, save and close
 * steps for them. Dirty state counts only while the project is open, and each real change is
 * reported to the project manager. Many managers are read from the lead file when it is a
 * DomainSettingsFile. PostOpen reads or resets the CONNECT project association kept in three data
 * set fields, PostOpened starts model-size feature tracking, PreClose stops it, and PostClose
 * drops the cached association. SimpleDomainProjectBase uses the lead file as the database file
 * and hides its presentation and options while the project is closed.
 */
using System;
using System.Globalization;
using Syrofen.ConnectClientIntegration;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Framework.Application;

public abstract class DomainProjectBase : ProjectBase, IDomainProject, IProject, ILabeled, IDomainProject2, IDomainProject3, IDomainProject4
{
    /// <summary>
    /// Cached copy of the HmiHasCONNECTProject field; null until it is read, and HasCONNECTProject
    /// treats null as false.
    /// </summary>
    private bool? m_hasConnectedProject;
    /// <summary>
    /// Set only after GetCONNECTEDProject has run the cloud lookup, so while cloud services are
    /// unavailable each HasCONNECTProject call reads the fields again.
    /// </summary>
    private bool m_boolCONNECTEDProjectProcessed;
    /// <summary>
    /// Guards against reentry: GetCONNECTEDProject calls HasCONNECTProject, which would otherwise
    /// call GetCONNECTEDProject again. It also keeps AssociateProject from marking the project
    /// dirty during that load.
    /// </summary>
    private bool m_boolGettingCONNECTEDproject;
    private string m_connectedProjectGUID;
    private string m_connectedProjectName;
    /// <summary>
    /// -1 stands for no selection; the property only stores and returns the value.
    /// </summary>
    private int m_intSelectedElementTypeId = -1;
    private int m_intSelectedElementId = -1;
    /// <summary>
    /// Raw dirty flag; IsDirty also requires IsOpen, so a flag left set on a closed project does
    /// not count.
    /// </summary>
    private bool m_boolDirty;
    private FlexTableManager m_managerFlexTable;
    /// <summary>
    /// Created on demand and only during test-unit runs whose lead file is not a
    /// DomainSettingsFile, so such runs still get a project workspace manager.
    /// </summary>
    private IWorkspaceManager m_workspaceTestManager;
    /// <summary>
    /// Replaced with a new monitor on every PostOpen.
    /// </summary>
    private DomainElementAvailabilityMonitor m_domainElementAvailabilityMonitor;
    /// <summary>
    /// Created with the project and disposed in PostClose when it implements IDisposable.
    /// </summary>
    private ISearchResultsSetManager m_searchResultsSetManager = new SearchResultsSetManager();

    public abstract IDomainDataSet DomainDataSet { get; }

    public virtual IScenarioManager ScenarioManager => DatabaseProjectFile.DomainDataSet.ScenarioManager;

    public virtual ISelectionSetManager SelectionSetManager => DatabaseProjectFile.DomainDataSet.SelectionSetManager;

    public DomainElementAvailabilityMonitor DomainElementAvailabilityMonitor => m_domainElementAvailabilityMonitor;

    public ISearchResultsSetManager SearchResultsSetManager => m_searchResultsSetManager;

    protected abstract IDomainDatabaseProjectFile DatabaseProjectFile { get; }

    /// <summary>
    /// Returns Guid.Empty when there is no data set.
    /// </summary>
    public Guid Guid
    {
        get
        {
            if (DomainDataSet != null)
            {
                return DomainDataSet.Guid;
            }

            return Guid.Empty;
        }
    }

    public int SelectedElementTypeId
    {
        get
        {
            return m_intSelectedElementTypeId;
        }
        set
        {
            m_intSelectedElementTypeId = value;
        }
    }

    public int SelectedElementId
    {
        get
        {
            return m_intSelectedElementId;
        }
        set
        {
            m_intSelectedElementId = value;
        }
    }

    /// <summary>
    /// False while the project is closed, even if m_boolDirty is still set.
    /// </summary>
    public override bool IsDirty
    {
        get
        {
            return IsOpen && m_boolDirty;
        }
    }

    /// <summary>
    /// This property and the five below it cast the lead file without checking its type. A lead
    /// file of another type throws InvalidCastException here, whereas the manager properties
    /// further down return null.
    /// </summary>
    public TreeExpandedStateManager ScenarioTreeExpandedState
    {
        get
        {
            return ((DomainSettingsFile)LeadProjectFile).ScenarioTreeExpandedState;
        }
    }

    public TreeExpandedStateManager AlternativeTreeExpandedState
    {
        get
        {
            return ((DomainSettingsFile)LeadProjectFile).AlternativeTreeExpandedState;
        }
    }

    public TreeExpandedStateManager PrototypeTreeExpandedState
    {
        get
        {
            return ((DomainSettingsFile)LeadProjectFile).PrototypeTreeExpandedState;
        }
    }

    public TreeExpandedStateManager NamedViewTreeExpandedState
    {
        get
        {
            return ((DomainSettingsFile)LeadProjectFile).NamedViewTreeExpandedState;
        }
    }

    public ColumnDefinitionsManager TableWidthsManager
    {
        get
        {
            return ((DomainSettingsFile)LeadProjectFile).TableWidthsManager;
        }
    }

    public ScenarioBatchRunStorageElement ScenarioBatchRunStorageElement
    {
        get
        {
            return ((DomainSettingsFile)LeadProjectFile).ScenarioBatchRunStorageElement;
        }
    }

    /// <summary>
    /// Built on first access and cached from then on. It reads its cache from the settings file and
    /// the version from the application description.
    /// </summary>
    public FlexTableManager FlexTableManager
    {
        get
        {
            if (m_managerFlexTable == null)
            {
                m_managerFlexTable = new FlexTableManager(DomainDataSet, ((DomainSettingsFile)LeadProjectFile).FlexTableManagerStorageElement.FlexTableManagerCache, false, true, ProjectManager.ApplicationModel.Description.Version);
            }

            return m_managerFlexTable;
        }
    }

    /// <summary>
    /// Returns null when the lead file is not a DomainSettingsFile; the next four managers follow
    /// the same rule.
    /// </summary>
    public QueryElementManager ProjectQueryManager
    {
        get
        {
            if (LeadProjectFile is not DomainSettingsFile)
            {
                return null;
            }

            return ((DomainSettingsFile)LeadProjectFile).ProjectQueryManager;
        }
    }

    /// <summary>
    /// Three cases. With a settings file, the settings file's manager is returned. Without one
    /// during a test-unit run, a cached test manager is returned that reads the data set through
    /// GetDomainDataSet. Otherwise the result is null.
    /// </summary>
    public IWorkspaceManager ProjectWorkspaceManager
    {
        get
        {
            if (LeadProjectFile is not DomainSettingsFile)
            {
                if (TestUnitPermission.IsTestUnitRunning())
                {
                    if (m_workspaceTestManager == null)
                    {
                        m_workspaceTestManager = new WorkspaceManager(WorkspaceManagerType.Project, GetDomainDataSet, true);
                    }

                    return m_workspaceTestManager;
                }

                return null;
            }

            return ((DomainSettingsFile)LeadProjectFile).ProjectWorkspaceManager;
        }
    }

    public NamedViewsElementManager ProjectNamedViewManager
    {
        get
        {
            if (LeadProjectFile is not DomainSettingsFile)
            {
                return null;
            }

            return ((DomainSettingsFile)LeadProjectFile).ProjectNamedViewManager;
        }
    }

    public IObjectListManager ScenarioComparisonManager
    {
        get
        {
            if (LeadProjectFile is not DomainSettingsFile)
            {
                return null;
            }

            return ((DomainSettingsFile)LeadProjectFile).ScenarioComparisonManager;
        }
    }

    public MultipleViewManager MultipleViewManager
    {
        get
        {
            if (LeadProjectFile is not DomainSettingsFile)
            {
                return null;
            }

            return ((DomainSettingsFile)LeadProjectFile).MultipleViewManager;
        }
    }

    public QuerySetElementManager QuerySetElementManager
    {
        get
        {
            if (LeadProjectFile is not DomainSettingsFile)
            {
                return null;
            }

            return ((DomainSettingsFile)LeadProjectFile).QuerySetElementManager;
        }
    }

    /// <summary>
    /// The schema counts as current when the data set type's schema version is no newer than the
    /// one stored in the settings file. For example, data set 12 against file 12 is current, and 13
    /// against 12 is not. Lead files that are not settings files always count as current.
    /// </summary>
    public override bool IsSchemaCurrent
    {
        get
        {
            if (LeadProjectFile is DomainSettingsFile)
            {
                var dataSetSchema = DomainDataSet.DomainDataSetType().GetSchemaVersion();
                var projectSchema = ((DomainSettingsFile)LeadProjectFile).SchemaVersion;

                return dataSetSchema <= projectSchema;
            }

            return true;
        }
    }

    public IDataSource DomainDataSource => DatabaseProjectFile.DomainDataSource;

    /// <summary>
    /// True only for the three platform types listed; any other license platform does not associate
    /// a CONNECT project on open.
    /// </summary>
    public bool AssociateCONNECTProjectOnOpen
    {
        get
        {
            LicensePlatformType platform = ProjectManager.ApplicationModel.Description.LicensePlatformType;
            return platform == LicensePlatformType.BentleyCloudServicesApplication ||
                   platform == LicensePlatformType.BentleyCloudServicesBentleyAccount ||
                   platform == LicensePlatformType.StandaloneWithBentleyAccountSupport;
        }
    }

    /// <summary>
    /// MakeClean sends a dirty-changed notice only if IsDirty actually changes.
    /// </summary>
    public DomainProjectBase(ProjectMode aprojectmode, UnitSystem aunitsystemDefault, ProjectManagerBase aprojectmanager) : base(aprojectmode, aunitsystemDefault, aprojectmanager)
    {
        MakeClean();
    }

    /// <summary>
    /// Stamps the new settings file with the data set type's schema version, so a freshly created
    /// project passes IsSchemaCurrent.
    /// </summary>
    public override void Create(ProjectProperties app)
    {
        base.Create(app);

        if ((DomainDataSet != null) && (LeadProjectFile is DomainSettingsFile))
        {
            ((DomainSettingsFile)LeadProjectFile).SchemaVersionStorageElement.SchemaVersion = DomainDataSet.DomainDataSetType().GetSchemaVersion();
        }
    }

    /// <summary>
    /// Disposes only the user notification manager.
    /// </summary>
    public override void Dispose()
    {
        UserNotificationManager.Dispose();
    }

    /// <summary>
    /// Looks up the element manager by type id in the data set; the support-manager lookup below
    /// works the same way.
    /// </summary>
    public virtual IDomainElementManager GetDomainManager(int domainElementTypeID)
    {
        return DomainDataSet.DomainElementManager(domainElementTypeID);
    }

    public virtual ISupportElementManager GetSupportManager(int supportElementTypeID)
    {
        return DomainDataSet.SupportElementManager(supportElementTypeID);
    }

    /// <summary>
    /// IsDirty is captured before the flag is cleared, so the notice goes out only on a real
    /// change. An open, dirty project notifies; a project that is already clean or closed does not.
    /// </summary>
    public override void MakeClean()
    {
        var isDirty = IsDirty;

        m_boolDirty = false;

        if (isDirty != IsDirty)
        {
            ProjectManagerBase.NotifyProjectDirtyChanged(this);
        }
    }

    /// <summary>
    /// Notifies on every call, even when the project is already dirty, then passes true to the
    /// UpdateScenarioStatus hook.
    /// </summary>
    public override void MakeDirty()
    {
        m_boolDirty = true;

        ProjectManagerBase.NotifyProjectDirtyChanged(this);

        UpdateScenarioStatus(true);
    }

    /// <summary>
    /// The data source connection is deactivated only while the project is open.
    /// </summary>
    public override void Deactivate()
    {
        base.Deactivate();

        if (IsOpen)
        {
            ((IDataSourceConnection)DomainDataSet.DomainDataSetManager.DataSource).Deactivate();
        }
    }

    protected override IDomainDataSet GetDomainDataSet()
    {
        return DomainDataSet;
    }

    /// <summary>
    /// Overridable factory for per-scenario animation settings.
    /// </summary>
    protected virtual ScenarioAnimationSettingsElement NewScenarioAnimationSettingsElement(int scenarioID)
    {
        return new ScenarioAnimationSettingsElement(scenarioID);
    }

    /// <summary>
    /// Does nothing here; MakeDirty calls it with true.
    /// </summary>
    protected virtual void UpdateScenarioStatus(bool aboolIsDirty)
    {
    }

    /// <summary>
    /// Creates, saves and closes the database file at the default nominal path for asPath. The file
    /// is left on disk but not open.
    /// </summary>
    public virtual void CreateDomainDataSource(string asPath)
    {
        var databaseProjectFile = DatabaseProjectFile;

        databaseProjectFile.Create(ProjectProperties.DefaultNominalProjectPath(asPath));

        databaseProjectFile.Save(ProjectProperties.DefaultNominalProjectPath(asPath));

        databaseProjectFile.Close();
    }

    /// <summary>
    /// Writes the settings only when the scenario already has an entry. Unlike
    /// GetScenarioAnimationSettings, it never adds one.
    /// </summary>
    public void UpdateScenarioAnimationSettings(int scenarioId, int timeStepIndex, int timeIncrementIndex)
    {
        var editor = ((DomainSettingsFile)LeadProjectFile).ScenarioAnimationSettingsStorageElement.GetScenarioSettings(scenarioId);
        if (editor != null)
        {
            ((DomainSettingsFile)LeadProjectFile).ScenarioAnimationSettingsStorageElement.SetScenarioSettings(scenarioId, timeStepIndex, timeIncrementIndex);
        }

    }

    /// <summary>
    /// Get-or-create: a missing entry is added, then read back, so callers get an element for any
    /// scenario id.
    /// </summary>
    public ScenarioAnimationSettingsElement GetScenarioAnimationSettings(int scenarioID)
    {
        var tempScenarioId = scenarioID;

        var scenarioAnimationSettingsStorageElement = ((DomainSettingsFile)LeadProjectFile).ScenarioAnimationSettingsStorageElement;

        var element = scenarioAnimationSettingsStorageElement.GetScenarioSettings(tempScenarioId);
        if (element == null)
        {
            scenarioAnimationSettingsStorageElement.AddScenarioSettings(tempScenarioId);
            element = scenarioAnimationSettingsStorageElement.GetScenarioSettings(tempScenarioId);
        }

        return element;
    }

    /// <summary>
    /// Counts the domain elements of every domain element type.
    /// </summary>
    /// <returns>Total count of domain elements.</returns>
    public virtual int GetTotalCountOfDomainElements()
    {
        // Sums the Count of each domain element manager, one manager per type returned by
        // DomainElementTypes(false).
        var counter = 0;
        var list = DomainDataSet.DomainDataSetType().DomainElementTypes(false);
        for (var i = 0; i < list.Count; i++)
        {
            counter += GetDomainManager(list[i].Id).Count;
        }

        return counter;
    }

    #region Connect Client Projects

    /// <summary>
    /// Save project.
    /// </summary>
    /// <param name="app">settings for project</param>
    /// <param name="aboolSavingToProjectWise">true if saving to ProjectWise, possibly via Save As</param>
    /// <param name="aboolChangeProjectGuid">true to give the saved data set a new GUID</param>
    public void SaveAs(ProjectProperties app, bool aboolSavingToProjectWise, bool aboolChangeProjectGuid)
    {
        // The base save runs first. A new GUID is then given to the open data set only when asked
        // for and only when its data source connection is still open.
        SaveAs(app, aboolSavingToProjectWise);

        if (aboolChangeProjectGuid)
        {
            var dataset = GetDomainDataSet();
            if (dataset != null && ((IDataSourceConnection)dataset.DomainDataSetManager.DataSource).IsOpen())
            {
                ((IDomainDataSetUpdatable)dataset).SetGuid(Guid.NewGuid());
            }
        }
    }

    /// <summary>
    /// Gives the created data set a fresh GUID when its source is open, and records the current
    /// schema version in the settings file. Both happen before base.PostCreate runs.
    /// </summary>
    protected override void PostCreate(ProjectProperties app)
    {
        if (DomainDataSet != null && ((IDataSourceConnection)DomainDataSet.DomainDataSetManager.DataSource).IsOpen())
        {
            ((IDomainDataSetUpdatable)DomainDataSet).SetGuid(Guid.NewGuid());
        }

        if (DomainDataSet != null && LeadProjectFile is DomainSettingsFile)
        {
            ((DomainSettingsFile)LeadProjectFile).CurrentSchemaVersion = DomainDataSet.DomainDataSetType().GetSchemaVersion();
        }

        base.PostCreate(app);
    }

    /// <summary>
    /// Stops the tracking started in StartModelSizeTracking under the same ModelSizeFeatureID. It
    /// is skipped in test-unit runs, as the start is.
    /// </summary>
    protected override void PreClose()
    {
        if (!TestUnitPermission.IsTestUnitRunning())
        {
            ProjectManager.ApplicationModel.LicensedFeatureSet.StopFeatureTracking(this, ModelSizeFeatureID);
        }

        base.PreClose();
    }

    /// <summary>
    /// After the base close, the search results manager is disposed and the cached association is
    /// cleared. GUID and name become null so their getters read the fields again.
    /// </summary>
    protected override void PostClose()
    {
        base.PostClose();

        if (SearchResultsSetManager is IDisposable)
        {
            (SearchResultsSetManager as IDisposable).Dispose();
        }

        m_hasConnectedProject = false;
        m_connectedProjectGUID = null;
        m_connectedProjectName = null;
    }

    /// <summary>
    /// The association is handled before base.PostOpen. A project opened as new from a seed has its
    /// fields reset, so it does not carry the seed's association. The project workspace manager is
    /// then updated with the data set. The shared and predefined managers are updated only once per
    /// application model, guarded by IsCustomizationUpdated. The availability monitor is rebuilt
    /// last.
    /// </summary>
    protected override void PostOpen(ProjectProperties app)
    {
        if (!TestUnitPermission.IsTestUnitRunning() && SupportsCONNECTEDProjects)
        {
            if (!app.NewFromSeed)
            {
                GetCONNECTEDProject(app.MessageQuestionHandler);
            }
            else
            {
                ResetCONNECTEDProject();
            }
        }

        base.PostOpen(app);

        if (!TestUnitPermission.IsTestUnitRunning() && ProjectWorkspaceManager != null)
        {
            ProjectWorkspaceManager.Update(DatabaseProjectFile.DomainDataSet);

            if (!((DomainApplicationModel)ProjectManager.ApplicationModel).IsCustomizationUpdated)
            {
                ((DomainApplicationModel)ProjectManager.ApplicationModel).SharedWorkspaceManager.Update(DatabaseProjectFile.DomainDataSet);
                ((DomainApplicationModel)ProjectManager.ApplicationModel).PredefinedWorkspaceManager.Update(DatabaseProjectFile.DomainDataSet);

                ((DomainApplicationModel)ProjectManager.ApplicationModel).IsCustomizationUpdated = true;
            }
        }

        m_domainElementAvailabilityMonitor = new DomainElementAvailabilityMonitor();
        m_domainElementAvailabilityMonitor.InitializeAvailabilityMonitor(DomainDataSet);
    }

    /// <summary>
    /// Derived projects can return false to skip the CONNECT handling in PostOpen.
    /// </summary>
    protected virtual bool SupportsCONNECTEDProjects
    {
        get { return true; }
    }

    /// <summary>
    /// Runs after the open completes, so tracking can use the loaded data set.
    /// </summary>
    protected override void PostOpened(ProjectProperties app)
    {
        StartModelSizeTracking();
    }

    /// <summary>
    /// Refreshes the stored schema version on each save and adds animation settings for the active
    /// scenario when its id is above 0.
    /// </summary>
    protected override void PreSave(ProjectProperties app)
    {
        if (LeadProjectFile is DomainSettingsFile)
        {
            var schemaVersion = DomainDataSet.DomainDataSetType().GetSchemaVersion();

            ((DomainSettingsFile)LeadProjectFile).CurrentSchemaVersion = schemaVersion;

            var scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;

            if (scenarioID > 0)
            {
                 ((DomainSettingsFile)LeadProjectFile).ScenarioAnimationSettingsStorageElement.AddScenarioSettings(scenarioID);
            }
        }

        base.PreSave(app);
    }

    /// <summary>
    /// Publishes the data set's bounding box and spatial reference as the client project's
    /// location. It returns quietly when the geometry alternative type, the active scenario, either
    /// field, the numeric presentation manager or the coordinate formatter is missing.
    /// </summary>
    protected override void UpdateClientProjectLocation(ProjectProperties aproperties)
    {
        if (!DomainDataSet.DomainDataSetType().AlternativeTypeExists("HmiDataSetGeometry"))
        {
            return;
        }

        var scenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
        if (scenario == null)
        {
            return;
        }

        var dataSetGeometryManager = DomainDataSet.AlternativeManager("HmiDataSetGeometry");
        var dataSetGeometryAlternativeID = scenario.AlternativeID(dataSetGeometryManager.AlternativeType().Id);

        var boundingBoxField = (IUnitizedField)DomainDataSet.FieldManager.SystemRecordField("HMIGeometryBoundingBox", dataSetGeometryManager.AlternativeType().Id);
        var spatialReferenceField = DomainDataSet.FieldManager.DomainDataSetField("HMIDataSetGeometrySpatialReference");
        if (boundingBoxField == null || spatialReferenceField == null)
        {
            return;
        }

        var numericPresentation = NumericPresentationManager;
        if (numericPresentation == null)
        {
            return;
        }

        var coordinateFormatter = numericPresentation[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Coordinate)];
        if (coordinateFormatter == null)
        {
            return;
        }

        // Sets the field's working unit so the bounding box comes back in the coordinate
        // formatter's display unit.
        boundingBoxField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(coordinateFormatter.DisplayUnit);

        var boundingBox = (GeometryPoint[])boundingBoxField.GetValue(dataSetGeometryAlternativeID);
        var spatialReferenceWkt = ((string)spatialReferenceField.GetValue(DomainDataSet.Id)).Trim();
        // A location is set only with exactly two corner points and non-blank WKT; any other case
        // clears the location.
        if (boundingBox.Length == 2 && !StringLibrary.IsBlank(spatialReferenceWkt))
        {
            var polygon = PolygonFromBoundingBox(boundingBox);
            try
            {
                ClientProject.SetLocation(polygon, spatialReferenceWkt);
            }
            catch (ProjectWiseException ex)
            {
                var errorMessageFormat = TextManager.Current["hfa.ErrorSavingSpatialLocation", new string[] { spatialReferenceWkt }];

                if (aproperties.MessageQuestionHandler != null)
                {
                    aproperties.MessageQuestionHandler.ShowWarning(errorMessageFormat);
                }
                else
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "UpdateClientProjectLocation", ex, errorMessageFormat);
                }
            }
        }
        else
        {
            ClientProject.ClearLocation();
        }
    }

    /// <summary>
    /// Builds a closed rectangle of five vertices, the last repeating the first, from two corner
    /// points. Corners (0,0) and (10,5) give (0,0), (0,5), (10,5), (10,0), (0,0). The array must
    /// hold at least two points.
    /// </summary>
    protected static double[,] PolygonFromBoundingBox(GeometryPoint[] aboundingbox)
    {
        double x1 = aboundingbox[0].X;
        double y1 = aboundingbox[0].Y;
        double x2 = aboundingbox[1].X;
        double y2 = aboundingbox[1].Y;

        var polygon = new double[5, 2];
        polygon[0, 0] = x1;
        polygon[0, 1] = y1;
        polygon[1, 0] = x1;
        polygon[1, 1] = y2;
        polygon[2, 0] = x2;
        polygon[2, 1] = y2;
        polygon[3, 0] = x2;
        polygon[3, 1] = y1;
        polygon[4, 0] = x1;
        polygon[4, 1] = y1;

        return polygon;
    }

    /// <summary>
    /// Gets the CONNECTED project, if any, associated with this project.
    /// </summary>
    protected void GetCONNECTEDProject(IMessageHandler messageHandler)
    {
        // Set before anything else so the HasCONNECTProject call below does not start this method
        // again.
        m_boolGettingCONNECTEDproject = true;

        try
        {
            var hmiHasCONNECTProject = DomainDataSet.FieldManager.DomainDataSetField("HmiHasCONNECTProject");
            var hmiCONNECTProjectGUID = DomainDataSet.FieldManager.DomainDataSetField("HmiCONNECTProjectGUID");
            var hmiCONNECTProjectName = DomainDataSet.FieldManager.DomainDataSetField("HmiCONNECTProjectName");

            m_hasConnectedProject = (bool)hmiHasCONNECTProject.GetValue(DomainDataSet.Id);
            m_connectedProjectGUID = (string)hmiCONNECTProjectGUID.GetValue(DomainDataSet.Id);
            m_connectedProjectName = (string)hmiCONNECTProjectName.GetValue(DomainDataSet.Id);

            // An empty GUID field becomes the Guid.Empty string so that later new Guid calls can
            // parse it.
            if (string.IsNullOrEmpty(m_connectedProjectGUID))
            {
                m_connectedProjectGUID = Guid.Empty.ToString();
            }

            if (string.IsNullOrEmpty(m_connectedProjectName))
            {
                m_connectedProjectName = string.Empty;
            }

            // only when cloud services are available and a CONNECTED project is associated
            if (ProjectManager.ApplicationModel.LicensedFeatureSet.IsBentleyCloudServicesAvailable() && HasCONNECTProject())
            {
                ProjectInformation projectInformation = null;

                ConnectClient client = ProjectManager.ApplicationModel.LicensedFeatureSet.GetActiveCONNECTClient();

                // Three outcomes. A successful lookup with information re-associates using the
                // server's ID and name, without MakeDirty because of the guard. A successful
                // lookup with no information, or a failed lookup, warns only when interactive with
                // a handler, then clears the association in memory and in the field.
                if (client.GetProjectInformation(new Guid(m_connectedProjectGUID), CultureInfo.CurrentCulture.Name, out projectInformation))
                {
                    if (projectInformation != null)
                    {
                        AssociateProject(projectInformation.ID, projectInformation.Name);
                    }
                    else
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetCONNECTEDProject", "GetProjectInformation was successful but project was not returned.");
                        if (Environment.UserInteractive && messageHandler != null)
                        {
                            messageHandler.ShowWarning(TextManager.Current["CONNECTEDProjectDoesNotExist", new string[] { m_connectedProjectName }]);
                        }

                        // The field is written directly, so the project is not marked dirty by
                        // this change.
                        m_hasConnectedProject = false;
                        ((IEditField)hmiHasCONNECTProject).SetValue(DomainDataSet.Id, false);
                    }
                }
                else
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, "Associated project '" + m_connectedProjectName + "' does not exist.");
                    if (Environment.UserInteractive && messageHandler != null)
                    {
                        messageHandler.ShowWarning(TextManager.Current["CONNECTEDProjectDoesNotExist", new string[] { m_connectedProjectName }]);
                    }

                    m_hasConnectedProject = false;
                    ((IEditField)hmiHasCONNECTProject).SetValue(DomainDataSet.Id, false);
                }
                // Marked as processed only on this cloud path.
                m_boolCONNECTEDProjectProcessed = true;
            }
        }
        finally
        {
            // Cleared in finally so an exception does not leave HasCONNECTProject unable to start
            // a later load.
            m_boolGettingCONNECTEDproject = false;
        }
    }

    /// <summary>
    /// Writes the no-association defaults to the three fields, then nulls the cache. The getters
    /// then read back the Guid.Empty string and an empty name.
    /// </summary>
    private void ResetCONNECTEDProject()
    {
        var hmiHasCONNECTProject = DomainDataSet.FieldManager.DomainDataSetField("HmiHasCONNECTProject") as IEditField;
        var hmiCONNECTProjectGUID = DomainDataSet.FieldManager.DomainDataSetField("HmiCONNECTProjectGUID") as IEditField;
        var hmiCONNECTProjectName = DomainDataSet.FieldManager.DomainDataSetField("HmiCONNECTProjectName") as IEditField;

        hmiHasCONNECTProject.SetValue(DomainDataSet.Id, false);
        hmiCONNECTProjectGUID.SetValue(DomainDataSet.Id, Guid.Empty.ToString());
        hmiCONNECTProjectName.SetValue(DomainDataSet.Id, string.Empty);

        m_hasConnectedProject = false;
        m_connectedProjectGUID = null;
        m_connectedProjectName = null;
    }

    protected override string DefaultTemporaryDirectory
    {
        get { return ProjectManager.ApplicationModel.Description.LocalUserTemporaryDirectory; }
    }

    /// <summary>
    /// Writes the three fields, updates the cache, and logs the details. The project is marked
    /// dirty unless this runs inside GetCONNECTEDProject. The association event is always raised.
    /// </summary>
    public void AssociateProject(Guid projectGUID, string projectName)
    {
        var hmiHasCONNECTProject = DomainDataSet.FieldManager.DomainDataSetField("HmiHasCONNECTProject") as IEditField;
        var hmiCONNECTProjectGUID = DomainDataSet.FieldManager.DomainDataSetField("HmiCONNECTProjectGUID") as IEditField;
        var hmiCONNECTProjectName = DomainDataSet.FieldManager.DomainDataSetField("HmiCONNECTProjectName") as IEditField;

        hmiHasCONNECTProject.SetValue(DomainDataSet.Id, true);
        hmiCONNECTProjectGUID.SetValue(DomainDataSet.Id, projectGUID.ToString());
        hmiCONNECTProjectName.SetValue(DomainDataSet.Id, projectName);

        m_hasConnectedProject = true;
        m_connectedProjectGUID = projectGUID.ToString();
        m_connectedProjectName = projectName;

        LogCONNECTEDProjectDetails();

        if (!m_boolGettingCONNECTEDproject)
        {
            MakeDirty();
        }

        ProjectManager.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.CONNECTClientProjectAssociated);
    }

    /// <summary>
    /// Unlike the reset on open, disassociating always marks the project dirty and raises an event.
    /// </summary>
    public void DisassociateProject()
    {
        ResetCONNECTEDProject();
        MakeDirty();
        ProjectManager.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.CONNECTClientProjectDisassociated);
    }

    /// <summary>
    /// Triggers one load of the association when none is running and none has finished. An unread
    /// value counts as no association.
    /// </summary>
    public bool HasCONNECTProject()
    {
        if (!m_boolGettingCONNECTEDproject && !m_boolCONNECTEDProjectProcessed)
        {
            GetCONNECTEDProject(null);
        }

        if (!m_hasConnectedProject.HasValue)
        {
            return false;
        }

        return m_hasConnectedProject.Value;
    }

    /// <summary>
    /// Reads the field only when the cache is null; the value must parse as a GUID.
    /// </summary>
    public Guid GetCONNECTEDProjectGUID()
    {
        if (m_connectedProjectGUID == null)
        {
            var hmiCONNECTProjectGUID = DomainDataSet.FieldManager.DomainDataSetField("HmiCONNECTProjectGUID");
            m_connectedProjectGUID = (string)hmiCONNECTProjectGUID.GetValue(DomainDataSet.Id);
        }
        return new Guid(m_connectedProjectGUID);
    }

    public string GetCONNECTEDProjectName()
    {
        if (m_connectedProjectName == null)
        {
            var hmiCONNECTProjectName = DomainDataSet.FieldManager.DomainDataSetField("HmiCONNECTProjectName");
            m_connectedProjectName = (string)hmiCONNECTProjectName.GetValue(DomainDataSet.Id);
        }
        return m_connectedProjectName;
    }

    #endregion

    #region Private Members

    /// <summary>
    /// The feature GUID is derived from the product and the data set and kept in ModelSizeFeatureID
    /// so PreClose can stop the same feature.
    /// </summary>
    private void StartModelSizeTracking()
    {
        if (!TestUnitPermission.IsTestUnitRunning())
        {
            var hmiProduct = (HmiProductBeta)ProjectManager.ApplicationModel.Description.HmiProduct;
            ModelSizeFeatureID = FeatureTrackingLibrary.GetModelSizeFeatureTrackingGUID(hmiProduct, DomainDataSet);
            ProjectManager.ApplicationModel.LicensedFeatureSet.StartFeatureTracking(this, ModelSizeFeatureID);
        }
    }

    /// <summary>
    /// Stays Guid.Empty until tracking starts, and so stays empty in test-unit runs.
    /// </summary>
    protected Guid ModelSizeFeatureID { get; private set; }

    #endregion
    #region Helpers

    /// <summary>
    /// Logs only when both GUID and name are cached.
    /// </summary>
    private void LogCONNECTEDProjectDetails()
    {
        if (m_connectedProjectGUID == null || m_connectedProjectName == null)
        {
            return;
        }

        TraceLibrary.WriteLine(HmTraceLevel.Release, "  CONNECTED Project ID:  " + GetCONNECTEDProjectGUID().ToString());
        TraceLibrary.WriteLine(HmTraceLevel.Release, "                  Name:  " + GetCONNECTEDProjectName());
    }

    #endregion
}

/// <summary>
/// Uses the lead file as the database project file. Numeric presentation and options exist from
/// construction but are returned only while the project is open.
/// </summary>
public abstract class SimpleDomainProjectBase : DomainProjectBase
{
    protected NumericPresentationManager m_numericPresentationManager = new NumericPresentationManager();
    protected ProjectOptionsBase m_projectoptionsbase = new ProjectOptionsBase();

    /// <summary>
    /// Defaults to database mode.
    /// </summary>
    public SimpleDomainProjectBase(ProjectManagerBase aprojectmanager) : this(ProjectMode.Database, aprojectmanager)
    {
    }

    /// <summary>
    /// Passes no default unit system. The abstract initializer runs from this constructor, so a
    /// derived override runs before the derived constructor body.
    /// </summary>
    public SimpleDomainProjectBase(ProjectMode aprojectmode, ProjectManagerBase aprojectmanager) : base(aprojectmode, null, aprojectmanager)
    {
        InitializeNumericPresentationManager();
    }

    /// <summary>
    /// Null while closed; UpdateClientProjectLocation then returns without changing the location.
    /// </summary>
    public override NumericPresentationManager NumericPresentationManager
    {
        get
        {
            if (!IsOpen)
            {
                return null;
            }

            return m_numericPresentationManager;
        }
    }

    public override IProjectOptions Options
    {
        get
        {
            if (!IsOpen)
            {
                return null;
            }

            return m_projectoptionsbase;
        }
    }

    /// <summary>
    /// Null when the lead file does not implement IDomainDatabaseProjectFile.
    /// </summary>
    protected override IDomainDatabaseProjectFile DatabaseProjectFile
    {
        get { return LeadProjectFile as IDomainDatabaseProjectFile; }
    }

    protected abstract void InitializeNumericPresentationManager();

}
