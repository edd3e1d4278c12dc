/*
 * Serves as the base for publishing wizard pages, holding the PublishingInfo passed to Init and
 * adding a Settings menu with Load and Save. Load reads a saved job file, clears custom attributes
 * on the current selection, and copies the file's attributes and properties onto matching features
 * in AllFeatures. It then rebuilds the selection and output file and raises SettingsLoaded so
 * derived pages can refresh. Save writes the current PublishingInfo to XML with a geospatial
 * schema and, when a plugin assembly can be reached by reflection, an Xfm schema. Init must run
 * before either menu item is used, since both handlers read WizardData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bentley.Map.Mobile.Publisher.PublishAPI;
using Bentley.Map.Mobile.Publisher.UI.Wizard;
using Bentley.Map.Mobile.Publisher.Util;
using Bentley.Map.Mobile.Shared;
using System.Xml.Serialization;
using System.IO;

namespace Bentley.Map.Mobile.Publisher.UI
    {
    internal class PublishingWizardPage : WizardPage
        {
        private const string DEFAULT_SAVED_SETTINGS_EXTENSION = "xml";
        private const string SAVE_OR_LOAD_FILE_FILTER = "Publishing settings file (*.xml)|*.xml";
        private const string SAVE_ECSCHEMA_FILE_FILTER = "EC Schema Xml file (*.xml)|*.xml";

        private PublishingInfo m_wizardData;
        private MenuStrip m_menuStrip;
        private ToolStripMenuItem m_settingsMenuItem;
        private ToolStripMenuItem m_saveMenuItem;
        private ToolStripMenuItem m_loadMenuItem;

        public event EventHandler SettingsLoaded;

        private IContainer components = null;

        public PublishingWizardPage()
            {
            InitializeComponent();
            // The designer's placeholder captions are replaced here with resource strings.
            InitializeUI();
            }

        private void InitializeUI()
            {
            m_settingsMenuItem.Text = Res.Settings;
            m_loadMenuItem.Text = Res.Settings_Load;
            m_saveMenuItem.Text = Res.Settings_Save;
            }

        public virtual void Init(PublishingInfo wizardData)
            {
            // WizardData returns null until this has run.
            m_wizardData = wizardData;
            }

        protected PublishingInfo WizardData
            {
            get { return m_wizardData; }
            }

        protected virtual void OnSettingsLoaded(EventArgs e)
            {
            // Copying the delegate to a local avoids a race if the last handler unsubscribes
            // between the null check and the call.
            EventHandler handler = SettingsLoaded;
            if (handler != null)
                {
                handler(this, e);
                }
            }

        private void LoadMenuItem_Click(object sender, EventArgs e)
            {
            using (OpenFileDialog openFileDialog = new OpenFileDialog
                                                      {
                                                      DefaultExt = DEFAULT_SAVED_SETTINGS_EXTENSION,
                                                      Filter = SAVE_OR_LOAD_FILE_FILTER,
                                                      RestoreDirectory = true
                                                      })
                {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(WizardData.OutputFile);
            
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                    JobInfo jopInfo;
                    string error = PublishingInfoManager.ReadJobInfo(out jopInfo, openFileDialog.FileName);
                    // Either an error text or a null result aborts the load; the generic message
                    // is shown when no error text is given.
                    if (error != null || jopInfo == null)
                        {
                        MessageBox.Show(error ?? Res.Error_loading_settings, Res.Error_loading_settings, MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        return;
                        }
                    PublishingInfo publishingInfo = jopInfo.PublishingInfo;
                    // Order matters: attributes are cleared on the old selection before loaded
                    // values are copied in, so features that drop out of the selection keep no
                    // stale custom attributes.
                    RemoveAttributesFromCurrentFeatures(WizardData.SelectedFeatures);
                    UpdateCurrentFeatures(publishingInfo.SelectedFeatures);
                    // The selection is rebuilt from AllFeatures rather than taken from the file,
                    // so it only holds features found in AllFeatures.
                    WizardData.SelectedFeatures = GetCurrentFeaturesFromLoadedFeatures(publishingInfo.SelectedFeatures);
                    WizardData.OutputFile = publishingInfo.OutputFile;
                    // Raised last so that listeners see both the new selection and the new output
                    // file.
                    OnSettingsLoaded(EventArgs.Empty);
                    }
            }
            }

        /// <summary>
        /// Empties the custom attribute collections of each feature and of each of its properties
        /// in place; an empty list changes nothing.
        /// </summary>
        private static void RemoveAttributesFromCurrentFeatures(List<Feature> selectedFeatures)
            {
            foreach (Feature feature in selectedFeatures)
                {
                feature.CustomAttributes.Clear();
                foreach (FeatureProperty property in feature.Properties)
                    {
                    property.CustomAttributes.Clear();
                    }
                }
            }

        private void UpdateCurrentFeatures(List<Feature> loadedFeatures)
            {
            foreach (Feature loadedFeature in loadedFeatures)
                {
                // Loaded features with no matching name are skipped, and SingleOrDefault throws if
                // two entries in AllFeatures share a name.
                Feature feature = WizardData.AllFeatures.SingleOrDefault(feat => feat.Name == loadedFeature.Name);
                if (feature != null)
                    {
                    // The loaded collections are assigned rather than merged, replacing what the
                    // current feature held.
                    feature.CustomAttributes = loadedFeature.CustomAttributes;
                    feature.Properties = loadedFeature.Properties;
                    }
                }
            }

        private List<Feature> GetCurrentFeaturesFromLoadedFeatures(List<Feature> loadedFeatures)
            {
            // Keeps the AllFeatures order and uses Feature's equality to test membership in the
            // loaded list.
            return WizardData.AllFeatures.Where(feature => loadedFeatures.Contains(feature)).ToList();
            }

        private void SaveMenuItem_Click(object sender, EventArgs e)
            {
            // The suggested file name comes from the output file's base name; for example, an
            // output file site.db suggests site_PubSettings.xml in the same folder.
            using (SaveFileDialog saveFileDialog1 = new SaveFileDialog
                                                        {
                                                        DefaultExt = DEFAULT_SAVED_SETTINGS_EXTENSION,
                                                        Filter = SAVE_OR_LOAD_FILE_FILTER,
      
                                                        RestoreDirectory = true,
                                                        InitialDirectory = Path.GetDirectoryName(WizardData.OutputFile),
                                                        FileName = string.Format("{0}_PubSettings.xml", Path.GetFileNameWithoutExtension(WizardData.OutputFile))
                                                        })
                {
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                    try
                        {
                        XmlSerializer serializer = new XmlSerializer(typeof(JobInfoWithECSchema));
                        using (StreamWriter streamWriter = new StreamWriter(saveFileDialog1.FileName))
                            {
                            // GetXfmSchema returns null when the plugin cannot be reached, and
                            // that null is passed on into the job info.
                            var jobInfo = new JobInfoWithECSchema(WizardData, SettingsPublisher.BuildGeospatialSchema(),
                                                                  GetXfmSchema(WizardData.SelectedFeatures));
                            serializer.Serialize(streamWriter, jobInfo);
                            }
                        }
                    catch (Exception ex)
                        {
                        // Any failure while serializing or writing the file is reported through
                        // the MicroStation message center instead of propagating.
                        string error = string.Format(Res.Error_DgbDbPublisher_error_detailed, ex.Message);
                        Bentley.MicroStation.Application.MessageCenter.ShowErrorMessage(Res.Error_DgbDbPublisher_error, error, false);
                        }
                    }
            }
            }

        private static Bentley.ECObjects.Schema.IECSchema GetXfmSchema(IEnumerable<Feature> features)
            {
            try
                {
                // Assembly.Load throws rather than returning null when the assembly cannot be
                // found, so a missing plugin ends in the catch below.
                var assembly = System.Reflection.Assembly.Load("Bentley.Map.Mobile.DgnECPlugin");
                if (assembly != null)
                    {
                    var type = assembly.GetType("Bentley.Map.Mobile.DgnECPlugin.PublisherPersistenceStrategy");
                    if (type != null)
                        {
                        var method = type.GetMethod("GetXfmSchema");
                        // The method is invoked with a null target, so it must be a public static
                        // method taking the feature sequence; a result of any other type becomes
                        // null through as.
                        if (method != null)
                            return method.Invoke(null, new object[] { features }) as Bentley.ECObjects.Schema.IECSchema;
                        }
                    }
                }
            catch (Exception)//dgnecplugin is not mandatory for dpp
                {
                }
            // Reached when the type or method is missing or when any step above throws.
            return null;
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PublishingWizardPage));
            m_menuStrip = new MenuStrip();
            m_settingsMenuItem = new ToolStripMenuItem();
            m_loadMenuItem = new ToolStripMenuItem();
            m_saveMenuItem = new ToolStripMenuItem();
            m_menuStrip.SuspendLayout();
            SuspendLayout();
            // 
            // m_menuStrip
            // 
            m_menuStrip.BackColor = SystemColors.Control;
            m_menuStrip.Items.AddRange(new ToolStripItem[] { m_settingsMenuItem });
            m_menuStrip.Location = new Point(0, 0);
            m_menuStrip.Name = "m_menuStrip";
            m_menuStrip.RenderMode = ToolStripRenderMode.Professional;
            m_menuStrip.Size = new Size(1203, 24);
            m_menuStrip.TabIndex = 8;
            m_menuStrip.Text = "menuStrip1";
            // 
            // m_settingsMenuItem
            // 
            m_settingsMenuItem.DropDownItems.AddRange(new ToolStripItem[] { m_loadMenuItem, m_saveMenuItem });
            m_settingsMenuItem.Name = "m_settingsMenuItem";
            m_settingsMenuItem.Size = new Size(69, 20);
            m_settingsMenuItem.Text = "~Settings";
            // 
            // m_loadMenuItem
            // 
            m_loadMenuItem.Image = (Image)resources.GetObject("m_loadMenuItem.Image");
            m_loadMenuItem.Name = "m_loadMenuItem";
            m_loadMenuItem.Size = new Size(169, 22);
            m_loadMenuItem.Text = "~Load";
            m_loadMenuItem.Click += new EventHandler(LoadMenuItem_Click);
            // 
            // m_saveMenuItem
            // 
            m_saveMenuItem.Image = (Image)resources.GetObject("m_saveMenuItem.Image");
            m_saveMenuItem.Name = "m_saveMenuItem";
            m_saveMenuItem.Size = new Size(169, 22);
            m_saveMenuItem.Text = "~Save";
            m_saveMenuItem.Click += new EventHandler(SaveMenuItem_Click);
            // 
            // PublishingWizardPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_menuStrip);
            Name = "PublishingWizardPage";
            Size = new Size(1203, 713);
            m_menuStrip.ResumeLayout(false);
            m_menuStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
            }
        }
    }
