// The wizard page's body: the feature list, the selected feature's properties and the output
// file, raising the events the page listens to.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.Publisher.UI
    {
    /// <summary>
    /// Wraps a feature list, a properties panel and an output-file box, and re-raises their changes
    /// as its own events with itself as sender, so the wizard page subscribes here only.
    /// </summary>
    public class FeatureSelectionControl : UserControl
        {
        public event EventHandler CheckedFeaturesChanged;
        public event EventHandler PublishDirectoryChanged;
        public event EventHandler CustomAttributesChanged;

        private readonly FeatureList m_featureList = new FeatureList();
        private readonly PropertiesOptionsControl m_propertiesOptions = new PropertiesOptionsControl();
        private readonly TextBox m_outputFile = new TextBox();

        public FeatureSelectionControl()
            {
            m_outputFile.Dock = DockStyle.Top;
            m_featureList.Dock = DockStyle.Fill;
            m_propertiesOptions.Dock = DockStyle.Bottom;
            m_propertiesOptions.FeatureSelectionCtrl = this;
            // The fill control goes in first because WinForms docks the last-added controls first:
            // the output box takes the top, the properties panel the bottom, and the list fills
            // what is left.
            Controls.Add(m_featureList);
            Controls.Add(m_propertiesOptions);
            Controls.Add(m_outputFile);

            m_outputFile.TextChanged += (s, e) => Raise(PublishDirectoryChanged);
            m_featureList.CheckedFeaturesChanged += (s, e) => Raise(CheckedFeaturesChanged);
            // A change of the selected feature is handled here by showing that feature in the
            // properties panel, and it is not raised to the page.
            m_featureList.CheckedFeatureChanged += (s, e) => m_propertiesOptions.SetSelectedFeature(m_featureList.SelectedFeature);
            m_propertiesOptions.CustomAttributesChanged += (s, e) => Raise(CustomAttributesChanged);
            }

        /// <summary>
        /// The event's current delegate arrives as the argument, so the null test and the call use
        /// the same value; with no subscriber nothing happens.
        /// </summary>
        private void Raise(EventHandler handler)
            {
            if (handler != null)
                handler(this, EventArgs.Empty);
            }

        public string PublishOutputFile
            {
            get { return m_outputFile.Text; }
            // Setting text that differs from the current text fires TextChanged and so raises
            // PublishDirectoryChanged, even when the page sets it itself.
            set { m_outputFile.Text = value ?? string.Empty; }
            }

        public List<Feature> CheckedFeatures
            {
            get { return m_featureList.CheckedFeatures; }
            }

        public void SetFeatures(IEnumerable<Feature> allFeatures, IEnumerable<Feature> selectedFeatures)
            {
            m_featureList.SetFeatures(allFeatures, selectedFeatures);
            }

        public bool IsCheckedFeature(Feature feature)
            {
            return feature != null && m_featureList.CheckedFeatures.Contains(feature);
            }
        }
    }
