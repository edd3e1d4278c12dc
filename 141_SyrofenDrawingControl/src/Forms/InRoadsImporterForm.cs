/*
 * Runs a fixed dialog that collects the files for an InRoads drainage import: a required drainage
 * database (.sdb) and optional preferences (.xin), structures (.dat) and rainfall (.idf) files.
 * Every field is read-only and is filled in one of two ways: a picker opened from a toolbar button
 * or menu item, or the choice of a project configuration whose listed files are resolved, with
 * ProjectWise paths copied out locally. Each picker handler calls GetFilename, then writes the
 * local physical path into the form model and the display name into the matching text box. OK
 * closes only when a database has been chosen, leaving the chosen paths in the model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Forms
{
    /// <summary>
    /// InRoads importer class.
    /// </summary>
    public class InRoadsImporterForm : SyrofenForm
    {
        #region Windows Form Designer Generated Code

        /// <summary>
        /// Four file fields each pair a read-only text box with a one-button tool strip and a
        /// context menu, and each strip button and menu item calls the same GetFilename-based
        /// logic.
        /// </summary>
        private System.Windows.Forms.ComboBox ProjectConfigurationCombo;
        private System.Windows.Forms.Label ProjectConfigurationLabel;
        private System.Windows.Forms.Label PreferencesLabel;
        private System.Windows.Forms.Label DrainageStructuresLabel;
        private System.Windows.Forms.Label RainfallDataLabel;
        private System.Windows.Forms.TextBox PreferencesTextBox;
        private System.Windows.Forms.TextBox DrainageStructuresTextBox;
        private System.Windows.Forms.TextBox RainfallDataTextBox;
        /// <summary>
        /// Holds the configuration combo and the preferences, structures and rainfall boxes and
        /// strips; the database box and its strip sit directly on the form, matching the OK check
        /// that only the database is mandatory.
        /// </summary>
        private System.Windows.Forms.GroupBox OptionalGroup;
        private System.Windows.Forms.TextBox DrainageDatabaseTextBox;
        private System.Windows.Forms.Label DrainageDatabaseLabel;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ToolStrip toolStripPreferences;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPreferences;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenPreferences;
        private System.Windows.Forms.ToolStrip toolStripRainfall;
        private System.Windows.Forms.ToolStrip toolStripStructures;
        private System.Windows.Forms.ToolStrip toolStripInRoads;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripRainfall;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenRainfall;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripStructures;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenStructures;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripInRoads;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpenInRoads;
        private System.Windows.Forms.ToolStripButton toolStripButtonStructuresOpen;
        private System.Windows.Forms.ToolStripButton toolStripButtonRainfallOpen;
        private System.Windows.Forms.ToolStripButton toolStripButtonPreferencesOpen;
        private System.Windows.Forms.ToolStripButton toolStripButtonInRoadsOpen;
        private System.Windows.Forms.Button buttonHelp;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="InRoadsImporterForm"/> class.
        /// </summary>
        /// <param name="formModel">form data model</param>
        public InRoadsImporterForm(SyrofenParentFormModel formModel)
            : base(formModel)
        {
            // Required for Windows Form Designer support.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from the finalizer
            // path, and the base form is always given its turn.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InRoadsImporterForm));
            this.ProjectConfigurationCombo = new System.Windows.Forms.ComboBox();
            this.ProjectConfigurationLabel = new System.Windows.Forms.Label();
            this.PreferencesLabel = new System.Windows.Forms.Label();
            this.DrainageStructuresLabel = new System.Windows.Forms.Label();
            this.RainfallDataLabel = new System.Windows.Forms.Label();
            this.PreferencesTextBox = new System.Windows.Forms.TextBox();
            this.DrainageStructuresTextBox = new System.Windows.Forms.TextBox();
            this.RainfallDataTextBox = new System.Windows.Forms.TextBox();
            this.OptionalGroup = new System.Windows.Forms.GroupBox();
            this.toolStripRainfall = new System.Windows.Forms.ToolStrip();
            this.contextMenuStripRainfall = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemOpenRainfall = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStructures = new System.Windows.Forms.ToolStrip();
            this.contextMenuStripStructures = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemOpenStructures = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripPreferences = new System.Windows.Forms.ToolStrip();
            this.contextMenuStripPreferences = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemOpenPreferences = new System.Windows.Forms.ToolStripMenuItem();
            this.DrainageDatabaseTextBox = new System.Windows.Forms.TextBox();
            this.DrainageDatabaseLabel = new System.Windows.Forms.Label();
            this.OKButton = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.toolStripInRoads = new System.Windows.Forms.ToolStrip();
            this.contextMenuStripInRoads = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemOpenInRoads = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonStructuresOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRainfallOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPreferencesOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonInRoadsOpen = new System.Windows.Forms.ToolStripButton();
            this.OptionalGroup.SuspendLayout();
            this.toolStripRainfall.SuspendLayout();
            this.contextMenuStripRainfall.SuspendLayout();
            this.toolStripStructures.SuspendLayout();
            this.contextMenuStripStructures.SuspendLayout();
            this.toolStripPreferences.SuspendLayout();
            this.contextMenuStripPreferences.SuspendLayout();
            this.toolStripInRoads.SuspendLayout();
            this.contextMenuStripInRoads.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProjectConfigurationCombo
            // 
            this.ProjectConfigurationCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ProjectConfigurationCombo.FormattingEnabled = true;
            resources.ApplyResources(this.ProjectConfigurationCombo, "ProjectConfigurationCombo");
            this.ProjectConfigurationCombo.Name = "ProjectConfigurationCombo";
            this.ProjectConfigurationCombo.SelectedIndexChanged += new System.EventHandler(this.ProjectConfigurationCombo_SelectedIndexChanged);
            // 
            // ProjectConfigurationLabel
            // 
            resources.ApplyResources(this.ProjectConfigurationLabel, "ProjectConfigurationLabel");
            this.ProjectConfigurationLabel.Name = "ProjectConfigurationLabel";
            // 
            // PreferencesLabel
            // 
            resources.ApplyResources(this.PreferencesLabel, "PreferencesLabel");
            this.PreferencesLabel.Name = "PreferencesLabel";
            // 
            // DrainageStructuresLabel
            // 
            resources.ApplyResources(this.DrainageStructuresLabel, "DrainageStructuresLabel");
            this.DrainageStructuresLabel.Name = "DrainageStructuresLabel";
            // 
            // RainfallDataLabel
            // 
            resources.ApplyResources(this.RainfallDataLabel, "RainfallDataLabel");
            this.RainfallDataLabel.Name = "RainfallDataLabel";
            // 
            // PreferencesTextBox
            // 
            resources.ApplyResources(this.PreferencesTextBox, "PreferencesTextBox");
            this.PreferencesTextBox.Name = "PreferencesTextBox";
            this.PreferencesTextBox.ReadOnly = true;
            // 
            // DrainageStructuresTextBox
            // 
            resources.ApplyResources(this.DrainageStructuresTextBox, "DrainageStructuresTextBox");
            this.DrainageStructuresTextBox.Name = "DrainageStructuresTextBox";
            this.helpProviderSyrofenForm.SetShowHelp(this.DrainageStructuresTextBox, ((bool)(resources.GetObject("DrainageStructuresTextBox.ShowHelp"))));
            this.DrainageStructuresTextBox.ReadOnly = true;
            // 
            // RainfallDataTextBox
            // 
            resources.ApplyResources(this.RainfallDataTextBox, "RainfallDataTextBox");
            this.RainfallDataTextBox.Name = "RainfallDataTextBox";
            this.RainfallDataTextBox.ReadOnly = true;
            // 
            // OptionalGroup
            // 
            this.OptionalGroup.Controls.Add(this.toolStripRainfall);
            this.OptionalGroup.Controls.Add(this.toolStripStructures);
            this.OptionalGroup.Controls.Add(this.toolStripPreferences);
            this.OptionalGroup.Controls.Add(this.RainfallDataLabel);
            this.OptionalGroup.Controls.Add(this.ProjectConfigurationCombo);
            this.OptionalGroup.Controls.Add(this.PreferencesTextBox);
            this.OptionalGroup.Controls.Add(this.DrainageStructuresTextBox);
            this.OptionalGroup.Controls.Add(this.RainfallDataTextBox);
            resources.ApplyResources(this.OptionalGroup, "OptionalGroup");
            this.OptionalGroup.Name = "OptionalGroup";
            this.OptionalGroup.TabStop = false;
            // 
            // toolStripRainfall
            // 
            resources.ApplyResources(this.toolStripRainfall, "toolStripRainfall");
            this.toolStripRainfall.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripRainfall.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRainfallOpen});
            this.toolStripRainfall.Name = "toolStripRainfall";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolStripRainfall, ((bool)(resources.GetObject("toolStripRainfall.ShowHelp"))));
            // 
            // contextMenuStripRainfall
            // 
            this.contextMenuStripRainfall.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpenRainfall});
            this.contextMenuStripRainfall.Name = "contextMenuStripPreferences";
            resources.ApplyResources(this.contextMenuStripRainfall, "contextMenuStripRainfall");
            // 
            // toolStripMenuItemOpenRainfall
            // 
            this.toolStripMenuItemOpenRainfall.Name = "toolStripMenuItemOpenRainfall";
            resources.ApplyResources(this.toolStripMenuItemOpenRainfall, "toolStripMenuItemOpenRainfall");
            this.toolStripMenuItemOpenRainfall.Click += new System.EventHandler(this.toolStripMenuItemOpenRainfall_Click);
            // 
            // toolStripStructures
            // 
            resources.ApplyResources(this.toolStripStructures, "toolStripStructures");
            this.toolStripStructures.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStructures.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonStructuresOpen});
            this.toolStripStructures.Name = "toolStripStructures";
            // 
            // contextMenuStripStructures
            // 
            this.contextMenuStripStructures.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpenStructures});
            this.contextMenuStripStructures.Name = "contextMenuStripPreferences";
            resources.ApplyResources(this.contextMenuStripStructures, "contextMenuStripStructures");
            // 
            // toolStripMenuItemOpenStructures
            // 
            this.toolStripMenuItemOpenStructures.Name = "toolStripMenuItemOpenStructures";
            resources.ApplyResources(this.toolStripMenuItemOpenStructures, "toolStripMenuItemOpenStructures");
            this.toolStripMenuItemOpenStructures.Click += new System.EventHandler(this.toolStripMenuItemOpenStructures_Click);
            // 
            // toolStripPreferences
            // 
            resources.ApplyResources(this.toolStripPreferences, "toolStripPreferences");
            this.toolStripPreferences.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPreferences.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPreferencesOpen});
            this.toolStripPreferences.Name = "toolStripPreferences";
            // 
            // contextMenuStripPreferences
            // 
            this.contextMenuStripPreferences.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpenPreferences});
            this.contextMenuStripPreferences.Name = "contextMenuStripPreferences";
            resources.ApplyResources(this.contextMenuStripPreferences, "contextMenuStripPreferences");
            // 
            // toolStripMenuItemOpenPreferences
            // 
            this.toolStripMenuItemOpenPreferences.Name = "toolStripMenuItemOpenPreferences";
            resources.ApplyResources(this.toolStripMenuItemOpenPreferences, "toolStripMenuItemOpenPreferences");
            this.toolStripMenuItemOpenPreferences.Click += new System.EventHandler(this.toolStripMenuItemOpenPreferences_Click);
            // 
            // DrainageDatabaseTextBox
            // 
            resources.ApplyResources(this.DrainageDatabaseTextBox, "DrainageDatabaseTextBox");
            this.DrainageDatabaseTextBox.Name = "DrainageDatabaseTextBox";
            this.DrainageDatabaseTextBox.ReadOnly = true;
            // 
            // DrainageDatabaseLabel
            // 
            resources.ApplyResources(this.DrainageDatabaseLabel, "DrainageDatabaseLabel");
            this.DrainageDatabaseLabel.Name = "DrainageDatabaseLabel";
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // toolStripInRoads
            // 
            resources.ApplyResources(this.toolStripInRoads, "toolStripInRoads");
            this.toolStripInRoads.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripInRoads.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonInRoadsOpen});
            this.toolStripInRoads.Name = "toolStripInRoads";
            // 
            // contextMenuStripInRoads
            // 
            this.contextMenuStripInRoads.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOpenInRoads});
            this.contextMenuStripInRoads.Name = "contextMenuStripPreferences";
            resources.ApplyResources(this.contextMenuStripInRoads, "contextMenuStripInRoads");
            // 
            // toolStripMenuItemOpenInRoads
            // 
            this.toolStripMenuItemOpenInRoads.Name = "toolStripMenuItemOpenInRoads";
            resources.ApplyResources(this.toolStripMenuItemOpenInRoads, "toolStripMenuItemOpenInRoads");
            this.toolStripMenuItemOpenInRoads.Click += new System.EventHandler(this.toolStripMenuItemOpenInRoads_Click);
            // 
            // toolStripButtonStructuresOpen
            // 
            this.toolStripButtonStructuresOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonStructuresOpen, "toolStripButtonStructuresOpen");
            this.toolStripButtonStructuresOpen.Name = "toolStripButtonStructuresOpen";
            this.toolStripButtonStructuresOpen.Click += new System.EventHandler(this.toolStripButtonOpenStructures_Click);
            // 
            // toolStripButtonRainfallOpen
            // 
            this.toolStripButtonRainfallOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRainfallOpen, "toolStripButtonRainfallOpen");
            this.toolStripButtonRainfallOpen.Name = "toolStripButtonRainfallOpen";
            this.toolStripButtonRainfallOpen.Click += new System.EventHandler(this.toolStripButtonOpenRainfall_Click);
            // 
            // toolStripButtonPreferencesOpen
            // 
            this.toolStripButtonPreferencesOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPreferencesOpen, "toolStripButtonPreferencesOpen");
            this.toolStripButtonPreferencesOpen.Name = "toolStripButtonPreferencesOpen";
            this.toolStripButtonPreferencesOpen.Click += new System.EventHandler(this.toolStripButtonOpenPreferences_Click);
            // 
            // toolStripButtonInRoadsOpen
            // 
            this.toolStripButtonInRoadsOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonInRoadsOpen, "toolStripButtonInRoadsOpen");
            this.toolStripButtonInRoadsOpen.Name = "toolStripButtonInRoadsOpen";
            this.toolStripButtonInRoadsOpen.Click += new System.EventHandler(this.toolStripButtonOpenInRoads_Click);
            // 
            // InRoadsImporterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.toolStripInRoads);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.DrainageDatabaseTextBox);
            this.Controls.Add(this.DrainageDatabaseLabel);
            this.Controls.Add(this.DrainageStructuresLabel);
            this.Controls.Add(this.PreferencesLabel);
            this.Controls.Add(this.ProjectConfigurationLabel);
            this.Controls.Add(this.OptionalGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InRoadsImporterForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.OptionalGroup.ResumeLayout(false);
            this.OptionalGroup.PerformLayout();
            this.toolStripRainfall.ResumeLayout(false);
            this.toolStripRainfall.PerformLayout();
            this.contextMenuStripRainfall.ResumeLayout(false);
            this.toolStripStructures.ResumeLayout(false);
            this.toolStripStructures.PerformLayout();
            this.contextMenuStripStructures.ResumeLayout(false);
            this.toolStripPreferences.ResumeLayout(false);
            this.toolStripPreferences.PerformLayout();
            this.contextMenuStripPreferences.ResumeLayout(false);
            this.toolStripInRoads.ResumeLayout(false);
            this.toolStripInRoads.PerformLayout();
            this.contextMenuStripInRoads.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        /// <summary>
        /// Initializes control data bindings.
        /// </summary>
        protected override void InitializeBindings()
        {
            // 
            // Set up the help links
            // 
            InitializeHelpEx(this.buttonHelp, "50050");

            // A hard cast, so this form only works with an InRoadsImporterFormModel behind it.
            InRoadsImporterFormModel model = (InRoadsImporterFormModel)FormModel;

            //
            // Project Configurations
            //
            this.ProjectConfigurationCombo.Items.Add(TextManager.Current["noneProjects"]);

            // The localized "none" entry always sits at index 0, so configuration i from the model
            // appears at combo index i + 1; with no configurations the combo holds just "none".
            if (model.ProjectConfigurations.Count > 0)
            {
                for (int i = 0; i < model.ProjectConfigurations.Count; ++i)
                {
                    this.ProjectConfigurationCombo.Items.Add(model.ProjectConfigurations[i]);
                }
            }

            // Selecting index 0 raises SelectedIndexChanged, but the handler ignores the "none"
            // entry, so opening the form changes no file paths.
            this.ProjectConfigurationCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// Sets text-related properties of all constituent controls.
        /// </summary>
        protected override void InitializeText()
        {
            // Only the caption and the three buttons get text here; the other labels take their
            // text from the form's resources.
            Text = TextManager.Current["InRoadDrainageImport"];

            //
            // Buttons
            //
            this.buttonHelp.Text = TextManager.Current["buttonHelp"];
            this.OKButton.Text = TextManager.Current["buttonOK"];
            this.buttonCancel.Text = TextManager.Current["buttonCancel"];
        }

        /// <summary>
        /// Sets any independent visual properties of all constituent 
        /// controls that aren't handled in the designer.
        /// </summary>
        protected override void InitializeVisually()
        {
            // Set up ImageList
            ImageList myImageList = new ImageList();
            // The "open" icon lands at index 0 and the ProjectWise icon at index 1 of the shared
            // list.
            myImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["open"]);
            myImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["projectwise"]);

            // Toolstrip
            this.toolStripPreferences.ImageList = myImageList;
            this.toolStripStructures.ImageList = myImageList;
            this.toolStripRainfall.ImageList = myImageList;
            this.toolStripInRoads.ImageList = myImageList;

            // Every strip button and menu item in this form shows index 0, the "open" icon.
            this.toolStripButtonPreferencesOpen.ImageIndex = 0;
            this.toolStripButtonStructuresOpen.ImageIndex = 0;
            this.toolStripButtonRainfallOpen.ImageIndex = 0;
            this.toolStripButtonInRoadsOpen.ImageIndex = 0;

            // Context Menu Strip
            this.contextMenuStripPreferences.ImageList = myImageList;
            // The context menus get the same image list so their single item shows the same icon
            // as the matching strip button.
            this.toolStripMenuItemOpenPreferences.ImageIndex = 0;
            this.contextMenuStripStructures.ImageList = myImageList;
            this.toolStripMenuItemOpenStructures.ImageIndex = 0;
            this.contextMenuStripRainfall.ImageList = myImageList;
            this.toolStripMenuItemOpenRainfall.ImageIndex = 0;
            this.contextMenuStripInRoads.ImageList = myImageList;
            this.toolStripMenuItemOpenInRoads.ImageIndex = 0;
        }

        /// <summary>
        /// Get Filename
        /// 
        /// Prompt the user with the open file dialog, which lets the file be chosen
        /// locally or in ProjectWise.
        /// </summary>
        /// <param name="physicalFileName">Name of the Physical File.</param>
        /// <param name="diplayFileName">Name of the displayed file on the UI</param>
        /// <param name="title">Title of the dialog.</param>
        /// <param name="filterlabel">Filter label.</param>
        /// <param name="filter">Filter.</param>
        /// <returns>
        /// Boolean value indicating whether a file was open.
        /// </returns>
        protected bool GetFilename(ref string physicalFileName, ref string diplayFileName, string title, string filterlabel, string filter)
        {
            Boolean success;
            InRoadsImporterFormModel model = (InRoadsImporterFormModel)FormModel;

            // The dialog can browse the local file system or ProjectWise; it must select an
            // existing file with the requested extension.
            OpenFileWrapper openFileDialog = new OpenFileWrapper();
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.ShowReadOnly = false;
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.DefaultExt = filter;
            // Builds a single-entry filter; for filter "xin" and a label L this yields "L(*.xin) |
            // *.xin".
            openFileDialog.Filter = filterlabel + "(*." + filter + ") | *." + filter;
            openFileDialog.Title = title;
            
            // When set, the dialog is limited to ProjectWise locations.
            if (InRoadsImporterFormModel.ForceProjectWiseOnly)
                openFileDialog.ForceProjectWiseOnly();
            
            // The model's default folder seeds the dialog only when it is a non-empty local path
            // that exists; a path starting with "pw:" in any letter case is skipped because it is
            // not a local directory.
            if (!string.IsNullOrEmpty(model.DefaultPath)
                && !model.DefaultPath.ToLowerInvariant().StartsWith(@"pw:")
                && System.IO.Directory.Exists(model.DefaultPath))
            {
                openFileDialog.InitialDirectory = model.DefaultPath;
            }

            // Only an OK result counts as a pick; any other result leaves both ref arguments as
            // the caller passed them.
            success = openFileDialog.ShowPrompt(this, false) == DialogResult.OK;

            if (success)
            {
                // The physical name is the local file behind the selection, which for a
                // ProjectWise pick is a local copy, while the display name keeps the proxy's own
                // text form for the UI.
                physicalFileName = openFileDialog.FileProxy.LocalFileName;
                // Clears read-only on the selected local file before its name is handed back.
                FileLibrary.SetReadWriteSafely(physicalFileName);
                diplayFileName = openFileDialog.FileProxy.ToString();
            }

            // The dialog is disposed on both the OK and the cancel path before the result is
            // returned.
            openFileDialog.Dispose();

            return success;
        }

        /// <summary>
        /// Gets the file from project wise.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="expectedExtension">The expected extension.</param>
        /// <returns>Success or not</returns>
        protected bool GetFileFromProjectWise(out string fileName, string expectedExtension)
        {
            Boolean success = false;
            // Passing false asks the parent model for a document without checking it out; null
            // comes back when ProjectWise is unavailable or nothing was chosen.
            Document projectWiseDocument = ProjectWiseCheckOutInteractiveNonProjectFile(false);
            fileName = string.Empty;

            if (projectWiseDocument != null 
                && projectWiseDocument.LocalPath != null)
            {
                fileName = projectWiseDocument.LocalPath;
                // Case-insensitive suffix test, e.g. LocalPath "C:\work\DRAIN.SDB" with
                // expectedExtension ".sdb" succeeds.
                if (fileName.ToLowerInvariant().EndsWith(expectedExtension.ToLowerInvariant()))
                    success = true;
                else
                {
                    // On a wrong type the user is told which extension was expected; fileName
                    // still holds the chosen local path although the method returns false.
                    MessageBox.Show(TextManager.Current["IncorrectFileTypeChosenFromProjectwise", expectedExtension], ParentFormModel.ApplicationDescription.Label, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            return success;
        }

        /// <summary>
        /// Interactively checks out a non-project file from ProjectWise.
        /// </summary>
        /// <param name="aboolCheckOut">if set to <c>true</c> the file is checked out.</param>
        /// <returns>The selected document, or null if ProjectWise is not available.</returns>
        protected Document ProjectWiseCheckOutInteractiveNonProjectFile(Boolean aboolCheckOut)
        {
            // Gates the interactive ProjectWise pick behind the availability check, so an
            // unavailable ProjectWise yields null after the user has been informed.
            return VerifyProjectWiseAvailable() ? ParentFormModel.ProjectWiseCheckOutInteractiveNonProjectFile(aboolCheckOut) : null;
        }

        /// <summary>
        /// Verify that ProjectWise is available.
        /// </summary>
        /// <returns></returns>
        protected Boolean VerifyProjectWiseAvailable()
        {
            // The user is shown the ProjectWise information message each time the check fails, so
            // callers need not show their own.
            Boolean isAvailable = ParentFormModel.IsProjectWiseAvailable;

            if (!isAvailable)
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowProjectWiseInformation(this, ParentFormModel.ApplicationDescription.Label);

            return isAvailable;
        }

        /// <summary>
        /// Gets the path from configuration.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        protected string GetPathFromConfiguration(string filename)
        {
            // Starts from the configured name so anything not prefixed with "pw:" is returned
            // unchanged.
            string path = filename;

            // A case-insensitive "pw:" prefix marks a ProjectWise path: it is copied out to a
            // local file when ProjectWise is available, otherwise the result is an empty string,
            // e.g. "PW:\Proj\pref.xin" without ProjectWise gives "".
            if (filename.ToLowerInvariant().StartsWith(@"pw:") )
                if (InRoadsImporterFormModel.IsProjectWiseAvailable)
                    InRoadsImporterFormModel.CopyOutFromProjectWise(filename, out path);
                else
                    path = string.Empty;

            return path;
        }

        /// <summary>
        /// Gets the form data model.
        /// </summary>
        /// <value>The data model.</value>
        protected SyrofenParentFormModel ParentFormModel
        {
            // This is null when the form model is not an SyrofenParentFormModel. The ProjectWise
            // helpers above dereference it without checking.
            get { return FormModel as SyrofenParentFormModel; }
        }

        /// <summary>
        /// Gets the In Roads Importer form data model.
        /// </summary>
        private InRoadsImporterFormModel InRoadsImporterFormModel
        {
            // Unlike ParentFormModel, this hard cast throws InvalidCastException rather than
            // returning null for another model type.
            get { return (InRoadsImporterFormModel)FormModel; }
        }

        /// <summary>
        /// Project configuration combo box has been changed.  Try and set the
        /// project configuration, which will cause the individual files
        /// (preferences, structures, rainfall data) to be set accordingly.
        /// </summary>
        /// <param name="sender">referencing object</param>
        /// <param name="e">event parameters</param>
        private void ProjectConfigurationCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            InRoadsImporterFormModel model = (InRoadsImporterFormModel)FormModel;
            // Index 0 holds the localized "none" text and later items are configuration names from
            // the model.
            string projectConfiguration = (string)this.ProjectConfigurationCombo.SelectedItem;

            // Choosing "none" returns early, leaving the model and the three text boxes as they
            // were.
            if (projectConfiguration.CompareTo(TextManager.Current["noneProjects"]) != 0)
            {
                // When the model rejects the configuration, neither the model's file names nor the
                // text boxes change.
                if (model.SetProjectConfiguration(projectConfiguration))
                {
                    // Set on the model before the three lookups below so it is in effect while
                    // each one may reach ProjectWise.
                    InRoadsImporterFormModel.PromptForProjectWiseIntegrationNotAvailable = true;
                    // The configured names are kept before they are replaced by resolved local
                    // paths, because the text boxes show the configured names.
                    string localCopyOfPreferencesFilename = model.PreferencesFilename;
                    string localCopyOfRainfallDataFilename = model.RainfallDataFilename;
                    string localCopyOfStructureFilename = model.StructureFilename;

                    // Each file is resolved on its own, so one unavailable ProjectWise file blanks
                    // only that entry.
                    model.PreferencesFilename = GetPathFromConfiguration(localCopyOfPreferencesFilename);
                    model.RainfallDataFilename = GetPathFromConfiguration(localCopyOfRainfallDataFilename);
                    model.StructureFilename = GetPathFromConfiguration(localCopyOfStructureFilename);

                    // A box shows the configured name, which may be a "pw:" path, only when it
                    // resolved to a non-empty local path; otherwise the box is cleared to match
                    // the empty model value.
                    this.PreferencesTextBox.Text = (!string.IsNullOrEmpty(model.PreferencesFilename) ? localCopyOfPreferencesFilename : string.Empty);
                    this.RainfallDataTextBox.Text = (!string.IsNullOrEmpty(model.RainfallDataFilename) ? localCopyOfRainfallDataFilename : string.Empty);
                    this.DrainageStructuresTextBox.Text = (!string.IsNullOrEmpty(model.StructureFilename) ? localCopyOfStructureFilename : string.Empty);
                }
            }
        }

        /// <summary>
        /// OK button click event handler.
        /// </summary>
        /// <param name="sender">referencing object</param>
        /// <param name="e">event parameters</param>
        private void OKButton_Click(object sender, EventArgs e)
        {
            // Only the database is required; the preferences, structures and rainfall entries may
            // stay empty.
            if (this.DrainageDatabaseTextBox.Text.Length == 0)
            {
                MessageBox.Show(TextManager.Current["InRoadsDatabaseSelectionError"], this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // The caller sees OK only after this check passes; an empty database keeps the
                // dialog open after the error message.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Cancel button click event handler.
        /// </summary>
        /// <param name="sender">referencing object</param>
        /// <param name="e">event parameters</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Cancel needs no checks and leaves whatever paths were already written into the
            // model.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The preferences tool strip menu has been selected.
        /// </summary>
        /// <param name="sender">referencing object</param>
        /// <param name="e">event parameters</param>
        private void toolStripMenuItemOpenPreferences_Click(object sender, EventArgs e)
        {
            InRoadsImporterFormModel model = (InRoadsImporterFormModel)FormModel;
            // Both strings start empty and stay so if the dialog is cancelled, in which case
            // nothing is written.
            string physicalFileName = string.Empty;
            string displayFileName = string.Empty;

            // The model stores the local physical path used for the import, while the text box
            // gets the display name, which for ProjectWise is not the local path.
            if (this.GetFilename(ref physicalFileName, ref displayFileName, TextManager.Current["SelectPreferencesFile"], TextManager.Current["PreferncesXin"], "xin"))
            {
                model.PreferencesFilename = physicalFileName;
                this.PreferencesTextBox.Text = displayFileName;
            }
        }

        /// <summary>
        /// The preferences button has been selected.
        /// </summary>
        /// <param name="sender">referencing object</param>
        /// <param name="e">event parameters</param>
        private void toolStripButtonOpenPreferences_Click(object sender, EventArgs e)
        {
            // Same flow as the preferences menu item: a cancelled pick leaves the model and text
            // box untouched.
            InRoadsImporterFormModel model = (InRoadsImporterFormModel)FormModel;
            string physicalFileName = string.Empty;
            string displayFileName = string.Empty;
            if (this.GetFilename
                (ref physicalFileName,
                ref displayFileName,
                TextManager.Current["SelectPreferencesFile"],
                TextManager.Current["PreferncesXin"],
                "xin"))
            {
                model.PreferencesFilename = physicalFileName;
                this.PreferencesTextBox.Text = displayFileName;
            }
        }

        /// <summary>
        /// The structures tool strip menu has been selected.
        /// </summary>
        /// <param name="sender">referencing object</param>
        /// <param name="e">event parameters</param>
        private void toolStripMenuItemOpenStructures_Click(object sender, EventArgs e)
        {
            // Structure files use the "dat" extension; a successful pick replaces any value set
            // earlier by a project configuration.
            InRoadsImporterFormModel model = (InRoadsImporterFormModel)FormModel;
            string physicalFileName = string.Empty;
            string displayFileName = string.Empty;

            if (this.GetFilename
                (ref physicalFileName,
                ref displayFileName,
                TextManager.Current["SelectStructuresFile"],
                TextManager.Current["StructuresDat"],
                "dat"))
            {
                model.StructureFilename = physicalFileName;
                this.DrainageStructuresTextBox.Text = displayFileName;
            }
        }

        /// <summary>
        /// The structures button has been selected.
        /// </summary>
        /// <param name="sender">referencing object</param>
        /// <param name="e">event parameters</param>
        private void toolStripButtonOpenStructures_Click(object sender, EventArgs e)
        {
            // Same flow as the structures menu item: the physical path goes to the model, the
            // display name to the text box.
            InRoadsImporterFormModel model = (InRoadsImporterFormModel)FormModel;
            string physicalFileName = string.Empty;
            string displayFileName = string.Empty;
            if (this.GetFilename
                (ref physicalFileName,
                ref displayFileName,
                TextManager.Current["SelectStructuresFile"],
                TextManager.Current["StructuresDat"],
                "dat"))
            {
                model.StructureFilename = physicalFileName;
                this.DrainageStructuresTextBox.Text = displayFileName;
            }
        }

        /// <summary>
        /// The rainfall tool strip menu has been selected.
        /// </summary>
        /// <param name="sender">referencing object</param>
        /// <param name="e">event parameters</param>
        private void toolStripMenuItemOpenRainfall_Click(object sender, EventArgs e)
        {
            // Rainfall data files use the "idf" extension; a cancelled pick leaves the previous
            // value in place.
            InRoadsImporterFormModel model = (InRoadsImporterFormModel)FormModel;
            string physicalFileName = string.Empty;
            string displayFileName = string.Empty;
            if (this.GetFilename
                (ref physicalFileName,
                ref displayFileName,
                TextManager.Current["SelectRainfallDataFile"],
                TextManager.Current["RainfallDataIdf"],
                "idf"))
            {
                model.RainfallDataFilename = physicalFileName;
                this.RainfallDataTextBox.Text = displayFileName;
            }
        }

        /// <summary>
        /// The rainfall button has been selected.
        /// </summary>
        /// <param name="sender">referencing object</param>
        /// <param name="e">event parameters</param>
        private void toolStripButtonOpenRainfall_Click(object sender, EventArgs e)
        {
            // Same flow as the rainfall menu item: the physical path goes to the model, the
            // display name to the text box.
            InRoadsImporterFormModel model = (InRoadsImporterFormModel)FormModel;
            string physicalFileName = string.Empty;
            string displayFileName = string.Empty;
            if (this.GetFilename
                (ref physicalFileName,
                ref displayFileName,
                TextManager.Current["SelectRainfallDataFile"],
                TextManager.Current["RainfallDataIdf"],
                "idf"))
            {
                model.RainfallDataFilename = physicalFileName;
                this.RainfallDataTextBox.Text = displayFileName;
            }
        }

        /// <summary>
        /// The database tool strip menu has been selected.
        /// </summary>
        /// <param name="sender">referencing object</param>
        /// <param name="e">event parameters</param>
        private void toolStripMenuItemOpenInRoads_Click(object sender, EventArgs e)
        {
            // Database files use the "sdb" extension, and a successful pick here is what lets OK
            // close the dialog.
            InRoadsImporterFormModel model = (InRoadsImporterFormModel)FormModel;
            string physicalFileName = string.Empty;
            string displayFileName = string.Empty;

            if (this.GetFilename
                (ref physicalFileName,
                ref displayFileName,
                TextManager.Current["SelectInRoadsDatabase"],
                TextManager.Current["InRoadsDrainageDatabase"],
                "sdb"))
            {
                // The local file is used for reading, and the ProjectWise path is kept separately
                // when the pick came from ProjectWise.
                model.DatabaseFilename = physicalFileName;
                // Only a display name beginning with "pw:\" in any case is recorded, e.g.
                // "PW:\Proj\drain.sdb" is kept while "C:\drain.sdb" stores an empty string; this
                // test includes the backslash, unlike the "pw:" checks above.
                model.DatabaseProjectWisePath = (displayFileName.ToLowerInvariant().StartsWith(@"pw:\")) ? displayFileName : string.Empty;
                this.DrainageDatabaseTextBox.Text = displayFileName;
            }
        }

        /// <summary>
        /// The database button has been selected.
        /// </summary>
        /// <param name="sender">referencing object</param>
        /// <param name="e">event parameters</param>
        private void toolStripButtonOpenInRoads_Click(object sender, EventArgs e)
        {
            // Same flow as the database menu item, including the separate ProjectWise path.
            InRoadsImporterFormModel model = (InRoadsImporterFormModel)FormModel;
            string physicalFileName = string.Empty;
            string displayFileName = string.Empty;
            if (this.GetFilename
                (ref physicalFileName,
                ref displayFileName,
                TextManager.Current["SelectInRoadsDatabase"],
                TextManager.Current["InRoadsDrainageDatabase"],
                "sdb"))
            {
                model.DatabaseFilename = physicalFileName;
                // The same "pw:\" prefix rule as the menu item decides whether a ProjectWise path
                // is recorded.
                model.DatabaseProjectWisePath = (displayFileName.ToLowerInvariant().StartsWith(@"pw:\")) ? displayFileName : string.Empty;
                this.DrainageDatabaseTextBox.Text = displayFileName;
            }
        }
    }
}
