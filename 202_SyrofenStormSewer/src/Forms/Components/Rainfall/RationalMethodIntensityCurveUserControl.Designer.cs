namespace Syrofen.StormSewer.Forms.Components.Rainfall
{
    partial class RationalMethodIntensityCurveUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RationalMethodIntensityCurveUserControl));
            this.tabControlStormEvent = new System.Windows.Forms.TabControl();
            this.tabPageData = new System.Windows.Forms.TabPage();
            this.collectionEditorToolbarUserControl = new Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl();
            this.fieldDefinitionControlReturnEvent = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.collectionFieldDefinitionControlIDFCurve = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.notesFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.tabPageSynchronizationDetails = new System.Windows.Forms.TabPage();
            this.listViewControlSynchronizationDetails = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.tabControlStormEvent.SuspendLayout();
            this.tabPageData.SuspendLayout();
            this.tabPageNotes.SuspendLayout();
            this.tabPageSynchronizationDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlStormEvent
            // 
            this.tabControlStormEvent.Controls.Add(this.tabPageData);
            this.tabControlStormEvent.Controls.Add(this.tabPageNotes);
            this.tabControlStormEvent.Controls.Add(this.tabPageSynchronizationDetails);
            resources.ApplyResources(this.tabControlStormEvent, "tabControlStormEvent");
            this.tabControlStormEvent.Name = "tabControlStormEvent";
            this.tabControlStormEvent.SelectedIndex = 0;
            // 
            // tabPageData
            // 
            this.tabPageData.Controls.Add(this.collectionEditorToolbarUserControl);
            this.tabPageData.Controls.Add(this.fieldDefinitionControlReturnEvent);
            this.tabPageData.Controls.Add(this.collectionFieldDefinitionControlIDFCurve);
            resources.ApplyResources(this.tabPageData, "tabPageData");
            this.tabPageData.Name = "tabPageData";
            // 
            // collectionEditorToolbarUserControl
            // 
            this.collectionEditorToolbarUserControl.DeleteStatusDelegate = null;
            this.collectionEditorToolbarUserControl.SyrofenContainerControlModel = null;
            this.collectionEditorToolbarUserControl.IsGraphable = false;
            this.collectionEditorToolbarUserControl.IsReportable = false;
            this.collectionEditorToolbarUserControl.IsTablable = false;
            resources.ApplyResources(this.collectionEditorToolbarUserControl, "collectionEditorToolbarUserControl");
            this.collectionEditorToolbarUserControl.Name = "collectionEditorToolbarUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionEditorToolbarUserControl, ((bool)(resources.GetObject("collectionEditorToolbarUserControl.ShowHelp"))));
            this.collectionEditorToolbarUserControl.DeleteClicked += new System.EventHandler(this.collectionEditorToolbarUserControl_DeleteClicked);
            this.collectionEditorToolbarUserControl.ToolbarHasFocus += new System.EventHandler(this.collectionEditorToolbarUserControl_ToolbarHasFocus);
            // 
            // fieldDefinitionControlReturnEvent
            // 
            this.fieldDefinitionControlReturnEvent.FieldDefinition = null;
            this.fieldDefinitionControlReturnEvent.FieldDefinitionName = null;
            this.fieldDefinitionControlReturnEvent.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlReturnEvent, "fieldDefinitionControlReturnEvent");
            this.fieldDefinitionControlReturnEvent.Name = "fieldDefinitionControlReturnEvent";
            this.fieldDefinitionControlReturnEvent.ReadOnlyDelegate = null;
            this.fieldDefinitionControlReturnEvent.StandardCheckBox = false;
            // 
            // collectionFieldDefinitionControlIDFCurve
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlIDFCurve, "collectionFieldDefinitionControlIDFCurve");
            this.collectionFieldDefinitionControlIDFCurve.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlIDFCurve.Name = "collectionFieldDefinitionControlIDFCurve";
            this.collectionFieldDefinitionControlIDFCurve.NoCollectionDisplayText = "<No Collection>";
            // 
            // tabPageNotes
            // 
            this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControl);
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            // 
            // notesFieldDefinitionControl
            // 
            resources.ApplyResources(this.notesFieldDefinitionControl, "notesFieldDefinitionControl");
            this.notesFieldDefinitionControl.FieldDefinition = null;
            this.notesFieldDefinitionControl.Name = "notesFieldDefinitionControl";
            // 
            // tabPageSynchronizationDetails
            // 
            this.tabPageSynchronizationDetails.Controls.Add(this.listViewControlSynchronizationDetails);
            resources.ApplyResources(this.tabPageSynchronizationDetails, "tabPageSynchronizationDetails");
            this.tabPageSynchronizationDetails.Name = "tabPageSynchronizationDetails";
            // 
            // listViewControlSynchronizationDetails
            // 
            this.listViewControlSynchronizationDetails.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlSynchronizationDetails, "listViewControlSynchronizationDetails");
            this.listViewControlSynchronizationDetails.ListViewLargeImageList = null;
            this.listViewControlSynchronizationDetails.ListViewModel = null;
            this.listViewControlSynchronizationDetails.ListViewSmallImageList = null;
            this.listViewControlSynchronizationDetails.Name = "listViewControlSynchronizationDetails";
            this.listViewControlSynchronizationDetails.OverrideDoubleClick = false;
            // 
            // RationalMethodIntensityCurveUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlStormEvent);
            this.Name = "RationalMethodIntensityCurveUserControl";
            this.tabControlStormEvent.ResumeLayout(false);
            this.tabPageData.ResumeLayout(false);
            this.tabPageNotes.ResumeLayout(false);
            this.tabPageSynchronizationDetails.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Designer Controls

        private System.Windows.Forms.TabControl tabControlStormEvent;
        private System.Windows.Forms.TabPage tabPageData;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlReturnEvent;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlIDFCurve;
        private System.Windows.Forms.TabPage tabPageNotes;
        private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControl;
        private System.Windows.Forms.TabPage tabPageSynchronizationDetails;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlSynchronizationDetails;
        private Syrofen.Framework.Windows.Forms.Components.CollectionEditorToolbarUserControl collectionEditorToolbarUserControl;

        #endregion
    }
}
