namespace Syrofen.SCADA.Forms.Forms
{
    partial class ScadaForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScadaForm));
            this.scadaTreeViewControl = new Syrofen.SCADA.Forms.UserControls.ScadaTreeViewControl();
            this.splitContainerSignals = new System.Windows.Forms.SplitContainer();
            this.realtimeDatasourcePreviewUserControl = new Syrofen.SCADA.Forms.UserControls.Datasources.RealtimeDatasourcePreviewUserControl();
            this.historicalDatasourcePreviewUserControl = new Syrofen.SCADA.Forms.UserControls.Datasources.HistoricalDatasourcePreviewUserControl();
            this.historicalSignalPreviewUserControl = new Syrofen.SCADA.Forms.UserControls.Signals.HistoricalSignalPreviewUserControl();
            this.realTimeSignalPreviewUserControl = new Syrofen.SCADA.Forms.UserControls.Signals.RealTimeSignalPreviewUserControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.splitContainerSignals.Panel1.SuspendLayout();
            this.splitContainerSignals.Panel2.SuspendLayout();
            this.splitContainerSignals.SuspendLayout();
            this.SuspendLayout();
            // 
            // scadaTreeViewControl
            // 
            resources.ApplyResources(this.scadaTreeViewControl, "scadaTreeViewControl");
            this.scadaTreeViewControl.SyrofenContainerControlModel = null;
            this.scadaTreeViewControl.Name = "scadaTreeViewControl";
            this.scadaTreeViewControl.TreeNodeAdded += new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(this.scadaTreeViewControl_TreeNodeAdded);
            this.scadaTreeViewControl.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.scadaTreeViewControl_TreeNodeMenuRequested);
            this.scadaTreeViewControl.TreeNodeSelectionEdited += new Syrofen.Framework.Adapting.TreeNodeSelectionEditedEventHandler(this.scadaTreeViewControl_TreeNodeSelectionEdited);
            this.scadaTreeViewControl.BeforeTreeNodeCopied += new System.EventHandler(this.scadaTreeViewControl_BeforeTreeNodeCopied);
            this.scadaTreeViewControl.AfterTreeNodeCopied += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.scadaTreeViewControl_AfterTreeNodeCopied);
            // 
            // splitContainerSignals
            // 
            resources.ApplyResources(this.splitContainerSignals, "splitContainerSignals");
            this.splitContainerSignals.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerSignals.Name = "splitContainerSignals";
            // 
            // splitContainerSignals.Panel1
            // 
            this.splitContainerSignals.Panel1.Controls.Add(this.scadaTreeViewControl);
            // 
            // splitContainerSignals.Panel2
            // 
            this.splitContainerSignals.Panel2.Controls.Add(this.historicalSignalPreviewUserControl);
            this.splitContainerSignals.Panel2.Controls.Add(this.realTimeSignalPreviewUserControl);
            this.splitContainerSignals.Panel2.Controls.Add(this.realtimeDatasourcePreviewUserControl);
            this.splitContainerSignals.Panel2.Controls.Add(this.historicalDatasourcePreviewUserControl);
            // 
            // realtimeDatasourcePreviewUserControl
            // 
            resources.ApplyResources(this.realtimeDatasourcePreviewUserControl, "realtimeDatasourcePreviewUserControl");
            this.realtimeDatasourcePreviewUserControl.SyrofenContainerControlModel = null;
            this.realtimeDatasourcePreviewUserControl.Name = "realtimeDatasourcePreviewUserControl";
            // 
            // historicalDatasourcePreviewUserControl
            // 
            resources.ApplyResources(this.historicalDatasourcePreviewUserControl, "historicalDatasourcePreviewUserControl");
            this.historicalDatasourcePreviewUserControl.SyrofenContainerControlModel = null;
            this.historicalDatasourcePreviewUserControl.Name = "historicalDatasourcePreviewUserControl";
            // 
            // historicalSignalPreviewUserControl
            // 
            resources.ApplyResources(this.historicalSignalPreviewUserControl, "historicalSignalPreviewUserControl");
            this.historicalSignalPreviewUserControl.SyrofenContainerControlModel = null;
            this.historicalSignalPreviewUserControl.Name = "historicalSignalPreviewUserControl";
            // 
            // realTimeSignalPreviewUserControl
            // 
            resources.ApplyResources(this.realTimeSignalPreviewUserControl, "realTimeSignalPreviewUserControl");
            this.realTimeSignalPreviewUserControl.SyrofenContainerControlModel = null;
            this.realTimeSignalPreviewUserControl.Name = "realTimeSignalPreviewUserControl";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            // ScadaForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.splitContainerSignals);
            this.FormHelpButton = this.buttonHelp;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScadaForm";
            helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.splitContainerSignals.Panel1.ResumeLayout(false);
            this.splitContainerSignals.Panel2.ResumeLayout(false);
            this.splitContainerSignals.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private  Syrofen.SCADA.Forms.UserControls.ScadaTreeViewControl scadaTreeViewControl;
        private System.Windows.Forms.SplitContainer splitContainerSignals;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private Syrofen.SCADA.Forms.UserControls.Signals.HistoricalSignalPreviewUserControl historicalSignalPreviewUserControl;
        private Syrofen.SCADA.Forms.UserControls.Datasources.RealtimeDatasourcePreviewUserControl realtimeDatasourcePreviewUserControl;
        private Syrofen.SCADA.Forms.UserControls.Signals.RealTimeSignalPreviewUserControl realTimeSignalPreviewUserControl;
        private Syrofen.SCADA.Forms.UserControls.Datasources.HistoricalDatasourcePreviewUserControl historicalDatasourcePreviewUserControl;
    }
}
