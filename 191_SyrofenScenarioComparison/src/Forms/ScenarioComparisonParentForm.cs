/*
 * Runs the scenario comparison window: a tree of comparisons on the left and, on the right, a
 * stack of detail controls and a message panel, of which only the front one is seen. Picking a
 * tree node makes the parent form model supply the model for that node type, and the matching
 * control is loaded or refreshed and brought to the front. That control is kept in
 * CurrentUserControl. Report and diff-only report requests from the tree go ahead only when the
 * control that matches the node's type is the current one. Wiring and closing on project close
 * wait until the form has loaded. On close, settings are saved and the model is terminated.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.ScenarioComparison.Components;
using Syrofen.ScenarioComparison.Application;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.Forms
{
    /// <summary>
    /// FormModel must be a ScenarioComparisonParentFormModel, because the constructor and the
    /// ParentFormModel property both cast to that type.
    /// </summary>
    public class ScenarioComparisonParentForm : SyrofenModelessForm, IUserInterface
    {
        #region Private Member Variables

        private Panel panelMainRight;
        private Panel panelMainLeft;
        private Splitter splitterVertical;
        private TreeViewUserControl treeViewUserControl;
        private AlternativeRecordUserControl alternativeRecordUserControl;
        /// <summary>
        /// Shows Comparison, AlternativesRoot and CalculationOptionsRoot nodes, with a
        /// ScenarioComparisonView chosen from the node type.
        /// </summary>
        private ComparisonUserControl comparisonUserControl;
        /// <summary>
        /// Shows NumericalEngineTypeResult nodes, through the per-engine property comparison model
        /// that the parent model looks up by engine type name.
        /// </summary>
        private PropertyComparisonUserControl calculationOptionsUserControl;
        private AlternativeSummaryUserControl alternativeSummaryUserControl;
        private CalculationOptionsSummaryUserControl calculationOptionsSummaryUserControl;
        
        /// <summary>
        /// False until SyrofenForm_Load has run. InitializeBindings and the project-closing handler
        /// check it, so nothing is wired or closed before the form has loaded.
        /// </summary>
        private bool m_boolIsInitialized;
        /// <summary>
        /// Holds the welcome paragraph or the invalid-comparison message. It sits in the same stack
        /// as the detail controls, so whichever was brought to front last is the one seen.
        /// </summary>
        private Syrofen.ScenarioComparison.Components.PanelMessages panelMessages;
        /// <summary>
        /// Created on first use by the Graphics property and released in Dispose.
        /// </summary>
        private Graphics m_graphics;
        /// <summary>
        /// The right-hand control last brought to front by a tree selection, or null after an
        /// invalid comparison. The report handlers compare it with the control that the clicked
        /// node's type would show.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl m_currentControl;
        private IContainer components = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the form with no model, so nothing subscribes to ProjectClosing here and
        /// ParentFormModel is null until a model is set.
        /// </summary>
        public ScenarioComparisonParentForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws InvalidCastException on the cast below if formModel is not a
        /// ScenarioComparisonParentFormModel.
        /// </summary>
        public ScenarioComparisonParentForm(SyrofenFormModel formModel) :
            base(formModel)
        {
            // Cleared before the ProjectClosing subscription, so a project close that arrives
            // before the form loads does not call Close.
            IsInitialized = false;
            ((ScenarioComparisonParentFormModel)formModel).ProjectClosing += new Syrofen.Framework.Application.ProjectEventHandler(ScenarioComparisonParentFormModel_ProjectClosing);
            // Runs after the subscription. It creates all child controls and wires the tree's
            // selection-changed and invalid-comparison handlers, so those two work from
            // construction on.
            InitializeComponent();
        }		
		#endregion

        #region Initializing And Loading
        /// <summary>
        /// Does nothing until SyrofenForm_Load has set IsInitialized. Base loading runs before the
        /// flag is set, so any call made during base loading is skipped.
        /// </summary>
        protected override void InitializeBindings()
        {
            if (!IsInitialized)
            {
                return;
            }

            InitializeHelpEx(this, "9800");

            // The tree is loaded before the handlers below are attached, so events raised while it
            // loads do not reach them.
            treeViewUserControl.LoadUserControl(ParentFormModel.TreeViewUserControlModel);
            treeViewUserControl.TreeViewEmptied += new EventHandler(HandleTreeViewEmptied);
            // Only deleted Comparison nodes lead to a removal in the model (see
            // HandleTreeNodeDeleted).
            treeViewUserControl.TreeNodeDeleted += new TreeNodeSelectionChangedEventHandler(HandleTreeNodeDeleted);
            treeViewUserControl.GenerateReportClicked += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(HandleGenerateReportClicked);
            treeViewUserControl.GenerateDiffOnlyReportClicked += new TreeNodeSelectionChangedEventHandler(HandleGenerateDiffOnlyReportClicked);
        }

        protected override void InitializeText()
        {
            base.InitializeText();
            Text = FormModel.Label;
        }

        protected override void InitializeVisually()
        {
            base.InitializeVisually();

            // The resource entry is cast to Icon, so an entry of another type would throw here.
            Icon = (Icon)GraphicResourceManager.Current["scenariocomparison"];

            // Hides three of the five detail controls. The selection handler makes a control
            // visible again before it brings it to front.
            alternativeRecordUserControl.Visible = false;
            comparisonUserControl.Visible = false;
            calculationOptionsUserControl.Visible = false;
            DisplayWelcomePanel();
        }

        /// <summary>
        /// Settings are loaded before the base load. The flag is set only after it, and the text,
        /// visual and form setup follow, so they run with IsInitialized true.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
            IsInitialized = true;

            InitializeText();
            InitializeVisually();
            InitializeForm();
        }
        #endregion

        #region Events and Overrided Event Methods
        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The base closing logic runs first. Settings are saved and the model terminated after
            // it.
            base.SyrofenForm_Closing(sender, e);

            SaveFormSettings();
            ParentFormModel.Terminate();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gives reports a Graphics for measuring text, made lazily and kept until Dispose.
        /// </summary>
        private Graphics Graphics
        {
            // Note that I don't add a mouse event handler for the SyrofenForm to
            // dispose of the graphics object as it is very expensive to get the 
            // SyrofenForm's graphics object so we would rather do it two times
            // which will never be the case anyways.
            get
            {
                if (m_graphics == null)
                {
                    // Made on the first call only. Later calls return the same object.
                    m_graphics = CreateGraphics();
                }
                return m_graphics;
            }
        }

        private bool IsInitialized
        {
            get { return m_boolIsInitialized; }
            set { m_boolIsInitialized = value; }
        }

        private Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl CurrentUserControl
        {
            get { return m_currentControl; }
            set { m_currentControl = value; }
        }

        /// <summary>
        /// Casting a null FormModel gives null rather than throwing, which is what happens on a
        /// form built with the parameterless constructor.
        /// </summary>
        private ScenarioComparisonParentFormModel ParentFormModel
        {
            get
            {
                return (ScenarioComparisonParentFormModel)FormModel;
            }
        }
        #endregion

        #region Internal Functions and Methods

        /// <summary>
        /// Handed to ShowReport as a MeasureStringDelegate, so reports size their text with this
        /// form's Graphics.
        /// </summary>
        private SizeF MeasureString(string astring, Font font)
        {
            return Graphics.MeasureString(astring, font);
        }

        /// <summary>
        /// Text comes from TextManager by key. The panel is made visible because it may have been
        /// hidden, and it is raised above any detail control showing.
        /// </summary>
        private void DisplayWelcomePanel()
        {
            panelMessages.SetParagraph(TextManager.Current["hsc.info.WelcomeParagraph"]);
            panelMessages.Visible = true;
            panelMessages.BringToFront();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Shows the welcome text and calls the model's ComparisonUserControlModel with null, the
        /// same method the selection handler calls with a node's comparison.
        /// </summary>
        private void HandleTreeViewEmptied(object sender, EventArgs e)
        {
            this.DisplayWelcomePanel();
            ParentFormModel.ComparisonUserControlModel(null);
        }

        /// <summary>
        /// Only Comparison nodes pass the switch. Deleting any other node type leaves the model as
        /// it is.
        /// </summary>
        private void HandleTreeNodeDeleted(object sender, TreeNodeSelectionChangedEventArgs e)
        {
            ScenarioComparisonTreeNodeType scenarioComparisonTreeNodeType = (ScenarioComparisonTreeNodeType)e.Selection.Type;

            switch (scenarioComparisonTreeNodeType)
            {
                case ScenarioComparisonTreeNodeType.Comparison:
                    {
                        // A Comparison node is cast to the shared node base to read which
                        // comparison to remove.
                        ScenarioComparisonTreeNodeModelBase treeModelBase = (ScenarioComparisonTreeNodeModelBase)e.Selection;
                        ParentFormModel.RemoveScenarioComparison(treeModelBase.Comparison);
                    }
                    break;
            }
        }
        /// <summary>
        /// Each case first checks that the control for the clicked node's type is the one in front,
        /// and returns quietly if not. For example, after an invalid comparison sets
        /// CurrentUserControl to null, every request returns there.
        /// </summary>
        private void HandleGenerateReportClicked(object sender, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
        {
            ScenarioComparisonTreeNodeType scenarioComparisonTreeNodeType = (ScenarioComparisonTreeNodeType)e.Selection.Type;

            switch (scenarioComparisonTreeNodeType)
            {
                case ScenarioComparisonTreeNodeType.Comparison:
                case ScenarioComparisonTreeNodeType.AlternativesRoot:
                case ScenarioComparisonTreeNodeType.CalculationOptionsRoot:
                    {
                        // The three root-like node types all show comparisonUserControl, so any of
                        // them can report from it. For example, an AlternativesRoot node loads it
                        // with the AlternativesOnly view, and this check then passes.
                        if (CurrentUserControl != comparisonUserControl)
                        {
                            return;
                        }

                        ScenarioComparisonTreeNodeModelBase treeModelBase = (ScenarioComparisonTreeNodeModelBase)e.Selection;
                        ParentFormModel.ShowReport(comparisonUserControl.GetReportGenerator(), new MeasureStringDelegate(MeasureString));
                    }
                    break;
                case ScenarioComparisonTreeNodeType.AlternativeTypeResult:
                    {
                        if (CurrentUserControl != alternativeRecordUserControl)
                        {
                            return;
                        }

                        ScenarioComparisonTreeNodeModelBase treeModelBase = (ScenarioComparisonTreeNodeModelBase)e.Selection;
                        IReportGenerator reportGenerator = null;

                        // The alternative record control can be showing either of two table editor
                        // models. Each gives its own report generator. Any other editor model
                        // gives only the information box.
                        if (alternativeRecordUserControl.CurrentTableEditorModel is AlternativeRecordTableEditorModel)
                        {
                            reportGenerator = ((AlternativeRecordTableEditorModel)(alternativeRecordUserControl.CurrentTableEditorModel)).GetReportGenerator();
                        }
                        else if (alternativeRecordUserControl.CurrentTableEditorModel is SystemRecordPropertyComparisonTableEditorModel)
                        {
                            reportGenerator = ((SystemRecordPropertyComparisonTableEditorModel)(alternativeRecordUserControl.CurrentTableEditorModel)).GetReportGenerator();
                        }
                        else
                        {
                            MessageBox.Show(this, TextManager.Current["hsc.info.NoDifferencesToReport"], Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        ParentFormModel.ShowReport(reportGenerator, new MeasureStringDelegate(MeasureString));
                    }
                    break;
                case ScenarioComparisonTreeNodeType.AlternativeType:
                    {
                        if (CurrentUserControl != alternativeSummaryUserControl)
                        {
                            return;
                        }
                        ParentFormModel.ShowReport(alternativeSummaryUserControl.GetReportGenerator(), new MeasureStringDelegate(MeasureString));
                    }
                    break;
                case ScenarioComparisonTreeNodeType.NumericalEngineType:
                    {
                        if (CurrentUserControl != calculationOptionsSummaryUserControl)
                        {
                            return;
                        }

                        EngineTypeTreeNodeModelBase treeModelBase = (EngineTypeTreeNodeModelBase)e.Selection;
                        // The summary model builds the report from the per-engine property
                        // comparison model, looked up by the node's engine type name.
                        CalculationOptionsPropertyComparisonUserControlModel compareOptionModel = ParentFormModel.CalculationOptionsPropertiesUserControlModel(treeModelBase.NumericalEngineType.Name);
                        ParentFormModel.ShowReport(ParentFormModel.CalculationOptionsSummaryUserControlModel.GetReportGenerator(compareOptionModel), new MeasureStringDelegate(MeasureString));
                    }
                    break;
                case ScenarioComparisonTreeNodeType.NumericalEngineTypeResult:
                    {
                        if (CurrentUserControl != calculationOptionsUserControl)
                        {
                            return;
                        }

                        EngineTypeTreeNodeModelBase treeModelBase = (EngineTypeTreeNodeModelBase)e.Selection;
                        // The table editor model from the per-engine model is cast to the
                        // calculation options comparison type. A different editor model type would
                        // throw InvalidCastException.
                        CalculationOptionsPropertyComparisonTableEditorModel editorModel = (CalculationOptionsPropertyComparisonTableEditorModel)ParentFormModel.CalculationOptionsPropertiesUserControlModel(treeModelBase.NumericalEngineType.Name).GetTableEditorModel();

                        ParentFormModel.ShowReport(editorModel.GetReportGenerator(), new MeasureStringDelegate(MeasureString));
                    }
                    break;
            }
        }

        /// <summary>
        /// Only AlternativeTypeResult and AlternativeType nodes give a diff-only report. Other node
        /// types fall through the switch and nothing happens.
        /// </summary>
        private void HandleGenerateDiffOnlyReportClicked(object sender, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
        {
            ScenarioComparisonTreeNodeType scenarioComparisonTreeNodeType = (ScenarioComparisonTreeNodeType)e.Selection.Type;

            switch (scenarioComparisonTreeNodeType)
            {
                case ScenarioComparisonTreeNodeType.AlternativeTypeResult:
                    {
                        if (CurrentUserControl != alternativeRecordUserControl)
                        {
                            return;
                        }

                        // Only AlternativeRecordTableEditorModel offers a diff-only generator. A
                        // SystemRecordPropertyComparisonTableEditorModel, which the full report
                        // does accept, gets the information box here.
                        if( !(alternativeRecordUserControl.CurrentTableEditorModel is AlternativeRecordTableEditorModel) )
                        {
                            MessageBox.Show(this, TextManager.Current["hsc.info.NoDifferencesToReport"], Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        AlternativeRecordTableEditorModel alternativeRecordTableEditorModel = (AlternativeRecordTableEditorModel)
                                                                                               alternativeRecordUserControl.CurrentTableEditorModel;

                        ParentFormModel.ShowReport(alternativeRecordTableEditorModel.GetDiffOnlyReportGenerator(), new MeasureStringDelegate(MeasureString));
                    }
                    break;

                case ScenarioComparisonTreeNodeType.AlternativeType:
                    {
                        if (CurrentUserControl != alternativeSummaryUserControl)
                        {
                            return;
                        }

                        ParentFormModel.ShowReport(alternativeSummaryUserControl.GetDiffOnlyReportGenerator(), new MeasureStringDelegate(MeasureString));
                    }
                    break;
            }
        }

        /// <summary>
        /// Raised by the form model. Close is called only once the form has loaded, so a form built
        /// but never shown is left alone.
        /// </summary>
        void ScenarioComparisonParentFormModel_ProjectClosing(object sender, Syrofen.Framework.Application.ProjectEventArgs e)
        {
            if (IsInitialized)
            {
                Close();
            }            
        }    
        #endregion

        #region Private/Protected Functions and Methods

        /// <summary>
        /// Maps the three node types that share comparisonUserControl to its view. The selection
        /// handler calls it only for those three types, and any other type throws
        /// ArgumentException.
        /// </summary>
        private ScenarioComparisonView ScenarioComparisonViewFor(ScenarioComparisonTreeNodeType type)
        {
            switch (type)
            {
                case ScenarioComparisonTreeNodeType.CalculationOptionsRoot:
                    return ScenarioComparisonView.CalculationOptionsOnly;
                case ScenarioComparisonTreeNodeType.AlternativesRoot:
                    return ScenarioComparisonView.AlternativesOnly;
                case ScenarioComparisonTreeNodeType.Comparison:
                    return ScenarioComparisonView.BothAlternativesAndCalculationOptions;
            }
            throw new ArgumentException();
        }

        #endregion
        #region TreeView UserControl Events

        private void treeViewUserControl_InvalidComparisonSelected(object aobject, TreeNodeSelectionChangedEventArgs e)
        {
            // The message is brought to the front and CurrentUserControl is cleared, so a later
            // report request does not see the hidden control as current.
            CurrentUserControl = null;
            panelMessages.SetMessage(TextManager.Current["hsc.error.ComparisonNotLongerValid"]);
            panelMessages.BringToFront();
        }

        /// <summary>
        /// A null selection only brings the welcome panel forward and leaves CurrentUserControl as
        /// it was.
        /// </summary>
        private void treeViewUserControl_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
        {
            if (e.Selection == null)
            {
                DisplayWelcomePanel();
            }
            else
            {
                // The finally block restores the default cursor even when a model lookup or one of
                // the node casts throws.
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The node's Type decides both the control and the concrete node model class
                    // it is cast to. A mismatch between the two throws InvalidCastException.
                    ScenarioComparisonTreeNodeType type = (ScenarioComparisonTreeNodeType)e.Selection.Type;
                    switch (type)
                    {
                        case ScenarioComparisonTreeNodeType.Comparison:
                        case ScenarioComparisonTreeNodeType.AlternativesRoot:
                        case ScenarioComparisonTreeNodeType.CalculationOptionsRoot:
                            {
                                var modelBase = (ScenarioComparisonTreeNodeModelBase)e.Selection;
                                var comparisonUserControlModel = ParentFormModel.ComparisonUserControlModel(modelBase.Comparison);
                                // The same model can be shown in three views, chosen here from the
                                // node type.
                                comparisonUserControlModel.ScenarioComparisonView = ScenarioComparisonViewFor((ScenarioComparisonTreeNodeType)e.Selection.Type);
                                comparisonUserControl.LoadUserControl(comparisonUserControlModel);
                                CurrentUserControl = comparisonUserControl;
                                break;
                            }
                        case ScenarioComparisonTreeNodeType.AlternativeType:
                            {
                                var alternativeTypeTreeNodeModelBase = (AlternativeTypeTreeNodeModel)e.Selection;
                                var alternativeSummaryUserControlModel = ParentFormModel.AlternativeSummaryUserControlModel(alternativeTypeTreeNodeModelBase.AlternativeType, alternativeTypeTreeNodeModelBase.Comparison);
                                // The summary model is given the comparison and the alternative
                                // type's Id before the load. This control is loaded on every
                                // selection, with no IsLoaded check.
                                alternativeSummaryUserControlModel.UpdateState(alternativeTypeTreeNodeModelBase.Comparison, alternativeTypeTreeNodeModelBase.AlternativeType.Id);
                                alternativeSummaryUserControl.LoadUserControl(alternativeSummaryUserControlModel);
                                CurrentUserControl = alternativeSummaryUserControl;
                                break;
                            }
                        case ScenarioComparisonTreeNodeType.AlternativeTypeResult:
                            {
                                var treeModel = (AlternativeTypeResultTreeNodeModel)e.Selection;
                                var model = ParentFormModel.AlternativeRecordUserControlModel(treeModel.AlternativeType, treeModel.Comparison);
                                // The first selection loads the control. Later selections refresh
                                // it with the newly fetched model.
                                if (!alternativeRecordUserControl.IsLoaded)
                                {
                                    alternativeRecordUserControl.LoadUserControl(model);
                                }
                                else
                                {
                                    alternativeRecordUserControl.RefreshControl(model);
                                }
                                CurrentUserControl = alternativeRecordUserControl;
                                break;
                            }
                        case ScenarioComparisonTreeNodeType.NumericalEngineType:
                            {
                                var modelBase = (EngineTypeTreeNodeModel)e.Selection;
                                // This summary model is one property of the parent model for all
                                // engine nodes. Its state is updated for each node, so a refresh
                                // needs no model argument.
                                var calculationOptionsSummaryUserControlModel = ParentFormModel.CalculationOptionsSummaryUserControlModel;
                                calculationOptionsSummaryUserControlModel.UpdateState(modelBase.Comparison, modelBase.NumericalEngineType.Name);
                                if (!calculationOptionsSummaryUserControl.IsLoaded)
                                {
                                    calculationOptionsSummaryUserControl.LoadUserControl(calculationOptionsSummaryUserControlModel);
                                }
                                else
                                {
                                    calculationOptionsSummaryUserControl.RefreshControl();
                                }

                                CurrentUserControl = calculationOptionsSummaryUserControl;
                                break;
                            }
                        case ScenarioComparisonTreeNodeType.NumericalEngineTypeResult:
                            {
                                var treeModel = (EngineTypeResultTreeNodeModel)e.Selection;
                                // The per-engine model is fetched by engine type name alone, so
                                // the node's comparison is set on it before the control shows it.
                                var calculationOptionsPropertyComparisonUserControlModel = ParentFormModel.CalculationOptionsPropertiesUserControlModel(treeModel.NumericalEngineType.Name);
                                calculationOptionsPropertyComparisonUserControlModel.ScenarioComparison = treeModel.Comparison;
                                if (!calculationOptionsUserControl.IsLoaded)
                                {
                                    calculationOptionsUserControl.LoadUserControl(calculationOptionsPropertyComparisonUserControlModel);
                                }
                                else
                                {
                                    calculationOptionsUserControl.RefreshControl(calculationOptionsPropertyComparisonUserControlModel);
                                }

                                CurrentUserControl = calculationOptionsUserControl;
                                break;
                            }
                    }

                    // A node type with no case leaves CurrentUserControl unchanged, so the control
                    // shown before, if any, is raised again.
                    if (CurrentUserControl != null)
                    {
                        // Needed because InitializeVisually hid three of the detail controls.
                        if (!CurrentUserControl.Visible)
                        {
                            CurrentUserControl.Visible = true;
                        }

                        // Puts the control above the others in the right panel's stack, including
                        // the message panel.
                        CurrentUserControl.BringToFront();
                    }
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }

            // The cached Graphics is disposed whatever the value of disposing. Nulling the field
            // afterwards means the Graphics property would create a new one instead of returning a
            // disposed object.
            if (m_graphics != null)
            {
				m_graphics.Dispose();
            }

			m_graphics = null;

			base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScenarioComparisonParentForm));
            this.panelMainLeft = new System.Windows.Forms.Panel();
            this.treeViewUserControl = new Syrofen.ScenarioComparison.Components.TreeViewUserControl();
            this.splitterVertical = new System.Windows.Forms.Splitter();
            this.panelMainRight = new System.Windows.Forms.Panel();
            this.calculationOptionsUserControl = new Syrofen.ScenarioComparison.Components.PropertyComparisonUserControl();
            this.comparisonUserControl = new Syrofen.ScenarioComparison.Components.ComparisonUserControl();
            this.alternativeRecordUserControl = new Syrofen.ScenarioComparison.Components.AlternativeRecordUserControl();
            this.alternativeSummaryUserControl = new Syrofen.ScenarioComparison.Components.AlternativeSummaryUserControl();
            this.calculationOptionsSummaryUserControl = new Syrofen.ScenarioComparison.Components.CalculationOptionsSummaryUserControl();
            this.panelMessages = new Syrofen.ScenarioComparison.Components.PanelMessages();
            this.panelTopLevelClientArea.SuspendLayout();
            this.panelMainLeft.SuspendLayout();
            this.panelMainRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.panelMainRight);
            this.panelTopLevelClientArea.Controls.Add(this.splitterVertical);
            this.panelTopLevelClientArea.Controls.Add(this.panelMainLeft);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            // 
            // panelMainLeft
            // 
            this.panelMainLeft.Controls.Add(this.treeViewUserControl);
            resources.ApplyResources(this.panelMainLeft, "panelMainLeft");
            this.panelMainLeft.Name = "panelMainLeft";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelMainLeft, ((bool)(resources.GetObject("panelMainLeft.ShowHelp"))));
            // 
            // treeViewUserControl
            // 
            resources.ApplyResources(this.treeViewUserControl, "treeViewUserControl");
            this.treeViewUserControl.SyrofenContainerControlModel = null;
            this.treeViewUserControl.Name = "treeViewUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.treeViewUserControl, ((bool)(resources.GetObject("treeViewUserControl.ShowHelp"))));
            this.treeViewUserControl.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewUserControl_TreeNodeSelectionChanged);
            this.treeViewUserControl.InvalidComparisonSelected += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewUserControl_InvalidComparisonSelected);
            // 
            // splitterVertical
            // 
            resources.ApplyResources(this.splitterVertical, "splitterVertical");
            this.splitterVertical.Name = "splitterVertical";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
            this.splitterVertical.TabStop = false;
            // 
            // panelMainRight
            // 
            this.panelMainRight.Controls.Add(this.calculationOptionsUserControl);
            this.panelMainRight.Controls.Add(this.comparisonUserControl);
            this.panelMainRight.Controls.Add(this.alternativeRecordUserControl);
            this.panelMainRight.Controls.Add(this.alternativeSummaryUserControl);
            this.panelMainRight.Controls.Add(this.calculationOptionsSummaryUserControl);
            this.panelMainRight.Controls.Add(this.panelMessages);
            resources.ApplyResources(this.panelMainRight, "panelMainRight");
            this.panelMainRight.Name = "panelMainRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelMainRight, ((bool)(resources.GetObject("panelMainRight.ShowHelp"))));
            // 
            // calculationOptionsUserControl
            // 
            resources.ApplyResources(this.calculationOptionsUserControl, "calculationOptionsUserControl");
            this.calculationOptionsUserControl.SyrofenContainerControlModel = null;
            this.calculationOptionsUserControl.Name = "calculationOptionsUserControl";
            // 
            // comparisonUserControl
            // 
            resources.ApplyResources(this.comparisonUserControl, "comparisonUserControl");
            this.comparisonUserControl.SyrofenContainerControlModel = null;
            this.comparisonUserControl.Name = "comparisonUserControl";
            // 
            // alternativeRecordUserControl
            // 
            resources.ApplyResources(this.alternativeRecordUserControl, "alternativeRecordUserControl");
            this.alternativeRecordUserControl.DomainElementTypeIds = null;
            this.alternativeRecordUserControl.DomainElementTypeLabelDelegate = null;
            this.alternativeRecordUserControl.SyrofenContainerControlModel = null;
            this.alternativeRecordUserControl.Name = "alternativeRecordUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.alternativeRecordUserControl, ((bool)(resources.GetObject("alternativeRecordUserControl.ShowHelp"))));
            this.alternativeRecordUserControl.TableEditorModelDelegate = null;
            this.alternativeRecordUserControl.TableEditorModels = new Syrofen.Framework.Adapting.IEditorModel[0];
            // 
            // alternativeSummaryUserControl
            // 
            resources.ApplyResources(this.alternativeSummaryUserControl, "alternativeSummaryUserControl");
            this.alternativeSummaryUserControl.SyrofenContainerControlModel = null;
            this.alternativeSummaryUserControl.Name = "alternativeSummaryUserControl";
            // 
            // calculationOptionsSummaryUserControl
            // 
            resources.ApplyResources(this.calculationOptionsSummaryUserControl, "calculationOptionsSummaryUserControl");
            this.calculationOptionsSummaryUserControl.SyrofenContainerControlModel = null;
            this.calculationOptionsSummaryUserControl.Name = "calculationOptionsSummaryUserControl";
            // 
            // panelMessages
            // 
            resources.ApplyResources(this.panelMessages, "panelMessages");
            this.panelMessages.SyrofenContainerControlModel = null;
            this.panelMessages.Name = "panelMessages";
            // 
            // ScenarioComparisonParentForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "ScenarioComparisonParentForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.panelMainLeft.ResumeLayout(false);
            this.panelMainLeft.PerformLayout();
            this.panelMainRight.ResumeLayout(false);
            this.panelMainRight.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
