/*
 * Backs a wizard step where the user picks the features to publish and an output file, keeping the
 * shared PublishingInfo in step with an embedded FeatureSelectionControl. Data goes into the
 * control through SetControlsValues when the page becomes active or settings are loaded. It comes
 * back through the control's change events, which write the selection or output file into
 * WizardData. Readiness is re-announced from those events, and SetInactive blocks a forward move
 * until the output path and feature validation both pass.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bentley.Map.Mobile.Publisher.UI.Wizard;
using Bentley.Map.Mobile.Publisher.Util;
using Bentley.Map.Mobile.Publisher.PublishAPI;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.Publisher.UI
    {
    internal class FeatureSelectionPage : PublishingWizardPage
        {
        private FeatureSelectionControl m_featureSelectionControl;

        private IContainer components = null;

        public FeatureSelectionPage()
            {
            InitializeComponent();
            // These subscriptions come after InitializeComponent because the control does not
            // exist before it runs.
            m_featureSelectionControl.CheckedFeaturesChanged += FeatureSelectionControl_SelectedFeaturesChanged;
            m_featureSelectionControl.PublishDirectoryChanged += FeatureSelectionControl_PublishDirectoryChanged;
            m_featureSelectionControl.CustomAttributesChanged += FeatureSelectionControl_CustomAttributesChanged;
            }

        public override void Init(PublishingInfo wizardData)
            {
            base.Init(wizardData);
            }

        void FeatureSelectionControl_PublishDirectoryChanged(object sender, EventArgs e)
            {
            // The path is stored before the readiness check because RaiseReadyState validates
            // WizardData.OutputFile, not the control's value.
            WizardData.OutputFile = m_featureSelectionControl.PublishOutputFile;
            RaiseReadyState();
            }

        /// <summary>
        /// Raises ReadyStateChanged with a readiness that checks both the output path and the features.
        /// </summary>
        private void RaiseReadyState()
            {
            OnReadyStateChanged(new WizardEventArgs(PublishingInfoManager.IsOutputValid(WizardData.OutputFile) &&
                new FeatureValidator(WizardData.SelectedFeatures).ValidateFeatures().Valid));
            }

        private void FeatureSelectionControl_SelectedFeaturesChanged(object sender, EventArgs e)
            {
            // Each checked feature is matched by name to its entry in AllFeatures, so the stored
            // selection holds the AllFeatures objects; First throws InvalidOperationException if a
            // checked name is not there.
            WizardData.SelectedFeatures = m_featureSelectionControl.CheckedFeatures.Select(
               feature => WizardData.AllFeatures.First(feat => feat.Name == feature.Name)).ToList();
            }

        void FeatureSelectionControl_CustomAttributesChanged(object sender, EventArgs e)
            {
            FeatureValidator result = new FeatureValidator(WizardData.SelectedFeatures);
            OnReadyStateChanged(new WizardEventArgs(result.ValidateFeatures().Valid));
            }

        private void SetControlsValues()
            {
            // Runs on activation and after a settings load, so the control shows whatever
            // WizardData holds at that moment.
            m_featureSelectionControl.SetFeatures(WizardData.AllFeatures, WizardData.SelectedFeatures);
            m_featureSelectionControl.PublishOutputFile = WizardData.OutputFile;
            }

        protected override void OnSettingsLoaded(EventArgs e)
            {
            // The base raises SettingsLoaded first, and the control is refreshed afterwards from
            // the data the load wrote into WizardData.
            base.OnSettingsLoaded(e);
            SetControlsValues();
            }

        public override void SetActive()
            {
            base.SetActive();
            SetControlsValues();
            // On entry both conditions are checked, since the custom attributes handler checks only one.
            RaiseReadyState();
            }

        public override bool SetInactive(DeactivationType deactivationType)
            {
            // Only forward moves are validated; a back move or any other deactivation falls
            // through to the base, which returns true.
            if (deactivationType == DeactivationType.FORWARD)
                {
                if (!PublishingInfoManager.IsOutputValid(WizardData.OutputFile))
                    {
                    MessageBox.Show(string.Format(Res.Error_Message_Output_directory_does_not_exist, WizardData.OutputFile),
                                    Res.Error_Title_Output_directory_does_not_exist,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    return false;
                    }

                FeatureValidator validator = new FeatureValidator(WizardData.SelectedFeatures);
                ValidationResults result = validator.ValidateFeatures();
                // An error blocks the move outright, while a warning below lets the user decide.
                if (!result.Valid)
                    {
                    MessageBox.Show(result.Error.Message, result.Error.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                    }
                // With a warning, the Yes/No answer alone decides the move and base.SetInactive is
                // not reached.
                if (result.Warning != null)
                    return MessageBox.Show(result.Warning.Message, result.Warning.Title, MessageBoxButtons.YesNo,
                                           MessageBoxIcon.Warning) == DialogResult.Yes;
                }
                return base.SetInactive(deactivationType);
            }

        private void m_featureSelectionControl_Load(object sender, EventArgs e)
            {
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        /// <summary>
        /// SetChildIndex puts the control at the front of the z-order, so it is docked last and
        /// Fill takes the space left by the base page's menu strip.
        /// </summary>
        private void InitializeComponent()
            {
            m_featureSelectionControl = new FeatureSelectionControl();
            SuspendLayout();
            // 
            // m_featureSelectionControl
            // 
            m_featureSelectionControl.AutoScroll = true;
            m_featureSelectionControl.BorderStyle = BorderStyle.Fixed3D;
            m_featureSelectionControl.Dock = DockStyle.Fill;
            m_featureSelectionControl.Location = new Point(0, 24);
            m_featureSelectionControl.MinimumSize = new Size(427, 387);
            m_featureSelectionControl.Name = "m_featureSelectionControl";
            m_featureSelectionControl.Padding = new Padding(10);
            m_featureSelectionControl.PublishOutputFile = "";
            m_featureSelectionControl.Size = new Size(427, 387);
            m_featureSelectionControl.TabIndex = 0;
            m_featureSelectionControl.Load += new EventHandler(m_featureSelectionControl_Load);
            // 
            // FeatureSelectionPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_featureSelectionControl);
            Name = "FeatureSelectionPage";
            Size = new Size(0, 0);
            Controls.SetChildIndex(m_featureSelectionControl, 0);
            ResumeLayout(false);
            PerformLayout();
            }
        }
    }
