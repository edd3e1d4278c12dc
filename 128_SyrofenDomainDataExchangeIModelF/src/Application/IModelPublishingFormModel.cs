/*
 * Holds the settings of the model-publishing dialog and turns them into a publish run. The
 * settings are the element scope, each element type's table and filter, 3D output and whether
 * inactive elements are excluded. PublishIModel builds a plug-in context from the selected element
 * types and passes it to PublishDriver, which writes a .i.dgn file. When IsMapMobilePublisher is
 * set, that intermediate file is handed to a launcher that writes the .imodel the user chose. The
 * element type manager is created lazily from a settings file and is shared by the list view
 * model, PublishIModel and the user-settings methods. ExportFlexTables, GetElementTypeList and
 * ShowFlexTableExportFormatChooserForm read the list view model's backing field directly, so
 * DomainElementTypesListViewEditorModel must have been read before any of them is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Syrofen.ConnectClientIntegration;
using Syrofen.Domain.DataExchange.IModel.Forms.Adapting;
using Syrofen.Domain.DataExchange.IModel.Forms.Forms;
using Syrofen.Domain.DataExchange.IModel.Forms.Support;
using Syrofen.Domain.DataExchange.IModel.MapMobile;
using Syrofen.Domain.DataExchange.IModel.MapMobile.DgnDbCommunications;
using Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.DataExchange.IModel;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Application
{
    /// <summary>
    /// The form sets the scope, the flags and the per-type choices through the properties below.
    /// PublishIModel and the export methods read those values only when they run, so the order in
    /// which they were set does not matter.
    /// </summary>
    public class IModelPublishingFormModel : SyrofenFormModel
    {

        #region FIELDS

        private bool m_locked;

        /// <summary>
        /// Stays null until the DomainElementTypesListViewEditorModel getter first runs. Code that
        /// reads this field directly needs the getter to have run first.
        /// </summary>
        private IModelPublishingDomainElementTypesListViewEditorModel m_domainElementTypesListViewEditorModel;
        private IDomainProject m_project;

        /// <summary>
        /// Read by GetScope only when Selections is Selections.SelectionSet.
        /// </summary>
        private int m_SelectionSetID;
        private Selections m_GroupToWorkAgainst;
        /// <summary>
        /// Filled in the constructor with the IDs of the elements passed in. It stays null while a
        /// test unit is running.
        /// </summary>
        private int[] m_CurrentSelection;

        private IDomainApplicationModel m_applicationModel;
        private IFeaturesSupportedByPlatform m_featuresSupportedByPlatform;

        /// <summary>
        /// Set by FlexTableChooser when the user confirms a table of the matching element type, and
        /// cleared when the user confirms with no table.
        /// </summary>
        private object m_selectedItem;
        private FlexTableType m_type;

        private IModelPublishingElementTypeManager m_iModelPublishingElementTypeManager;

        private ISelectedElementsProvider m_selectedElementsProvider;

        /// <summary>
        /// Cloned at the start of each PublishIModel run. GetSearchableAttributes also reads its
        /// ElementTypeDescriptors, indexed by element type ID.
        /// </summary>
        private IModelPlugInContext m_plugInContextTemplate;
        private IModelEngineContext m_engineContext;

        private bool m_use3d;
        private bool m_excludeInactiveElements;
        /// <summary>
        /// When this holds a KeyValuePair&lt;string, ThreadStart&gt;, PublishIModel passes the key
        /// as the working DGN file name credential and invokes the value, if one is given, before
        /// publishing.
        /// </summary>
        private object m_platformData;
        private bool m_applyTableFilters;
        /// <summary>
        /// Chooses the help topic, which settings file the element type manager opens and saves,
        /// and whether the export format chooser is shown.
        /// </summary>
        private ExportMode m_isFlexTableExport;

        /// <summary>
        /// Created on the first call to ShowFlexTableExportFormatChooserForm and reused afterwards,
        /// so the file paths the user picked carry over to later calls.
        /// </summary>
        private FlexTableExportFormatChooserFormModel m_exportFormatChooserFormModel;


        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Builds the default publisher: IsMapMobilePublisher is false and the export mode is
        /// ExportMode.i_model.
        /// </summary>
        public IModelPublishingFormModel(IDomainApplicationModel applicationModel, IDomainProject project, ElementIdentifier[] selectedElements, ISelectedElementsProvider selectedElementsProvider, IFeaturesSupportedByPlatform featuresSupportedByPlatform, IModelPlugInContext plugInContextTemplate, IModelEngineContext engineContext, object platformData)
            : this(applicationModel, project, selectedElements, selectedElementsProvider, featuresSupportedByPlatform, plugInContextTemplate, engineContext, platformData, false)
        {
        }

        /// <summary>
        /// Uses the fixed form model name "IModelPublishingFormModel" and ExportMode.i_model,
        /// leaving only the publisher kind to the caller.
        /// </summary>
        public IModelPublishingFormModel(IDomainApplicationModel applicationModel, IDomainProject project, ElementIdentifier[] selectedElements, ISelectedElementsProvider selectedElementsProvider, IFeaturesSupportedByPlatform featuresSupportedByPlatform, IModelPlugInContext plugInContextTemplate, IModelEngineContext engineContext, object platformData, bool isMapMobilePublisher)
            : this("IModelPublishingFormModel", applicationModel, project, selectedElements, selectedElementsProvider, featuresSupportedByPlatform, plugInContextTemplate, engineContext, platformData, isMapMobilePublisher, ExportMode.i_model)
        {

        }

        /// <summary>
        /// Only stores its collaborators and copies the selected element IDs. The element type
        /// manager and the list view model are built on first use, not here.
        /// </summary>
        public IModelPublishingFormModel(string name, IDomainApplicationModel applicationModel, IDomainProject project, ElementIdentifier[] selectedElements, ISelectedElementsProvider selectedElementsProvider, IFeaturesSupportedByPlatform featuresSupportedByPlatform, IModelPlugInContext plugInContextTemplate, IModelEngineContext engineContext, object platformData, bool isMapMobilePublisher, ExportMode isFlexTableExport)
            : base(name, applicationModel)
        {
            m_project = project;
            m_applicationModel = applicationModel;

            m_plugInContextTemplate = plugInContextTemplate;
            m_featuresSupportedByPlatform = featuresSupportedByPlatform;
            m_engineContext = engineContext;

            m_platformData = platformData;

            m_selectedElementsProvider = selectedElementsProvider;

            m_isFlexTableExport = isFlexTableExport;
            IsMapMobilePublisher = isMapMobilePublisher;

            // selectedElements must be non-null outside test runs, because its Length is read
            // here.
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                m_CurrentSelection = new int[selectedElements.Length];

                for (int index = 0; index < selectedElements.Length; index++)
                {
                    m_CurrentSelection[index] = selectedElements[index].ID;
                }
            }
        }
        #endregion

        #region	PROPERTIES

        public bool Locked
        {
            get { return m_locked; }
        }

        public ExportMode IsFlexTableExport
        {
            get { return m_isFlexTableExport; }
        }

        /// <summary>
        /// On first read this makes sure the element type manager exists, which opens it from file,
        /// and calls Initialize on it. It then builds the list view model over that manager, the
        /// project's numeric presentation, the data set and the shared, project and predefined
        /// table managers. Later reads return the same instance.
        /// </summary>
        public IModelPublishingDomainElementTypesListViewEditorModel DomainElementTypesListViewEditorModel
        {
            get
            {
                if (m_domainElementTypesListViewEditorModel == null)
                {
                    IModelPublishingElementTypeManager.Initialize();

                    m_domainElementTypesListViewEditorModel = new IModelPublishingDomainElementTypesListViewEditorModel(IModelPublishingElementTypeManager, MappingProject.NumericPresentationManager,
                        DomainApplicationModel.ProjectManager, m_project.DomainDataSet, SharedFlextableManager, ProjectFlexTableManager, PreDefinedFlexTableManager);
                }
                return m_domainElementTypesListViewEditorModel;
            }
        }

        /// <summary>
        /// The first read creates the manager through NewIModelPublishingElementManager, which also
        /// loads the saved settings. Every later read returns the same object.
        /// </summary>
        public IModelPublishingElementTypeManager IModelPublishingElementTypeManager
        {
            get
            {
                if (m_iModelPublishingElementTypeManager == null)
                {
                    m_iModelPublishingElementTypeManager = NewIModelPublishingElementManager();
                }
                return m_iModelPublishingElementTypeManager;
            }
        }

        /// <summary>
        /// Finds the manager element at the list view's current Position and returns a properties
        /// list model over that element's table property manager. That manager is cast to
        /// IModelPublishingSelectedFlexTablePropertyManager, so the element's Feature must carry
        /// that type.
        /// </summary>
        public IModelPublishingSelectedFlexTablePropertiesListViewEditorModel NewFlexTablePropertiesListViewModel(FieldCollection fields, bool clear)
        {
            IModelPublishingElementTypeManagerElement element = (IModelPublishingElementTypeManagerElement)IModelPublishingElementTypeManager.ElementAt(DomainElementTypesListViewEditorModel.Position);

            // Properties are loaded only when the list is still empty or a reload is requested
            // with clear. With clear false, properties chosen earlier are kept.
            if (element.Feature.FlexTableProperties.Count == 0 | clear)
            {
                ((IModelPublishingSelectedFlexTablePropertyManager)element.Feature.FlexTableProperties).LoadProperties(fields, clear);
            }

            // The returned model wraps the element's own property manager, so edits made through
            // it change that element's feature directly.
            return new IModelPublishingSelectedFlexTablePropertiesListViewEditorModel((IModelPublishingSelectedFlexTablePropertyManager)element.Feature.FlexTableProperties, IsMapMobilePublisher, element);
        }

        public int SelectionSetID
        {
            get { return m_SelectionSetID; }
            set { m_SelectionSetID = value; }
        }

        /// <summary>
        /// Picks the ID source used by GetScope: the current selection, a stored selection set, or,
        /// for any other value, all elements of the type.
        /// </summary>
        public Selections Selections
        {
            get { return m_GroupToWorkAgainst; }
            set { m_GroupToWorkAgainst = value; }
        }

        public int[] CurrentSelection
        {
            get
            {
                return m_CurrentSelection;
            }
        }

        /// <summary>
        /// Reads CurrentSelection.Length, so it depends on the constructor having filled the array.
        /// </summary>
        public bool HasSelection
        {
            get { return CurrentSelection.Length != 0; }
        }

        public object SelectedItem
        {
            get { return m_selectedItem; }
            set { m_selectedItem = value; }
        }

        public FlexTableType TableType
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public bool ExcludeInactiveElements
        {
            get { return m_excludeInactiveElements; }
            set { m_excludeInactiveElements = value; }
        }

        public bool Use3D
        {
            get { return m_use3d; }
            set { m_use3d = value; }
        }

        /// <summary>
        /// When true, PublishIModel narrows each type's scope with that type's SelectedTableFilter,
        /// unless the filter is empty or the localized "none" text.
        /// </summary>
        public bool ApplyTableFilters
        {
            get { return m_applyTableFilters; }
            set { m_applyTableFilters = value; }
        }

        /// <summary>
        /// Gets a value representing the name of the help topic.
        /// </summary>
        /// <value>A <see cref="String"/> which indicates the
        /// name of the help topic.</value>
        public override string HelpId
        {
            // The Excel export check comes first, so an Excel export gets its topic whatever the
            // publisher flag says. Otherwise the topic depends only on IsMapMobilePublisher.
            get
            {
                if (IsFlexTableExport == ExportMode.Excel)
                {
                    return "81130";
                }

                if (!IsMapMobilePublisher)
                {
                    return "55005";
                }
                else
                {
                    return "80005";
                }
            }
        }

        /// <summary>
        /// Set at the end of PublishIModel: the .i.dgn path for a plain publish, or the .imodel
        /// path returned by PublishToMapMobile.
        /// </summary>
        public string PublishedIModelFilename { get; private set; }
        /// <summary>
        /// Reset to empty at each PublishIModel run and set to the caller's file name only when
        /// IsMapMobilePublisher is true. PublishToMapMobile writes its output there.
        /// </summary>
        public string MapMobileIModelFilename { get; private set; }
        public bool IsMapMobilePublisher { get; private set; }
        /// <summary>
        /// This flag and the next are passed unchanged to PublishDriver.Publish.
        /// </summary>
        public bool IncludeSyncID { get; set; }
        public bool IncludeGeometryHashProperty { get; set; }

        #endregion

        #region METHODS

        /// <summary>
        /// Configures a save dialog for a single .xlsx file. The extension is added automatically,
        /// the folder must exist, the file need not exist, and overwriting asks first. The title
        /// comes from the text manager.
        /// </summary>
        private SaveFileWrapper NewExcelExportToFileSaveDialog()
        {
            SaveFileWrapper saveFileWrapper = new SaveFileWrapper();
            saveFileWrapper.AddExtension = true;
            saveFileWrapper.CheckFileExists = false;
            saveFileWrapper.CheckPathExists = true;
            saveFileWrapper.CreatePrompt = false;
            saveFileWrapper.DefaultExt = "xlsx";
            saveFileWrapper.Filter = "Excel Workbook (*.xlsx)|*.xlsx" ;
            saveFileWrapper.OverwritePrompt = true;
            saveFileWrapper.ShowHelp = false;
            saveFileWrapper.Title = TextManager.Current["flexTableExportTitle"];

            return saveFileWrapper;
        }

        /// <summary>
        /// Searches the predefined table manager linearly for an element whose table ID equals id.
        /// Returns the first match, or null when there is none.
        /// </summary>
        FlexTableManagerElement CheckPredefined(int id)
        {
            // List through the manager seeing if any of the IDs in there are the same
            foreach (FlexTableManagerElement item in PreDefinedFlexTableManager.BaseElements())
            {
                int tempId = item.GetFlexTableID();
                if (id == tempId)
                {
                    return item;
                }
            }

            return null;
        }

        FlexTableManagerElement CheckProject(int id)
        {
            // List through the manager seeing if any of the IDs in there are the same
            foreach (FlexTableManagerElement item in PreDefinedFlexTableManager.BaseElements())
            {
                int tempId = item.GetFlexTableID();
                if (id == tempId)
                {
                    return item;
                }
            }

            return null;
        }

        FlexTableManagerElement CheckShared(int id)
        {
            // List through the manager seeing if any of the IDs in there are the same
            foreach (FlexTableManagerElement item in PreDefinedFlexTableManager.BaseElements())
            {
                int tempId = item.GetFlexTableID();
                if (id == tempId)
                {
                    return item;
                }
            }

            return null;
        }


        /// <summary>
        /// Exports the FlexTable chosen for each checked element type (over the publishing scope) to
        /// path through the product's CSV or Excel export action; false when nothing was exported.
        /// </summary>
        public bool ExportFlexTables(string path, ExportType type)
        {
            // Reads the list view model field directly, so the
            // DomainElementTypesListViewEditorModel getter must have run. Each checked row that
            // has a real table element gets a table editor model, a form model and its scoped IDs,
            // stored in a dictionary keyed by the editor model. The export action then runs under
            // a progress form that is disposed when the action returns.
            IList list = m_domainElementTypesListViewEditorModel.Elements;
            DomainApplicationModel applicationModel = (DomainApplicationModel)ApplicationModel;
            Dictionary<ITableEditorModel, FlexTableExportInformationHolder> models = new Dictionary<ITableEditorModel, FlexTableExportInformationHolder>();

            foreach (IModelPublishingElementTypeManagerElement mapping in list)
            {
                // ResetAllProperties stores the "all properties" text string in
                // FlexTableManagerElement. The as-cast then yields null, so rows without a chosen
                // table are skipped here.
                FlexTableManagerElement element = mapping.FlexTableManagerElement as FlexTableManagerElement;
                // The checked state is looked up by the row index that IList.IndexOf returns,
                // which is the index of the first equal entry.
                if (element == null || !m_domainElementTypesListViewEditorModel.GetCheckedAt(list.IndexOf(mapping)))
                    continue;

                ITableEditorModel table = applicationModel.EditorModelFactory.NewFlexTableEditorModel(element, element.Label, null, mapping.DomainElementTypeID, null);
                Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel formModel = new Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel(applicationModel, table, null, null, HelpId, null, false, element);
                // GetScope filters the IDs to this mapping's element type, so each table receives
                // only elements it can show.
                HmIDCollection ids = GetScope(m_project.DomainDataSet.DomainElementManager(mapping.DomainElementTypeID));
                models.Add(table, new FlexTableExportInformationHolder(formModel, ids, null, false, false));
            }

            using (Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm progressForm = new Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm(true, applicationModel.UserInterface.OwnerWindow))
            {
                // The models, the target path and the progress form are handed to the action
                // together as one object array, in that order.
                object data = new object[] { models, path, progressForm };
                Syrofen.Framework.Support.Actions.ActionFactory factory = applicationModel.GetActionFactory<Syrofen.Framework.Support.Actions.ActionFactory>();
                // ExportType.CommaDelimitedFile selects the CSV action. Any other type runs the
                // Excel action. The action's result is returned.
                return type == ExportType.CommaDelimitedFile ? factory.GetCSVExportAction(data).Execute() : factory.GetExcelExportAction(data).Execute();
            }
        }

        /// <summary>
        /// Collects the labels of the checked element types in list order, using the list view
        /// model's backing field.
        /// </summary>
        public List<string> GetElementTypeList()
        {
            IList list = m_domainElementTypesListViewEditorModel.Elements;
            List<string> elementTypeLabels = new List<string>();

            foreach (IModelPublishingElementTypeManagerElement mapping in list)
            {
                if (m_domainElementTypesListViewEditorModel.GetCheckedAt(list.IndexOf(mapping)))
                {
                    elementTypeLabels.Add(m_project.DomainDataSet.DomainElementManager(mapping.DomainElementTypeID).DomainElementType().Label);
                }
            }

            return elementTypeLabels;
        }

        /// <summary>
        /// Returns null unless the export mode is ExportMode.Excel. After the dialog is confirmed
        /// it returns a Pair of the chosen export type and the matching CSV or Excel file path. A
        /// cancelled dialog, or a type that is neither CSV nor Excel, gives null.
        /// </summary>
        public Pair ShowFlexTableExportFormatChooserForm()
        {
            if (m_isFlexTableExport != ExportMode.Excel)
            {
                return null;
            }

            if (m_exportFormatChooserFormModel == null)
            {
                m_exportFormatChooserFormModel = new FlexTableExportFormatChooserFormModel("FlexTableExportFormatChooserFormModel",
                    ApplicationModel, m_project.FullPath);
            }

            IList list = m_domainElementTypesListViewEditorModel.Elements;
            List<string> elementTypeLabels = new List<string>();

            // Builds the checked element type labels the same way GetElementTypeList does, for the
            // chooser form to show.
            foreach (IModelPublishingElementTypeManagerElement mapping in list)
            {
                if (m_domainElementTypesListViewEditorModel.GetCheckedAt(list.IndexOf(mapping)))
                {
                    elementTypeLabels.Add(m_project.DomainDataSet.DomainElementManager(mapping.DomainElementTypeID).DomainElementType().Label);
                }
            }

            if (FormLibrary.ShowDialog(new FlexTableExportFormatChooserForm(m_exportFormatChooserFormModel, ApplicationModel, elementTypeLabels), ApplicationModel.UserInterface.OwnerWindow) == DialogResult.OK)
            {

                if (m_exportFormatChooserFormModel.FlexTableExportType == ExportType.CommaDelimitedFile)
                {
                    return new Pair(m_exportFormatChooserFormModel.FlexTableExportType, m_exportFormatChooserFormModel.CSVFilePath);
                }
                else if (m_exportFormatChooserFormModel.FlexTableExportType == ExportType.Excel)
                {
                    return new Pair(m_exportFormatChooserFormModel.FlexTableExportType, m_exportFormatChooserFormModel.ExcelFilePath);
                }
            }

            return null;
        }

        /// <summary>
        /// The save dialog offers .i.dgn for a plain publish and .imodel when IsMapMobilePublisher
        /// is true, with filter text from the text manager. It is marked as having no associated
        /// project.
        /// </summary>
        public SaveFileWrapper NewSaveFileWrapper()
        {
            SaveFileWrapper saveFileWrapper = new SaveFileWrapper();

            if (!IsMapMobilePublisher)
            {
                saveFileWrapper.DefaultExt = "i.dgn";
                saveFileWrapper.Filter = TextManager.Current["imodelfiltertext"] + "|*.i.dgn";
            }
            else
            {
                saveFileWrapper.DefaultExt = "imodel";
                saveFileWrapper.Filter = TextManager.Current["mmpimodelText"] + "|*.imodel";
            }

            saveFileWrapper.HasAProjectAssociated = false;

            return saveFileWrapper;
        }

        public DomainElementTypeCollection DomainElementTypes()
        {
            return DomainDataSet.DomainDataSetType().DomainElementTypes();
        }

        /// <summary>
        /// Runs one publish. It reports a one-step settings-gathering task, then builds a plug-in
        /// context holding the data source, one updatable element type entry per selected type and
        /// any working-file credential. PublishDriver then writes the .i.dgn. When
        /// IsMapMobilePublisher is set, that output goes to a temporary name and is converted by
        /// PublishToMapMobile. extraIDgnsGenerated is passed by reference to the driver.
        /// </summary>
        public void PublishIModel(string idgnFileName, IProgressIndicator progressIndicator, ref IList<string> extraIDgnsGenerated, bool publishToPersonalShare)
        {
            progressIndicator.AddTask(TextManager.Current["hddif_info_gatheringSettingsToPublish"]);
            progressIndicator.IncrementTask();
            // The task is opened with one step, which IncrementStep completes once all element
            // types have been gathered.
            progressIndicator.BeginTask(1);

            IProductContext productContext = GetProductContext();
            IModelPlugInContext pluginContext;

            // With a template, the settings added below go onto its clone. Without one, a fresh
            // context is used.
            if (m_plugInContextTemplate != null)
            {
                pluginContext = m_plugInContextTemplate.Clone();
            }
            else
            {
                pluginContext = new IModelPlugInContext();
            }

            pluginContext.NumericPresentationManager = AssociatedProject.NumericPresentationManager;
            // The plug-in path is found from the product name and the engine context's version.
            pluginContext.AssemblyResolutionPath = PublishDriver.GetRegisteredPlugInPath(productContext.Name, m_engineContext.Version);
            pluginContext.DataSetTypeName = DomainDataSet.DomainDataSetType().Name;
            pluginContext.ExcludeInactiveElements = ExcludeInactiveElements;

            // GetProductContext sets RunInProcess to false, so the data source type and file name
            // come from the open data source connection's properties.
            if (productContext.RunInProcess && MappingProject != null)
            {
                pluginContext.DataSourceFileName = MappingProject.FullPath + "." + Syrofen.Framework.Application.DomainApplicationModel.GetCurrentDatabaseFileExtension();
                pluginContext.DataSourceConnectionType = Syrofen.Framework.Application.DomainApplicationModel.GetDataSourceConnectionType();
            }
            else
            {
                pluginContext.DataSourceConnectionType = (Domain.ConnectionType) ((Domain.IDataSourceConnection)DomainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(Domain.ConnectionProperty.ConnectionType);
                pluginContext.DataSourceFileName = (string) ((Domain.IDataSourceConnection)DomainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(Domain.ConnectionProperty.FileName);
            }

			// The localized "none" text is the filter value that means no table filter, so it must
			// not be sent as filter SQL.
			string noFilterText = TextManager.Current["none"];
            // now iterate over all selected element types and create the appropriate 
            // commands to extract each element type
            foreach (IModelPublishingElementTypeManagerElement item in IModelPublishingElementTypeManager.Elements())
            {
                // Only element types marked IsSelected produce an entry in the plug-in context.
                // Unselected types are left out of the publish.
                if(item.IsSelected)
                {
                    IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager(item.DomainElementTypeID);

                    FieldCollection fieldCollection = domainElementManager.SupportedFields();

                    // Result fields are appended to the supported fields. The combined set feeds
                    // both the filter field map and, when no table is chosen, the published
                    // columns.
                    fieldCollection.AddRange(domainElementManager.SupportedResultFields());

                    // Maps field names to fields for resolving names in the filter SQL.
                    // Hashtable.Add throws if two fields in the collection share a name.
                    IDictionary fieldMap = new Hashtable(fieldCollection.Count);

                    foreach (IField field in fieldCollection)
                    {
                        // In order for the engine to place the value for each field in the 'Working Units'
                        // we have to identify them as a domain field and unit field.
                        if (field is IUnitizedField && field is IDomainField)
                        {
                            // The working unit index is set from the display unit of the field
                            // type's numeric formatter. A field whose formatter is not found keeps
                            // its current working unit.
                            NumericFormatter formatter = AssociatedProject.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName];
                            if (formatter != null)
                            {
                                ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(formatter.DisplayUnit);
                            }
                        }
                        fieldMap.Add(field.Name, field);
                    }

                    HmIDCollection ids = GetScope(domainElementManager);
                    // A filter is applied only when ApplyTableFilters is on and the type has a
                    // non-empty filter other than the "none" text. Otherwise the unfiltered scope
                    // is published.
                    if (ApplyTableFilters && !string.IsNullOrEmpty(item.SelectedTableFilter) && !(item.SelectedTableFilter == noFilterText))
                    {
                        ids = GetFilteredIds(domainElementManager, item.SelectedTableFilter, fieldMap, ids);
                    }

                    List<FieldDescriptor> fieldDescriptors = new List<FieldDescriptor>(fieldCollection.Count);

                    FieldCollection fc;

                    // With a chosen table, only its selected columns are published, skipping null
                    // fields and NullField placeholders. For example, three columns of which one
                    // is a NullField give two descriptors. Without a table, every supported and
                    // result field is published.
                    if (item.FlexTableManagerElement is FlexTableManagerElement)
                    {
                        IEnumerator flexTableColumnDefinitionEnumerator = ((FlexTableManagerElement)item.FlexTableManagerElement).GetSelectedFields().GetEnumerator();

                        fc = new FieldCollection(((FlexTableManagerElement)item.FlexTableManagerElement).GetSelectedFields().Count);

                        while (flexTableColumnDefinitionEnumerator.MoveNext())
                        {
                            FlexTableColumnDefinition ftcd = (FlexTableColumnDefinition)flexTableColumnDefinitionEnumerator.Current;
                            if (ftcd.Field != null && !(ftcd.Field is NullField))
                            {
                                fc.Add(ftcd.Field);
                            }
                        }
                    }
                    else
                    {
                        fc = fieldCollection;
                    }

                    foreach (IField field in fc)
                    {
                        fieldDescriptors.Add(FieldLibrary.GetPersistantDataForField(field));
                    }

                    IDomainElementType domainElementType = domainElementManager.DomainElementType();

                    // Each type is registered as Updatable under its domain element type name,
                    // with its field descriptors and scoped IDs.
                    pluginContext.AddModelingElementType(ModelingElementType.Updatable, domainElementType.Name, fieldDescriptors, ids);
                }
            }

            if (m_platformData is KeyValuePair<string, ThreadStart>)
            {
                KeyValuePair<string,ThreadStart> onSC = (KeyValuePair<string, ThreadStart>)m_platformData;
                pluginContext.AddCredential(StandardCredentials.WorkingDgnFileName, onSC.Key);

                // The ThreadStart is invoked synchronously on this thread, after the credential is
                // added and before the driver runs.
                if(onSC.Value != null)
                    onSC.Value.Invoke();
            }

            progressIndicator.IncrementStep();
            progressIndicator.EndTask();

            PublishDriver driver = new PublishDriver();

            // Cleared first so a plain publish never leaves an .imodel name from an earlier run.
            MapMobileIModelFilename = string.Empty;

            if (IsMapMobilePublisher)
            {
                MapMobileIModelFilename = idgnFileName;
            }

            // For a plain publish this returns the same name. Otherwise it returns a temporary
            // .i.dgn in the same folder, which PublishToMapMobile later converts.
            idgnFileName = GetIModelFilename(idgnFileName);

            // GetSearchableAttributes returns null for a plain publish. The two include flags come
            // straight from the form.
            driver.Publish(idgnFileName, productContext, m_engineContext, pluginContext, DomainDataSet, Use3D, progressIndicator, ref extraIDgnsGenerated, GetSearchableAttributes(), IncludeSyncID, IncludeGeometryHashProperty);

            if (!IsMapMobilePublisher)
            {
                PublishedIModelFilename = idgnFileName;
                return;
            }

            // At this point idgnFileName is the temporary .i.dgn, and PublishToMapMobile returns
            // the user's .imodel name.
            PublishedIModelFilename = PublishToMapMobile(idgnFileName, publishToPersonalShare);
        }

        /// <summary>
        /// Gets the selection set list.
        /// </summary>
        /// <returns></returns>
        public IList GetSelectionSetList()
        {
            // Reads the Label field of every selection set, keyed by selection set ID. Each pair
            // is wrapped in a DictionaryEntryEx and the list is sorted with the string-key
            // comparer.
            IHmIDToObjectDictionary list = (IHmIDToObjectDictionary)DomainDataSet.SelectionSetManager.ModelingElementField("Label").GetValues();
            IHmIDToObjectDictionaryEnumerator listEnumerator = list.GetEnumerator();

            IList sortedList = new ArrayList(list.Count);

            while (listEnumerator.MoveNext())
            {
                sortedList.Add(new DictionaryEntryEx(listEnumerator.Value, listEnumerator.Key, DictionaryEntryExStringType.Key));
            }

            ((ArrayList)sortedList).Sort(new StringKeyDictionaryEntryExComparer());

            return sortedList;
        }

        /// <summary>
        /// Returns the IDs to publish for one element type. The current selection and a selection
        /// set may mix element types, so both are filtered to the manager's type. Example: a
        /// selection of {5, 9, 12} where 5 and 12 are of this type gives {5, 12}. Any other
        /// Selections value returns all of the manager's element IDs unfiltered.
        /// </summary>
        public HmIDCollection GetScope(IDomainElementManager manager)
        {
            HmIDCollection mIds;
            bool isFiltered = true;
            if (Selections == Selections.CurrentSelection)
            {
                mIds = new HmIDCollection(CurrentSelection);
            }
            else if (Selections == Selections.SelectionSet)
            {
                // The set is looked up by SelectionSetID and cast to ISelectionSet.
                ISelectionSet set = (ISelectionSet)DomainDataSet.SelectionSetManager.Element(SelectionSetID);

                mIds = GetElementIdsInSelectionSet(set);
            }
            else
            {
                mIds = manager.ElementIDs();
                isFiltered = false;
            }

            if (isFiltered)
            {
                HmIDCollection tempIds = mIds;
                // The new collection is sized to the unfiltered count, its largest possible size.
                mIds = new HmIDCollection(tempIds.Count);
                int domainElementTypeID = manager.DomainElementType().Id;
                for (int index = 0; index < tempIds.Count; index++)
                {
                    if (manager.DomainDataSet.DomainElementTypeID(tempIds[index]) == domainElementTypeID)
                        mIds.Add(tempIds[index]);
                }
            }

            return mIds;
        }

        public void FlexTableChooser(int currentElementTypeID)
        {
            // Opens the table chooser for one element type, titled with that type's label.
            // SelectedItem is replaced only on OK. A table is accepted when its table type equals
            // currentElementTypeID, and confirming with no table clears SelectedItem. Cancelling
            // leaves SelectedItem unchanged.
            PublishIModelFlexTableChooserFormModel formModel = new PublishIModelFlexTableChooserFormModel(ApplicationModel as IDomainApplicationModel, this, SelectedElementsProvider, currentElementTypeID);
            FlexTableChooserForm dialog = new FlexTableChooserForm(formModel);
            dialog.FlexTableChooserFormModel = formModel;
            dialog.Id = currentElementTypeID;

            string elementLabel = GetElementTypeLabel(currentElementTypeID);

            formModel.SetLabel(TextManager.Current["ChooseTable", elementLabel]);

            dialog.FlexTableTypeLabel = elementLabel;

            if (FormLibrary.ShowDialog(dialog, ApplicationModel.UserInterface.OwnerWindow) == DialogResult.OK)
            {
                if (formModel.SelectedFlexTable != null)
                {
                    // A table whose type differs from the element type is ignored and SelectedItem
                    // keeps its previous value.
                    if (formModel.SelectedFlexTable.GetTableType() == currentElementTypeID)
                    {
                        SelectedItem = formModel.SelectedFlexTable;
                    }
                }
                else
                {
                    SelectedItem = null;
                }
            }

            dialog.Dispose();
        }

        /// <summary>
        /// Updates the list view.
        /// </summary>
        /// <param name="currentElement">The current element.</param>
        /// <param name="tableName">Name of the table.</param>
        public void UpdateListView(IModelPublishingElementTypeManagerElement currentElement, object tableName)
        {
            // Writes the chosen table name and the element's TablePath into the manager entry. It
            // marks the entry unfiltered only when its filter equals the "none" text, compared
            // case-insensitively with the invariant culture. Any other filter name marks it
            // filtered. pathName is read but not used below.
            string filterName = currentElement.SelectedTableFilter;
            string pathName = currentElement.SelectedTablePath;

            IModelPublishingElementTypeManager.SetSelectedTable(currentElement.ID, (string)tableName);

            if (String.Compare(filterName, TextManager.Current["none"], true, CultureInfo.InvariantCulture) == 0)
            {
                IModelPublishingElementTypeManager.SetIfFiltered(currentElement.ID, TextManager.Current["FilterFalse"]);
            }
            else
            {
                IModelPublishingElementTypeManager.SetIfFiltered(currentElement.ID, TextManager.Current["FilterTrue"]);
            }
            IModelPublishingElementTypeManager.SetTablePath(currentElement.ID, currentElement.TablePath);
        }

        /// <summary>
        /// Puts every element type back into the default state: selected, with the "all properties"
        /// text as both table name and table element, unfiltered, and with empty filter and paths.
        /// The list view is then refreshed to show the change.
        /// </summary>
        public void ResetAllProperties()
        {
            foreach (IModelPublishingElementTypeManagerElement mapping in IModelPublishingElementTypeManager.Elements())
            {
                IModelPublishingElementTypeManager.SetIsSelected(mapping.ID, true);

                IModelPublishingElementTypeManager.SetSelectedTable(mapping.ID, TextManager.Current["allProperties"]);
                IModelPublishingElementTypeManager.SetIfFiltered(mapping.ID, TextManager.Current["FilterFalse"]);
                IModelPublishingElementTypeManager.SetTablePath(mapping.ID, string.Empty);
                IModelPublishingElementTypeManager.SetFlexTableManagerElement(mapping.ID, TextManager.Current["allProperties"]);
                IModelPublishingElementTypeManager.SetSelectedTableFilter(mapping.ID, string.Empty);
                IModelPublishingElementTypeManager.SetSelectedTablePath(mapping.ID, string.Empty);
                IModelPublishingElementTypeManager.SetSelectedTableType(mapping.ID, FlexTableType.Default);
            }

            // Refresh the list in the workspace
            DomainElementTypesListViewEditorModel.Refresh();
        }

        /// <summary>
        /// Saves the manager's settings to the file that goes with the project and the current
        /// export mode, the same pairing NewIModelPublishingElementManager opens.
        /// </summary>
        public void SaveToFile()
        {
            IModelPublishingElementTypeManager.SaveToFile(MappingProject, IsFlexTableExport);
        }

        /// <summary>
        /// The idgn exporter will write side files out to the root directory they were found in.
        /// To get these side files immediatley available locally instead of requiring a download later,
        /// They are sent to the root location the project will be saved and then it is deemed
        /// acceptable to upload everything.
        /// </summary>
        public void CopyExtraDgnToTheMainDgnLocation(IFileProxy localFileProxy, string sourceFile)
        {
            // The destination is the folder of the local file proxy's path, joined with
            // sourceFile's file name. For example, a side file in a temp folder moves beside the
            // main file. Nothing moves when the two full paths match, ignoring case. Any failure
            // is written to the trace log and not rethrown.
            try
            {
                FileInfo localFilePath = new FileInfo(Path.GetFullPath(localFileProxy.ToString()));
                string destFile = Path.Combine(localFilePath.DirectoryName, Path.GetFileName(sourceFile));

                if (String.Compare(destFile, sourceFile, true, CultureInfo.InvariantCulture) != 0)
                {
                    if (File.Exists(destFile))
                    {
                        // File.Move throws when the destination exists, so an older copy is
                        // removed first.
                        File.Delete(destFile);
                    }

                    File.Move(sourceFile, destFile);
                }
            }
            catch (Exception e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "MovingExtraDgnsGeneratedLocally", e);
            }
        }

        public void UploadFileToProjectWise(string dgnFile, string savePath, ProjectWiseFileProxy fileProxy)
        {
            // Moves dgnFile into the local temporary directory. It then either replaces the
            // existing repository document or creates a new one from the temp copy, which is
            // deleted afterwards. Failures in the helpers are traced, not thrown.
            string sourceFile = Path.GetFileName(dgnFile);

            CopyDgnFromLocalPWFolderToTemp(dgnFile);
            // The full local file with path
            string localFilePath = Path.Combine(DomainApplicationModel.Description.LocalUserTemporaryDirectory, sourceFile);

            // Nothing is uploaded when the move into the temp folder did not complete.
            if (!File.Exists(localFilePath) || File.Exists(dgnFile))
            {
                return;
            }

            // If there is already a file there
            if (CheckIfileAlreadyExists(fileProxy.DataSourceName, savePath, sourceFile))
            {
                // The update path moves the temp file into the checked-out document's local path,
                // so there is no temp copy left to delete.
                UpdateExistingFileInProjectWise(fileProxy.DataSourceName, savePath, sourceFile, localFilePath);
            }
            else
            {
                CreateNewProjectWiseDocument(sourceFile, savePath);

                // Clean up the temp file after we are done doing the copy
                try
                {
                    File.Delete(localFilePath);
                }
                catch (Exception e)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "DeletingFile", e);
                }
            }
        }

        /// <summary>
        /// Settings entry i is applied to element type i and to list row i. This relies on the
        /// saved settings following the manager's element order, with no more entries than the list
        /// has rows. SetElementTypeFlexTable checks the type IDs before restoring a table.
        /// </summary>
        public void UpdateDataBasedOnUserSettings()
        {
            if (UserSettings.Count > 0)
            {
                for (int index = 0; index < UserSettings.Count; index++)
                {
                    bool isSelected = ((IModelPublishingSettingsClass)UserSettings[index]).IsSelected;

                    IModelPublishingElementTypeManager.SetIsSelected(index, isSelected);

                    DomainElementTypesListViewEditorModel.SetCheckedAt(index, isSelected);

                    SetProperties(index, (IModelPublishingSettingsClass)UserSettings[index]);
                }
            }
        }

        /// <summary>
        /// Only forwards to the base class. No field of this class is released here.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Reports whether the licensed feature set offers the cloud services that
        /// PublishToMapMobile also checks before uploading.
        /// </summary>
        public bool IsCONNECTED()
        {
            return ApplicationModel.LicensedFeatureSet.IsBentleyCloudServicesAvailable();
        }

        #endregion

        #region MEMBERS

        private IDomainProject MappingProject
        {
            get
            {
                return m_project;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return MappingProject.DomainDataSet; }
        }

        private FlexTableManager ProjectFlexTableManager
        {
            // The project is cast to DomainProjectBase, so this throws InvalidCastException for
            // any other project implementation.
            get { return ((DomainProjectBase)MappingProject).FlexTableManager; }
        }

        private FlexTableManager SharedFlextableManager
        {
            // Both shared managers are looked up on each read for the current application model
            // and data set, not cached.
            get { return SharedFlexTableManager.Current(ApplicationModel, DomainDataSet); }
        }

        private FlexTableManager PreDefinedFlexTableManager
        {
            get { return SharedFlexTableManager.CurrentPredefined(ApplicationModel, DomainDataSet); }
        }

        private ISelectedElementsProvider SelectedElementsProvider
        {
            get { return m_selectedElementsProvider; }
        }

        private IProjectWiseAwareProjectManager ProjectWiseAwareProjectManager
        {
            get { return (IProjectWiseAwareProjectManager)DomainApplicationModel.ProjectManager; }
        }

        private ArrayList UserSettings
        {
            // The saved per-type settings list is owned by the element type manager and read
            // through it each time.
            get { return IModelPublishingElementTypeManager.UserSettings; }
        }

        /// <summary>
        /// Builds the product description the publish driver and plug-in lookup use. The platform
        /// name is empty when no platform feature provider was given, and RunInProcess is false.
        /// </summary>
        private IProductContext GetProductContext()
        {
            IProductContext productContext = new IProductContext();
            productContext.Label = m_applicationModel.Description.LabelTrademarked;
            productContext.Name = m_applicationModel.Description.ApplicationName;
            productContext.PlatformName = (m_featuresSupportedByPlatform != null ? m_featuresSupportedByPlatform.PlatformType.ToString() : String.Empty);
            productContext.RunInProcess = false;
            productContext.LicenseId = (int)m_applicationModel.Description.ProductId;
            productContext.Version = new Version(8, 11, 7);

            return productContext;
        }

        private HmIDCollection GetElementIdsInSelectionSet(ISelectionSet selectionSet)
        {
            // A selection set's member IDs are stored as the value of its SelectionSetElementIDs
            // field, keyed by the set's own ID.
            return (HmIDCollection)selectionSet.SelectionSetField("SelectionSetElementIDs").GetValue(selectionSet.Id);
        }

        /// <summary>
        /// Runs the filter SQL against only the given scope IDs. fieldMap resolves the field names
        /// the SQL uses. Results come back unsorted, since the sort context is empty.
        /// </summary>
        private HmIDCollection GetFilteredIds(IDomainElementManager mgr, string filter, IDictionary fieldMap, HmIDCollection ids)
        {
            FilterContextCollection filterCollection = new FilterContextCollection();
            filterCollection.IdsToFilter = ids;

            filterCollection.AdditionalFilterSQL = filter;
            filterCollection.AdditionalFilterStringToFieldsMap = fieldMap;

            HmIDCollection mValues;
            using (IHmIDDelayedCollection allelementIDs = mgr.SelectElementIDs(new SortContextCollection(), filterCollection))
            {
                // The IDs are copied out because the delayed collection is disposed when the using
                // block ends.
                mValues = new HmIDCollection(allelementIDs.Count);

                for (int index = 0; index < allelementIDs.Count; index++)
                {
                    mValues.Add(allelementIDs[index]);
                }
            }
            return mValues;
        }
      
        private string GetElementTypeLabel(int elementId)
        {
            // Linear search over the data set's domain element types. Returns an empty string when
            // no type has the given ID.
            DomainElementTypeCollection inspectorTypes = DomainElementTypes();
            int iCount = inspectorTypes.Count;

            // Figure out which flex table is appropriate for the node element type
            for (int jj = 0; jj < iCount; ++jj)
            {
                if (inspectorTypes[jj].Id == elementId)
                {
                    return inspectorTypes[jj].Label;
                }
            }

            return string.Empty;
        }

        private void UpdateExistingFileInProjectWise(string dataSource, string destPath, string sourceFileName, string localFilePath)
        {
            // Checks the document out, replaces its local file with the uploaded file and checks
            // it in again. A null document means nothing happens. Only repository exceptions are
            // caught, so file system errors from Delete or Move reach the caller.
            try
            {
                Document document = CheckOutProjectWiseFile(dataSource, destPath, sourceFileName);
                if (document != null)
                {
                    if (File.Exists(document.LocalPath))
                    {
                        File.Delete(document.LocalPath);
                    }
                    File.Move(localFilePath, document.LocalPath);

                    document.CheckIn();
                }
            }
            catch (ProjectWiseException e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "UpdateFileInProjectWise", e);
            }
        }

        private void CreateNewProjectWiseDocument(string sourceFile, string savePath)
        {
            // The document is created from the file in the local temporary directory and is not
            // left checked out. Repository failures are traced and leave no document behind.
            try
            {
                DocumentCreationProperties docCreateProperties = new DocumentCreationProperties();

                docCreateProperties.CheckOut = false;
                docCreateProperties.FileName = sourceFile;
                docCreateProperties.FolderNamePath = savePath;
                docCreateProperties.LocalDocumentPath = Path.Combine(DomainApplicationModel.Description.LocalUserTemporaryDirectory, sourceFile);
                docCreateProperties.Name = sourceFile;
                docCreateProperties.Description = sourceFile;

                ProjectWiseAwareProjectManager.ProjectWiseCreate(docCreateProperties);
            }
            catch (ProjectWiseException e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "CreateNewProjectWiseDocument", e);
            }
        }

        private void CopyDgnFromLocalPWFolderToTemp(string sourceFile)
        {
            // Creates the temp folder if needed and replaces any earlier file of the same name. It
            // then moves, not copies, the source. Errors are only traced, so
            // UploadFileToProjectWise checks file existence afterwards to see whether the move
            // happened.
            string destinationFilePath = Path.Combine(DomainApplicationModel.Description.LocalUserTemporaryDirectory, Path.GetFileName(sourceFile));
            string tempFolderPath = DomainApplicationModel.Description.LocalUserTemporaryDirectory;

            try
            {
                if (!Directory.Exists(tempFolderPath))
                {
                    Directory.CreateDirectory(tempFolderPath);
                }

                if (File.Exists(destinationFilePath))
                {
                    File.Delete(destinationFilePath);
                }

                File.Move(sourceFile, destinationFilePath);
            }
            catch (Exception exception)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "CopyingFileToTempLocation", exception);
            }
        }

        private bool CheckIfileAlreadyExists(string dataSource, string folder, string document)
        {
            return ProjectWiseAwareProjectManager.ProjectWiseExists(dataSource, folder, document);
        }

        /// <summary>
        /// Returns the checked-out document, or null when checkout throws a repository exception,
        /// which is traced.
        /// </summary>
        private Document CheckOutProjectWiseFile(string dataSource, string folder, string document)
        {
            Document doc = null;

            ProjectWiseDocumentSpecification docSpec = new ProjectWiseDocumentSpecification(dataSource, folder, document);

            try
            {
                doc = ProjectWiseAwareProjectManager.ProjectWiseCheckOutNonProjectFile(docSpec);
                return doc;
            }
            catch (ProjectWiseException e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "CheckOutFile", e);
            }
            return doc;
        }

        /// <summary>
        /// Picks the manager subclass by publisher kind, gives it the data set, then replaces it
        /// with the object OpenFromFile returns. That object may be a different instance loaded
        /// from the saved settings for this export mode.
        /// </summary>
        private IModelPublishingElementTypeManager NewIModelPublishingElementManager()
        {
            if (m_iModelPublishingElementTypeManager == null)
            {
                if (IsMapMobilePublisher)
                {
                    m_iModelPublishingElementTypeManager = new MapMobileIModelPublishingElementTypeManager();

                }
                else
                {
                    m_iModelPublishingElementTypeManager = new IModelPublishingElementTypeManager();
                }
            }

            m_iModelPublishingElementTypeManager.DomainDataSet = MappingProject.DomainDataSet;

            m_iModelPublishingElementTypeManager = m_iModelPublishingElementTypeManager.OpenFromFile(MappingProject, IsFlexTableExport);

            return m_iModelPublishingElementTypeManager;
        }

        /// <summary>
        /// Only a non-default table type restores a saved table. Default entries keep the manager's
        /// current values.
        /// </summary>
        private void SetProperties(int position, IModelPublishingSettingsClass userSettings)
        {
            string tablePath = userSettings.TablePath;
            FlexTableType type = userSettings.FlexTableType;

            if (type != FlexTableType.Default)
            {
                SetElementTypeFlexTable(position, tablePath, type, userSettings.DomainElementTypeID);
            }
        }

        /// <summary>
        /// The saved table is applied only when the lookup finds it, its table type matches the
        /// saved element type, and the manager entry at this position has the same type. This keeps
        /// a stale or reordered settings file from attaching a table to the wrong element type.
        /// </summary>
        private void SetElementTypeFlexTable(int position, string tablePath, FlexTableType tableType, int domainElementTypeID)
        {
            string[] elements = GetTableNameAndPath(position, tablePath);

            FlexTableManagerElement element = DomainElementTypesListViewEditorModel.GetSelectedFlextableManagerElement(elements[0], tableType, tablePath);

            if (element != null && element.GetTableType() == domainElementTypeID && ((IModelPublishingElementTypeManagerElement)IModelPublishingElementTypeManager.ElementAt(position)).DomainElementTypeID == domainElementTypeID)
            {
                IModelPublishingElementTypeManager.SetSelectedTable(position, elements[0]);

                IModelPublishingElementTypeManager.SetFlexTableManagerElement(position, element);

                IModelPublishingElementTypeManager.SetSelectedTableType(position, tableType);

                IModelPublishingElementTypeManager.SetSelectedTablePath(position, elements[1]);

                IModelPublishingElementTypeManager.SetTablePath(position, elements[1]);
            }
        }

        /// <summary>
        /// Splits a saved table path at its last '|'. "Folder|Sub|Pipes" gives ["Pipes",
        /// "Folder|Sub"]. "Pipes" and "|Pipes" both give ["Pipes", ""], since an index of -1 or 0
        /// leaves the path empty. The position argument is not read.
        /// </summary>
        private string[] GetTableNameAndPath(int position, string tablePath)
        {
            string[] tableParts = new string[2];

            int index = tablePath.LastIndexOf(@"|");

            tableParts[0] = tablePath.Substring(index + 1);

            if (index > 0)
            {
                tableParts[1] = tablePath.Substring(0, index);
            }
            else
            {
                tableParts[1] = string.Empty;
            }

            return tableParts;
        }

        /// <summary>
        /// Returns null for a plain publish. Otherwise, for each element type, it records the names
        /// of properties that carry custom attributes, keyed by type ID, and only for types that
        /// have any. It also adds zoom, image and priority custom attributes to the type's feature
        /// and assigns the feature to the template's element type descriptor.
        /// </summary>
        private IDictionary<int, IDictionary<string, bool>> GetSearchableAttributes()
        {
            if (!IsMapMobilePublisher)
            {
                return null; ;
            }

            IDictionary<int, IDictionary<string, bool>> dictionary = new Dictionary<int, IDictionary<string, bool>>();

            foreach (IModelPublishingElementTypeManagerElement var in IModelPublishingElementTypeManager.Elements())
            {
                IFeature feature = var.Feature;
                IDictionary<string, bool> featureDictionary = new Dictionary<string, bool>();


                // Get the Searchable attributes of the properties and build up a dictionary containing
                // the search property name attribute.  This will be passed to the engine and
                // added to the resulting iModel schema.  This is added it via the context's portion of the
                // node we return.

                if (feature.PropertiesSpecified)
                {
                    foreach (FeatureProperty item in feature.Properties)
                    {
                        if (item.CustomAttributesSpecified)
                        {
                            featureDictionary.Add(item.Name, true);
                        }
                    }
                }

                if (featureDictionary.Count > 0)
                {
                    dictionary.Add(var.DomainElementTypeID, featureDictionary);
                }

                int elementTypeId = var.DomainElementTypeID;

                // Every element type in the manager must have a descriptor in the template's
                // ElementTypeDescriptors.
                ElementTypeDescriptor descriptor = m_plugInContextTemplate.ElementTypeDescriptors[elementTypeId];

                if (descriptor.ZoomDependentVisibilityEnabled)
                {
                    // A negative threshold means no attribute is added for that bound. Each bound
                    // is checked separately.
                    if (descriptor.MinimumZoomThreshold >= 0)
                    {
                        IPropertyValue propertyValue =
                            new PropertyValue(ConvertToUors(descriptor.MinZoomWidth, descriptor.Multiplier), PropertyType.DOUBLE);

                        AddCustomAttribute(feature, propertyValue, "FeatureZoomMin", "PropertyValue", SchemaType.Dictionary);
                    }

                    if (descriptor.MaximumZoomThreshold >= 0)
                    {
                        IPropertyValue propertyValue = new PropertyValue(ConvertToUors(descriptor.MaxZoomWidth, descriptor.Multiplier), PropertyType.DOUBLE);

                        AddCustomAttribute(feature, propertyValue, "FeatureZoomMax", "PropertyValue", SchemaType.Dictionary);
                    }

                }

                IDomainElementType type = DomainDataSet.DomainDataSetType().DomainElementType(var.DomainElementTypeID);

                // The shape type is turned into the geometry name that GetGisType returns, stored
                // as a string property.
                IPropertyValue propval = new PropertyValue(GetGisType(type.DomainElementShapeType()), PropertyType.STRING);

                AddCustomAttribute(feature, propval, "CustomImageSpecification", "Moniker_Default", SchemaType.Document);


                // check the priority and raise it to be a custom attribute for publishing
                PriorityCustomAttributeFactory factory = new PriorityCustomAttributeFactory();

                factory.CreateCustomAttribute();

                ICustomAttribute attribute = factory.CreateCustomAttribute();

                // The descriptor's ZOrder becomes the integer Priority property of the attribute.
                attribute.AttributeProperties.Add("Priority", new PropertyValue(descriptor.ZOrder, PropertyType.INT));

                feature.CustomAttributes.Add(attribute);

            descriptor.Feature = feature;
            }

            return dictionary;
        }

        private string GetGisType(DomainElementShapeType shapeType)
        {
            // Point, network and text shapes share one name, as do path and profile. NoGeometry
            // and any unlisted shape give an empty string.
            switch (shapeType)
            {
                case DomainElementShapeType.Point:
                case DomainElementShapeType.Network:
                case DomainElementShapeType.Text:
                    return "point-cell";
                case DomainElementShapeType.Polygon:
                    return "collection-polygon";
                case DomainElementShapeType.Path:
                case DomainElementShapeType.Profile:
                    return "linestring/curve";
                case DomainElementShapeType.NoGeometry:
                default:
                    return String.Empty;
            }
        }

        private double ConvertToUors(double widthInFeet, double multiplier)
        {
            // The drawing length formatter's unit system picks the scale. SI converts feet to
            // meters and multiplies by 10000. Example: 1 ft becomes 0.3048 m, then 3048, and with
            // a multiplier of 2 gives 6096. US customary with the same input gives 304800 × 2 =
            // 609600. Any other unit system leaves the width unscaled before the multiplier.
            NumericFormatter formatter = CurrentNumericPresentationManager[StandardNumericFormatters.DrawingLength.ToString().ToLower()];

            double widthInUorScale = widthInFeet;

            if (formatter.DisplayUnit.UnitSystem == UnitSystem.Si)
            {
                widthInFeet = Unit.Meters.ConvertFrom(widthInFeet, Unit.Feet);
                widthInUorScale = widthInFeet * 10000;
            }
            else if (formatter.DisplayUnit.UnitSystem == UnitSystem.UsCustomary)
            {
                // This mulitplication factor turns feet into uors
                widthInUorScale = widthInFeet * 304800;
            }

            return widthInUorScale * multiplier;
        }

        private void AddCustomAttribute(IFeature feature, IPropertyValue propertyValue, string attributeName, string propertyName, SchemaType schemaType)
        {
            // Builds an attribute with exactly one property, named propertyName, and appends it to
            // the feature's custom attributes.
            CustomAttribute attribute = new CustomAttribute(attributeName, schemaType);

            IDictionary<string, IPropertyValue> attributeProperty = new Dictionary<string, IPropertyValue>();

            attributeProperty[propertyName] = propertyValue;

            attribute.AttributeProperties = attributeProperty;

            feature.CustomAttributes.Add(attribute);
        }

        private string GetIModelFilename(string idgnFileName)
        {
            // A plain publish writes straight to the caller's file.
            if (!IsMapMobilePublisher)
            {
                return idgnFileName;
            }
            
            // GetTempFileName creates an empty file to reserve a unique name. It is deleted and
            // only its name is kept, with the extension changed to i.dgn and placed in the folder
            // of idgnFileName. For example, a temp name "tmpAB12.tmp" becomes "tmpAB12.i.dgn"
            // beside the target.
            string tempFileName = System.IO.Path.GetTempFileName();
            File.Delete(tempFileName);
            tempFileName = System.IO.Path.GetFileName(Path.ChangeExtension(tempFileName, "i.dgn"));
            tempFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(idgnFileName), tempFileName);
            
            return tempFileName;
        }

        private string PublishToMapMobile(string idgnFileName, bool publishToPersonalShare)
        {
            // Looks for the publisher install folder under the application files folder, falling
            // back to a sibling folder when it is missing. It publishes the settings, then runs
            // the launcher to turn the .i.dgn into the .imodel at MapMobileIModelFilename. If
            // requested, it uploads the result and finally deletes the intermediate .i.dgn.
            string installDirectory = System.IO.Path.Combine(ApplicationModel.Description.AppFilesDirectory,
                "MapMobilePublisher");

            if (!Directory.Exists(installDirectory))
            {
                installDirectory = System.IO.Path.Combine(ApplicationModel.Description.AppFilesDirectory,
                    @"..\MapMobilePublisher");
            }

            string fontDirectory = System.IO.Path.Combine(installDirectory, "Fonts");

            // The data set comes from the project manager's current project, which must implement
            // IDomainProject. The spatial reference and its conversion factor are read from data
            // set fields.
            IDomainDataSet dataset = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            string dataSourceName = dataset.DomainDataSetType().Name;
            IField spatialRefField = dataset.FieldManager.DomainDataSetField("HMIDataSetGeometrySpatialReference");
            IField conversionField = dataset.FieldManager.DomainDataSetField("HMIDataSetGeometrySpatialReferenceConversionFactor");
            string spatialRef = (string)spatialRefField.GetValue(dataset.Id);
            double conversion = (double)conversionField.GetValue(dataset.Id);

            // The presence of EnableDebug.txt in the install folder turns on debug mode, which
            // also keeps the intermediate .i.dgn.
            bool debug = File.Exists(Path.Combine(installDirectory, "EnableDebug.txt"));

            PublishingInfo info = new PublishingInfo(installDirectory, fontDirectory,
                true, debug, idgnFileName, MapMobileIModelFilename, dataSourceName,
                spatialRef);

            info.CoordinateUorScale = conversion;

            SettingsPublisher.Instance.PublishSettings(info);
            IModelToDgnDbPublisherLauncher launcher = new IModelToDgnDbPublisherLauncher(info);

            launcher.LaunchPublisher();

            // Publish file to CONNECT project if available
            if (publishToPersonalShare && ApplicationModel.LicensedFeatureSet.IsBentleyCloudServicesAvailable())
            {
                ConnectClient connectClient = ApplicationModel.LicensedFeatureSet.GetActiveCONNECTClient();
                Guid projectID = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject4).GetCONNECTEDProjectGUID();

                string fileName = Path.GetFileName(MapMobileIModelFilename);
                string filePath = MapMobileIModelFilename;

                if (!connectClient.PublishFileAsync(fileName, 
                                               filePath,
                                               TextManager.Current["PublishedToPortalFrom", ApplicationDescription.LabelShort],
                                               projectID, true))
                {
                    MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["PublishToPortalFailedMessage"], ApplicationDescription.Label);
                }
            }


            // Delete failures are ignored, so a locked intermediate file stays behind without an
            // error.
            if (!info.Debug && File.Exists(idgnFileName))
            {
                try
                {
                    File.Delete(idgnFileName);
                }
                catch
                {
                    // Don't care
                }
            }

            return MapMobileIModelFilename;
        }
        #endregion

        #region EVENTS
        public event EventHandler FormLockdown;

        #endregion
    }
}
