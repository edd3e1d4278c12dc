/*
 * Hosts a single graph control in a modeless form and relays its requests to the container that
 * owns the form. The constructor creates the control through an overridable factory and loads it
 * with a fresh line-chart model and the form model's selected elements. It then configures the
 * control and either defers opening the options form to the Load event or refreshes the chart and
 * sets up help straight away. The control's add and add-to requests are re-raised as the form's
 * own events, with this form as sender. The control's title requests set the caption, and Dispose
 * removes the Load handler only when the constructor attached it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Application;
using Syrofen.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Drawing.Windows.Forms.Components;

namespace Syrofen.Drawing.Windows.Forms
{
    public class QuickGraphViewerForm : SyrofenModelessForm
    {
        #region Constructors (1) 

        /// <summary>
        /// Chains to the full constructor and passes false for both isStepWise and
        /// overrideUserSettings.
        /// </summary>
        public QuickGraphViewerForm(QuickGraphViewerFormModelBase formmodel, GraphElement element, ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel, bool enableAddButton, bool focusDataTable, bool loadOptionsForm, IScenarioEventChannel scenarioEventChannel, SupportElementEventChannel supportEventChannel, string helpId, HmIDCollection domainElementTypeIDs, GraphicalActionFactory graphicalActionFactory, GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate newScenarioAnimationOptionsControlModelDelegate, GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate newGraphViewerFormModelDelegate)
            : this(formmodel, element, scenarioAnimationOptionsControlModel, enableAddButton, focusDataTable, loadOptionsForm, scenarioEventChannel, supportEventChannel, helpId, false, false, domainElementTypeIDs, graphicalActionFactory, newScenarioAnimationOptionsControlModelDelegate, newGraphViewerFormModelDelegate)
        {
        }

        /// <summary>
        /// Constructor [2]
        /// Initialize Graph called by ModelViewerContainerControl.InitializeGraph()
        /// </summary>
        /// <param name="formmodel">QuickGraphViewerFormModelBase</param>
        /// <param name="element">GraphElement</param>
        /// <param name="enableAddButton">bool</param>
        /// <param name="focusDataTable">bool</param>
        /// <param name="loadOptionsForm">bool</param>
        /// <param name="scenarioEventChannel">IScenarioEventChannel</param>
        /// <param name="supportEventChannel">SupportElementEventChannel</param>
        /// <param name="helpId">string</param>
        /// <param name="isStepWise">bool</param>
        /// <param name="overrideUserSettings">bool</param>
        public QuickGraphViewerForm(QuickGraphViewerFormModelBase formmodel, GraphElement element, ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel, bool enableAddButton, bool focusDataTable, bool loadOptionsForm, IScenarioEventChannel scenarioEventChannel, SupportElementEventChannel supportEventChannel, string helpId, bool isStepWise, bool overrideUserSettings, HmIDCollection domainElementTypeIDs, GraphicalActionFactory graphicalActionFactory, GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate newScenarioAnimationOptionsControlModelDelegate, GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate newGraphViewerFormModelDelegate)
            : base(formmodel)
        {
            // Must run first because it is what assigns quickGraphViewerControl through
            // NewQuickGraphViewerControl. Until then the field is null, so every later line in
            // this constructor would throw a NullReferenceException.
            InitializeComponent();
            // Subscribed before LoadUserControl so that any title request raised while the control
            // loads already reaches this form.
            quickGraphViewerControl.TitleUpdateRequested += quickGraphViewerControl_TitleUpdateRequested;

            // QuickGraphViewerFormModel casts the model that base(formmodel) stored. Each form
            // gets its own new line-chart control model.
            quickGraphViewerControl.LoadUserControl(QuickGraphViewerFormModel.NewQuickGraphViewerControlModel(ChartType.Line), element, scenarioAnimationOptionsControlModel, scenarioEventChannel, supportEventChannel, isStepWise, overrideUserSettings);

            // The nulls mark an initial fill with no earlier checked or selected elements to carry
            // over, unlike UpdateGraph, which passes both lists.
            quickGraphViewerControl.Update(QuickGraphViewerFormModel.SelectedElementIDsElementTypeIDs, null, null);

            // Replaces the CanAdd = true that InitializeComponent set.
            quickGraphViewerControl.CanAdd = enableAddButton;
            quickGraphViewerControl.DomainElementTypeIDs = domainElementTypeIDs;
            quickGraphViewerControl.GraphicalActionFactory = graphicalActionFactory;
            quickGraphViewerControl.NewScenarioAnimationOptionsControlModelDelegate = newScenarioAnimationOptionsControlModelDelegate;
            quickGraphViewerControl.NewGraphViewerFormModelDelegate = newGraphViewerFormModelDelegate;
            // Runs after the type IDs, factory and both delegates have been assigned above.
            quickGraphViewerControl.LoadFieldOptionsButton();

            // Replaces the icon that InitializeComponent read from the form's resources.
            this.Icon = (Icon)GraphicResourceManager.Current["quickgraph"];
            // When true, the options form is opened from the Load handler, when the form is first
            // shown rather than during construction. The chart refresh and the InitializeHelpEx
            // call in the else branch are skipped on this path.
            if (loadOptionsForm)
            {
                Load += QuickGraphViewerForm_Load;
                // Records the subscription so Dispose knows to remove it.
                m_LoadEventAdded = true;
            }
            else
            {
                
                quickGraphViewerControl.RefreshChart(); 
                InitializeHelpEx(this, helpId);
              
            }
        }
        #endregion Constructors 

        #region Public Events and Delegates (2) 

        /// <summary>
        /// Event passing the AddElementRequested event from the graphViewerControl it contains to the ModelViewerContainerControl.
        /// </summary>
        public event AddElementRequestedEventHandler AddElementRequested;

        /// <summary>
        /// Event passing the AddtoElementRequested event from the graphViewerControl it contains to the ModelViewerContainerControl.
        /// </summary>
        public event AddToElementRequestedEventHandler AddToElementRequested;

        #endregion Public Events and Delegates 

        #region Public Methods (6) 

        /// <summary>
        /// Compares, with ==, the given element against the one held by the control's graph model.
        /// </summary>
        public bool CompareElement(GraphElement graphElement)
        {
            return quickGraphViewerControl.GraphModel.GraphElement == graphElement;
        }

        /// <summary>
        /// Called when first initializing the graph
        /// </summary>
        /// <param name="graphElement">GraphElement</param>
        public void ReconnectElement(GraphElement graphElement)
        {
            // Builds the caption from a localized text entry with the element's label.
            // graphElement must be non-null because its Label is read before the control is told
            // to reconnect.
            Text = TextManager.Current["hdwf.QuickGraphViewerFormReconnectElementGraphWithLabel", graphElement.Label];
            quickGraphViewerControl.ReconnectElement(graphElement);
        }

        public void DisconnectElement()
        {
            // Falls back to the plain localized "Graph" caption while no element is attached.
            Text = TextManager.Current["Graph"];
            quickGraphViewerControl.DisconnectElement();
        }

        #endregion Public Methods 

        #region Public Methods (5) 

        /// <summary>
        /// Updates the contents of graph - in case of added Elements to the graph ie. "AddTo" Operation
        /// </summary>
        /// <param name="selectedElementIDsElementTypeIDs">IDictionary</param>
        /// <param name="previouslyCheckedElements">ArrayList</param>
        /// <param name="previouslySelectedElementIDs">HmIDCollection</param>
        public void UpdateGraph(IDictionary selectedElementIDsElementTypeIDs, ArrayList previouslyCheckedElements, HmIDCollection previouslySelectedElementIDs)
        {
            // Passes true as the fourth argument, which the constructor's three-argument Update
            // call does not.
            quickGraphViewerControl.Update(selectedElementIDsElementTypeIDs, previouslyCheckedElements, previouslySelectedElementIDs, true);
        }

        /// <summary>
        /// Has an empty body, so a title request that carries event data leaves the caption
        /// unchanged.
        /// </summary>
        public void UpdateTitle(int elementType, string elementName, int elementId)
        {
        }

        public void UpdateTitle()
        {
            // Refresh repaints the form at once so the new caption shows without waiting.
            Text = TextManager.Current["quickGraphTitleAmbiguous"];
            Refresh();
        }


        public void UpdateFieldComboBoxInitialSelectedItem()
        {
            quickGraphViewerControl.UpdateFieldComboBoxInitialSelectedItem();
        }

        #endregion Public Methods 

        #region Public Properties (1) 

        /// <summary>
        /// Determines whether the quickgraph control will be initialized before override user settings call.
        /// </summary>
        public bool IsStepWise
        {
            get
            {
                return m_boolIsStepWise;
            }
            set
            {
                m_boolIsStepWise = value;
            }
        }
        #endregion Public Properties 

        #region Fields (4) 

        /// <summary>
        /// Only read and written through IsStepWise. The constructor's isStepWise argument goes
        /// straight to LoadUserControl and is not stored here.
        /// </summary>
        private bool m_boolIsStepWise;
        private System.ComponentModel.Container components = null;
        private QuickGraphViewerControl quickGraphViewerControl = null;
        /// <summary>
        /// True only when the constructor added QuickGraphViewerForm_Load to Load.
        /// </summary>
        private bool m_LoadEventAdded = false;

        /// <summary>
        /// Starts true and is set false when an add-to request is forwarded.
        /// </summary>
        private bool m_boolCanClose = true;

        #endregion Fields 

        #region Protected Methods (4) 

        /// <summary>
        /// Called from InitializeComponent during construction, so an override runs before any
        /// derived constructor body has executed and must not depend on state that body sets.
        /// </summary>
        protected virtual QuickGraphViewerControl NewQuickGraphViewerControl()
        {
            return new QuickGraphViewerControl(ChartType.Line);
        }

        protected override void SyrofenForm_Load(object sender, System.EventArgs e)
        {
            base.SyrofenForm_Load(sender, e);
            // Loads the stored form settings after the base load handling has run.
            LoadFormSettings();
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            base.SyrofenForm_Closing(sender, e);


        }

        protected override void LockDownForm(bool aenabled)
        {
        }

        //Defines the interaction between bindings.
        protected override void InitializeBindings()
        {
            //Bindings are all in the quickGraphViewerControl
        }

        protected override void InitializeEvents()
        {
            // Connects the model's Quit, whose handler is empty, and the control's two add
            // requests, which are forwarded through the On… methods below.
            QuickGraphViewerFormModel.Quit += QuickGraphViewerFormModel_Quit;
            quickGraphViewerControl.AddElementRequested += graphViewerControl_AddElementRequested;
            quickGraphViewerControl.AddToElementRequested += graphViewerControl_AddToElementRequested;
        }

        protected override void InitializeText()
        {
        }

        protected override void DisposeEvents()
        {
        }

        #endregion Protected Methods 

        #region Protected Methods (1) 

        protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
        {
        }

        #endregion Protected Methods 

        #region Protected Methods (1) 

        /// <summary>
        /// Handles TitleUpdateRequested event
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">TitleUpdateRequestedEventArgs</param>
        protected void quickGraphViewerControl_TitleUpdateRequested(object sender, TitleUpdateRequestedEventArgs e)
        {
            // A null argument means the element is unknown, so the ambiguous title is shown.
            // Otherwise the three-argument overload is called.
            if (e != null)
                UpdateTitle(e.ElementType, e.ElementName, e.ElementID);
            else
                UpdateTitle();
        }

        #endregion Protected Methods 

        #region Private Methods (1) 

        private void OnAddElementRequested(object sender, AddElementRequestedEventArgs e)
        {
            // Raising only when there is a subscriber avoids invoking a null delegate. The form
            // replaces the control as sender.
            if (AddElementRequested != null)
            {

                AddElementRequested(this, e);
            }
        }

        private void OnAddToElementRequested(object sender, AddElementRequestedEventArgs e)
        {
            // With no subscriber the request is dropped and the form stays visible. With one,
            // CanClose is cleared and the form is hidden before the event is raised, so it is
            // already out of sight while the subscriber handles the add-to.
            if (AddToElementRequested != null)
            {
                CanClose = false;
                Hide();
                AddToElementRequested(this, e);
            }
        }

        #endregion Private Methods 

        #region Private Properties (1) 

        private QuickGraphViewerFormModelBase QuickGraphViewerFormModel
        {
            get
            {
                // Casts the model given to the constructor. Any other model type would throw
                // InvalidCastException here.
                return (QuickGraphViewerFormModelBase)FormModel;
            }
        }

        private bool CanClose
        {
            get { return m_boolCanClose; }
            set { m_boolCanClose = value; }
        }


        #endregion Private Properties 

        #region Event Handlers (4) 

        private void QuickGraphViewerFormModel_Quit(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Event handler for AddElementRequested from graphViewerControl
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">AddElementRequestedEventArgs</param>
        private void graphViewerControl_AddElementRequested(object sender, AddElementRequestedEventArgs e)
        {
            OnAddElementRequested(sender, e);
        }

        /// <summary>
        /// Event handler for AddtoElementRequested from graphViewerControl
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">AddElementRequestedEventArgs</param>
        private void graphViewerControl_AddToElementRequested(object sender, AddElementRequestedEventArgs e)
        {
            OnAddToElementRequested(sender, e);
        }

        /// <summary>
        /// Event Handler for the load event of this form.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void QuickGraphViewerForm_Load(object sender, EventArgs e)
        {
            // Reached only when the constructor was called with loadOptionsForm true.
            quickGraphViewerControl.OpenOptionsForm();
        }

        #endregion Event Handlers 

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(QuickGraphViewerForm));
            this.quickGraphViewerControl = this.NewQuickGraphViewerControl();
            this.panelTopLevelClientArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.quickGraphViewerControl);
            this.panelTopLevelClientArea.Name = "panelTopLevelClientArea";
            this.panelTopLevelClientArea.Dock = System.Windows.Forms.DockStyle.Fill;

            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            this.panelTopLevelClientArea.Size = ((System.Drawing.Size)(resources.GetObject("panelTopLevelClientArea.Size")));
            // 
            // graphViewerControl
            // 
            this.quickGraphViewerControl.AccessibleDescription = resources.GetString("graphViewerControl.AccessibleDescription");
            this.quickGraphViewerControl.AccessibleName = resources.GetString("graphViewerControl.AccessibleName");
            this.quickGraphViewerControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("graphViewerControl.Anchor")));
            this.quickGraphViewerControl.AutoScroll = ((bool)(resources.GetObject("graphViewerControl.AutoScroll")));
            this.quickGraphViewerControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("graphViewerControl.AutoScrollMargin")));
            this.quickGraphViewerControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("graphViewerControl.AutoScrollMinSize")));
            this.quickGraphViewerControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("graphViewerControl.BackgroundImage")));
            this.quickGraphViewerControl.CanAdd = true;
            this.quickGraphViewerControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("graphViewerControl.Dock")));
            this.quickGraphViewerControl.Enabled = ((bool)(resources.GetObject("graphViewerControl.Enabled")));
            this.quickGraphViewerControl.Font = ((System.Drawing.Font)(resources.GetObject("graphViewerControl.Font")));
            this.quickGraphViewerControl.SyrofenContainerControlModel = null;
            this.helpProviderSyrofenForm.SetHelpKeyword(this.quickGraphViewerControl, resources.GetString("graphViewerControl.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.quickGraphViewerControl, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("graphViewerControl.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.quickGraphViewerControl, resources.GetString("graphViewerControl.HelpString"));
            this.quickGraphViewerControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("graphViewerControl.ImeMode")));
            this.quickGraphViewerControl.Location = ((System.Drawing.Point)(resources.GetObject("graphViewerControl.Location")));
            this.quickGraphViewerControl.Name = "graphViewerControl";
            this.quickGraphViewerControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("graphViewerControl.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.quickGraphViewerControl, ((bool)(resources.GetObject("graphViewerControl.ShowHelp"))));
            this.quickGraphViewerControl.Size = ((System.Drawing.Size)(resources.GetObject("graphViewerControl.Size")));
            this.quickGraphViewerControl.TabIndex = ((int)(resources.GetObject("graphViewerControl.TabIndex")));
            this.quickGraphViewerControl.Visible = ((bool)(resources.GetObject("graphViewerControl.Visible")));
            // 
            // QuickGraphViewerForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = new System.Drawing.Size(290, 0);
            this.Name = "QuickGraphViewerForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Managed cleanup happens only on an explicit Dispose, not on finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Removes the handler only if the constructor added it, mirroring the flag set
                // there.
                if (m_LoadEventAdded)
                {
                    Load -= QuickGraphViewerForm_Load;
                }

            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
