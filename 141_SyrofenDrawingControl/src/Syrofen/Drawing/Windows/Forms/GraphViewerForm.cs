using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Windows.Forms
{
    /// <summary>
    /// The graph window: a graph viewer control over one graph element, filled from its form
    /// model's selected elements, passing on the control's requests to add elements.
    /// </summary>
    public class GraphViewerForm : SyrofenModelessForm
    {
        private GraphViewerControl graphViewerControl;
        private bool m_loadEventAdded;

        public GraphViewerForm(GraphViewerFormModelBase formmodel, GraphElement element, ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel, bool enableAddButton, bool focusDataTable, bool loadOptionsForm, IScenarioEventChannel scenarioEventChannel, SupportElementEventChannel supportEventChannel, string helpId)
            : this(formmodel, element, scenarioAnimationOptionsControlModel, enableAddButton, focusDataTable, loadOptionsForm, scenarioEventChannel, supportEventChannel, helpId, false, false)
        {
        }

        public GraphViewerForm(GraphViewerFormModelBase formmodel, GraphElement element, ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel, bool enableAddButton, bool focusDataTable, bool loadOptionsForm, IScenarioEventChannel scenarioEventChannel, SupportElementEventChannel supportEventChannel, string helpId, bool isStepWise, bool overrideUserSettings)
            : base(formmodel)
        {
            InitializeComponent();
            graphViewerControl.LoadUserControl(formmodel.NewGraphViewerControlModel(), element, scenarioAnimationOptionsControlModel, scenarioEventChannel, supportEventChannel, isStepWise, overrideUserSettings);
            graphViewerControl.Update(formmodel.SelectedElementIDsElementTypeIDs, null, null);
            graphViewerControl.CanAdd = enableAddButton;
            Text = element.Label;
            Icon = (Icon)GraphicResourceManager.Current["graph"];
            if (focusDataTable && graphViewerControl.GraphTabControl.TabPages.Count > 1)
                graphViewerControl.GraphTabControl.SelectedIndex = 1;
            if (loadOptionsForm)
            {
                Load += GraphViewerForm_Load;
                m_loadEventAdded = true;
            }
            else
            {
                graphViewerControl.RefreshChart();
                InitializeHelpEx(this, helpId);
            }
        }

        public event AddElementRequestedEventHandler AddElementRequested;

        public event AddToElementRequestedEventHandler AddToElementRequested;

        public void ReconnectElement(GraphElement graphElement)
        {
            Text = graphElement.Label;
            graphViewerControl.ReconnectElement(graphElement);
        }

        public void DisconnectElement()
        {
            Text = TextManager.Current["Graph"];
            graphViewerControl.DisconnectElement();
        }

        public void UpdateGraph(IDictionary selectedElementIDsElementTypeIDs, ArrayList previouslyCheckedElements, HmIDCollection previouslySelectedElementIDs)
        {
            graphViewerControl.Update(selectedElementIDsElementTypeIDs, previouslyCheckedElements, previouslySelectedElementIDs, true);
        }

        protected override void SyrofenForm_Load(object sender, System.EventArgs e)
        {
            base.SyrofenForm_Load(sender, e);
            LoadFormSettings();
        }

        protected override void LockDownForm(bool aenabled)
        {
        }

        protected override void InitializeBindings()
        {
        }

        protected override void InitializeEvents()
        {
            graphViewerControl.AddElementRequested += graphViewerControl_AddElementRequested;
            graphViewerControl.AddToElementRequested += graphViewerControl_AddToElementRequested;
        }

        protected override void DisposeEvents()
        {
            graphViewerControl.AddElementRequested -= graphViewerControl_AddElementRequested;
            graphViewerControl.AddToElementRequested -= graphViewerControl_AddToElementRequested;
            if (m_loadEventAdded)
                Load -= GraphViewerForm_Load;
        }

        protected override void InitializeText()
        {
        }

        protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
        {
        }

        private void graphViewerControl_AddElementRequested(object sender, AddElementRequestedEventArgs e)
        {
            if (AddElementRequested != null)
                AddElementRequested(this, e);
        }

        private void graphViewerControl_AddToElementRequested(object sender, AddElementRequestedEventArgs e)
        {
            if (AddToElementRequested != null)
            {
                // The window steps aside while the elements to add are picked.
                Hide();
                AddToElementRequested(this, e);
            }
        }

        protected virtual GraphViewerControl NewGraphViewerControl()
        {
            return new GraphViewerControl();
        }

        private void GraphViewerForm_Load(object sender, System.EventArgs e)
        {
            graphViewerControl.OpenOptionsForm();
        }

        private void InitializeComponent()
        {
            graphViewerControl = NewGraphViewerControl();
            panelTopLevelClientArea.SuspendLayout();
            SuspendLayout();
            graphViewerControl.Dock = DockStyle.Fill;
            graphViewerControl.Name = "graphViewerControl";
            panelTopLevelClientArea.Controls.Add(graphViewerControl);
            ClientSize = new Size(640, 480);
            Name = "GraphViewerForm";
            panelTopLevelClientArea.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
