/*
 * Lays out a wizard window's inherited title bar, page panel and buttons at fixed coordinates with
 * help display turned off, and sets its icon from shared graphic resources. It also loads saved
 * form settings before the base load handler runs and saves them before the base close handler
 * runs.
 */
using Syrofen.Framework.Windows.Forms.Support.Wizard;
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Tools.Analysis.Wizard
{
    public class ScenarioWizardForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenWizardForm
    {
        private IContainer components;

        public ScenarioWizardForm()
        {
            InitializeComponent();
        }

        public ScenarioWizardForm(SyrofenWizardFormModel aformmodel, int aintInitialPageCount)
            : base(aformmodel, aintInitialPageCount)
        {
            InitializeComponent();
        }

        protected override void InitializeVisually()
        {
            base.InitializeVisually();
            this.Icon = (System.Drawing.Icon)GraphicResourceManager.Current["wizard"];
        }

        /// <summary>
        /// Yields null when FormModel is not a SyrofenWizardFormModel.
        /// </summary>
        private SyrofenWizardFormModel WizardFormModel
        {
            get { return FormModel as SyrofenWizardFormModel; }
        }
        
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            base.LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            base.SaveFormSettings();
            base.SyrofenForm_Closed(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on an explicit dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Places every button on row y=509, below a 2-pixel separator at y=500.
        /// </summary>
        void InitializeComponent()
        {
            this.m_wizardTitleBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_buttonCancel
            // 
            this.m_buttonCancel.Location = new System.Drawing.Point(12, 509);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonCancel, false);
            this.m_helpProvider.SetShowHelp(this.m_buttonCancel, false);
            // 
            // m_groupBox
            // 
            this.m_groupBox.Location = new System.Drawing.Point(0, 500);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_groupBox, false);
            this.m_helpProvider.SetShowHelp(this.m_groupBox, false);
            this.m_groupBox.Size = new System.Drawing.Size(716, 2);
            // 
            // m_wizardPanel
            // 
            this.m_helpProvider.SetShowHelp(this.m_wizardPanel, false);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_wizardPanel, false);
            this.m_wizardPanel.Size = new System.Drawing.Size(702, 430);
            // 
            // m_wizardTitleBar
            // 
            this.m_helpProvider.SetShowHelp(this.m_wizardTitleBar, false);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_wizardTitleBar, false);
            this.m_wizardTitleBar.Size = new System.Drawing.Size(717, 62);
            // 
            // m_wizardText
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.m_wizardText, false);
            this.m_helpProvider.SetShowHelp(this.m_wizardText, false);
            this.m_wizardText.Size = new System.Drawing.Size(595, 27);
            // 
            // m_wizardTitle
            // 
            this.helpProviderSyrofenForm.SetShowHelp(this.m_wizardTitle, false);
            this.m_helpProvider.SetShowHelp(this.m_wizardTitle, false);
            this.m_wizardTitle.Size = new System.Drawing.Size(688, 53);
            // 
            // m_buttonHelp
            // 
            this.m_buttonHelp.Location = new System.Drawing.Point(88, 509);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonHelp, false);
            this.m_helpProvider.SetShowHelp(this.m_buttonHelp, false);
            // 
            // m_buttonNext
            // 
            this.m_buttonNext.Location = new System.Drawing.Point(558, 509);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonNext, false);
            this.m_helpProvider.SetShowHelp(this.m_buttonNext, false);
            // 
            // m_buttonBack
            // 
            this.m_buttonBack.Location = new System.Drawing.Point(482, 509);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonBack, false);
            this.m_helpProvider.SetShowHelp(this.m_buttonBack, false);
            // 
            // m_buttonFinish
            // 
            this.m_buttonFinish.Location = new System.Drawing.Point(634, 509);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonFinish, false);
            this.m_helpProvider.SetShowHelp(this.m_buttonFinish, false);
            // 
            // ScenarioWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(714, 541);
            this.helpProviderSyrofenForm.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.m_helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "ScenarioWizardForm";
            this.m_helpProvider.SetShowHelp(this, false);
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "Form1";
            this.m_wizardTitleBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
