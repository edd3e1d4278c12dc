using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Components.StormEvents
{
	partial class RainFileStormEventUserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RainFileStormEventUserControl));
            this.fieldDefinitionControlRainFile = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlRainDataFileType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlRainUnits = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.collectionFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolStripStormEvents = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.groupBoxStormEvents = new System.Windows.Forms.GroupBox();
            this.toolStripStormEvents.SuspendLayout();
            this.groupBoxStormEvents.SuspendLayout();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlRainFile
            // 
            this.fieldDefinitionControlRainFile.ControlWidthPercent = 70;
            this.fieldDefinitionControlRainFile.FieldDefinition = null;
            this.fieldDefinitionControlRainFile.FieldDefinitionName = null;
            this.fieldDefinitionControlRainFile.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlRainFile.LabelWidthPercent = 30;
            this.fieldDefinitionControlRainFile.Location = new System.Drawing.Point(3, 3);
            this.fieldDefinitionControlRainFile.ManualSizing = true;
            this.fieldDefinitionControlRainFile.Name = "fieldDefinitionControlRainFile";
            this.fieldDefinitionControlRainFile.OverrideExtraEditButton = true;
            this.fieldDefinitionControlRainFile.ReadOnlyDelegate = null;
            this.fieldDefinitionControlRainFile.Size = new System.Drawing.Size(468, 22);
            this.fieldDefinitionControlRainFile.TabIndex = 9;
            this.fieldDefinitionControlRainFile.UnitsContextMenu = false;
            this.fieldDefinitionControlRainFile.UnitWidth = 0;
            this.fieldDefinitionControlRainFile.ExtraEditCommandExecuted += new System.EventHandler(this.fieldDefinitionControlRainFile_ExtraEditCommandExecuted);
            // 
            // fieldDefinitionControlRainDataFileType
            // 
            this.fieldDefinitionControlRainDataFileType.ControlWidthPercent = 70;
            this.fieldDefinitionControlRainDataFileType.FieldDefinition = null;
            this.fieldDefinitionControlRainDataFileType.FieldDefinitionName = null;
            this.fieldDefinitionControlRainDataFileType.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlRainDataFileType.LabelWidthPercent = 30;
            this.fieldDefinitionControlRainDataFileType.Location = new System.Drawing.Point(3, 31);
            this.fieldDefinitionControlRainDataFileType.ManualSizing = true;
            this.fieldDefinitionControlRainDataFileType.Name = "fieldDefinitionControlRainDataFileType";
            this.fieldDefinitionControlRainDataFileType.ReadOnlyDelegate = null;
            this.fieldDefinitionControlRainDataFileType.Size = new System.Drawing.Size(468, 22);
            this.fieldDefinitionControlRainDataFileType.TabIndex = 10;
            this.fieldDefinitionControlRainDataFileType.UnitsContextMenu = false;
            this.fieldDefinitionControlRainDataFileType.UnitWidth = 0;
            // 
            // fieldDefinitionControlRainUnits
            // 
            this.fieldDefinitionControlRainUnits.ControlWidthPercent = 70;
            this.fieldDefinitionControlRainUnits.FieldDefinition = null;
            this.fieldDefinitionControlRainUnits.FieldDefinitionName = null;
            this.fieldDefinitionControlRainUnits.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlRainUnits.LabelWidthPercent = 30;
            this.fieldDefinitionControlRainUnits.Location = new System.Drawing.Point(3, 59);
            this.fieldDefinitionControlRainUnits.ManualSizing = true;
            this.fieldDefinitionControlRainUnits.Name = "fieldDefinitionControlRainUnits";
            this.fieldDefinitionControlRainUnits.ReadOnlyDelegate = null;
            this.fieldDefinitionControlRainUnits.Size = new System.Drawing.Size(468, 22);
            this.fieldDefinitionControlRainUnits.TabIndex = 11;
            this.fieldDefinitionControlRainUnits.UnitsContextMenu = false;
            this.fieldDefinitionControlRainUnits.UnitWidth = 0;
            // 
            // collectionFieldDefinitionControl
            // 
            this.collectionFieldDefinitionControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.collectionFieldDefinitionControl.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControl.Location = new System.Drawing.Point(6, 50);
            this.collectionFieldDefinitionControl.Name = "collectionFieldDefinitionControl";
            this.collectionFieldDefinitionControl.NoCollectionDisplayText = "<No Collection>";
            this.collectionFieldDefinitionControl.Size = new System.Drawing.Size(456, 164);
            this.collectionFieldDefinitionControl.TabIndex = 12;
            // 
            // toolStripStormEvents
            // 
            this.toolStripStormEvents.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripStormEvents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStormEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete});
            this.toolStripStormEvents.Location = new System.Drawing.Point(3, 16);
            this.toolStripStormEvents.Name = "toolStripStormEvents";
            this.toolStripStormEvents.Size = new System.Drawing.Size(49, 25);
            this.toolStripStormEvents.TabIndex = 13;
            this.toolStripStormEvents.Text = "toolStrip1";
            this.toolStripStormEvents.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripStormEvents_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNew.Image")));
            this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonNew.Tag = "New";
            this.toolStripButtonNew.ToolTipText = "New";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDelete.Tag = "Delete";
            this.toolStripButtonDelete.ToolTipText = "Delete";
            // 
            // groupBoxStormEvents
            // 
            this.groupBoxStormEvents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxStormEvents.Controls.Add(this.toolStripStormEvents);
            this.groupBoxStormEvents.Controls.Add(this.collectionFieldDefinitionControl);
            this.groupBoxStormEvents.Location = new System.Drawing.Point(3, 87);
            this.groupBoxStormEvents.Name = "groupBoxStormEvents";
            this.groupBoxStormEvents.Size = new System.Drawing.Size(468, 220);
            this.groupBoxStormEvents.TabIndex = 14;
            this.groupBoxStormEvents.TabStop = false;
            this.groupBoxStormEvents.Text = "Rain File Storm Events";
            // 
            // RainFileStormEventUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxStormEvents);
            this.Controls.Add(this.fieldDefinitionControlRainUnits);
            this.Controls.Add(this.fieldDefinitionControlRainDataFileType);
            this.Controls.Add(this.fieldDefinitionControlRainFile);
            this.Name = "RainFileStormEventUserControl";
            this.Size = new System.Drawing.Size(474, 310);
            this.toolStripStormEvents.ResumeLayout(false);
            this.toolStripStormEvents.PerformLayout();
            this.groupBoxStormEvents.ResumeLayout(false);
            this.groupBoxStormEvents.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRainFile;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRainDataFileType;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlRainUnits;
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControl;
		private System.Windows.Forms.ToolStrip toolStripStormEvents;
		private System.Windows.Forms.ToolStripButton toolStripButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.GroupBox groupBoxStormEvents;
	}
}
