/*
 * Shows a fixed-size dialog that hosts one ScenarioAnimationControlOptions panel for a given
 * ScenarioAnimationControl. The constructor applies the form's properties from its resource set,
 * then replaces the title with text looked up by the form's Name. The caller must then call
 * LoadScenarioAnimationControlOptionsForm, which creates the panel, adds it to the form and hands
 * it the animation control, current play type and increment.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
    public class ScenarioAnimationControlOptionsForm : SyrofenForm
    {

        #region Private Members...

        private System.ComponentModel.Container components = null;

            /// <summary>
            /// Both stay null until LoadScenarioAnimationControlOptionsForm runs.
            /// </summary>
            private ScenarioAnimationControlOptions m_ScenarioAnimationControlOptions = null;
            private ScenarioAnimationControl m_ScenarioAnimationControl = null;

            private ScenarioAnimationControl scenarioAnimationControl
            {
                get { return m_ScenarioAnimationControl; }
                set { m_ScenarioAnimationControl = value; }
            }

            private ScenarioAnimationControlOptions scenarioAnimationControlOptions
            {
                get { return m_ScenarioAnimationControlOptions; }
                set { m_ScenarioAnimationControlOptions = value; }
            }

        #endregion

        #region Construction and Destruction...

            public ScenarioAnimationControlOptionsForm()
            {
                InitializeComponent();
                // Must follow InitializeComponent, which sets Name, the key used for the title
                // lookup.
                InitializeLabels();
            }

            public void LoadScenarioAnimationControlOptionsForm(ScenarioAnimationControl sac, PlayType currentPlayType, int currentIncrement)
            {

                scenarioAnimationControl = sac;

                //
                // ScenarioAnimationControlOptions
                //

                m_ScenarioAnimationControlOptions = new ScenarioAnimationControlOptions();
                // Each call builds and adds a new panel at the top-left corner, 280 by 216.
                m_ScenarioAnimationControlOptions.SyrofenContainerControlModel = null;
                m_ScenarioAnimationControlOptions.Location = new System.Drawing.Point(0, 0);
                m_ScenarioAnimationControlOptions.Name = "m_ScenarioAnimationControlOptions";
                m_ScenarioAnimationControlOptions.Size = new System.Drawing.Size(280, 216);
                m_ScenarioAnimationControlOptions.TabIndex = 0;
                Controls.Add(m_ScenarioAnimationControlOptions);

                // The panel receives this form along with the control and the current play
                // settings.
                scenarioAnimationControlOptions.LoadScenarioAnimationControlOptions(this, scenarioAnimationControl, currentPlayType, currentIncrement);
            }

            protected override void Dispose(bool disposing)
            {
                // Owned components are released only on an explicit Dispose, not on the finalizer
                // path.
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }

        #endregion

        #region Form Initialization and Load...

        protected override void InitializeBindings()
        {
        }

        protected void InitializeLabels()
        {
            Text = TextManager.Current[this.Name];
        }

        protected override void InitializeEvents()
        {
        }

        protected override void DisposeEvents()
        {
        }

        #endregion

        #region Windows Form Designer generated code...

        /// <summary>
        /// Most form properties come from "$this.*" resource entries. Border style, the maximize
        /// and minimize boxes, the taskbar setting and Name are set in code, and the Text set here
        /// is later replaced by InitializeLabels.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources_System_Resources_ResourceManager = new System.Resources.ResourceManager(typeof(ScenarioAnimationControlOptionsForm));
            this.AccessibleDescription = resources_System_Resources_ResourceManager.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources_System_Resources_ResourceManager.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources_System_Resources_ResourceManager.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources_System_Resources_ResourceManager.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources_System_Resources_ResourceManager.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources_System_Resources_ResourceManager.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources_System_Resources_ResourceManager.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources_System_Resources_ResourceManager.GetObject("$this.ClientSize")));
            this.Enabled = ((bool)(resources_System_Resources_ResourceManager.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources_System_Resources_ResourceManager.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProviderSyrofenForm.SetHelpKeyword(this, resources_System_Resources_ResourceManager.GetString("$this.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources_System_Resources_ResourceManager.GetObject("$this.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this, resources_System_Resources_ResourceManager.GetString("$this.HelpString"));
            this.Icon = ((System.Drawing.Icon)(resources_System_Resources_ResourceManager.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources_System_Resources_ResourceManager.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources_System_Resources_ResourceManager.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources_System_Resources_ResourceManager.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources_System_Resources_ResourceManager.GetObject("$this.MinimumSize")));
            this.Name = "ScenarioAnimationControlOptionsForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources_System_Resources_ResourceManager.GetObject("$this.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources_System_Resources_ResourceManager.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition) (resources_System_Resources_ResourceManager.GetObject("$this.StartPosition")));
            this.Text = resources_System_Resources_ResourceManager.GetString("$this.Text");
        }

        #endregion

    }
}
