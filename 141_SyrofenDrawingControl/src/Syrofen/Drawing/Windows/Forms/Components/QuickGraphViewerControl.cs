using System;

using System.Collections;

using System.Collections.Generic;

using System.ComponentModel;

using System.Data;


using System.Drawing;

using System.Drawing.Design;

using System.Windows.Forms;

using Syrofen.Domain;


using Syrofen.Drawing.Control;

using Syrofen.Drawing.Control.Application;

using Syrofen.Drawing.Control.Support.Actions;

using Syrofen.Drawing.Control.Support.Actions.Graphing;

using Syrofen.Framework.Adapting;

using Syrofen.Framework.Application;

using Syrofen.Framework.EditorModel;

using Syrofen.Framework.Manager;

using Syrofen.Framework.Support;




using Syrofen.Framework.Windows.Forms.Application;

using Syrofen.Framework.Windows.Forms.Components;

using Syrofen.Framework.Windows.Forms.Forms.Components;

using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.Framework.Windows.Forms.Steema.Components;


using Syrofen.Framework.Windows.Forms.XtraReports.Support;

using Syrofen.Mapping.Support;

using Syrofen.Support.Library;

using Syrofen.Support.Support;

using Syrofen.Support.Units;

using Syrofen.Support.User;

using Steema.TeeChart;

using Steema.TeeChart.Drawing;

using Steema.TeeChart.Tools;
using Syrofen.Drawing.Control.Forms;

using Label = System.Windows.Forms.Label;

using Line = Steema.TeeChart.Styles.Line;



namespace Syrofen.Drawing.Windows.Forms.Components

{
    /// <summary>

    /// Displays a quick graph of a result field for the selected element.

    /// </summary>

    public class QuickGraphViewerControl : SyrofenUserControl

    {

        #region Event Declarations

        /// <summary>

        /// Raised when an add element is requested.

        /// </summary>

        public event AddElementRequestedEventHandler AddElementRequested;

        /// <summary>

        /// Raised when an add to element is requested.

        /// </summary>

        public event AddToElementRequestedEventHandler AddToElementRequested;

        /// <summary>

        /// Raised when the Title needs to be updated.

        /// </summary>

        public event TitleUpdateRequestedEventHandler TitleUpdateRequested;



        /// <summary>

        /// Raised when scenario selection has changed.

        /// </summary>

        public event ScenarioManagerChangeHandler ScenarioChanged;

        /// <summary>

        /// Raised after the scenario has changed.

        /// </summary>

        public event AfterScenarioChangedEventHandler AfterScenarioChanged;

        /// <summary>

        /// Raised when a new item select by the user

        /// </summary>

        public event QuickGraphViewerControlModelBase.NewItemSelectedHandler NewItemSelected;



        #endregion



        #region Private Declarations



        /// <summary>
        /// Element type id with its own handling: UpdateFieldComboBoxInitialSelectedItem resets the
        /// field combo to its first entry only for this type, and MatchToComboSelection reads the
        /// quick graph settings entries of this type when "&lt;All&gt;" is chosen.
        /// </summary>
        private const int LinkElementTypeID = 23;

        /// <summary>
        /// Element-change notifications from the support channel reach the graph refresh in
        /// SupportEventChannel_ElementChanged only when their type id equals this value; every
        /// other type id is ignored there.
        /// </summary>
        private const int TimeSeriesDataElementTypeID = 102;



        /// <summary>
        /// Holds the series options, axis options and observed data items;
        /// LazyInitializeChartControl removes the axis options item for every chart type and the
        /// observed data item for scatter charts.
        /// </summary>
        private System.Windows.Forms.ContextMenu contextMenuSeriesOptions;

        /// <summary>
        /// Not created by InitializeComponent; LazyInitializeChartControl builds it on the first
        /// non-null GraphModel assignment, so it is null until then. RefreshChart,
        /// RefreshChartControl, UpdateSeries and ChartGraphModel check for null, while most other
        /// members dereference it directly.
        /// </summary>
        protected ChartControl chartControl;

        /// <summary>
        /// Kept in step with menuItemChartControlDetailedLabels: menuItemDetailedLabels_Click
        /// toggles both, and UpdateSeriesLabels sets both from the graph element's IsDetailedLabels
        /// flag.
        /// </summary>
        protected System.Windows.Forms.MenuItem menuItemSettingsDetailedLabels;

        protected System.Windows.Forms.MenuItem menuItemChartControlDetailedLabels;

        protected System.Windows.Forms.MenuItem menuItemGraphSeriesOptions;

        protected System.Windows.Forms.MenuItem menuItemAxisOptions;

        /// <summary>
        /// AmbiguousSelection shows this label and brings it to the front over the chart;
        /// ScenarioEventChannel_ScenarioChanged reads its Visible flag to skip time step updates
        /// while it is shown.
        /// </summary>
        private System.Windows.Forms.Label labelAmbiguousSelection;

        /// <summary>
        /// Bound in InitializeBindings to the editor model's "SelectedField" definition; its Value
        /// is a QuickGraphCommonField that serves as the key into m_settingsMap for the Y axis
        /// limit handlers.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fieldDefinitionControl;

        /// <summary>
        /// Lists the fields loaded by LoadFieldOptionsButton; its SelectionEnded event replaces the
        /// graphed field with the picked one.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelectionUserControl;

        /// <summary>
        /// Shows a saved graph's label in place of the field combo when PreviewFromGraphManager
        /// displays a graph that has checked elements.
        /// </summary>
        private System.Windows.Forms.Label labelGraphLabel;

        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripGraph;

        private System.Windows.Forms.ToolStripButton toolStripButtonOpenGraph;

        /// <summary>
        /// Its click is forwarded to quickAttributeSelectionUserControl.PerformClick, so it opens
        /// the same field picker.
        /// </summary>
        private System.Windows.Forms.Button buttonShowContextMenu;

        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;

        /// <summary>
        /// Its Checked state is passed to chartControl.Refresh and chooses between images 2 and 3;
        /// the constructor hides it for bar charts.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonBottomAxisCheckBox;

        /// <summary>
        /// Check-on-click toggle that switches the user Y axis limits for the selected field on or
        /// off and opens the settings form when switched on.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonSpecifyYAxisLimits;

        /// <summary>
        /// Split button whose drop-down holds the specify and update items; a click on its main
        /// part also opens the drop-down.
        /// </summary>
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonYAxisLimits;

        private System.Windows.Forms.ToolStripMenuItem updateYAxisLimitsToolStripMenuItem;

        private System.Windows.Forms.ToolStripMenuItem specifyYAxisLimitsToolStripMenuItem;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        protected System.Windows.Forms.MenuItem menuItemObservedData;

        /// <summary>
        /// InitializeVisually creates this container when it is still null and gives it ownership
        /// of the toolbar ImageList; Dispose disposes it along with everything it holds.
        /// </summary>
        private System.ComponentModel.IContainer components = null;



        /// <summary>
        /// Set to false by SaveGraph just before AddElementRequested is raised, and to true by
        /// ReconnectElement.
        /// </summary>
        private bool m_graphSuccessfullySaved;

        /// <summary>
        /// Element id to element type id map of the current quick graph selection;
        /// PersistGraphAction passes it on to the new graph, PreviewFromGraphManager reuses it
        /// after a graph is deleted, and project change or close sets it to null.
        /// </summary>
        private IDictionary m_SelectedElementIdsTypeIds;

        /// <summary>
        /// Stored by LoadUserControl; its ElementsChanged event is hooked in
        /// InitializeDynamicEvents and unhooked in DisposeDynamicEvents.
        /// </summary>
        private SupportElementEventChannel m_SupportEventChannel;

        /// <summary>
        /// Stored by LoadUserControl; the before, after and changed scenario events are hooked in
        /// InitializeDynamicEvents, so it must be non-null before that call and before Dispose.
        /// </summary>
        private IScenarioEventChannel m_ScenarioEventChannel = null;

        /// <summary>
        /// Vertical line tool on the bottom axis that marks the active time step;
        /// InitializeAnimationIndicator creates it once and sets it back to null when the visible
        /// scenarios have no time steps.
        /// </summary>
        private ColorLine m_AnimationProgressLine = null;

        /// <summary>
        /// The same object as SyrofenContainerControlModel, cast once; LoadUserControl assigns it
        /// before calling the base LoadUserControl, and InitializeEvents, InitializeBindings and
        /// DisposeEvents dereference it.
        /// </summary>
        private QuickGraphViewerControlModelBase m_usercontrolmodel = null;

        // so that we can initialize (lazily) when the grid is shown

        private bool isChartInitialized = false;



        /// <summary>

        /// This dictionary keeps track of the current settings per selected quickgraph setting, for two field selections

        /// Key = The common field selected

        /// Value = The quickgraph setting

        /// </summary>

        private IDictionary<QuickGraphCommonField, SparklineSettings> m_settingsMap = new Dictionary<QuickGraphCommonField, SparklineSettings>();



        private bool m_IsProjectActive = true;

        /// <summary>
        /// Set by project open, change and close; the next NewItemSelectedHandlingMethod call
        /// clears it and does the fuller rebuild that also refreshes the data set and the scenario
        /// of the new graph element.
        /// </summary>
        private bool projectHasChanged = false;

        /// <summary>
        /// Passed to LineChartControl.IsStepWiseFormat when the chart is created, so it has to be
        /// set before the first non-null GraphModel assignment, as LoadUserControl does.
        /// </summary>
        private bool m_boolIsStepWise;

        /// <summary>
        /// Passed to LineChartControl.OverrideUserSettings at chart creation, under the same
        /// ordering rule as m_boolIsStepWise.
        /// </summary>
        private bool m_boolOverrideUserSettings = false;



        /// <summary>
        /// Starts true so that the first PositionChanged notification only clears it; every later
        /// notification refreshes the field combo.
        /// </summary>
        private bool m_boolSkipRefresh = true;



        /// <summary>
        /// Cached time step times in seconds for the active scenario; null means not loaded, and
        /// the TimeStepTimes getter reloads it on the next read.
        /// </summary>
        private double[] m_TimeStepTimes = null;

        /// <summary>
        /// Id of the single selected element, -1 until a selection is recorded; BuildTitle names
        /// the element only when both this and m_QGElementTypeID are greater than zero.
        /// </summary>
        private int m_QGElementId = -1;

        /// <summary>
        /// Type id of the single selected element, -1 until a selection is recorded; it keys
        /// SelectedFields and picks the element manager, the common fields and the title text.
        /// </summary>
        private int m_QGElementTypeID = -1;

        /// <summary>
        /// Supplies the DisplayGraphAction used by PersistGraphAction to open the current selection
        /// as a new graph.
        /// </summary>
        private GraphicalActionFactory m_graphicalActionFactory = null;

        /// <summary>
        /// Handed unchanged to the display graph action created in PersistGraphAction.
        /// </summary>
        private GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate m_newGraphViewerFormModelDelegate = null;

        /// <summary>
        /// Handed unchanged to the display graph action created in PersistGraphAction.
        /// </summary>
        private GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate m_newScenarioAnimationOptionsControlModelDelegate = null;

        /// <summary>
        /// Element type ids handed to the display graph action created in PersistGraphAction.
        /// </summary>
        private HmIDCollection m_domainElementTypeIDs = null;

        /// <summary>
        /// Map of element type id to FieldCollection for the graphed field; null until
        /// MatchToComboSelection or quickAttributeSelectionUserControl_SelectionEnded assigns it,
        /// and ConfigureGraphRange, ApplyUserRange and UpdateUISettings read the first field stored
        /// under m_QGElementTypeID.
        /// </summary>
        private IDictionary SelectedFields = null;

        /// <summary>
        /// Set to true when NewItemSelected arrives with null arguments and back to false on the
        /// next valid selection; while true, Update shows the ambiguous message whatever dictionary
        /// it receives.
        /// </summary>
        private bool m_multipleElementsSelected = false;

        private IDomainProject m_project = null;

        /// <summary>
        /// Source of time step information for the animation line and target of the time step
        /// change made when the line is dragged.
        /// </summary>
        private ScenarioAnimationOptionsControlModel m_ScenarioAnimationOptionsControlModel = null;

        #endregion



        /// <summary>

        /// QuickGraphViewerControl constructor

        /// </summary>

        /// <param name="chartType">the type of chart to display</param>

        public QuickGraphViewerControl( ChartType chartType )

        {

            // Stored before InitializeComponent because the chart class, the hidden buttons and
            // the event subscriptions all depend on it, and the chart itself is created later from
            // this value.
            ChartType = chartType;

            InitializeComponent();

            // Bar charts get no bottom axis toggle.
            if ( ChartType == ChartType.Bar ) toolStripButtonBottomAxisCheckBox.Visible = false;

        }



        /// <summary>

        /// Refreshes the chart.

        /// </summary>

        public void RefreshChart()

        {

            // chartControl stays null until the first non-null GraphModel assignment, so this call
            // does nothing before then.
            if ( chartControl != null ) RefreshChartControl();

        }



        public void ResetZoom()

        {

            // Undoes the chart's zoom and returns the axes to their unzoomed range.
            chartControl.Chart.Zoom.Undo();

        }



        /// <summary>

        /// Updates the graph for the given selection.

        /// </summary>

        /// <param name="selectedElementIDsElementTypeIDs">a hashtable</param>

        /// <param name="previouslyCheckedElements">an arraylist</param>

        /// <param name="previouslySelectedElementIDs">an HmIDCollection</param>

        public void Update( System.Collections.IDictionary selectedElementIDsElementTypeIDs, System.Collections.ArrayList previouslyCheckedElements, HmIDCollection previouslySelectedElementIDs )

        {

            // Any exception from the steps below is shown in a message box, leaving whatever state
            // was changed before it.
            try

            {



                // The graph needs exactly one selected element: a null dictionary, one with zero
                // or two or more keys, or an earlier multi-select flagged by
                // NewItemSelectedHandlingMethod all take the ambiguous path.
                if ( selectedElementIDsElementTypeIDs == null  || selectedElementIDsElementTypeIDs.Keys.Count != 1 || m_multipleElementsSelected )

                {



                    AmbiguousSelection();

                    // The selection handler is removed before GraphModel.Update and is not added
                    // back in this branch.
                    GraphModel.GraphElement.SelectedElementsChanged -= new EventHandler( this.GraphElement_SelectedElementsChanged );

                    // A null selection is replaced by an empty Hashtable so GraphModel.Update
                    // receives a dictionary.
                    if ( selectedElementIDsElementTypeIDs == null )

                        selectedElementIDsElementTypeIDs = new Hashtable();

                    GraphModel.Update( selectedElementIDsElementTypeIDs, previouslyCheckedElements, previouslySelectedElementIDs );



                    // InitializeControl turns off zoom and panning on the chart.
                    this.InitializeControl();



                    // Resets the host's title with a zero type id, an empty label and a zero
                    // element id.
                    TitleUpdateRequested( this, new TitleUpdateRequestedEventArgs( 0, string.Empty, 0 ) );

                }

                else

                {

                    // A single selected element: the ambiguous label is hidden and the field
                    // controls return.
                    labelAmbiguousSelection.Visible = false;

                    labelAmbiguousSelection.SendToBack();



                    this.m_fieldDefinitionControl.Visible = true;

                    labelGraphLabel.Visible = false;



                    labelGraphLabel.Text = string.Empty;



                    toolStripButtonOpenGraph.Visible = true;

                    quickAttributeSelectionUserControl.Visible = true;

                    buttonShowContextMenu.Visible = true;

                    // Runs exactly once because the branch requires one key; it records the
                    // element id and type id and loads the common fields of that type into the
                    // model.
                    foreach ( int key in selectedElementIDsElementTypeIDs.Keys )

                    {

                        m_QGElementId = key;

                        m_QGElementTypeID = (int) selectedElementIDsElementTypeIDs[ key ];

                        m_SelectedElementIdsTypeIds = selectedElementIDsElementTypeIDs;

                        m_usercontrolmodel.UpdateCommonFields( m_QGElementTypeID );

                    }

                    // The model is updated with the selection before BuildTitle, which reads
                    // GraphModel.GraphElement.
                    GraphModel.Update( selectedElementIDsElementTypeIDs, previouslyCheckedElements, previouslySelectedElementIDs );



                    BuildTitle();



                    InitializeControl();



                }

            }

            catch ( Exception ex )

            {

                // Failures surface only as a message box with the exception text.
                MessageBox.Show( ex.Message );

            }

        }



        /// <summary>

        /// Update the chart

        /// </summary>

        /// <param name="selectedElementIDsElementTypeIDs">selected elements</param>

        /// <param name="previouslyCheckedElements">previously checked elements</param>

        /// <param name="previouslySelectedElementIDs">previously selected element ids</param>

        /// <param name="forceRefresh">whether or not to make the project dirty and refresh the chart</param>

        public void Update( IDictionary selectedElementIDsElementTypeIDs, ArrayList previouslyCheckedElements, HmIDCollection previouslySelectedElementIDs, bool forceRefresh )

        {

            // Runs the full selection update first; the block below adds the forced refresh on top
            // of it.
            Update( selectedElementIDsElementTypeIDs, previouslyCheckedElements, previouslySelectedElementIDs );



            // A forced refresh marks the current project dirty, reloads the chart, rebuilds the
            // series and warns about axes the model had to leave out.
            if ( forceRefresh )

            {

                ((ProjectBase)GraphViewerControlModel.AppModel.ProjectManager.CurrentProject).MakeDirty();



                this.RefreshChartControl();

                this.UpdateSeries();



                // When the graph model reports excluded axes, a single "GraphTooLarge" warning is
                // shown with the application label as caption.
                if ( GraphModel.ExcludedAxes.Count > 0 )

                {

                    string axesList = string.Empty;

                    // Joins the excluded axis names, each followed by a newline.
                    for ( int ax = 0; ax < GraphModel.ExcludedAxes.Count; ax++ )

                    {

                        axesList = axesList + (string) GraphModel.ExcludedAxes[ ax ] + "\n";

                    }

                    MessageBoxLibrary.ShowWarning( TextManager.Current[ "GraphTooLarge" ], m_usercontrolmodel.AppModel.Description.Label );

                }

            }

        }



        /// <summary>

        /// Loads a UserControl for a FormContainer.   This method should only be called once per instance

        /// per UserControl.

        /// </summary>

        public void LoadUserControl( SyrofenContainerControlModel usercontrolmodel, GraphElement element, ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel, IScenarioEventChannel scenarioEventChannel, SupportElementEventChannel supportEventChannel )

        {

            // Delegates with isStepWise and overrideUserSettings both false.
            LoadUserControl( usercontrolmodel, element, scenarioAnimationOptionsControlModel, scenarioEventChannel, supportEventChannel, false, false );

        }



        /// <summary>

        /// Loads a UserControl for a FormContainer. This method should only be called once per instance

        /// per UserControl.

        /// </summary>

        public void LoadUserControl( SyrofenContainerControlModel usercontrolmodel, GraphElement element, ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel, IScenarioEventChannel scenarioEventChannel, SupportElementEventChannel supportEventChannel, bool isStepWise, bool overrideUserSettings )

        {

            // Sets the text shown while the selection does not name exactly one element.
            labelAmbiguousSelection.Text = TextManager.Current[ "ambiguousNetworkSelectionLabel_QuickGraph" ];

            // Both flags must be stored before the GraphModel assignment below, which creates the
            // line chart and copies them into it.
            m_boolIsStepWise = isStepWise;

            m_boolOverrideUserSettings = overrideUserSettings;

            // Throws InvalidCastException for a model that is not a
            // QuickGraphViewerControlModelBase.
            m_usercontrolmodel = (QuickGraphViewerControlModelBase) usercontrolmodel;



            // The base load runs after m_usercontrolmodel is set, since the overrides in this
            // class dereference that field.
            this.LoadUserControl( usercontrolmodel );



            // The first non-null assignment creates chartControl through
            // LazyInitializeChartControl, so the chartControl lines below rely on it.
            this.GraphModel = (DomainGraphModel) GraphViewerControlModel.NewGraphModel( element );



            // The graph element's saved settings and label style are copied to the chart only
            // after it exists.
            chartControl.SettingsStream = element.SettingsStream;



            chartControl.IsDetailedLabels = element.IsDetailedLabels;



            this.chartControl.Chart.Legend.Visible = false;

            ScenarioAnimationOptionsControlModel = scenarioAnimationOptionsControlModel;

            // Creates the editor model of the animation options before the project and time step
            // queries that use it.
            ScenarioAnimationOptionsControlModel.NewScenarioAnimationOptionsEditorModel();

            // The project is taken from the animation options model's application, and
            // HandleTimeStepChanged compares later projects against this one.
            Project = (IDomainProject) scenarioAnimationOptionsControlModel.AppModel.ProjectManager.CurrentProject;

            // Format changes refresh the chart; Dispose, HandleProjectChanged and
            // ProjectClosedHandlingMethod remove this handler again.
            Project.NumericPresentationManager.FormatChanged += new FormatChangeHandler( NumericPresentationManager_FormatChanged );

            m_ScenarioEventChannel = scenarioEventChannel;

            m_SupportEventChannel = supportEventChannel;



            // Needs GraphModel, both event channels and m_usercontrolmodel, which is why it comes
            // after all assignments above.
            this.InitializeDynamicEvents();



            // The observed data menu item is enabled only when the model supports observed data.
            menuItemObservedData.Enabled = GraphViewerControlModel.SupportsObservedData;

        }



        /// <summary>

        /// Load the drop down list with elements, update the enabled state of the button also.

        /// </summary>

        public void LoadFieldOptionsButton()

        {

            // Field picker editor model built from the quick graph model; it supplies the
            // candidate fields for the attribute picker.
            GraphOptionsFieldsPickerTreeEditorModel FieldsEditorModel = m_usercontrolmodel.NewGraphOptionsFieldsPickerTreeEditorModel( this.m_usercontrolmodel );

            FieldCollection fieldCollection;

            // With no graph model yet, a blank graph element with id 0 and an empty label is
            // created so the field picker has an element to read.
            if ( GraphModel == null )

            {

                GraphElement dummyElement = new GraphElement( 0, ( (ProjectBase) this.Project ).GraphElementManager, Project.NumericPresentationManager, Project.DomainDataSet );

                dummyElement.Label = "";

                GraphModel = (DomainGraphModel) GraphViewerControlModel.NewGraphModel( dummyElement );

            }

            // The picker reads the checked fields of the current graph element.
            FieldsEditorModel.InitializeGraphElement( GraphModel.GraphElement );

            // With no checked fields the attribute picker gets an empty collection.
            if ( GraphModel.GraphElement.CheckedFields != null )

            {

                fieldCollection = FieldsEditorModel.GetFieldCollection();



                // Matching fields are collected first and removed in a second loop, so the
                // collection is not changed while foreach enumerates it.
                FieldCollection tempremove = new FieldCollection();//Needed to interate all fields to determine if quick attribute

                foreach ( IField fieldTemp in fieldCollection )

                {

                    // Time series data fields are kept out of the quick attribute list.
                    if ( fieldTemp is GraphableUnitizedTimeSeriesDataField )

                        tempremove.Add( fieldTemp );



                }



                for ( int e = 0; e < tempremove.Count; e++ )

                    fieldCollection.Remove( tempremove[ e ] );



            }



            else

            {

                fieldCollection = new FieldCollection();

            }



            // Wraps the filtered fields in the model that the attribute picker loads below.
            QuickAttributeSelectionUserControlModel fieldModel = new QuickAttributeSelectionUserControlModel( GraphViewerControlModel.AppModel, fieldCollection, true );



            quickAttributeSelectionUserControl.LoadUserControl( fieldModel );

        }





        /// <summary>

        /// Previews the given graph element from the graph manager.

        /// </summary>

        /// <param name="ge"></param>

        /// <param name="graphDeletedFromGraphList"></param>

        public void PreviewFromGraphManager( GraphElement ge, bool graphDeletedFromGraphList )

        {

            // Handles three cases: a graph with only a selection loads it into the current model,
            // a graph with checked elements is shown read-only, and a missing graph rebuilds the
            // last quick graph if it was deleted.
            if ( ge != null )

            {

                // A graph element carrying a selection but no checked elements replaces the
                // current model's element.
                if ( ge.SelectedElementIDsElementTypeIDs != null && ge.CheckedElements == null )

                {

                    if ( GraphModel == null )

                    {

                        // Creates a blank model when none exists yet, with factory chart settings.
                        AssignBlankGraphModel();

                    }



                    if ( GraphModel != null )

                    {

                        HmIDCollection selectedScenarioIDs = ge.SelectedScenarioIDs;



                        // The model takes over the passed element and is updated with its
                        // selection; the element is then flagged as updated.
                        GraphModel.GraphElement = ge;

                        GraphModel.Update( ge.SelectedElementIDsElementTypeIDs );



                        ge.Updated = true;

                    }

                }

                else if ( ge.SelectedElementIDsElementTypeIDs == null && ge.CheckedElements == null )

                {

                    // A graph with neither a selection nor checked elements cannot be drawn.
                    AmbiguousSelection();



                }

            }

            if ( ge != null )

            {

                if ( ge.CheckedElements != null )

                {

                    // When the graph was deleted from the graph list, a model is built from it and
                    // the last quick graph selection is shown again with a forced refresh.
                    if ( graphDeletedFromGraphList )

                    {

                        GraphModel = (DomainGraphModel) GraphViewerControlModel.NewGraphModel( ge );

                        this.Update( m_SelectedElementIdsTypeIds, null, null, true );

                    }

                    else

                    {

                        // Flattens CheckedElements, a map of type id to ArrayList of modeling
                        // elements, into element id to type id; for example {5: [id 10, id 11]}
                        // gives {10: 5, 11: 5}. An element id listed under two types makes
                        // Dictionary.Add throw, and elementType ends as the last key visited.
                        IDictionary<int, int> elementIdsTypeIds = new Dictionary<int, int>();

                        int elementType = -1;

                        foreach ( int key in ge.CheckedElements.Keys )

                        {

                            elementType = key;

                            ArrayList elementList = (ArrayList) ge.CheckedElements[ elementType ];

                            foreach ( object o in elementList )

                                elementIdsTypeIds.Add( ( (IModelingElement) o ).Id, elementType );



                        }



                        IDomainDataSet DataSet = Project.DomainDataSet;

                        IDomainElementManager dem = DataSet.DomainElementManager( elementType );

                        GraphElement graphElement = ge;

                        // A fresh model is built from the passed graph element.
                        GraphModel = (DomainGraphModel) GraphViewerControlModel.NewGraphModel( graphElement );



                        // The factory template is loaded first and the graph element's own
                        // settings stream is loaded after it.
                        chartControl.LoadTemplateFromFactorySettingsStream();

                        chartControl.SettingsStream = ge.SettingsStream;

                        chartControl.LoadTemplateFromSettingsStream();





                        // The legend is hidden again after the template load and once more after
                        // the refresh below.
                        this.chartControl.Chart.Legend.Visible = false;



                        // Common fields are loaded for the last element type visited in the loop
                        // above.
                        m_usercontrolmodel.UpdateCommonFields( elementType );

                        // The preview is read-only: field selection, Y axis limits, quick
                        // attributes and open-graph are hidden, and the saved graph's label is
                        // shown instead.
                        m_fieldDefinitionControl.Visible = false;

                        labelGraphLabel.Visible = true;

                        labelGraphLabel.Text = ge.Label;

                        toolStripButtonOpenGraph.Visible = false;

                        toolStripButtonSpecifyYAxisLimits.Visible = false;

                        toolStripSplitButtonYAxisLimits.Visible = false;

                        quickAttributeSelectionUserControl.Visible = false;

                        toolStripSeparator1.Visible = false;

                        toolStripSeparator2.Visible = false;

                        buttonShowContextMenu.Visible = false;

                        labelAmbiguousSelection.Visible = false;

                        labelAmbiguousSelection.SendToBack();

                        // The model is updated with the flattened element map before the chart is
                        // refreshed and the series rebuilt.
                        GraphModel.Update( (IDictionary) elementIdsTypeIds );

                        RefreshChartControl();

                        UpdateSeries();

                        // Adds or removes the time step line for the previewed graph's scenarios.
                        InitializeAnimationIndicator();

                        this.chartControl.Chart.Legend.Visible = false;





                        // The host title becomes the saved graph's label.
                        TitleUpdateRequested( this, new TitleUpdateRequestedEventArgs( ge.Label ) );

                    }

                }

            }

            else if ( ge == null )

            {

                // A null graph element only matters when a graph was deleted; then the last quick
                // graph selection is shown again with a forced refresh.
                if ( graphDeletedFromGraphList ) this.Update( m_SelectedElementIdsTypeIds, null, null, true );

            }

        }





        /// <summary>
        /// Gives the control a model around a new, empty graph element and resets the chart to its
        /// factory settings.
        /// </summary>
        private void AssignBlankGraphModel()

        {

            IDomainDataSet dataSet = this.Project.DomainDataSet;

            IDomainElementManager dem = dataSet.DomainElementManager( m_QGElementTypeID );

            // Element id 0 with a null settings stream, so the GraphModel setter writes the stored
            // default chart settings into a fresh stream when defaults exist.
            GraphElement graphElement = new GraphElement( 0, ( (ProjectBase) Project ).GraphElementManager, Project.NumericPresentationManager, dataSet );

            graphElement.SettingsStream = null;



            // Resets the chart to the template captured in LazyInitializeChartControl before the
            // new model is attached.
            chartControl.LoadTemplateFromFactorySettingsStream();



            GraphModel = (DomainGraphModel) GraphViewerControlModel.NewGraphModel( graphElement );

        }



        public void UpdateFieldComboBoxInitialSelectedItem()

        {

            // Only for the link element type, the field combo is reset to its first entry;
            // ActiveInputControl must be a ComboBoxHfwf or the cast throws.
            if (m_QGElementTypeID == LinkElementTypeID)

            ( (ComboBoxHfwf) this.m_fieldDefinitionControl.ActiveInputControl ).SelectedIndex = 0;

        }

            



        /// <summary>

        /// Should make it so the user cannot change the scenario or any of the options for scenario

        /// as well as unable to drag or zoom on the chart.

        /// </summary>

        /// <param name="aenabled"></param>

        public void LockDownControl( bool aenabled )

        {

            // Disabling the chart control blocks mouse interaction on the chart.
            chartControl.Enabled = aenabled;

            // Passes the same flag to the toolbar state method.
            ChangeDisplayStateOfToolbarButtons( aenabled );

        }



        /// <summary>

        /// If a new ge is graphed into an existing ge, this function can call

        /// if the user decides to reconnect a disconnected graph.

        /// </summary>

        /// <param name="graphElement"></param>

        public void ReconnectElement( GraphElement graphElement )

        {

            // The handler is moved from the old element to the new one, so exactly one
            // subscription follows the current graph element.
            GraphModel.GraphElement.SelectedElementsChanged -= new EventHandler( GraphElement_SelectedElementsChanged );



            // The new element inherits the current chart settings stream so its display stays as
            // it is.
            graphElement.SettingsStream = GraphModel.GraphElement.SettingsStream;

            GraphModel.GraphElement = graphElement;



            m_graphSuccessfullySaved = true;



            // Blanks the chart header before the refresh.
            this.InitializeTitle();

            RefreshChartControl();



            GraphModel.GraphElement.SelectedElementsChanged += new EventHandler( GraphElement_SelectedElementsChanged );

        }



        /// <summary>

        /// Allow the control to increment labels.

        /// </summary>

        public void DisconnectElement()

        {

            // CanAdd's setter stores nothing and its getter returns false.
            CanAdd = true;

        }



        /// <summary>

        /// Brings up a Tabbed form with various options to customize elements to display on the graph.

        /// </summary>

        public void OpenOptionsForm()

        {

            // Builds the scenario, element and field picker models for the current graph element
            // and shows the options dialog, then refreshes depending on the dialog result.
            IDomainApplicationModel appModel = m_usercontrolmodel.AppModel;

            // The application model is cast to IMappingApplicationModel for its feature manager;
            // another model type throws here.
            GraphOptionsScenarioPickerTreeEditorModel scenarioTreeModel = new GraphOptionsScenarioPickerTreeEditorModel( ( (IDomainProject) appModel.ProjectManager.CurrentProject ).DomainDataSet.ScenarioManager, GraphViewerControlModel, appModel.ScenarioEventChannel, appModel.ProjectManager, appModel.ModelingElementEventChannel, appModel, ( (IMappingApplicationModel) appModel ).FeatureManager );

            // The scenario picker starts with the scenarios already graphed.
            scenarioTreeModel.InitializeSelectedScenarioIDs( GraphModel.ScenarioIDs );



            scenarioTreeModel.InitializeGraphElement( GraphModel.GraphElement );



            // The element and field picker models come from virtual factories that subclasses can
            // replace.
            GraphOptionsTreeEditorModelBase elementTreeModel = NewGraphOptionsElementsPickerTreeEditorModel();

            elementTreeModel.InitializeGraphElement( GraphModel.GraphElement );



            GraphOptionsFieldsPickerTreeEditorModel fieldTreeModel = NewGraphOptionsFieldsPickerTreeEditorModel();

            fieldTreeModel.InitializeGraphElement( GraphModel.GraphElement );



            GraphOptionsFormModel formmodel;

            Form form;



            formmodel = GraphViewerControlModel.NewGraphOptionsFormModel( GraphModel.GraphElement );

            // Scatter graphs get their own options form; every other chart type goes through
            // NewGraphViewerOptionsForm.
            if ( GraphModel.GraphElement.ChartType == ChartType.Scatter )

            {

                form = new ScatterGraphViewerOptionsForm( formmodel, scenarioTreeModel, elementTreeModel, fieldTreeModel );

            }

            else

            {

                form = NewGraphViewerOptionsForm( formmodel, scenarioTreeModel, elementTreeModel, fieldTreeModel );

            }

            // The refresh block runs when ShowDialog returns DialogResult.Cancel; any other result
            // only disposes the form.
            if ( FormLibrary.ShowDialog( form, this, true ) == DialogResult.Cancel )

            {

                ( (ProjectBase)GraphViewerControlModel.AppModel.ProjectManager.CurrentProject ).MakeDirty();

                // The model is updated before the chart reload and series rebuild, which read from
                // it.
                GraphModel.Update();

                RefreshChartControl();

                UpdateSeries();

                // When the graph model reports excluded axes, a single "GraphTooLarge" warning is
                // shown.
                if ( GraphModel.ExcludedAxes.Count > 0 )

                {

                    string axesList = string.Empty;

                    // Joins the excluded axis names, each followed by a newline.
                    for ( int ax = 0; ax < GraphModel.ExcludedAxes.Count; ax++ )

                    {

                        axesList = axesList + (string) GraphModel.ExcludedAxes[ ax ] + "\n";

                    }

                    MessageBoxLibrary.ShowWarning( TextManager.Current[ "GraphTooLarge" ], m_usercontrolmodel.AppModel.Description.Label );

                }

                // The time step line stays only as active as the new options allow, checked
                // through ShouldDisplayAnimationIndicator.
                if ( m_AnimationProgressLine != null ) m_AnimationProgressLine.Active = ShouldDisplayAnimationIndicator();

            }

            // The dialog is disposed whatever result it returned.
            if ( form != null ) form.Dispose();

        }



        /// <summary>

        /// Requests that the graph be added as an element.

        /// </summary>

        public void SaveGraph()

        {

            // The manager's default settings are kept aside, cleared while the add request is
            // raised, and restored in finally even if a handler throws.
            byte[] defaultSettings = GraphModel.GraphElement.GraphElementManager.DefaultSettings;

            try

            {

                // While handlers run, a GraphModel assignment finds no defaults and skips the
                // default-settings merge in the setter.
                GraphModel.GraphElement.GraphElementManager.DefaultSettings = null;



                m_graphSuccessfullySaved = false;

                // Subscribers receive the current graph element through
                // AddElementRequestedEventArgs.
                OnAddElementRequested();



                this.Refresh();

            }

            finally

            {

                GraphModel.GraphElement.GraphElementManager.DefaultSettings = defaultSettings;

            }

        }



        #region Public Properties



        /// <summary>

        /// DOMAIN element to graph.

        /// </summary>

        public DomainGraphModel GraphModel

        {

            get

            {



                // Reads the model stored on chartControl rather than a field, so this property and
                // ChartGraphModel share one storage; chartControl has to exist for the read.
                return (DomainGraphModel) this.chartControl.GraphModel;

            }

            set

            {

                // Assigning null does nothing; code that has to clear the chart's model sets
                // ChartGraphModel or chartControl.GraphModel to null.
                if ( value != null )

                {

                    // Creates the chart control on the first non-null assignment; later calls
                    // return at once.
                    LazyInitializeChartControl( ChartType );



                    // Default chart settings are read from the application description before they
                    // are compared below.
                    value.GraphElement.GraphElementManager.ReadDefaultSettings( UserControlModel.ApplicationDescription );

                    // Defaults are written only into a missing or empty stream: with defaults of
                    // 200 bytes and a null stream, a new MemoryStream receives the 200 bytes; a
                    // stream already holding 50 bytes is left as it is.
                    if ( value.GraphElement.GraphElementManager.DefaultSettings != null && ( value.GraphElement.SettingsStream == null || value.GraphElement.SettingsStream.Length == 0 ) )

                    {

                        if ( value.GraphElement.SettingsStream == null ) value.GraphElement.SettingsStream = new System.IO.MemoryStream();

                        // Default settings are written only into a new or empty stream, so an
                        // element's own saved settings are kept as they are.
                        value.GraphElement.SettingsStream.Write( value.GraphElement.GraphElementManager.DefaultSettings, 0, value.GraphElement.GraphElementManager.DefaultSettings.Length );

                    }

                    // Legend is kept off before the chart receives the model.
                    chartControl.IsLegendVisible = false;

                    chartControl.GraphModel = value;



                    // Rebuilds the series from the newly attached model.
                    UpdateSeries();

                }

            }

        }

        /// <summary>

        /// DOMAIN Graph Model

        /// </summary>

        public DomainGraphModel ChartGraphModel

        {

            get

            {

                // Null-safe before the chart exists; returns null also when the chart holds a
                // model of another type.
                if ( chartControl == null ) return null;

                return chartControl.GraphModel as DomainGraphModel;

            }

            set

            {

                // Before the chart exists the assignment is dropped.
                if ( chartControl == null ) return;

                chartControl.GraphModel = value;

            }

        }



        /// <summary>

        /// Gets the GraphViewerControlModel property

        /// </summary>

        public QuickGraphViewerControlModelBase GraphViewerControlModel

        {

            // The same container model as m_usercontrolmodel, viewed through its quick graph type.
            get { return (QuickGraphViewerControlModelBase) SyrofenContainerControlModel; }

        }



        /// <summary>

        /// Whether or not this control can be added to the element list

        /// </summary>

        public bool CanAdd

        {

            get

            {

                // Returns false whatever was assigned.
                return false;

            }

            set

            {

            }

        }



        /// <summary>

        /// 

        /// </summary>

        public GraphicalActionFactory GraphicalActionFactory

        {

            get

            {

                return m_graphicalActionFactory;

            }

            set

            {

                m_graphicalActionFactory = value;

            }

        }



        /// <summary>

        /// 

        /// </summary>

        public GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate NewScenarioAnimationOptionsControlModelDelegate

        {

            get

            {

                return m_newScenarioAnimationOptionsControlModelDelegate;

            }

            set

            {

                m_newScenarioAnimationOptionsControlModelDelegate = value;

            }

        }



        /// <summary>

        /// 

        /// </summary>

        public GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate NewGraphViewerFormModelDelegate

        {

            get

            {

                return m_newGraphViewerFormModelDelegate;

            }

            set

            {

                m_newGraphViewerFormModelDelegate = value;

            }

        }



        /// <summary>

        /// Gets or sets the list of supported element type ids.

        /// </summary>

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



        /// <summary>

        /// Gets the Quickgraph viewer control model.

        /// </summary>

        public QuickGraphViewerControlModelBase QuickGraphViewerControlModel

        {

            get

            {

                return m_usercontrolmodel;

            }

        }



        #endregion



        #region Event Initialization Methods



        /// <summary>

        /// 

        /// </summary>

        protected override void InitializeEvents()

        {

            // Both project handlers are hooked through the model's project channel; DisposeEvents
            // removes the same two.
            m_usercontrolmodel.ProjectEventChannel.ProjectOpened += new ProjectEventHandler( ProjectEventChannel_ProjectOpened );

            m_usercontrolmodel.ProjectEventChannel.ProjectChanged += new ProjectEventHandler( ProjectEventChannel_ProjectChanged );

        }



        /// <summary>

        /// 

        /// </summary>

        protected override void DisposeEvents()

        {

            m_usercontrolmodel.ProjectEventChannel.ProjectOpened -= new ProjectEventHandler( ProjectEventChannel_ProjectOpened );

            m_usercontrolmodel.ProjectEventChannel.ProjectChanged -= new ProjectEventHandler( ProjectEventChannel_ProjectChanged );

        }



        /// <summary>

        /// 

        /// </summary>

        protected override void InitializeVisually()

        {

            // The container is created if the designer has not done so, and the ImageList below is
            // owned by it.
            if ( components == null )

                components = new System.ComponentModel.Container();

            ImageList imageList = new ImageList( components );



            toolStripGraph.ImageList = imageList;



            // The order of these adds fixes the image indexes: 0 graph, 1 help, 2 show, 3 hide, 4
            // Y axis limits; the ImageIndex values below and the bottom axis toggle handler depend
            // on it.
            imageList.Images.Add( (Icon) GraphicResourceManager.Current[ "graph" ] );

            imageList.Images.Add( (Icon) GraphicResourceManager.Current[ "help" ] );

            imageList.Images.Add( (Icon) GraphicResourceManager.Current[ "show" ] );

            imageList.Images.Add( (Icon) GraphicResourceManager.Current[ "hide" ] );

            imageList.Images.Add( (Icon) GraphicResourceManager.Current[ "yaxislimits" ] );



            toolStripButtonOpenGraph.ImageIndex = 0;

            toolStripButtonHelp.ImageIndex = 1;

            // Starts on the hide image, which matches the toggle's unchecked state in
            // toolStripButtonBottomAxisCheckBox_CheckedChanged.
            toolStripButtonBottomAxisCheckBox.ImageIndex = 3;

            toolStripButtonSpecifyYAxisLimits.ImageIndex = 4;

        }



        /// <summary>

        /// 

        /// </summary>

        protected override void InitializeText()

        {

            menuItemSettingsDetailedLabels.Text = TextManager.Current[ "menudetailedlabels" ];

            menuItemChartControlDetailedLabels.Text = TextManager.Current[ "menudetailedlabels" ];

            menuItemAxisOptions.Text = TextManager.Current[ "menuaxisoptions" ];

            menuItemGraphSeriesOptions.Text = TextManager.Current[ "menugraphseries" ];

            menuItemObservedData.Text = TextManager.Current[ "menuobserveddata" ];



            // Tooltip text keys are the controls' names, so renaming a control changes which text
            // is looked up.
            toolStripButtonHelp.ToolTipText = TextManager.Current[ toolStripButtonHelp.Name ];

            toolStripButtonOpenGraph.ToolTipText = TextManager.Current[ toolStripButtonOpenGraph.Name ];



            toolStripButtonBottomAxisCheckBox.Text = TextManager.Current[ toolStripButtonBottomAxisCheckBox.Name ];

            // The bottom axis toggle reads its caption from its name and its tooltip from the name
            // plus "Tooltip".
            toolStripButtonBottomAxisCheckBox.ToolTipText = TextManager.Current[ toolStripButtonBottomAxisCheckBox.Name + "Tooltip" ];



            toolStripButtonSpecifyYAxisLimits.Text = TextManager.Current[ toolStripButtonSpecifyYAxisLimits.Name ];

            toolStripButtonSpecifyYAxisLimits.ToolTipText = TextManager.Current[ toolStripButtonSpecifyYAxisLimits.Name + "Tooltip" ];

            // The drop-down items of the Y axis limits split button take their text from their own
            // names.
            updateYAxisLimitsToolStripMenuItem.Text = TextManager.Current[ updateYAxisLimitsToolStripMenuItem.Name ];

            specifyYAxisLimitsToolStripMenuItem.Text = TextManager.Current[ specifyYAxisLimitsToolStripMenuItem.Name ];



        }



        /// <summary>

        /// 

        /// </summary>

        protected override void InitializeBindings()

        {

            // Connects the control to help topic "81250", the same topic the help button opens.
            base.InitializeHelpEx( this, "81250" );



            base.InitializeBindings();

            // Binds the field combo to the editor model's "SelectedField" definition;
            // HandleProjectChanged calls this method again after clearing the binding.
            m_fieldDefinitionControl.FieldDefinition = (IBindingFieldDefinition) m_usercontrolmodel.QuickGraphEditorModel.FieldDefinitionNamed( "SelectedField" );

        }



        /// <summary>

        /// 

        /// </summary>

        /// <returns></returns>

        protected virtual GraphOptionsFieldsPickerTreeEditorModel NewGraphOptionsFieldsPickerTreeEditorModel()

        {

            // Virtual so subclasses can supply another field picker model.
            return GraphViewerControlModel.NewGraphOptionsFieldsPickerTreeEditorModel( GraphViewerControlModel );

        }



        /// <summary>

        /// 

        /// </summary>

        /// <returns></returns>

        protected virtual GraphOptionsTreeEditorModelBase NewGraphOptionsElementsPickerTreeEditorModel()

        {

            // The application model is cast to DomainApplicationModel for its common graph fields
            // manager.
            return new GraphOptionsElementsPickerTreeEditorModel( this.GraphViewerControlModel, ( (DomainApplicationModel)GraphViewerControlModel.AppModel ).CommonGraphFieldsManager );

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="aformmodel"></param>

        /// <returns></returns>

        protected virtual GraphViewerOptionsForm NewGraphViewerOptionsForm( GraphOptionsFormModel aformmodel, GraphOptionsScenarioPickerTreeEditorModel scenarioTreeModel, GraphOptionsTreeEditorModelBase elementTreeModel, GraphOptionsFieldsPickerTreeEditorModel fieldTreeModel )

        {

            // Virtual so subclasses can show another options form for non-scatter graphs.
            return new GraphViewerOptionsForm( aformmodel, scenarioTreeModel, elementTreeModel, fieldTreeModel );

        }





        /// <summary>

        /// Initializes the chart legend.

        /// </summary>

        protected virtual void InitializeLegend()

        {

        }



        /// <summary>

        /// Sets the chart control title. Only sets the title directly on the control not in the graph model.

        /// </summary>

        protected virtual void InitializeTitle()

        {



            ( chartControl.Chart ).Text = "";

            // Runs before each paint through chartControl_BeforeChartPainted, so the chart header
            // is reset to one empty line every time; the visible title comes from the host through
            // TitleUpdateRequested.
            chartControl.Chart.Header.Lines = new string[ 1 ];

            chartControl.Chart.Header.Lines[ 0 ] = "";



        }







        /// <summary>

        /// Sets all of the series' labels to follow the settings of DetailedLabels and Markers.

        /// </summary>

        protected virtual void InitializeSeriesLabels()

        {



        }





        /// <summary>

        /// Used to unhook dynamic events from this object instance and the main parent object instance

        /// to prevent an out of memory exception.  For cross form memory leaks the main parent object instance

        /// must also unhook events.

        /// </summary>

        protected override void Dispose( bool disposing )

        {

            // Managed cleanup runs only when disposing: dynamic events first, then the format
            // handler, the model's own subscriptions and the time step line tool.
            if ( disposing )

            {

                // Needs both event channels and m_usercontrolmodel to be set, as LoadUserControl
                // does.
                this.DisposeDynamicEvents(); // must unsubscribe dynamic events

                if ( Project != null && Project.NumericPresentationManager != null ) Project.NumericPresentationManager.FormatChanged -= new FormatChangeHandler( NumericPresentationManager_FormatChanged );

                m_usercontrolmodel.Unsubscribe();

                // The time step line is taken off the chart's tool list before the chart goes
                // away.
                chartControl.Chart.Tools.Remove( m_AnimationProgressLine );

                if ( components != null )

                {

                    components.Dispose();

                }

            }

            base.Dispose( disposing );

        }



        #endregion



        #region Component Designer generated code

        #region InitializeComponent



        /// <summary>
        /// Designer-built controls and menus; chartControl is not among them and is added later to
        /// the same Controls collection by LazyInitializeChartControl.
        /// </summary>
        private void InitializeComponent()

        {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( QuickGraphViewerControl ) );

            this.menuItemSettingsDetailedLabels = new System.Windows.Forms.MenuItem();

            this.menuItemChartControlDetailedLabels = new System.Windows.Forms.MenuItem();

            this.labelAmbiguousSelection = new System.Windows.Forms.Label();

            this.contextMenuSeriesOptions = new System.Windows.Forms.ContextMenu();

            this.menuItemGraphSeriesOptions = new System.Windows.Forms.MenuItem();

            this.menuItemAxisOptions = new System.Windows.Forms.MenuItem();

            this.menuItemObservedData = new System.Windows.Forms.MenuItem();

            this.m_fieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();

            this.quickAttributeSelectionUserControl = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();

            this.labelGraphLabel = new System.Windows.Forms.Label();

            this.toolStripGraph = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();

            this.toolStripButtonOpenGraph = new System.Windows.Forms.ToolStripButton();

            this.toolStripButtonBottomAxisCheckBox = new System.Windows.Forms.ToolStripButton();

            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();

            this.toolStripButtonSpecifyYAxisLimits = new System.Windows.Forms.ToolStripButton();

            this.toolStripSplitButtonYAxisLimits = new System.Windows.Forms.ToolStripSplitButton();

            this.specifyYAxisLimitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            this.updateYAxisLimitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();

            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();

            this.buttonShowContextMenu = new System.Windows.Forms.Button();

            this.toolStripGraph.SuspendLayout();

            this.SuspendLayout();

            // 

            // menuItemSettingsDetailedLabels

            // 

            this.menuItemSettingsDetailedLabels.Index = -1;

            resources.ApplyResources( this.menuItemSettingsDetailedLabels, "menuItemSettingsDetailedLabels" );

            this.menuItemSettingsDetailedLabels.Click += new System.EventHandler( this.menuItemDetailedLabels_Click );

            // 

            // menuItemChartControlDetailedLabels

            // 

            this.menuItemChartControlDetailedLabels.Index = -1;

            resources.ApplyResources( this.menuItemChartControlDetailedLabels, "menuItemChartControlDetailedLabels" );

            this.menuItemChartControlDetailedLabels.Click += new System.EventHandler( this.menuItemDetailedLabels_Click );

            // 

            // labelAmbiguousSelection

            // 

            resources.ApplyResources( this.labelAmbiguousSelection, "labelAmbiguousSelection" );

            this.labelAmbiguousSelection.Name = "labelAmbiguousSelection";

            this.helpProviderSyrofenForm.SetShowHelp( this.labelAmbiguousSelection, ( (bool) ( resources.GetObject( "labelAmbiguousSelection.ShowHelp" ) ) ) );

            // 

            // contextMenuSeriesOptions

            // 

            this.contextMenuSeriesOptions.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {

            this.menuItemGraphSeriesOptions,

            this.menuItemAxisOptions,

            this.menuItemObservedData } );

            // 

            // menuItemGraphSeriesOptions

            // 

            this.menuItemGraphSeriesOptions.Index = 0;

            resources.ApplyResources( this.menuItemGraphSeriesOptions, "menuItemGraphSeriesOptions" );

            this.menuItemGraphSeriesOptions.Click += new System.EventHandler( this.menuItemGraphSeriesOptions_Click );

            // 

            // menuItemAxisOptions

            // 

            this.menuItemAxisOptions.Index = 1;

            resources.ApplyResources( this.menuItemAxisOptions, "menuItemAxisOptions" );

            this.menuItemAxisOptions.Click += new System.EventHandler( this.menuItemAxisOptions_Click );

            // 

            // menuItemObservedData

            // 

            this.menuItemObservedData.Index = 2;

            resources.ApplyResources( this.menuItemObservedData, "menuItemObservedData" );

            this.menuItemObservedData.Click += new System.EventHandler( this.menuItemObservedData_Click );

            // 

            // m_fieldDefinitionControl

            // 

            resources.ApplyResources( this.m_fieldDefinitionControl, "m_fieldDefinitionControl" );

            this.m_fieldDefinitionControl.BackColor = System.Drawing.SystemColors.Control;

            this.m_fieldDefinitionControl.ControlWidthPercent = 100;

            this.m_fieldDefinitionControl.ExpandInputControlOverUnitLabel = true;

            this.m_fieldDefinitionControl.FieldDefinition = null;

            this.m_fieldDefinitionControl.FieldDefinitionName = null;

            this.m_fieldDefinitionControl.InputBackColor = System.Drawing.Color.Empty;

            this.m_fieldDefinitionControl.LabelWidthPercent = 0;

            this.m_fieldDefinitionControl.ManualSizing = true;

            this.m_fieldDefinitionControl.Name = "m_fieldDefinitionControl";

            this.m_fieldDefinitionControl.ReadOnlyDelegate = null;

            this.m_fieldDefinitionControl.StandardCheckBox = false;

            this.m_fieldDefinitionControl.SupportsTooltips = false;

            this.m_fieldDefinitionControl.TooltipAutoPopDelay = 0;

            this.m_fieldDefinitionControl.UnitsContextMenu = false;

            this.m_fieldDefinitionControl.UnitWidth = 0;

            this.m_fieldDefinitionControl.UseDropdownButton = false;

            this.m_fieldDefinitionControl.UseExtraEditButton2 = false;

            // 

            // quickAttributeSelectionUserControl

            // 

            resources.ApplyResources( this.quickAttributeSelectionUserControl, "quickAttributeSelectionUserControl" );

            this.quickAttributeSelectionUserControl.FilterFieldsByActiveSolver = false;

            this.quickAttributeSelectionUserControl.SyrofenContainerControlModel = null;

            this.quickAttributeSelectionUserControl.Name = "quickAttributeSelectionUserControl";

            this.quickAttributeSelectionUserControl.QuickAttributeButtonText = ">";

            this.quickAttributeSelectionUserControl.TabStop = false;

            // 

            // labelGraphLabel

            // 

            resources.ApplyResources( this.labelGraphLabel, "labelGraphLabel" );

            this.labelGraphLabel.Name = "labelGraphLabel";

            // 

            // toolStripGraph

            // 

            resources.ApplyResources( this.toolStripGraph, "toolStripGraph" );

            this.toolStripGraph.CanOverflow = false;

            this.toolStripGraph.GripMargin = new System.Windows.Forms.Padding( 0 );

            this.toolStripGraph.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;

            this.toolStripGraph.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {

            this.toolStripButtonOpenGraph,

            this.toolStripSeparator1,

            this.toolStripButtonBottomAxisCheckBox,

            this.toolStripButtonSpecifyYAxisLimits,

            this.toolStripSplitButtonYAxisLimits,

            this.toolStripSeparator2,

            this.toolStripButtonHelp} );

            this.toolStripGraph.Name = "toolStripGraph";

            // 

            // toolStripButtonOpenGraph

            // 

            this.toolStripButtonOpenGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            resources.ApplyResources( this.toolStripButtonOpenGraph, "toolStripButtonOpenGraph" );

            this.toolStripButtonOpenGraph.Name = "toolStripButtonOpenGraph";

            this.toolStripButtonOpenGraph.Click += new System.EventHandler( this.toolStripButtonOpenGraph_Click );

            // 

            // toolStripButtonBottomAxisCheckBox

            // 

            this.toolStripButtonBottomAxisCheckBox.CheckOnClick = true;

            resources.ApplyResources( this.toolStripButtonBottomAxisCheckBox, "toolStripButtonBottomAxisCheckBox" );

            this.toolStripButtonBottomAxisCheckBox.Name = "toolStripButtonBottomAxisCheckBox";

            this.toolStripButtonBottomAxisCheckBox.CheckedChanged += new System.EventHandler( this.toolStripButtonBottomAxisCheckBox_CheckedChanged );

            // 

            // toolStripSeparator1

            // 

            this.toolStripSeparator1.Name = "toolStripSeparator1";

            resources.ApplyResources( this.toolStripSeparator1, "toolStripSeparator1" );

            // 

            // toolStripButtonSpecifyYAxisLimits

            // 

            this.toolStripButtonSpecifyYAxisLimits.CheckOnClick = true;

            resources.ApplyResources( this.toolStripButtonSpecifyYAxisLimits, "toolStripButtonSpecifyYAxisLimits" );

            this.toolStripButtonSpecifyYAxisLimits.Name = "toolStripButtonSpecifyYAxisLimits";

            this.toolStripButtonSpecifyYAxisLimits.Click += new System.EventHandler( this.toolStripButtonSpecifyYAxisLimits_Click );

            // 

            // toolStripSplitButtonYAxisLimits

            // 

            resources.ApplyResources( this.toolStripSplitButtonYAxisLimits, "toolStripSplitButtonYAxisLimits" );

            this.toolStripSplitButtonYAxisLimits.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.None;

            this.toolStripSplitButtonYAxisLimits.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {

            this.specifyYAxisLimitsToolStripMenuItem,

            this.updateYAxisLimitsToolStripMenuItem} );

            this.toolStripSplitButtonYAxisLimits.Name = "toolStripSplitButtonYAxisLimits";

            this.toolStripSplitButtonYAxisLimits.ButtonClick += new System.EventHandler( this.toolStripSplitButtonYAxisLimits_ButtonClick );

            // 

            // specifyYAxisLimitsToolStripMenuItem

            // 

            this.specifyYAxisLimitsToolStripMenuItem.CheckOnClick = true;

            this.specifyYAxisLimitsToolStripMenuItem.Name = "specifyYAxisLimitsToolStripMenuItem";

            resources.ApplyResources( this.specifyYAxisLimitsToolStripMenuItem, "specifyYAxisLimitsToolStripMenuItem" );

            this.specifyYAxisLimitsToolStripMenuItem.Click += new System.EventHandler( this.specifyYAxisLimitsToolStripMenuItem_Click );

            // 

            // updateYAxisLimitsToolStripMenuItem

            // 

            this.updateYAxisLimitsToolStripMenuItem.Name = "updateYAxisLimitsToolStripMenuItem";

            resources.ApplyResources( this.updateYAxisLimitsToolStripMenuItem, "updateYAxisLimitsToolStripMenuItem" );

            this.updateYAxisLimitsToolStripMenuItem.Click += new System.EventHandler( this.updateYAxisLImitsToolStripMenuItem_Click );

            // 

            // toolStripSeparator2

            // 

            this.toolStripSeparator2.Name = "toolStripSeparator2";

            resources.ApplyResources( this.toolStripSeparator2, "toolStripSeparator2" );

            // 

            // toolStripButtonHelp

            // 

            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;

            resources.ApplyResources( this.toolStripButtonHelp, "toolStripButtonHelp" );

            this.toolStripButtonHelp.Name = "toolStripButtonHelp";

            this.toolStripButtonHelp.Tag = "Help";

            this.toolStripButtonHelp.Click += new System.EventHandler( this.toolStripButtonHelp_Click );

            // 

            // buttonShowContextMenu

            // 

            resources.ApplyResources( this.buttonShowContextMenu, "buttonShowContextMenu" );

            this.buttonShowContextMenu.Name = "buttonShowContextMenu";

            this.helpProviderSyrofenForm.SetShowHelp( this.buttonShowContextMenu, ( (bool) ( resources.GetObject( "buttonShowContextMenu.ShowHelp" ) ) ) );

            this.buttonShowContextMenu.UseMnemonic = false;

            this.buttonShowContextMenu.UseVisualStyleBackColor = true;

            this.buttonShowContextMenu.Click += new System.EventHandler( this.buttonShowContextMenu_Click );

            // 

            // QuickGraphViewerControl

            // 

            resources.ApplyResources( this, "$this" );

            this.Controls.Add( this.buttonShowContextMenu );

            this.Controls.Add( this.quickAttributeSelectionUserControl );

            this.Controls.Add( this.m_fieldDefinitionControl );

            this.Controls.Add( this.toolStripGraph );

            this.Controls.Add( this.labelGraphLabel );

            this.Controls.Add( this.labelAmbiguousSelection );

            this.Name = "QuickGraphViewerControl";

            this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool) ( resources.GetObject( "$this.ShowHelp" ) ) ) );

            this.Load += new System.EventHandler( this.GraphViewerControl_Load );

            this.toolStripGraph.ResumeLayout( false );

            this.toolStripGraph.PerformLayout();

            this.ResumeLayout( false );



        }



        #endregion

        #endregion



        #region Methods



        /// <summary>

        /// Opens the current selection as a new graph.

        /// </summary>

        private void PersistGraphAction()

        {



            // The new graph is built from the current element id to type id selection.
            GraphRequestedEventArgs eventArgs = new GraphRequestedEventArgs( m_SelectedElementIdsTypeIds );



            // The factory returns an action configured with the supported type ids, both model
            // delegates and the selected fields.
            DisplayGraphAction displaygraphaction = GraphicalActionFactory.GetDisplayGraphAction( eventArgs, m_domainElementTypeIDs, this.m_newScenarioAnimationOptionsControlModelDelegate, this.m_newGraphViewerFormModelDelegate, SelectedFields );



            try

            {

                // A new graph element with id 0 in the current project.
                GraphElement ge = new GraphElement( 0, ( (ProjectBase) m_project ).GraphElementManager, m_project.NumericPresentationManager, m_project.DomainDataSet );

                // A scenario with exactly one time step gets a bar chart; reading TimeStepTimes
                // loads the times if they are not cached.
                if ( TimeStepTimes != null && TimeStepTimes.Length == 1 ) ge.ChartType = ChartType.Bar;

                ge.Label = TextManager.Current[ "NewGraph" ];

                // Shows the graph without adding it to the graph list.
                displaygraphaction.DisplayGraphWithoutAddingToGraphList( eventArgs, ge, true, false );

            }

            finally

            {



            }

        }



        /// <summary>

        /// Refreshes the chart control with the most up-to-date settings from the GraphModel.

        /// </summary>

        private void RefreshChartControl()

        {

            // The checks run in this order; the GraphModel getter reads chartControl, so the chart
            // has to exist when it is called.
            if ( GraphModel == null ) return;

            if ( GraphModel.GraphElement == null ) return;

            if ( chartControl == null ) return;



            // Without checked fields or checked elements there is nothing to draw, so the
            // ambiguous message is shown and the chart is left unchanged.
            if ( GraphModel.GraphElement.CheckedFields == null || GraphModel.GraphElement.CheckedElements == null )

                AmbiguousSelection();



            else

            {



                // Each refresh reloads the template from the graph element's settings stream.
                chartControl.SettingsStream = GraphModel.GraphElement.SettingsStream;



                chartControl.LoadTemplateFromSettingsStream();



                // The user Y axis range is applied after the template load and before the redraw.
                ApplyUserRange();



                // The bottom axis toggle's state is passed to the redraw.
                chartControl.Refresh( toolStripButtonBottomAxisCheckBox.Checked );

            }

        }



        /// <summary>

        /// Makes sure that the chart control is initialized before doing anything. This method should only

        /// be called once per instance per DisposableControlHost.

        /// </summary>

        private void LazyInitializeChartControl( ChartType chartType )

        {

            // Builds the chart only once per instance; later calls return at once.
            if ( isChartInitialized ) return;



            // Chart model used by the bar and scatter chart constructors.
            ChartControlModel chartmodel = new ChartControlModel( GraphViewerControlModel.AppModel );

            

            // Picks the chart class from the control's ChartType.
            switch ( ChartType )

            {

                case ChartType.Line:

                    // Line charts take the step-wise and override flags stored by LoadUserControl
                    // and have options and the legend turned off.
                    chartControl = new LineChartControl();

                    ( (LineChartControl) this.chartControl ).ClearSeriesOnInitialization = true;

                    ( (LineChartControl) this.chartControl ).IsStepWiseFormat = this.m_boolIsStepWise;

                    ( (LineChartControl) this.chartControl ).OverrideUserSettings = this.m_boolOverrideUserSettings;

                    ( (LineChartControl) this.chartControl ).IsComponentGraph = false;

                    ( (LineChartControl) this.chartControl ).AllowOptions=false;

                    this.chartControl.Chart.Legend.Visible = false;

                    this.chartControl.IsLegendVisible = false;

                    this.chartControl.LegendAlwaysOff = true;

                    break;

                case ChartType.Bar:

                    // Bar charts use the shared chart model and keep the legend off.
                    chartControl = new BarChartControl( chartmodel );

                    this.chartControl.Chart.Legend.Visible = false;

                    this.chartControl.IsLegendVisible = false;

                    this.chartControl.LegendAlwaysOff = true;



                    this.chartControl.IsLegendVisible = false;

                    this.chartControl.Chart.Legend.Visible = false;

                    break;



                case ChartType.Scatter:

                    // Scatter charts drop the observed data menu item.
                    chartControl = new ScatterChartControl( chartmodel );

                    if (this.contextMenuSeriesOptions.MenuItems.Contains( menuItemObservedData ))

                        this.contextMenuSeriesOptions.MenuItems.Remove( menuItemObservedData );



                    this.chartControl.IsLegendVisible = false;

                    this.chartControl.LegendAlwaysOff = true;



                    this.chartControl.Chart.Legend.Visible = false;



                    break;

                case ChartType.GridProfile:

                    // Grid profile charts get a chart model from GraphViewerControlModel.
                    chartControl = new ProfileAttributeChartControl( GraphViewerControlModel.NewChartControlModel() );

                    break;

            }

            // The axis options item is removed whatever the chart type.
            if (this.contextMenuSeriesOptions.MenuItems.Contains( menuItemAxisOptions ))

            this.contextMenuSeriesOptions.MenuItems.Remove( menuItemAxisOptions );



            // Size and location are set before the chart is docked to fill the control.
            this.chartControl.Size = new System.Drawing.Size( 583, 305 );



            this.chartControl.Location = new Point( 6, 93 );

            this.chartControl.Anchor = ( (AnchorStyles) ( AnchorStyles.None ) );

            this.chartControl.Dock = ( (DockStyle) ( DockStyle.Fill ) );



            // Leaves a 27 pixel strip at the top of the filled area.
            chartControl.DockPadding.Top = 27;

            

            this.chartControl.Name = "chartControl";



            this.chartControl.SettingsStream = null;

            this.chartControl.TabIndex = 0;

            // Each paint first runs the legend, title and series label hooks.
            this.chartControl.BeforeChartPainted += new EventHandler( this.chartControl_BeforeChartPainted );



            // White back color and series-style legend are set before the factory template is
            // captured.
            this.chartControl.Chart.BackColor = Color.White;



            chartControl.Chart.Legend.LegendStyle = LegendStyles.Series;



            // Captures the current chart settings as the factory template that
            // LoadTemplateFromFactorySettingsStream later restores.
            chartControl.SaveTemplateToFactorySettingsStream();



            // These instructions must go AFTER the calls to LoadTemplateFromThings or things get lost.

            this.chartControl.Chart.Location = new Point( 0, 0 );



            // The inner chart fills the chart control.
            this.chartControl.Chart.Dock = DockStyle.Fill;



            this.chartControl.Chart.Legend.Visible = false;

            // Adds the chart to this control and marks initialization done.
            this.Controls.Add( this.chartControl );

            this.isChartInitialized = true;

        }



        /// <summary>

        /// Changes the state of the control panels when locking or unlocking the control.

        /// </summary>

        /// <param name="aenabled">if it is, then enable changing the states</param>

        private void ChangeDisplayStateOfToolbarButtons( bool aenabled )

        {

        }







        /// <summary>

        /// 

        /// </summary>

        private void InitializeDynamicEvents()

        {

            // Needs a non-null GraphModel with a graph element, which LoadUserControl provides.
            this.GraphModel.GraphElement.SelectedElementsChanged += new EventHandler( GraphElement_SelectedElementsChanged );



            this.m_ScenarioEventChannel.BeforeScenarioChanged += new BeforeScenarioChangedEventHandler( this.ScenarioEventChannel_BeforeScenarioChanged );

            this.m_ScenarioEventChannel.AfterScenarioChanged += new AfterScenarioChangedEventHandler( this.ScenarioEventChannel_AfterScenarioChanged );

            this.m_ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler( this.ScenarioEventChannel_ScenarioChanged );

            this.m_SupportEventChannel.ElementsChanged += new DomainElementsChangeHandler( this.SupportEventChannel_ElementChanged );

            this.m_fieldDefinitionControl.ComboSelectionCommitted += new ComboSelectionCommittedHandler( m_fieldDefinitionControl_ComboSelectionCommitted );



            this.m_usercontrolmodel.QuickGraphEditorModel.PositionChanged += new PositionChangeHandler( QuickGraphEditorModel_PositionChanged );



            // Only line and bar charts follow new item selections; DisposeDynamicEvents applies
            // the same test when unhooking.
            if ( ChartType == ChartType.Line || ChartType == ChartType.Bar )

                this.m_usercontrolmodel.NewItemSelected += new QuickGraphViewerControlModelBase.NewItemSelectedHandler( NewItemSelectedHandlingMethod );



            // Project change, open and close notifications come from the quick graph model.
            this.m_usercontrolmodel.ProjectChanged += new QuickGraphViewerControlModelBase.ProjectChangedHandler( ProjectChangedHandlingMethod );

            this.m_usercontrolmodel.ProjectOpened += new QuickGraphViewerControlModelBase.ProjectOpenedHandler( ProjectOpenedHandlingMethod );

            this.m_usercontrolmodel.ProjectClosed += new QuickGraphViewerControlModelBase.ProjectClosedHandler( ProjectClosedHandlingMethod );



            this.m_usercontrolmodel.ElementsChanged += new QuickGraphViewerControlModelBase.ElementsChangedHandler( this.m_usercontrolmodel_ElementsChanged );

            // Attribute picks from the quick attribute control replace the graphed field.
            this.quickAttributeSelectionUserControl.SelectionEnded += new QuickAttributeSelectionEndedEventHandler( quickAttributeSelectionUserControl_SelectionEnded );



        }



        /// <summary>

        /// 

        /// </summary>

        private void DisposeDynamicEvents()

        {

            // Any event hooked up must be disconnected here for all UserControls.   Only unhook events that were

            // hooked that were not hooked by this object (DisposeableUserControlEx).

            if ( GraphModel != null )

                GraphModel.GraphElement.SelectedElementsChanged -= new EventHandler( GraphElement_SelectedElementsChanged );



            // Removing a handler built from the same method and target detaches the one added in
            // InitializeDynamicEvents.
            this.m_ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler( this.ScenarioEventChannel_ScenarioChanged );

            this.m_ScenarioEventChannel.AfterScenarioChanged -= new AfterScenarioChangedEventHandler( this.ScenarioEventChannel_AfterScenarioChanged );

            this.m_ScenarioEventChannel.BeforeScenarioChanged -= new BeforeScenarioChangedEventHandler( this.ScenarioEventChannel_BeforeScenarioChanged );

            this.m_SupportEventChannel.ElementsChanged -= new DomainElementsChangeHandler( this.SupportEventChannel_ElementChanged );



            this.m_usercontrolmodel.QuickGraphEditorModel.PositionChanged -= new PositionChangeHandler( this.QuickGraphEditorModel_PositionChanged );

            this.m_fieldDefinitionControl.ComboSelectionCommitted -= new ComboSelectionCommittedHandler( this.m_fieldDefinitionControl_ComboSelectionCommitted );



            // Same chart type test as in InitializeDynamicEvents, so the handler is removed only
            // when it was added.
            if ( ChartType == ChartType.Line || ChartType == ChartType.Bar )

                this.m_usercontrolmodel.NewItemSelected -= new QuickGraphViewerControlModelBase.NewItemSelectedHandler( this.NewItemSelectedHandlingMethod );

            this.m_usercontrolmodel.ProjectChanged -= new QuickGraphViewerControlModelBase.ProjectChangedHandler( this.ProjectChangedHandlingMethod );

            this.m_usercontrolmodel.ProjectOpened -= new QuickGraphViewerControlModelBase.ProjectOpenedHandler( this.ProjectOpenedHandlingMethod );

            this.m_usercontrolmodel.ProjectClosed -= new QuickGraphViewerControlModelBase.ProjectClosedHandler( this.ProjectClosedHandlingMethod );



            this.m_usercontrolmodel.ElementsChanged -= new QuickGraphViewerControlModelBase.ElementsChangedHandler( this.m_usercontrolmodel_ElementsChanged );

            this.quickAttributeSelectionUserControl.SelectionEnded -= new QuickAttributeSelectionEndedEventHandler( quickAttributeSelectionUserControl_SelectionEnded );



        }



        /// <summary>

        /// 

        /// </summary>

        private void InitializeControl()

        {

            // The quick graph chart cannot be zoomed or panned.
            chartControl.Chart.Zoom.Allow = false;

            chartControl.Chart.Panning.Allow = ScrollModes.None;

        }



        /// <summary>

        /// 

        /// </summary>

        private void OpenAxisOptions()

        {

            MessageBoxLibrary.ShowInfo( this, "TODO: <dev> - OpenAxisOptions()", "QuickGraphViewerControl" );

        }



        /// <summary>

        /// Open up the dialog to show the Observed Data

        /// </summary>

        private void OpenObservedData()

        {

            // The local m_usercontrolmodel hides the field of the same name inside this method;
            // the field itself is not touched.
            ObservedDataFormModel m_usercontrolmodel = new ObservedDataFormModel( "ObservedDataFormModel", GraphViewerControlModel.AppModel, GraphModel.GraphElement );

            ObservedDataForm dialog1 = new ObservedDataForm( m_usercontrolmodel);



            // Modal dialog; whatever it returns, the model is updated, the observed data series
            // type reset, the series rebuilt, the chart refreshed and the project marked dirty.
            FormLibrary.ShowDialog( dialog1, this, false );

            GraphModel.Update();

            chartControl.UpdateObservedDataSeriesType();

            this.UpdateSeries();

            this.RefreshChartControl();



            dialog1.Dispose();

            ( (ProjectBase)GraphViewerControlModel.AppModel.ProjectManager.CurrentProject ).MakeDirty();

        }



        /// <summary>

        /// Opens up the chart options for this instance.

        /// </summary>

        private void OpenChartOptionsForm()

        {

            // Opens the TeeChart editor for this chart under the "chartoptions" title.
            Editor chartOptionsForm = new Editor( chartControl.Chart );

            chartOptionsForm.Title = TextManager.Current[ "chartoptions" ];

            try

            {

                chartOptionsForm.ShowModal( this );



            }

            catch ( System.IO.IOException ex )

            {

                // IO exceptions from the editor become a warning; other exceptions are not caught
                // here.
                MessageBoxLibrary.ShowWarning( ex.Message, UserControlModel.ApplicationDescription.Label );

            }

        }





        /// <summary>

        /// Creates or removes the animation progress line on the chart.

        /// </summary>

        private void InitializeAnimationIndicator()

        {

            // Skipped in the designer.
            if ( !DesignMode )

            {



                if ( chartControl != null )

                {

                    // The line is managed only when both the chart and the quick graph model
                    // support it.
                    if ( chartControl.SupportsAnimationIndicator && GraphViewerControlModel.SupportsAnimationToolbar )

                    {



						// Keeps or creates the line only when the animation options belong to this
						// control's project and the graphed scenarios have time steps; otherwise
						// it removes it.
						if ( ScenarioAnimationOptionsControlModel.AppModel.ProjectManager.CurrentProject == Project &&

							ScenarioAnimationOptionsControlModel.HasTimeSteps( GraphModel.ScenarioIDs ) )

						{

							// The line is created once and reused on later calls.
							bool isNewAnimationLine = ( m_AnimationProgressLine == null );

							if ( isNewAnimationLine )

							{

								m_AnimationProgressLine = new ColorLine();

								m_AnimationProgressLine.AllowDrag = true;

								m_AnimationProgressLine.Pen.Width = 2;

								// Bound to the bottom axis, so its Value is in bottom axis units
								// and can be dragged.
								m_AnimationProgressLine.Axis = chartControl.Chart.Axes.Bottom;

								// Shown only when a time field and a matching series model exist.
								m_AnimationProgressLine.Active = ShouldDisplayAnimationIndicator();

								m_AnimationProgressLine.NoLimitDrag = false;

								chartControl.Chart.Tools.Add( m_AnimationProgressLine );

							}



							// Moves the line to the active time step of the active scenario.
							int scenarioId = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;

							IScenario scenario = (IScenario) Project.DomainDataSet.ScenarioManager.Element( scenarioId );

							int timeStepIndex = scenario.ActiveTimeStep;

							HandleTimeStepChanged( timeStepIndex );



							if ( isNewAnimationLine )

							{

								// The drag handler is attached only when the line is created, so
								// repeated calls do not add it again.
								m_AnimationProgressLine.EndDragLine += new ColorLineToolOnDragEventHandler( m_AnimationProgressLine_EndDragLine );

							}



							this.UpdateSeries();

						}

						else

						{

							// No time steps: the line is taken off the chart and dropped, so a
							// later call creates a new one.
							if ( m_AnimationProgressLine != null )

								chartControl.Chart.Tools.Remove( m_AnimationProgressLine );



							int scenarioId = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;

							IScenario scenario = (IScenario) Project.DomainDataSet.ScenarioManager.Element( scenarioId );



							m_AnimationProgressLine = null;

						}

                    }

                }

            }

        }



        /// <summary>

        /// 

        /// </summary>

        private bool ShouldDisplayAnimationIndicator()

        {

            IGraphSeriesModel gsm;

            IGraphFieldDefinition timeFieldDefinition;

            // Same test as the overload below, with its outputs discarded.
            return ShouldDisplayAnimationIndicator( out gsm, out timeFieldDefinition );

        }



        /// <summary>

        /// 

        /// </summary>

        private IGraphFieldDefinition GetTimeFieldDefinition()

        {

            // Returns the first field definition whose axis type is time, or null when none is.
            for ( int i = 0; i < GraphModel.FieldDefinitions.Length; i++ )

            {

                if ( GraphModel.FieldDefinitions[ i ].AxisType == AxisType.Time )

                    return GraphModel.FieldDefinitions[ i ];

            }



            return null;

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="outSeriesModel"></param>

        /// <param name="timeFieldDefinition"></param>

        /// <returns></returns>

        private bool ShouldDisplayAnimationIndicator( out IGraphSeriesModel outSeriesModel, out IGraphFieldDefinition timeFieldDefinition )

        {

            // Returns true only when the chart supports the line, a time field exists, the model
            // has series models and field definitions, and a series model of a visible scenario
            // with time steps is found.
            timeFieldDefinition = null;

            if ( chartControl.SupportsAnimationIndicator )

            {

                timeFieldDefinition = GetTimeFieldDefinition();

                if ( timeFieldDefinition != null )

                {

                    if ( GraphModel.GraphSeriesModels.Count > 0 && GraphModel.FieldDefinitions.Length > 0 &&

                        timeFieldDefinition != null )

                    {

                        outSeriesModel = GetCurrentSeriesModel();

                        if ( outSeriesModel != null ) return true;

                    }

                }

            }



            // Every false result leaves both outputs null.
            outSeriesModel = null;

            return false;

        }



        /// <summary>

        /// 

        /// </summary>

        /// <returns></returns>

        private IGraphSeriesModel GetCurrentSeriesModel()

        {

            // Returns -1 when no graphed scenario has time steps.
            int visibleScenarioWithTimeSteps = ScenarioAnimationOptionsControlModel.ScenarioWithTimeSteps( GraphModel.ScenarioIDs );

            if ( visibleScenarioWithTimeSteps > -1 )

            {

                // Returns the series model of that scenario, or null when it has none.
                IGraphSeriesModel gsm = GraphModel.GetGraphSeriesModelForScenarioID( visibleScenarioWithTimeSteps );

                if ( gsm != null ) return gsm;

            }

            return null;

        }



        /// <summary>
        /// Converts a time step index into a bottom axis value for the time step line; double.NaN
        /// marks that the special path did not apply.
        /// </summary>
        private double ReverseLookupTimeValue( IGraphFieldDefinition timeFieldDefinition, IGraphSeriesModel seriesModel, int timeStepIndex )

        {

            double result = double.NaN;

            // Only a time result field with a date-time formatter of format code "d" takes the
            // special path.
            if (timeFieldDefinition is TimeResultUnitizedGraphFieldDefinition)

            {

                TimeResultUnitizedGraphFieldDefinition timeResultUnitizedGraphFieldDefinition=(TimeResultUnitizedGraphFieldDefinition)timeFieldDefinition;

                NumericFormatter nf = timeResultUnitizedGraphFieldDefinition.NumericFormatterTime;

                if ( nf is DateTimeFormatter )

                {

                    DateTimeFormatter dtf = (DateTimeFormatter) nf;

                    if (dtf.FormatCode=="d")

                    {

                        // Takes the time at the given index, which the lines below treat as
                        // seconds.
                        result = (double)timeResultUnitizedGraphFieldDefinition.GetTimeValueAt( timeStepIndex, seriesModel );

                        // Simulation format: seconds are converted into the formatter's unit.
                        if (dtf.DateTimeFormat==DateTimeFormats.Simulation)

                        {

                            result = dtf.DoubleFromDoubleUnit( result, Unit.Seconds );

                        }

                        else

                        {

                            // Calendar format: the seconds are added to the scenario's simulation
                            // start and turned into an OLE date; with a start at midnight and 3600
                            // seconds, the result is the start's OA date plus 1/24.
                            DateTime dt =GraphModel.GetSimulationStartDateTime((int) seriesModel.Identifier.Value);

                            dt=dt.AddSeconds(result);

                            result= dt.ToOADate();

                        }



                    }



                }



            }



            // Otherwise the displayed value at the index is parsed; on failure double.TryParse
            // leaves 0.
            if ( double.IsNaN( result ) ) double.TryParse( (string) timeFieldDefinition.GetValueAt( timeStepIndex, seriesModel ), out result );



            return result;

        }



        /// <summary>

        /// 

        /// </summary>

        private void UpdateAnimationProgressLineValue( int timeStepIndex )

        {

			// An empty tool list means the line was removed, so it is dropped and rebuilt before
			// positioning.
			if ( chartControl.Chart.Tools.Count == 0 )

            {

                m_AnimationProgressLine = null;

                this.InitializeAnimationIndicator();

            }



            IGraphSeriesModel gsm;

            IGraphFieldDefinition timeFieldDefinition;



			// With a line on the chart and a displayable time field, the line moves to the index's
			// axis value and is shown.
			if ( chartControl.Chart.Tools.Count > 0 && ShouldDisplayAnimationIndicator( out gsm, out timeFieldDefinition ) )

            {

                m_AnimationProgressLine.Value = ReverseLookupTimeValue( timeFieldDefinition, gsm, timeStepIndex );

                m_AnimationProgressLine.Active = true;

            }

            else if ( m_AnimationProgressLine != null )

            {

                // Otherwise an existing line is parked at 0 and hidden.
                m_AnimationProgressLine.Value = 0;

                m_AnimationProgressLine.Active = false;

            }

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="timeStepIndex"></param>

        private void HandleTimeStepChanged( int timeStepIndex )

        {

            // Ignored when the animation model belongs to another project or no graph with series
            // models exists.
            if ( Project != m_ScenarioAnimationOptionsControlModel.AppModel.ProjectManager.CurrentProject ) return;

            if ( GraphModel == null ) return;

            if ( GraphModel.GraphElement == null ) return;

            if ( GraphModel.GraphSeriesModels.Count == 0 ) return;



            // Positions the time step line first.
            UpdateAnimationProgressLineValue( timeStepIndex ); // updates the position; puts the animation indicator line in the right position



            // The chart gets the step time only when the cached times cover the index; with 5
            // times, indexes 0 to 4 are passed and 5 is skipped.
            if ( m_TimeStepTimes != null && m_TimeStepTimes.Length != 0 )

            {

                if ( TimeStepTimes.Length > timeStepIndex )

                {

                    double timeStepTime = TimeStepTimes[ timeStepIndex ];

                    chartControl.HandleTimeStepChanged( timeStepIndex, timeStepTime );

                }

            }

        }



        /// <summary>

        /// 

        /// </summary>

        private void OnAddElementRequested()

        {

            // Subscribers receive the current graph element.
            if ( AddElementRequested != null )

            {

                AddElementRequested( this, new AddElementRequestedEventArgs( GraphModel.GraphElement ) );

            }

        }



        /// <summary>

        /// 

        /// </summary>

        private void OnAddToElementRequested()

        {

            // Raises the add-to request with the same event args type as AddElementRequested.
            if ( AddToElementRequested != null ) AddToElementRequested( this, new AddElementRequestedEventArgs( GraphModel.GraphElement ) );

        }





        #endregion



        #region Dynamic Event Handlers



        #region Scenario Manager



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void ScenarioEventChannel_BeforeScenarioChanged( Object sender, BeforeScenarioChangedEventArgs e )

        {



            // Before the active scenario is switched or deleted, the graph is detached, the chart
            // model cleared and the cached times dropped, and the ambiguous message is shown.
            switch ( e.ScenarioChangeType )

            {

                case ScenarioChangeType.SetCurrent:

                case ScenarioChangeType.Deleted:

                    // The element is cleared before ChartGraphModel, since after that GraphModel
                    // reads null from the chart.
                    if ( GraphModel != null ) GraphModel.GraphElement = null;

                    ChartGraphModel = null;

                    // Null makes the TimeStepTimes getter reload the times of the active scenario
                    // on its next read.
                    TimeStepTimes = null;

                    AmbiguousSelection();

                    break;



            }

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void ScenarioEventChannel_ScenarioChanged( Object sender, ScenarioChangedEventArgs e )

        {

            switch ( e.ScenarioChangeType )

            {

                // A time step change is ignored when there is no graph, no series, or the
                // ambiguous message is showing.
                case ScenarioChangeType.TimeStepChanged:

                    if ( GraphModel == null ) return;

                    if ( GraphModel.GraphElement == null ) return;

                    if ( GraphModel.GraphSeriesModels.Count == 0 ) return;

                    if ( labelAmbiguousSelection.Visible == true ) return;





                    // Charts whose values depend on the time step reload first.
                    if ( chartControl.NeedsValuesPerTimestep ) RefreshChartControl();



                    // Moves the line and passes the step time to the chart; the next call
                    // positions the line once more.
                    HandleTimeStepChanged( e.TimeStepIdentifier.Index );

                    UpdateAnimationProgressLineValue( e.TimeStepIdentifier.Index );

                    break;

                case ScenarioChangeType.New:

                // New and offset scenarios reload the times of the active scenario if it exists,
                // then rebuild the line, model, chart, series and labels.
                case ScenarioChangeType.Offset:

                    if ( ScenarioManager.Exists( ScenarioManager.ActiveScenarioID ) )

                        UpdateWithNewTimeSteps( ScenarioManager.ActiveScenarioID );



                    if ( GraphModel != null )

                    {

                        InitializeAnimationIndicator();



                        GraphModel.Update();

                        RefreshChartControl();

                        this.UpdateSeries();



                        this.UpdateSeriesLabels();

                    }

                    break;

                // These change types need no action here.
                case ScenarioChangeType.AlternativesChanged:

                case ScenarioChangeType.Deactivation:

                case ScenarioChangeType.Deleted:

                case ScenarioChangeType.Added:

                    break;

                case ScenarioChangeType.SetCurrent:

                // Switching or restoring a scenario reloads the cached times; the full redraw
                // follows in ScenarioEventChannel_AfterScenarioChanged.
                case ScenarioChangeType.Restore:

                    UpdateWithNewTimeSteps( ScenarioManager.ActiveScenarioID );

                    break;

            }



            // Forwarded to ScenarioChanged subscribers for every change type.
            OnScenarioChanged( e );

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void ScenarioEventChannel_AfterScenarioChanged( Object sender, AfterScenarioChangedEventArgs e )

        {

            switch ( e.ScenarioChangeType )

            {

                case ScenarioChangeType.SetCurrent:

                case ScenarioChangeType.Restore:

                    // Both read the chart's model, so this holds only when the chart has a model.
                    if ( GraphModel != null && chartControl.GraphModel != null )

                    {

                        // An unsaved graph element follows the newly active scenario: its scenario
                        // list is replaced by that one id.
                        if ( GraphModel.GraphElement.IsNewElement )

                        {

                            HmIDCollection scenarioIdCollection = new HmIDCollection();

                            scenarioIdCollection.Add( e.ScenarioID );

                            GraphModel.GraphElement.UpdateScenario( scenarioIdCollection );

                        }





                        // The line is rebuilt before the models update; ApplyUserRange runs before
                        // the refresh so the settings it returns can update the toolbar.
                        InitializeAnimationIndicator();

                        GraphModel.Update();



                        ((DomainGraphModel)chartControl.GraphModel).Update();



                        SparklineSettings settings=ApplyUserRange();

                        RefreshChartControl();

                        UpdateSeries();

                        UpdateSeriesLabels();

                        UpdateUISettings(settings);

                        // An empty or missing selection on the graph element shows the ambiguous
                        // message after the redraw.
                        if ( GraphModel.GraphElement.SelectedElementIDsElementTypeIDs != null && GraphModel.GraphElement.SelectedElementIDsElementTypeIDs.Count == 0 )

                            AmbiguousSelection();

                        else if ( GraphModel.GraphElement.SelectedElementIDsElementTypeIDs == null )

                            this.AmbiguousSelection();



                    }

                    break;

            }

            // Subscribers are notified and the title rebuilt for every change type.
            OnAfterScenarioChanged( e );

            BuildTitle();

        }

        #endregion



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void SupportEventChannel_ElementChanged( object sender, DomainElementsChangedEventArgs e )

        {

            // Only time series data elements matter, and only when a graph model exists.
            if ( e.ElementTypeID != TimeSeriesDataElementTypeID ) return;

            if ( GraphModel == null ) return;



            switch ( e.ElementChangeType )

            {

                // Modified or removed time series data updates the model and redraws the chart.
                case ElementChangeType.ElementsModified:

                case ElementChangeType.ElementsRemoved:

                    GraphModel.Update();

                    RefreshChartControl();

                    UpdateSeries();



                    break;

            }

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void chartControl_BeforeChartPainted( object sender, System.EventArgs e )

        {

            // Virtual hooks run before every paint; InitializeTitle resets the chart header each
            // time.
            InitializeLegend();



            InitializeTitle();



            InitializeSeriesLabels();

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void GraphViewerControl_Load( object sender, EventArgs e )

        {

            // Adds the time step line on load only when the chart already has a model.
            if ( chartControl.GraphModel != null ) InitializeAnimationIndicator();

        }



        #region ContextMenu Handling Methods



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void menuItemSeriesOptions_Click( object sender, EventArgs e )

        {

            this.OpenOptionsForm();

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="aobject"></param>

        /// <param name="apea"></param>

        private void ProjectEventChannel_ProjectOpened( object aobject, ProjectEventArgs apea )

        {

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="aobject"></param>

        /// <param name="apea"></param>

        private void ProjectEventChannel_ProjectChanged( object aobject, ProjectEventArgs apea )

        {

        }



        #endregion



        /// <summary>

        /// 

        /// </summary>

        /// <param name="aobject"></param>

        /// <param name="e"></param>

        private void GraphElement_SelectedElementsChanged( object aobject, System.EventArgs e )

        {

            // A change in the graph element's selection updates the model and redraws the chart.
            GraphModel.Update();

            RefreshChartControl();

            UpdateSeries();

        }



        /// <summary>
        /// Loads the active scenario's time step times in seconds into the cache.
        /// </summary>
        public void UpdateWithNewTimeSteps( int newScenarioID )

        {

            IResultManager resultManager = this.GetResultManager( newScenarioID );

            // Opens the result manager when it has results but is not active; without results the
            // cache becomes null, and the TimeStepTimes getter tries again on each read.
            if ( resultManager != null && resultManager.HasResults )

            {

                if ( !resultManager.IsActive ) resultManager.Open();

                TimeStepTimes = resultManager.TimeSteps( TimeUnit.Seconds );

            }

            else

            {

                TimeStepTimes = null;

            }

        }



        protected virtual IResultManager GetResultManager( int scenarioID )

        {

            // The result manager comes from the scenario for the engine type name that the model
            // reports for it.
            IScenario scenario = (IScenario) ScenarioManager.Element( scenarioID );

            string numericalEngineTypeName = m_usercontrolmodel.GetNumericalEngineTypeName( Project, scenarioID );

            return scenario.ResultManager( numericalEngineTypeName );

        }



        protected virtual IResultDataConnection GetResultDataConnection( int scenarioID )

        {

            IDomainProject project = Project;

            IScenario scenario = (IScenario) project.ScenarioManager.Element( scenarioID );

            string numericalEngineTypeName = m_usercontrolmodel.GetNumericalEngineTypeName( Project, scenarioID );

            // The result data connection belongs to the numerical engine of the scenario's engine
            // type name.
            INumericalEngine numericalEngine = project.DomainDataSet.NumericalEngine( numericalEngineTypeName );

            return numericalEngine.ResultDataConnection;

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="generator"></param>

        /// <returns></returns>

        private IGraphReportSection NewGraphSection( IReportGenerator generator )

        {

            // Takes the chart type from the first series model, so the model needs at least one;
            // the section is 640 wide, scaled and without a page break.
            IGraphReportSection section = new XtraReportGraphSection( "Graph", TextManager.Current[ "Graph" ], generator, GraphModel.GraphSeriesModels[ 0 ].ChartType, GraphModel, false );

            section.AddPageBreak = false;

            section.CustomSize = false;

            section.Scale = true;

            section.GraphWidth=640;

            // After each report refresh, Graph_GraphRefreshed copies this chart's look to the
            // report chart.
            section.GraphRefreshed += new Syrofen.Framework.Support.GraphRefreshedEventHandler( Graph_GraphRefreshed );

            return section;

        }



        #region Chart Options Context Menu Handling Methods



        private void menuItemLegend_Click( object sender, EventArgs e )

        {

        }



        #endregion



        private void menuItemChartControlTitle_Click( object sender, System.EventArgs e )

        {

        }



        private void toolStripButtonHelp_Click( object sender, EventArgs e )

        {

            // Opens help topic "81250" as a topic-only window.
            HtmlHelp.ShowHelp( this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "81250" );

        }



        private void menuItemDetailedLabels_Click( object sender, EventArgs e )

        {

            // Both items are inverted, so they stay equal only if they were equal before;
            // UpdateSeriesLabels syncs both from the element.
            this.menuItemSettingsDetailedLabels.Checked = !this.menuItemSettingsDetailedLabels.Checked;

            this.menuItemChartControlDetailedLabels.Checked = !this.menuItemChartControlDetailedLabels.Checked;



            // The settings item's new state becomes the element's detailed labels flag, which the
            // chart and series labels then follow.
            this.GraphModel.GraphElement.IsDetailedLabels = this.menuItemSettingsDetailedLabels.Checked;

            this.chartControl.IsDetailedLabels = this.GraphModel.GraphElement.IsDetailedLabels;

            this.UpdateSeriesLabels();

        }



        /// <summary>
        /// Builds the chart's series again from the graph model and labels them.
        /// </summary>
        private void UpdateSeries()
        {
            // Nothing to rebuild before the chart or model exists.
            if ( chartControl == null || GraphModel == null ) return;
            // Redraws with the bottom axis toggle's state.
            chartControl.Refresh( toolStripButtonBottomAxisCheckBox.Checked );
            UpdateSeriesLabels();
        }

        /// <summary>
        /// Syncs both detailed labels menu items and the chart flag from the graph element, then
        /// sets every series' marks style.
        /// </summary>
        private void UpdateSeriesLabels()

        {

            // Runs only when the chart has series.
            if ( this.chartControl.Chart.Series.Count > 0 )

            {



                this.menuItemSettingsDetailedLabels.Checked = this.GraphModel.GraphElement.IsDetailedLabels;

                this.menuItemChartControlDetailedLabels.Checked = this.GraphModel.GraphElement.IsDetailedLabels;

                this.chartControl.IsDetailedLabels = this.GraphModel.GraphElement.IsDetailedLabels;



                for ( int i = 0; i < this.chartControl.Chart.Series.Count; i++ )

                {

                    // Detailed labels show label and value, otherwise only the value.
                    this.chartControl.Chart.Series[ i ].Marks.Style = ( this.GraphModel.GraphElement.IsDetailedLabels ) ? Steema.TeeChart.Styles.MarksStyles.LabelValue : Steema.TeeChart.Styles.MarksStyles.Value;

                }

            }

        }



        private void menuItemChartOptions_Click( object sender, EventArgs e )

        {

            this.OpenChartOptionsForm();

        }



        public void SaveTemplateToSettingsStream( bool saveAsDefault, bool restoreLabels )

        {

            chartControl.SaveTemplateToSettingsStream( saveAsDefault, restoreLabels );



            // New graph elements do not get the chart's settings stream.
            if ( !GraphModel.GraphElement.IsNewElement )

            {

                GraphModel.GraphElement.SettingsStream = chartControl.SettingsStream;

            }

        }



        /// <summary>
        /// Saves the current chart settings as the stored default for all graphs.
        /// </summary>
        private void menuItemSettingsSaveDefault_Click( object sender, EventArgs e )

        {

            this.SaveTemplateToSettingsStream( true, true );

            // Copies the whole stream from position 0 into a byte array, for example 1500 bytes
            // into a 1500-byte array, which becomes the manager's default and is stored.
            int dataSize = (int)chartControl.SettingsStream.Length;

            byte[] data = new byte[ dataSize ];

            chartControl.SettingsStream.Position = 0;

            chartControl.SettingsStream.Read( data, 0, dataSize );



            GraphModel.GraphElement.GraphElementManager.DefaultSettings = data;

            GraphModel.GraphElement.GraphElementManager.StoreDefaultSettings( UserControlModel.ApplicationDescription );



        }



        private void menuItemSettingsApplyDefault_Click( object sender, EventArgs e )

        {

            // Reloads the stored default into a fresh stream; with no default the stream stays
            // empty.
            GraphModel.GraphElement.GraphElementManager.ReadDefaultSettings( UserControlModel.ApplicationDescription );

            byte[] data = GraphModel.GraphElement.GraphElementManager.DefaultSettings;

            chartControl.SettingsStream = new System.IO.MemoryStream();

            if ( data != null ) chartControl.SettingsStream.Write( data, 0, data.Length );



            // A line chart's ClearSeriesOnInitialization is forced to true for the reload and
            // restored in finally; other chart types are untouched.
            bool tempClearSeriesOnInitialization = true;

            if ( chartControl is LineChartControl )

                tempClearSeriesOnInitialization = ( (LineChartControl) chartControl ).ClearSeriesOnInitialization;

            try

            {

                if ( chartControl is LineChartControl )

                    ( (LineChartControl) this.chartControl ).ClearSeriesOnInitialization = true;

                chartControl.Clear( true );



                chartControl.LoadTemplateFromSettingsStream();



                UpdateSeries();

                RefreshChartControl();



                // The time step line is moved back to the active scenario's time step after the
                // reload.
                IScenario scenario = (IScenario) Project.ScenarioManager.Element( Project.ScenarioManager.ActiveScenarioID );

                UpdateAnimationProgressLineValue( scenario.ActiveTimeStep );

            }

            finally

            {

                if ( chartControl is LineChartControl )

                    ( (LineChartControl) chartControl ).ClearSeriesOnInitialization = tempClearSeriesOnInitialization;

            }

        }



        private void menuItemSettingsRestoreDefault_Click( object sender, EventArgs e )

        {

            // Clears the chart and resets the stored defaults before loading the factory template.
            chartControl.Clear( true );

            GraphModel.GraphElement.GraphElementManager.ResetDefaultSettings( UserControlModel.ApplicationDescription );



            chartControl.LoadTemplateFromFactorySettingsStream();



            chartControl.SettingsStream = chartControl.FactorySettingsStream;



            // Copies the factory settings into a byte array that becomes the manager's default.
            int dataSize = (int)chartControl.SettingsStream.Length;

            byte[] data = new byte[ dataSize ];

            chartControl.SettingsStream.Position = 0;

            chartControl.SettingsStream.Read( data, 0, dataSize );



            GraphModel.GraphElement.GraphElementManager.DefaultSettings = data;



            // The graph element takes the restored settings so later refreshes keep them.
            GraphModel.GraphElement.SettingsStream = chartControl.SettingsStream;



            RefreshChartControl();

            UpdateSeries();



            // Repositions the time step line at the active time step.
            IScenario scenario = (IScenario) Project.ScenarioManager.Element( Project.ScenarioManager.ActiveScenarioID );

            UpdateAnimationProgressLineValue( scenario.ActiveTimeStep );

        }



        private void m_AnimationProgressLine_EndDragLine( object sender )

        {

            // Ignored when the animation model belongs to another project.
            if ( Project != m_ScenarioAnimationOptionsControlModel.AppModel.ProjectManager.CurrentProject ) return;



            // Turns the dropped line position into a time position, then into the scenario's time
            // step index.
            int startIdx = FindTimeStepIndexGivenProgressLinePosition();

            int ScenarioTimeStepIndex = ScenarioAnimationOptionsControlModel.TimeListViewEditorModel.GetTimeStepIndex( startIdx );



            int currentTimePosition = ScenarioAnimationOptionsControlModel.EditorModel.TimePosition;



            // Only a non-negative position changes the scenario's time step.
            if ( startIdx >= 0 )

            {

                ScenarioAnimationOptionsControlModel.EditorModel.ChangeScenarioTimeStep( ScenarioTimeStepIndex, false, 0, ScenarioAnimationOptionsControlModel.EditorModel.MaximumTimePosition, startIdx );

            }



            // Decides whether the drop actually moved the time position.
            bool isTimePositionChanged;

            if ( startIdx < 0 )

            {

                isTimePositionChanged = currentTimePosition != 0;

            }

            else

            {

                // Positions past the end are clamped; with a maximum of 10, a drop at 12 counts as
                // 10, and if the current position is 10 nothing changed.
                if ( startIdx > ScenarioAnimationOptionsControlModel.EditorModel.MaximumTimePosition ) startIdx = ScenarioAnimationOptionsControlModel.EditorModel.MaximumTimePosition;

                isTimePositionChanged = currentTimePosition != startIdx;

            }



            // An unchanged position snaps the line back to the active time step.
            if ( !isTimePositionChanged )

            {

                IScenario scenario = (IScenario) Project.ScenarioManager.Element( Project.ScenarioManager.ActiveScenarioID );

                int timeStepIndex = scenario.ActiveTimeStep;

                UpdateAnimationProgressLineValue( timeStepIndex ); // reset the progress line position to here

            }

        }



        /// <summary>
        /// Converts the line's bottom axis value into a time position, refined against the stored
        /// result times in the steady state case.
        /// </summary>
        private int FindTimeStepIndexGivenProgressLinePosition()

        {

            int maximumTimePosition = ScenarioAnimationOptionsControlModel.EditorModel.MaximumTimePosition;

            // Axis span per time position; with the axis running 0 to 24 and a maximum position of
            // 48 it is 0.5, and a line at 6.3 gives index 12 after truncation.
            double pixelsPerTimeStep = maximumTimePosition == 0 ? 0 : ( chartControl.Chart.Axes.Bottom.MaxXValue - chartControl.Chart.Axes.Bottom.MinXValue ) / maximumTimePosition;

            double progressLine = m_AnimationProgressLine.Value - chartControl.Chart.Axes.Bottom.MinXValue;

            int idx = (int) ( progressLine / pixelsPerTimeStep );



            // Refinement needs an open project and a non-negative index.
            if ( Project != null && Project.IsOpen && idx >= 0 )

            {

                IDomainProject project = Project;

                int scenarioID = project.ScenarioManager.ActiveScenarioID;

                IScenario scenario = (IScenario) project.ScenarioManager.Element( scenarioID );

                if ( scenario.ActiveTimeIncrement < 0 )

                {

                    // Steady state.  Find the closest time-step to the current animation indicator value

                    double secondsIntoSimulationAtAnimationLine = DetermineSecondsIntoSimulationAtAnimationLine();



                    // Reads the scenario's result times in seconds, opening the connection first
                    // if it is not active.
                    IResultDataConnection resultDataConnection = GetResultDataConnection( scenarioID );

                    double[] timeSteps = new double[ 0 ];

                    if ( resultDataConnection.HasResults( scenarioID ) )

                    {

                        if ( !resultDataConnection.IsActive( scenarioID ) ) resultDataConnection.Open( scenarioID );

                        timeSteps = resultDataConnection.TimeStepsInSeconds( scenarioID );

                    }

                    // Needs at least two result times.
                    if ( timeSteps.Length > 1 )

                    {

                        // An index at or past the last time returns the last index; with 5 times
                        // and index 4, 4 is returned.
                        if ( timeSteps.Length <= idx + 1 )

                        {

                            return timeSteps.Length - 1;

                        }

                        else

                        {

                            // When the time at the index is not after the line, the nearer of it
                            // and the next time is chosen, with a tie keeping the index; with
                            // times [0, 60, 120], line at 100 and index 1, 40 against 20 gives 2.
                            if ( timeSteps[ idx ] <= secondsIntoSimulationAtAnimationLine )

                            {

                                // If the next, "to the right", element is closer, then just

                                // add 1 to the index; else use the old index.

                                if ( timeSteps[ idx + 1 ] > secondsIntoSimulationAtAnimationLine )

                                {

                                    double diff1 = secondsIntoSimulationAtAnimationLine - timeSteps[ idx ];

                                    double diff2 = timeSteps[ idx + 1 ] - secondsIntoSimulationAtAnimationLine;

                                    if ( diff2 < diff1 ) ++idx;



                                    return idx;

                                }

                                else

                                {

                                    // When the next time is still not past the line, the index
                                    // moves right by one and is returned.
                                    ++idx;

                                }

                            }

                            else

                            {

                                // When the time at the index is past the line, the index moves
                                // left by one unless it is already 0.
                                if ( idx == 0 ) return idx;

                                else --idx; // go left a bit

                            }

                        }

                    }

                }

            }

            return idx;

        }



        /// <summary>
        /// Converts the line's axis value into seconds from the start of the simulation.
        /// </summary>
        private double DetermineSecondsIntoSimulationAtAnimationLine()

        {

            IGraphFieldDefinition timeFieldDefinition = GetTimeFieldDefinition();

            // No time field gives 0.
            if ( timeFieldDefinition == null ) return 0;

            double secondsIntoSimulationAtAnimationLine = double.NaN;

            if (timeFieldDefinition is TimeResultUnitizedGraphFieldDefinition)

            {

                TimeResultUnitizedGraphFieldDefinition timeResultUnitizedGraphFieldDefinition=(TimeResultUnitizedGraphFieldDefinition)timeFieldDefinition;

                NumericFormatter nf = timeResultUnitizedGraphFieldDefinition.NumericFormatterTime;

                // Calendar format: the OLE date is turned back into a DateTime and the simulation
                // start subtracted; a start at midnight and a line at 01:30 the same day give
                // 5400.
                if ( nf is Syrofen.Support.Units.DateTimeFormatter )

                {

                    if (nf.FormatCode=="d")

                    {

                        if (((DateTimeFormatter)nf).DateTimeFormat!=DateTimeFormats.Simulation)

                        {

                            DateTime dtc=DateTime.FromOADate(m_AnimationProgressLine.Value);



                            IGraphSeriesModel gsm = GetCurrentSeriesModel();

                            if ( gsm != null )

                            {

                                DateTime dt = GraphModel.GetSimulationStartDateTime( (int) gsm.Identifier.Value );

                                secondsIntoSimulationAtAnimationLine = dtc.Subtract( dt ).TotalSeconds;

                            }

                        }

                        else

                            secondsIntoSimulationAtAnimationLine=((DateTimeFormatter)nf).DoubleUnitFromDouble(Unit.Seconds, m_AnimationProgressLine.Value);





                    }

                

                }

                // When no special case applied, the value is converted from the formatter's
                // display unit to seconds; 2 in hours gives 7200.
                if ( double.IsNaN( secondsIntoSimulationAtAnimationLine ) ) secondsIntoSimulationAtAnimationLine = Unit.Seconds.ConvertFrom( m_AnimationProgressLine.Value, nf.DisplayUnit );

            }

            else

            {

                // Other time fields are read as hours; 1.5 gives 5400.
                secondsIntoSimulationAtAnimationLine=m_AnimationProgressLine.Value * 60 * 60;

            }



            return secondsIntoSimulationAtAnimationLine;

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void buttonOptions_Click( object sender, System.EventArgs e )

        {

            OpenOptionsForm();

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void toolBar_ButtonClick( object sender, ToolBarButtonClickEventArgs e )

        {

            // Only the "PersistGraph" tag has an action.
            string buttonTag = (string) e.Button.Tag;

            switch ( buttonTag )

            {

                case "PersistGraph":

                    PersistGraphAction();

                    break;



            }

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void menuItemChartControlZoomExtents_Click( object sender, EventArgs e )

        {

            // Undoes the chart's zoom.
            chartControl.Chart.Zoom.Undo();

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void menuItemChartControlZoom_Click( object sender, System.EventArgs e )

        {

        }





        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void menuItemGraphSeriesOptions_Click( object sender, System.EventArgs e )

        {

            OpenOptionsForm();

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="aobject"></param>

        /// <param name="e"></param>

        private void menuItemObservedData_Click( object aobject, System.EventArgs e )

        {

            OpenObservedData();

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="aobject"></param>

        /// <param name="e"></param>

        private void menuItemAxisOptions_Click( object aobject, System.EventArgs e )

        {

            OpenAxisOptions();

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void BottomAxisCheckBox_Click( object sender, System.EventArgs e )

        {

        	// Sets the bottom axis visibility straight from the toggle's state.
        	this.chartControl.Chart.Axes.Bottom.Visible = this.toolStripButtonBottomAxisCheckBox.Checked;

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void NewItemSelectedHandlingMethod( object sender, NewItemSelectedEventArgs e )

        {

            

            //Check to see if conditions have changed, if they have, update the combobox

            if ( TimeStepTimes == null || TimeStepTimes.Length == 0 )

            { 

                // No time steps means nothing can be graphed over time.
                AmbiguousSelection();

            }

            else if (ChartType == ChartType.Line && TimeStepTimes != null && TimeStepTimes.Length == 1 )

            {

                // A line chart needs more than one time step.
                AmbiguousSelection();

            }

                else

            {

                // Non-null arguments carry one selected element; null arguments mean several were
                // selected.
                if ( e != null )

                { 

                    if ( chartControl != null )

                        chartControl.Chart.Legend.Visible = false;







                    // The selection map is stored and the multi-select flag cleared; the loop
                    // leaves the last key as the graphed element.
                    m_SelectedElementIdsTypeIds = e.ElInfoDict;

                    m_multipleElementsSelected = false;



                    foreach ( int key in e.ElInfoDict.Keys )

                    {

                        m_QGElementId = key;

                        m_QGElementTypeID = e.ElInfoDict[ key ];

                    }



                    // After a project change, the chart's model is cleared and the new element
                    // gets the project's data set and only the active scenario.
                    if ( projectHasChanged )

                    {

                        projectHasChanged = false;



                        chartControl.GraphModel = null;



                        IDomainDataSet DataSet = Project.DomainDataSet;

                        IDomainElementManager dem = DataSet.DomainElementManager( m_QGElementTypeID );

                        GraphElement graphElement = new GraphElement( 0, ( (ProjectBase) Project ).GraphElementManager, Project.NumericPresentationManager, DataSet );

                        graphElement.SettingsStream = null;



                        chartControl.LoadTemplateFromFactorySettingsStream();



                        HmIDCollection scenarioIdCollection = new HmIDCollection();

                        scenarioIdCollection.Add( Project.ScenarioManager.ActiveScenarioID );



                        GraphModel = (DomainGraphModel) GraphViewerControlModel.NewGraphModel(graphElement);



                        GraphModel.UpdateDomainDataSet( DataSet );



                        GraphModel.GraphElement = graphElement;

                        GraphModel.GraphElement.UpdateScenario( scenarioIdCollection );

                    }

                    else

                    {



                        // Otherwise a new element with factory chart settings replaces the model.
                        IDomainDataSet DataSet = Project.DomainDataSet;

                        IDomainElementManager dem = DataSet.DomainElementManager( m_QGElementTypeID );

                        GraphElement graphElement = new GraphElement( 0, ( (ProjectBase) Project ).GraphElementManager, Project.NumericPresentationManager, DataSet );

                        graphElement.SettingsStream = null;



                        chartControl.LoadTemplateFromFactorySettingsStream();

                        GraphModel = (DomainGraphModel) GraphViewerControlModel.NewGraphModel( graphElement );

                    }



                    // Loads the common fields of the element's type before the field match.
                    m_usercontrolmodel.UpdateCommonFields( m_QGElementTypeID );





                    // Fills SelectedFields and the checked fields from the default field's key,
                    // which ConfigureGraphRange and ApplyUserRange read below.
                    MatchToComboSelection( e.DefaultField.CommonField.Value.Key );



                    m_fieldDefinitionControl.Visible = true;



                    m_fieldDefinitionControl.BringToFront();

                    // The combo is refreshed only when visible, and failures of that refresh are
                    // swallowed.
                    if ( Visible && m_fieldDefinitionControl.Visible )

                    {

                        try { m_fieldDefinitionControl.RefreshControls(); }

                        catch { }

                    }



                    // The field view replaces the ambiguous label and the saved graph label.
                    labelAmbiguousSelection.Visible = false;

                    labelAmbiguousSelection.SendToBack();



                    labelGraphLabel.Visible = false;

                    labelGraphLabel.Text = string.Empty;



                    toolStripButtonOpenGraph.Visible = true;

                    quickAttributeSelectionUserControl.Visible = true;

                    buttonShowContextMenu.Visible = true;



                    // Creates the Y axis settings entry for the default field if it has none.
                    ConfigureGraphRange( e.DefaultField );



                    // The model is updated with the selection before the range, chart, series,
                    // field list and time step line are rebuilt.
                    GraphModel.Update(m_SelectedElementIdsTypeIds );



                    SparklineSettings settings=ApplyUserRange();

                    

                    RefreshChartControl();



                    UpdateSeries();



                    LoadFieldOptionsButton();

                    InitializeAnimationIndicator();



                    NoAmbiguousSelection();



                    if ( chartControl != null )

                        chartControl.Chart.Legend.Visible = false;



                    // Syncs the Y axis toolbar with the settings ApplyUserRange returned.
                    UpdateUISettings(settings);



                    // Shows the Y axis controls that a saved graph preview hides.
                    toolStripButtonSpecifyYAxisLimits.Visible = true;

                    toolStripSeparator1.Visible = true;

                    toolStripSplitButtonYAxisLimits.Visible = true;

                    toolStripSeparator2.Visible = true;

                    BuildTitle();



                }

                else

                {



                    // The element is detached first, since after ChartGraphModel is cleared
                    // GraphModel reads null from the chart.
                    if ( GraphModel != null )

                    {

                        //ensuring no resets during other operations

                        GraphModel.GraphElement=null;

                        // Assigning null through GraphModel leaves the chart's model in place; the
                        // next assignment through ChartGraphModel clears it.
                        GraphModel = null;

                    }



                    ChartGraphModel = null;

                    // Makes Update show the ambiguous message until the next valid selection.
                    m_multipleElementsSelected = true;



                    AmbiguousSelection();

                    // A multi-select is not forwarded to NewItemSelected subscribers.
                    return;

                }

                // Forwarded only after a single element has been graphed.
                if ( NewItemSelected != null ) NewItemSelected( this, e );

            }

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void ProjectChangedHandlingMethod( object sender, ProjectEventArgs e )

        {

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void ProjectOpenedHandlingMethod( object sender, ProjectEventArgs e )

        {

            // Takes the opened project and follows its format changes, then shows the ambiguous
            // message and flags the next selection for the fuller rebuild.
            Project = (IDomainProject) e.Project;

            Project.NumericPresentationManager.FormatChanged += new FormatChangeHandler( NumericPresentationManager_FormatChanged );



            AmbiguousSelection();

            projectHasChanged = true;

        }



        void NumericPresentationManager_FormatChanged( object aobject, FormatChangeEventArgs afea )

        {

            // A numeric format change redraws the chart so values and axes use the new format.
            RefreshChartControl();

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="apea"></param>

        private void UpdateInternalCaches( ProjectEventArgs apea )

        {

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="e"></param>

        public void HandleProjectChanged( ProjectEventArgs e )

        {

            // The format handler moves from the old project to the new one around the switch.
            if ( Project != null && Project.IsOpen && Project.NumericPresentationManager != null ) Project.NumericPresentationManager.FormatChanged -= new FormatChangeHandler( NumericPresentationManager_FormatChanged );

            // Ignored for null; the next line clears the chart's model.
            GraphModel = null;

            chartControl.GraphModel = null;



            // The binding is dropped before InitializeBindings rebinds the combo for the new
            // project.
            m_fieldDefinitionControl.FieldDefinition = null;



            // Selection and cached times of the old project are discarded.
            m_SelectedElementIdsTypeIds = null;

            TimeStepTimes = null;



            Project = (IDomainProject) e.Project;

            if ( Project != null && Project.IsOpen && Project.NumericPresentationManager != null ) Project.NumericPresentationManager.FormatChanged += new FormatChangeHandler( NumericPresentationManager_FormatChanged );



            InitializeBindings();



            // Loads the time step times of the new project's active scenario.
            UpdateWithNewTimeSteps( ( (IDomainProject) e.Project ).DomainDataSet.ScenarioManager.ActiveScenarioID );



            AmbiguousSelection();

            // The next selection rebuilds the graph element against the new project.
            projectHasChanged = true;



        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void ProjectClosedHandlingMethod( object sender, ProjectEventArgs e )

        {

            // Unhooks the format handler before the project reference is dropped.
            if ( Project != null && Project.NumericPresentationManager != null ) Project.NumericPresentationManager.FormatChanged -= new FormatChangeHandler( NumericPresentationManager_FormatChanged );



            Project = null;



            // Ignored for null; the next line clears the chart's model.
            GraphModel = null;

            chartControl.GraphModel = null;



            m_fieldDefinitionControl.FieldDefinition = null;



            // Selection and cached times are discarded so nothing refers to the closed project.
            m_SelectedElementIdsTypeIds = null;

            TimeStepTimes = null;



            AmbiguousSelection();



            // The next selection does the fuller rebuild.
            projectHasChanged = true;

        }



        #region m_fieldDefinitionControl EventHandlers

        /// <summary>

        /// Event handling method for a committed field selection.

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void m_fieldDefinitionControl_ComboSelectionCommitted( object sender, ComboSelectionCommittedEventArgs e )

        {

            //updates the underlying model for cross panel persistance when we switch panels

            QuickGraphCommonField value = (QuickGraphCommonField) e.Value;

            // Persists the chosen field as the new default, rebuilds SelectedFields for it and
            // ensures its Y axis settings entry.
            m_usercontrolmodel.UpdateNewDefault( value );

            MatchToComboSelection( value.CommonField.Value.Key );

            ConfigureGraphRange(  value );



            // The model is updated before the user range is applied, the toolbar synced and the
            // chart redrawn.
            GraphModel.Update();

            UpdateUISettings(ApplyUserRange());

            RefreshChartControl();

            UpdateSeries();

        }





        /// <summary>

        /// Event handling method for launching the quick attribute analyzer

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void quickAttributeSelectionUserControl_SelectionEnded( object sender, QuickAttributeSelectionEventArgs e )

        {

            // Takes the field name up to its first underscore, so "Ab_Cd" gives "Ab"; a name
            // without one gives an empty string.
            string leftStrToParse = "";

            for ( int i = 0; i < e.Field.Name.Length; i++ )

            {

                if ( e.Field.Name[ i ] == '_' )

                {

                    leftStrToParse = e.Field.Name.Substring( 0, i );

                    break;

                }

            }

            // A common field keyed by the field's label, holding its name and that prefix.
            QuickGraphCommonField newquickgraphdefault

                = QuickGraphCommonField.NewCommonField( m_QGElementTypeID, new KeyValuePair<string, KeyValuePair<string, string>>(

                e.Field.Label, new KeyValuePair<string, string>( e.Field.Name, leftStrToParse ) ) );



            m_usercontrolmodel.UpdateNewDefault( newquickgraphdefault );

            // Runs while SelectedFields still holds the previous field, whose count decides
            // whether a settings entry is made.
            ConfigureGraphRange( newquickgraphdefault );



            string fieldName = e.Field.Label;



            // The combo's definition must be a ChoiceFieldDefinition; a label already among the
            // choices is not added again.
            IList fieldChoices = ( (ChoiceFieldDefinition) m_fieldDefinitionControl.FieldDefinition ).Choices;

            bool insertChoice = false;

            foreach ( DictionaryEntryEx item in fieldChoices )

            {

                if ( item.Key.Equals( fieldName ) )

                    insertChoice = true;

            }



            // New field so update the choices

            if ( !insertChoice )

                fieldChoices.Add( new DictionaryEntryEx( fieldName, newquickgraphdefault ) );



            // Selects the new field and assigns the definition to the control again so it rereads
            // the updated Value.
            m_fieldDefinitionControl.FieldDefinition.Value = newquickgraphdefault;

            m_fieldDefinitionControl.FieldDefinition = m_fieldDefinitionControl.FieldDefinition;



            // SelectedFields is replaced by the picked field alone under the current element type.
            SelectedFields = new Dictionary<int, FieldCollection>();

            SelectedFields[m_QGElementTypeID] = new FieldCollection (new IField[] { e.Field });



            // The graph element's checked fields follow SelectedFields before the model update and
            // redraw.
            GraphModel.GraphElement.UpdateCheckedFields( SelectedFields );

            GraphModel.Update(m_SelectedElementIdsTypeIds );

            RefreshChartControl();

            UpdateSeries();

        }





        #endregion



        #region m_usercontrolmodel_ElementsChanged





        private void m_usercontrolmodel_ElementsChanged( object sender, DomainElementsChangedEventArgs e )

        {

            // Only changes to the graphed element's type are handled.
            if ( e.ElementTypeID == m_QGElementTypeID )

            {

                if ( e.ElementChangeType == ElementChangeType.ElementsModified )

                {

                    // A single modified element rebuilds the title only if it is the graphed one;
                    // several modified elements rebuild it in any case.
                    if ( e.ElementIds.Count == 1 )

                    {

                        if ( e.ElementIds[ 0 ] == m_QGElementId )

                        {

                            this.BuildTitle();

                        }

                    }

                    else

                    {

                        this.BuildTitle();

                    }

                }

                else if ( e.ElementChangeType == ElementChangeType.ElementsRemoved )

                {

                    // Removing the graphed element shows the ambiguous message.
                    foreach ( int id in e.ElementIds )

                    {

                        if ( m_QGElementId == id )

                        {

                            AmbiguousSelection();

                        }

                    }

                }

            }

        }





        #endregion



        #region m_fieldDefinitionControl PositionChanged Event handling method



        /// <summary>

        /// 

        /// </summary>

        /// <param name="aobject"></param>

        /// <param name="apea"></param>

        protected void QuickGraphEditorModel_PositionChanged( object aobject, PositionEventArgs apea )

        {

            // The first notification only clears the flag; later ones refresh the combo when it is
            // visible, swallowing refresh failures.
            if ( !m_boolSkipRefresh )

            {

                if ( Visible && m_fieldDefinitionControl.Visible )

                {

                    try { m_fieldDefinitionControl.RefreshControls(); }

                    catch { }

                }

            }

            m_boolSkipRefresh = false;



        }



        #endregion



        #region Interpolate Help



        /// <summary>

        /// Draws a marker where each line series crosses the animation progress line.

        /// </summary>

        /// <param name="g"></param>

        private void RefreshColorLineMarkers( Graphics3D g )

        {

            // Ignored when the animation model belongs to another project.
            if ( Project != m_ScenarioAnimationOptionsControlModel.AppModel.ProjectManager.CurrentProject ) return;



            int maximumTimePosition = ScenarioAnimationOptionsControlModel.EditorModel.MaximumTimePosition;

            // Same axis span per time position as in FindTimeStepIndexGivenProgressLinePosition;
            // zero, infinite or NaN spans draw nothing.
            double pixelsPerTimeStep = maximumTimePosition == 0 ? 0 : ( chartControl.Chart.Axes.Bottom.MaxXValue - chartControl.Chart.Axes.Bottom.MinXValue ) / maximumTimePosition;

            if ( pixelsPerTimeStep <= 0 || double.IsInfinity( pixelsPerTimeStep ) || double.IsNaN( pixelsPerTimeStep ) ) return;



            if ( chartControl.Chart.Series.Count < 1 ) return;



            if ( m_AnimationProgressLine == null ) return;



            // Screen x position of the time step line.
            int lineScreenLocation = chartControl.Chart.Axes.Bottom.CalcXPosValue( m_AnimationProgressLine.Value );



            g.Brush.Visible = true;

            g.Brush.Solid = true;



            int yPos;



            for ( int i = 0; i < chartControl.Chart.Series.Count; i++ )

            {

                // Only line series get a marker.
                if ( chartControl.Chart.Series[ i ] is Line )

                {

                    // A NaN result, for series without usable points, draws nothing.
                    double interpolatedValue = InterpolateLineSeries( chartControl.Chart.Series[ i ] as Line, m_AnimationProgressLine.Value );



                    if ( !double.IsNaN( interpolatedValue ) )

                    {

                        yPos = chartControl.Chart.Series[ i ].GetVertAxis.CalcYPosValue( interpolatedValue );

                        g.Brush.Color = chartControl.Chart.Series[ i ].Color;

                        // An 8 by 8 circle centred on the crossing; a crossing at (200, 150) draws
                        // in the rectangle at (196, 146).
                        g.Ellipse( new Rectangle( lineScreenLocation - 4, yPos - 4, 8, 8 ) );

                    }

                }

            }

        }





        #endregion



        #endregion



        #region Included for Help



        /// <summary>

        /// Returns last Y at X if existing, otherwise, interpolates one.

        /// </summary>

        /// <param name="series"></param>

        /// <param name="firstindex"></param>

        /// <param name="lastindex"></param>

        /// <param name="xvalue"></param>

        /// <returns></returns>

        public static double InterpolateLineSeries( Line series, int firstindex, int lastindex, double xvalue )

        {

            // Find index

            int index = firstindex;

            // Finds the first point between firstindex and lastindex whose x is past xvalue; an
            // index of -1 stops the search at once, and no match leaves lastindex + 1.
            for ( ; index <= lastindex; index++ )

            {

                // With x values [0, 10, 20], xvalue 15 and range 0 to 2, the search stops at index
                // 2.
                if ( index == -1 || series.XValues.Value[ index ] > xvalue )

                {

                    break;

                }

            }

            // end



            // Security

            if ( index < 1 ) index = 1;

            else if ( index >= series.Count ) index = series.Count - 1;



            // After clamping to 1 through Count - 1, a single-point series ends at index 0 and
            // returns NaN below.
            if ( series.XValues.Count < ( index + 1 ) || !( series.XValues.Count > ( index - 1 ) ) )

                return double.NaN;



            // Needs a point before the index to interpolate.
            if ( ( index - 1 ) < 0 ) return double.NaN;



            // end



            // Interpolation

            double xrange = series.XValues[ index ] - series.XValues[ index - 1 ];

            // Interpolates along the segment before the index: continuing the example, y1 + (y2 -
            // y1) * 5 / 10; an xvalue past the last point is extrapolated along the last segment.
            double yrange = series.YValues[ index ] - series.YValues[ index - 1 ];



            // Two points with equal x give 0.
            if ( xrange != 0 )

                return ( ( yrange * ( xvalue - series.XValues[ index - 1 ] ) ) / xrange ) + series.YValues[ index - 1 ];

            else

                return 0;

            // end

        }





        /// <summary>

        /// Interpolates the Y value at the given X over the visible points of the series.

        /// </summary>

        /// <param name="series"></param>

        /// <param name="xvalue"></param>

        /// <returns></returns>

        public static double InterpolateLineSeries( Line series, double xvalue )

        {

            // NaN when the series has no visible points; otherwise interpolates over the visible
            // range.
            if ( series.FirstVisibleIndex < 0 || series.LastVisibleIndex < 0 )

                return double.NaN;



            return InterpolateLineSeries( series, series.FirstVisibleIndex, series.LastVisibleIndex, xvalue );

        }





        #endregion





        /// <summary>

        /// Copies the settings of this chart to the refreshed report chart.

        /// </summary>

        /// <param name="chart"></param>

        private void Graph_GraphRefreshed( object chart )

        {

            // Loads the template that was saved at the same moment the graph is refreshed

            string tempName = System.IO.Path.GetTempFileName();

            // The template goes through a temp file, which is deleted in finally even if the load
            // fails.
            try

            {

                // Saves this chart's template and loads it into the report chart.
                chartControl.Chart.Export.Template.Save( tempName );

                ( (ChartControl) chart ).Chart.Import.Template.Load( tempName );

            }

            finally

            {

                if ( System.IO.File.Exists( tempName ) ) System.IO.File.Delete( tempName );

            }



            ( (ChartControl) chart ).MergeChart = false;



            ( (ChartControl) chart ).Chart.BackColor = chartControl.Chart.BackColor;



            // Updates the model before the report chart redraws.
            GraphModel.Update();



            ( (System.Windows.Forms.Control) (ChartControl) chart ).Refresh();



            // For bar and scatter graphs the series labels of this control's chart are refreshed.
            if ( GraphModel.GraphElement.ChartType == ChartType.Bar || GraphModel.GraphElement.ChartType == ChartType.Scatter )

            {

                UpdateSeriesLabels();

            }



            // Axis start and end positions are copied only when both charts have the same number
            // of axes; the report chart's tools are then cleared.
            if ( ( (ChartControl) chart ).Chart.Axes.Count == chartControl.Chart.Axes.Count )

                for ( int count = 0; count < ( (ChartControl) chart ).Chart.Axes.Count; count++ )

                {

                    ( (ChartControl) chart ).Chart.Axes[ count ].StartPosition = chartControl.Chart.Axes[ count ].StartPosition;

                    ( (ChartControl) chart ).Chart.Axes[ count ].EndPosition = chartControl.Chart.Axes[ count ].EndPosition;

                }



            ( (ChartControl) chart ).Chart.Tools.Clear();

        }



        /// <summary>

        /// 

        /// </summary>

        private void BuildTitle()

        {

            // Needs a graph element; a known element sends its type id, label and id, otherwise
            // zeros and an empty label.
            if ( GraphModel != null && GraphModel.GraphElement != null )

            {

                if ( m_QGElementTypeID > 0 && m_QGElementId > 0 )

                {

                    // Type name text is looked up from the standard name of the element type.
                    string ModelingElementTypeName = TextManager.Current[ StandardDomainElementTypeName.GetStandardDomainElementTypeName( m_QGElementTypeID ) ];

                    string elementLabel = string.Empty;





                    // A failed label lookup leaves the label empty.
                    try

                    {



                        elementLabel = (string) GraphModel.GraphElement.DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.All, m_QGElementTypeID ).GetValue( m_QGElementId );



                    }

                    catch { }







                    // Raised without a null check, so a subscriber is expected.
                    TitleUpdateRequested( this, new TitleUpdateRequestedEventArgs( m_QGElementTypeID, elementLabel, m_QGElementId ) );

                }

                else

                {

                    TitleUpdateRequested( this, new TitleUpdateRequestedEventArgs( 0, String.Empty, 0 ) );

                }

            }

        }



        /// <summary>
        /// Makes sure the selected field has a Y axis settings entry and syncs the limit button;
        /// SelectedFields must not be null.
        /// </summary>
        private void ConfigureGraphRange(  QuickGraphCommonField quickGraphCommonField )

        {

            //Determine which quickgraph menu is selected

            if ( SelectedFields.Contains( m_QGElementTypeID ) )

            {

                if ( SelectedFields[ m_QGElementTypeID ] != null )

                {

                    // One or two selected fields are handled the same way; other counts change
                    // nothing.
                    FieldCollection fieldCollection = (FieldCollection)SelectedFields[ m_QGElementTypeID ];

                    //Simple one field calculation, no adjustment, but reset range on load

                    if ( fieldCollection.Count == 1 )

                    {

                        // A missing entry starts with limits off and a range of 0 to 0.
                        if ( !( QuickGraphSettingsMap.ContainsKey( quickGraphCommonField ) ) )

                            QuickGraphSettingsMap.Add(

                                quickGraphCommonField, new SparklineSettings( false, false, false, false, 0, 0 ) );

                        // The limit button is checked only when the entry is enabled and has a
                        // minimum.
                        toolStripButtonSpecifyYAxisLimits.Checked = ( QuickGraphSettingsMap[ quickGraphCommonField ].isEnabled && QuickGraphSettingsMap[ quickGraphCommonField ].isMinValueSpecified );



                        // Writes a trace line at the Always level.
                        TraceLibrary.WriteLine( HmTraceLevel.Always, chartControl, "ConfigureGraphRange" );

                    }

                    else if ( fieldCollection.Count == 2 )

                    {

                        // Same entry creation as for one field.
                        if ( !( QuickGraphSettingsMap.ContainsKey( quickGraphCommonField ) ) )

                            QuickGraphSettingsMap.Add(

                                quickGraphCommonField, new SparklineSettings( false, false, false, false, 0, 0 ) );



                        // Same button rule as for one field.
                        toolStripButtonSpecifyYAxisLimits.Checked = ( QuickGraphSettingsMap[ quickGraphCommonField ].isEnabled && QuickGraphSettingsMap[ quickGraphCommonField ].isMinValueSpecified );



                        TraceLibrary.WriteLine( HmTraceLevel.Always, chartControl, "ConfigureGraphRange" );

                    }

                }

            }

        }



        /// <summary>

        /// 

        /// </summary>

        private IDictionary<QuickGraphCommonField, SparklineSettings> QuickGraphSettingsMap

        {

            get

            {

                // Per-field Y axis settings, shared by the range, toolbar and form methods.
                return m_settingsMap;

            }

        }



        /// <summary>

        /// 

        /// </summary>

        private QuickGraphRangeSettingsEditorModel ActiveQuickGraphSettingsEditorModel

        {

            // Read by the full and quick range menu handlers.
            get;

            set;

        }



        /// <summary>

        /// Matches the translated field name to combo selection in the drop down list

        /// </summary>

        /// <param name="fieldName"></param>

        private void MatchToComboSelection( string fieldName )

        {

            // Rebuilds SelectedFields from a field name and writes it into the graph element's
            // checked fields.
            GraphElement graphElement = GraphModel.GraphElement;

            IDomainDataSet dds = graphElement.DomainDataSet;



            IDomainElementManager dem = dds.DomainElementManager( m_QGElementTypeID );

            IField selectedField = null;

            FieldCollection selectedFields = new FieldCollection();

            // SelectedFields is replaced on every call.
            SelectedFields=new Dictionary<int, FieldCollection>();



            // "<All>", matched ignoring case, selects every unitized result field listed by the
            // link type's quick graph settings.
            if ( fieldName.Equals( "<All>", StringComparison.OrdinalIgnoreCase ) )

            {

                foreach ( QuickGraphSettings quickGraphSettingsEntry in GraphViewerControlModel.QuickGraphSettingsManager.Elements() )

                {

                    if (quickGraphSettingsEntry.ElementTypeID==LinkElementTypeID)

                    {

                        List<string> quickGraphSettingsCompatible = new List<string>();

                        // Collects the common field keys of that settings entry.
                        foreach ( DictionaryEntryEx dictionary in quickGraphSettingsEntry.CommonFieldsList )

                            quickGraphSettingsCompatible.Add( ( (QuickGraphCommonField) dictionary.Value ).CommonField.Value.Key );



                        foreach ( IField field in dem.SupportedResultFields() )

                        {

                            if ( field is IUnitizedField && quickGraphSettingsCompatible.Contains( field.Name ) )

                                selectedFields.Add( field );

                        }

                        // Each matching settings entry overwrites the collection stored under the
                        // current type.
                        SelectedFields[ m_QGElementTypeID ] = selectedFields;

                    }

                }

            }

            else

            {



                // Result fields are searched first, then all supported fields, by name ignoring
                // case; the first match wins.
                foreach ( IField field in dem.SupportedResultFields() )

                {

                    if ( field.Name.Equals( fieldName, StringComparison.OrdinalIgnoreCase ) )

                    {

                        selectedField = field;

                        break;

                    }

                }



                if ( selectedField == null )

                {

                    foreach ( IField field in dem.SupportedFields() )

                    {

                        if ( field.Name.Equals( fieldName, StringComparison.OrdinalIgnoreCase ) )

                        {

                            selectedField = field;

                            break;

                        }

                    }

                }



                // No match leaves SelectedFields empty, so the checked fields are cleared.
                if ( selectedField != null )

                    SelectedFields[ m_QGElementTypeID ] = new FieldCollection(new IField[]{selectedField});

            }



            graphElement.UpdateCheckedFields( SelectedFields );

        }



        /// <summary>

        /// 

        /// </summary>

        public void NoAmbiguousSelection()

        {

            // Hides the ambiguous label and rebuilds the title.
            labelAmbiguousSelection.Visible = false;

            labelAmbiguousSelection.SendToBack();

            BuildTitle();

        }





        /// <summary>

        /// Asks the user to make a unambigious selection; displaying a message to the user.

        /// </summary> 

        public void AmbiguousSelection()

        {

            // Covers the chart with the ambiguous label.
            labelAmbiguousSelection.Visible = true;

            labelAmbiguousSelection.BringToFront();

            TitleUpdateRequestedEventArgs ev = null;

            // Raises the title request with null arguments, unlike Update's reset with zeros and
            // an empty label.
            TitleUpdateRequested( this, ev );

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="scenarioChangedEventArgs"></param>

        private void OnScenarioChanged( ScenarioChangedEventArgs scenarioChangedEventArgs )

        {

            if ( this.ScenarioChanged != null )

                ScenarioChanged( this, scenarioChangedEventArgs );

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="afterScenarioChangedEventArgs"></param>

        private void OnAfterScenarioChanged( AfterScenarioChangedEventArgs afterScenarioChangedEventArgs )

        {

            if ( this.AfterScenarioChanged != null )

                AfterScenarioChanged( this, afterScenarioChangedEventArgs );

        }





        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void toolStripButtonOpenGraph_Click( object sender, EventArgs e )

        {

            // Opens the current selection as a new graph.
            PersistGraphAction();

        }



        /// <summary>

        /// 

        /// </summary>

        /// <param name="sender"></param>

        /// <param name="e"></param>

        private void buttonShowContextMenu_Click( object sender, EventArgs e )

        {

            // Opens the attribute picker as if it had been clicked.
            this.quickAttributeSelectionUserControl.PerformClick( sender, e );

        }



        #region Private Properties



        /// <summary>

        /// Gets or sets the IsChangingScenario property

        /// </summary>

        private bool IsChangingScenario

        {

            get;

            set;

        }

        #endregion



        #region Public Properties



        /// <summary>
        /// Set only in the constructor; decides the chart class, the hidden toolbar buttons and
        /// which events are hooked.
        /// </summary>
        public ChartType ChartType

        {

            get;

            private set;

        }





        /// <summary>

        /// 

        /// </summary>

        public IDomainProject Project

        {

            get { return m_project; }

            set { m_project = value; }

        }



        /// <summary>

        /// 

        /// </summary>

        protected bool IsProjectActive

        {

            get { return m_IsProjectActive; }

            set { m_IsProjectActive = value; }

        }



        /// <summary>

        /// 

        /// </summary>

        protected ScenarioAnimationOptionsControlModel ScenarioAnimationOptionsControlModel

        {

            get

            {

                return m_ScenarioAnimationOptionsControlModel;

            }

            set

            {

                m_ScenarioAnimationOptionsControlModel = value;

            }

        }



        /// <summary>

        /// 

        /// </summary>

        protected IScenarioManager ScenarioManager

        {

            get

            {

                // Null when there is no project or it is closed.
                if ( Project == null ) return null;

                if ( !Project.IsOpen ) return null;

                return Project.DomainDataSet.ScenarioManager;

            }

        }



        /// <summary>

        /// 

        /// </summary>

        public double[] TimeStepTimes

        {

            // A null cache with an open project is reloaded on read; after BeforeScenarioChanged
            // clears it, the next read loads the active scenario's times.
            get

            {

                if ( m_TimeStepTimes == null && ScenarioManager != null )

                    UpdateWithNewTimeSteps( ScenarioManager.ActiveScenarioID );

                return m_TimeStepTimes;

            }

            private set

            {

                m_TimeStepTimes = value;

            }

        }



        #endregion



        private void fullRangeToolStripMenuItem_Click( object sender, EventArgs e )

        {

            IBindingFieldDefinition fieldDefinition = m_fieldDefinitionControl.FieldDefinition;

            QuickGraphCommonField commonField = (QuickGraphCommonField) fieldDefinition.Value;

            // Asks the active range editor model to compute the range;
            // quickRangeToolStripMenuItem_Click passes true instead of false.
            ActiveQuickGraphSettingsEditorModel.CalculateRange( false );

        }



        private void quickRangeToolStripMenuItem_Click( object sender, EventArgs e )

        {

            IBindingFieldDefinition fieldDefinition = m_fieldDefinitionControl.FieldDefinition;

            QuickGraphCommonField commonField = (QuickGraphCommonField) fieldDefinition.Value;

            ActiveQuickGraphSettingsEditorModel.CalculateRange( true );

        }

        #region ToolBar Menu Item Events



        private void toolStripButtonBottomAxisCheckBox_CheckedChanged( object sender, EventArgs e )

        {

            // Checked shows image 2 and the hide tooltip, unchecked shows image 3 and the show
            // tooltip.
            toolStripButtonBottomAxisCheckBox.ImageIndex = toolStripButtonBottomAxisCheckBox.Checked ? 2 : 3;

            if ( toolStripButtonBottomAxisCheckBox.Checked )

                toolStripButtonBottomAxisCheckBox.ToolTipText = TextManager.Current[ "toolStripButtonBottomAxisCheckBox_Hide" ];

            else

                toolStripButtonBottomAxisCheckBox.ToolTipText = TextManager.Current[ "toolStripButtonBottomAxisCheckBox_Show" ];





            // The redraw passes the toggle's state to the chart.
            RefreshChartControl();

        }



        private void toolStripButtonSpecifyYAxisLimits_Click( object sender, EventArgs e )

        {

            // Reads the settings of the selected field, which ConfigureGraphRange adds; a field
            // without an entry throws KeyNotFoundException.
            QuickGraphCommonField commonField = (QuickGraphCommonField) m_fieldDefinitionControl.FieldDefinition.Value;

            SparklineSettings commonFieldSettings = QuickGraphSettingsMap[ commonField ];



            // CheckOnClick has already toggled the state when this runs.
            if ( toolStripButtonSpecifyYAxisLimits.Checked )

            {

                // The settings object is changed in place, so the map entry changes with it;
                // switching on opens the settings form.
                commonFieldSettings.isEnabled = true;

                commonFieldSettings.isMinValueSpecified = true;

                OpenQuickGraphSettingsForm();

            }

            else

            {

                // Switching off clears both flags, reapplies the range and redraws.
                commonFieldSettings.isEnabled = false;

                commonFieldSettings.isMinValueSpecified = false;

                ApplyUserRange();

                RefreshChartControl();

            }



            // Syncs both controls and the tooltip with the new state.
            UpdateUISettings( commonFieldSettings );



        }



        /// <summary>
        /// Same handling as the toolbar button, driven by the drop-down item's check state.
        /// </summary>
        private void specifyYAxisLimitsToolStripMenuItem_Click( object sender, EventArgs e )

        {

            QuickGraphCommonField commonField = (QuickGraphCommonField) m_fieldDefinitionControl.FieldDefinition.Value;

            SparklineSettings commonFieldSettings = QuickGraphSettingsMap[ commonField ];



            if ( specifyYAxisLimitsToolStripMenuItem.Checked )

            {

                commonFieldSettings.isEnabled = true;

                commonFieldSettings.isMinValueSpecified = true;

                OpenQuickGraphSettingsForm();

            }

            else

            {

                commonFieldSettings.isEnabled = false;

                commonFieldSettings.isMinValueSpecified = false;

                ApplyUserRange();

                RefreshChartControl();

            }

            UpdateUISettings( commonFieldSettings );

        }



        private void UpdateUISettings( SparklineSettings settings )

        {

            // No settings: both controls unchecked and the short tooltip.
            if ( settings == null )

            {

                toolStripButtonSpecifyYAxisLimits.Checked = false;

                specifyYAxisLimitsToolStripMenuItem.Checked = false;

                toolStripButtonSpecifyYAxisLimits.ToolTipText =

                    TextManager.Current[ toolStripButtonSpecifyYAxisLimits.Name + "Tooltip" ];

            }

            else

            {

                // Active limits show the update item, check both controls and put the minimum and
                // maximum in the tooltip.
                if ( settings.isEnabled && settings.isMinValueSpecified )

                {

                    updateYAxisLimitsToolStripMenuItem.Visible = true;

                    specifyYAxisLimitsToolStripMenuItem.Checked = true;

                    toolStripButtonSpecifyYAxisLimits.Checked = true;



                    // Uses the first selected field of the current type to pick the formatter and
                    // the storage unit.
                    IField field = ( (FieldCollection) SelectedFields[ m_QGElementTypeID ] )[ 0 ];

                    string numericFormatterName = ( (IDomainField) field ).FieldType.NumericFormatterName;

                    NumericFormatter numericFormatter = GraphViewerControlModel.AppModel.ProjectManager.CurrentProject.NumericPresentationManager[ numericFormatterName ];

                    Unit displayUnit = UnitConversionManager.Current.UnitAt( ( (IUnitizedField) field ).StorageUnitIndex );

                    NumericConversionHandler handler = new NumericConversionHandler( displayUnit, numericFormatter );



                    // Stored values are shown in view units, for example a maximum stored in
                    // seconds shown in hours.
                    string minValueAsString = handler.ViewStringFromStorageDouble( settings.MinValue );

                    string maxValueAsString = handler.ViewStringFromStorageDouble( settings.MaxValue );



                    toolStripButtonSpecifyYAxisLimits.ToolTipText =

                        TextManager.Current[ toolStripButtonSpecifyYAxisLimits.Name + "TooltipLong",

                        minValueAsString, maxValueAsString, numericFormatter.DisplayUnit.ShortLabel ];

                }

                else

                {

                    // Inactive limits hide the update item and restore the short tooltip.
                    updateYAxisLimitsToolStripMenuItem.Visible = false;

                    specifyYAxisLimitsToolStripMenuItem.Checked = false;

                    toolStripButtonSpecifyYAxisLimits.Checked = false;

                    toolStripButtonSpecifyYAxisLimits.ToolTipText =

                        TextManager.Current[ toolStripButtonSpecifyYAxisLimits.Name + "Tooltip" ];

                }



            }

        }



        private void OpenQuickGraphSettingsForm()

        {

            // Works on the selected field's settings entry, which must exist.
            QuickGraphCommonField commonField = (QuickGraphCommonField) m_fieldDefinitionControl.FieldDefinition.Value;

            SparklineSettings settings = QuickGraphSettingsMap[ commonField ];



            Sparkline sparklineInstance = new Sparkline();

            // The form edits the settings object in place; its flags afterwards decide the button
            // state, range and tooltip.
            sparklineInstance.ShowSparklinePropertiesForm( GraphViewerControlModel.AppModel, settings, ( (FieldCollection) SelectedFields[ m_QGElementTypeID ] )[ 0 ], false, m_QGElementTypeID );

            toolStripButtonSpecifyYAxisLimits.Checked = ( settings.isEnabled && settings.isMinValueSpecified );

            ApplyUserRange();

            RefreshChartControl();

            UpdateUISettings( settings );

        }



        private void updateYAxisLImitsToolStripMenuItem_Click( object sender, EventArgs e )

        {

            // Reopens the settings form without toggling the limits.
            OpenQuickGraphSettingsForm();

        }



        /// <summary>

        /// Applies the user specified Y axis range of the selected field to the chart.

        /// </summary>

        /// <returns></returns>

        private SparklineSettings ApplyUserRange()

        {

            // Nothing selected: returns null and leaves the chart as it is.
            if ( m_fieldDefinitionControl.FieldDefinition.Value == null ) return null;



            QuickGraphCommonField commonField = (QuickGraphCommonField) m_fieldDefinitionControl.FieldDefinition.Value;

            SparklineSettings settings = null;



            // Applies limits only while the field combo is visible and the field has a settings
            // entry.
            if ( m_fieldDefinitionControl.Visible && QuickGraphSettingsMap.ContainsKey( commonField ) )

            {

                settings = QuickGraphSettingsMap[ commonField ];

                // Limits are switched on only when enabled with a minimum, but the minimum and
                // maximum are copied either way.
                chartControl.SpecifyYAxisLimits = ( settings.isEnabled && settings.isMinValueSpecified );



                // Precondition manage units according to the fields



                IField field = ( (FieldCollection) SelectedFields[ m_QGElementTypeID ] )[ 0 ];

                // Unitized domain fields get their formatter's display unit and their storage
                // unit.
                bool isUnitized = false;

                Unit projectedDisplayUnit = Unit.None;

                Unit fieldStoredUnit = Unit.None;

                if ( field is IUnitizedField && field is IDomainField )

                {

                    isUnitized = true;

                    IProject project = GraphViewerControlModel.AppModel.ProjectManager.CurrentProject;

                    NumericFormatter numericFormatter = project.NumericPresentationManager[ ( (IDomainField) field ).FieldType.NumericFormatterName ];

                    projectedDisplayUnit = numericFormatter.DisplayUnit;



                    fieldStoredUnit = UnitConversionManager.Current.UnitAt( ( (IUnitizedField) field ).StorageUnitIndex );

                }

                double MinValue = settings.MinValue;

                double MaxValue = settings.MaxValue;

                // Converts stored values to the display unit; a maximum of 7200 stored in seconds
                // with hours displayed becomes 2.
                if ( isUnitized && projectedDisplayUnit != Unit.None )

                {

                    MinValue = projectedDisplayUnit.ConvertFrom( MinValue, fieldStoredUnit );

                    MaxValue = projectedDisplayUnit.ConvertFrom( MaxValue, fieldStoredUnit );

                }



                chartControl.YAxisMinimum = MinValue;

                chartControl.YAxisMaximum = MaxValue;

            }

            else if ( !( m_fieldDefinitionControl.Visible ) )

            {

                // A hidden combo, as in the saved graph preview, turns the limits off.
                chartControl.SpecifyYAxisLimits = false;

            }



            // Null unless a settings entry was applied.
            return settings;

        }



        /// <summary>
        /// A click on the split button's main part also opens its drop-down.
        /// </summary>
        private void toolStripSplitButtonYAxisLimits_ButtonClick( object sender, EventArgs e )

        {

            ( (ToolStripSplitButton) sender ).ShowDropDown();

        }





        #endregion



    }



}
