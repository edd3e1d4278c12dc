using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Forms.Forms
{
   partial class ChangeLogForm
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose( bool disposing )
      {
         if ( disposing && ( components != null ) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeLogForm));
          this.toolStripChangeLog = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
          this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
          this.toolStripSplitButtonCopy = new System.Windows.Forms.ToolStripSplitButton();
          this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.copyWithHeadersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.toolStripButtonFilter = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
          this.toolStripButtonZoomTo = new System.Windows.Forms.ToolStripButton();
          this.toolStripButtonFind = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
          this.toolStripSplitButtonSelectInDrawing = new System.Windows.Forms.ToolStripSplitButton();
          this.selectInDrawingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.addToCurrentSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.removeFromCurrentSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.selectWithinCurrentSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.selectFromDrawingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
          this.openOnSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.openOnAllRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
          this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
          this.flexGridControlChangeLog = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
          this.labelWhereClause = new System.Windows.Forms.Label();
          this.textBoxWhereClause = new System.Windows.Forms.TextBox();
          this.buttonApplyWhereClause = new System.Windows.Forms.Button();
          this.statusStrip = new System.Windows.Forms.StatusStrip();
          this.toolStripStatusLabelFilterState = new System.Windows.Forms.ToolStripStatusLabel();
          this.statusStripLabelProgress = new System.Windows.Forms.ToolStripStatusLabel();
          this.statusStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
          this.panelTopLevelClientArea.SuspendLayout();
          this.toolStripChangeLog.SuspendLayout();
          this.statusStrip.SuspendLayout();
          this.SuspendLayout();
          // 
          // panelTopLevelClientArea
          // 
          this.panelTopLevelClientArea.Controls.Add(this.statusStrip);
          this.panelTopLevelClientArea.Controls.Add(this.flexGridControlChangeLog);
          this.panelTopLevelClientArea.Controls.Add(this.toolStripChangeLog);
          this.panelTopLevelClientArea.Controls.Add(this.buttonApplyWhereClause);
          this.panelTopLevelClientArea.Controls.Add(this.labelWhereClause);
          this.panelTopLevelClientArea.Controls.Add(this.textBoxWhereClause);
          this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, false);
          this.panelTopLevelClientArea.Size = new System.Drawing.Size(624, 441);
          // 
          // toolStripChangeLog
          // 
          this.toolStripChangeLog.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
          this.toolStripChangeLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRefresh,
            this.toolStripSeparator2,
            this.toolStripSplitButtonCopy,
            this.toolStripButtonFilter,
            this.toolStripSeparator1,
            this.toolStripButtonZoomTo,
            this.toolStripButtonFind,
            this.toolStripSeparator4,
            this.toolStripSplitButtonSelectInDrawing,
            this.toolStripSeparator3,
            this.toolStripButtonHelp});
          this.toolStripChangeLog.Location = new System.Drawing.Point(0, 0);
          this.toolStripChangeLog.Name = "toolStripChangeLog";
          this.toolStripChangeLog.Size = new System.Drawing.Size(624, 25);
          this.toolStripChangeLog.TabIndex = 0;
          this.toolStripChangeLog.Text = "toolStrip1";
          // 
          // toolStripButtonRefresh
          // 
          this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripButtonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRefresh.Image")));
          this.toolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
          this.toolStripButtonRefresh.Size = new System.Drawing.Size(23, 22);
          this.toolStripButtonRefresh.Text = "toolStripButton1";
          this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
          // 
          // toolStripSeparator2
          // 
          this.toolStripSeparator2.Name = "toolStripSeparator2";
          this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
          // 
          // toolStripSplitButtonCopy
          // 
          this.toolStripSplitButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripSplitButtonCopy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.copyWithHeadersToolStripMenuItem});
          this.toolStripSplitButtonCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonCopy.Image")));
          this.toolStripSplitButtonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripSplitButtonCopy.Name = "toolStripSplitButtonCopy";
          this.toolStripSplitButtonCopy.Size = new System.Drawing.Size(32, 22);
          this.toolStripSplitButtonCopy.Text = "toolStripSplitButton1";
          // 
          // copyToolStripMenuItem
          // 
          this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
          this.copyToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
          this.copyToolStripMenuItem.Text = "Copy";
          this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
          // 
          // copyWithHeadersToolStripMenuItem
          // 
          this.copyWithHeadersToolStripMenuItem.Name = "copyWithHeadersToolStripMenuItem";
          this.copyWithHeadersToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
          this.copyWithHeadersToolStripMenuItem.Text = "Copy with Headers";
          this.copyWithHeadersToolStripMenuItem.Click += new System.EventHandler(this.copyWithHeadersToolStripMenuItem_Click);
          // 
          // toolStripButtonFilter
          // 
          this.toolStripButtonFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripButtonFilter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFilter.Image")));
          this.toolStripButtonFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripButtonFilter.Name = "toolStripButtonFilter";
          this.toolStripButtonFilter.Size = new System.Drawing.Size(23, 22);
          this.toolStripButtonFilter.Text = "toolStripButton1";
          this.toolStripButtonFilter.Click += new System.EventHandler(this.toolStripButtonFilter_Click);
          // 
          // toolStripSeparator1
          // 
          this.toolStripSeparator1.Name = "toolStripSeparator1";
          this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
          // 
          // toolStripButtonZoomTo
          // 
          this.toolStripButtonZoomTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripButtonZoomTo.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoomTo.Image")));
          this.toolStripButtonZoomTo.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripButtonZoomTo.Name = "toolStripButtonZoomTo";
          this.toolStripButtonZoomTo.Size = new System.Drawing.Size(23, 22);
          this.toolStripButtonZoomTo.Text = "toolStripButton1";
          this.toolStripButtonZoomTo.Click += new System.EventHandler(this.toolStripButtonZoomTo_Click);
          // 
          // toolStripButtonFind
          // 
          this.toolStripButtonFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripButtonFind.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFind.Image")));
          this.toolStripButtonFind.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripButtonFind.Name = "toolStripButtonFind";
          this.toolStripButtonFind.Size = new System.Drawing.Size(23, 22);
          this.toolStripButtonFind.Text = "toolStripButton1";
          this.toolStripButtonFind.Click += new System.EventHandler(this.toolStripButtonFind_Click);
          // 
          // toolStripSeparator4
          // 
          this.toolStripSeparator4.Name = "toolStripSeparator4";
          this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
          // 
          // toolStripSplitButtonSelectInDrawing
          // 
          this.toolStripSplitButtonSelectInDrawing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripSplitButtonSelectInDrawing.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectInDrawingToolStripMenuItem,
            this.addToCurrentSelectionToolStripMenuItem,
            this.removeFromCurrentSelectionToolStripMenuItem,
            this.selectWithinCurrentSelectionToolStripMenuItem,
            this.selectFromDrawingToolStripMenuItem,
            this.toolStripMenuItem1,
            this.openOnSelectionToolStripMenuItem,
            this.openOnAllRowsToolStripMenuItem});
          this.toolStripSplitButtonSelectInDrawing.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonSelectInDrawing.Image")));
          this.toolStripSplitButtonSelectInDrawing.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripSplitButtonSelectInDrawing.Name = "toolStripSplitButtonSelectInDrawing";
          this.toolStripSplitButtonSelectInDrawing.Size = new System.Drawing.Size(32, 22);
          this.toolStripSplitButtonSelectInDrawing.Text = "toolStripSplitButton1";
          // 
          // selectInDrawingToolStripMenuItem
          // 
          this.selectInDrawingToolStripMenuItem.Name = "selectInDrawingToolStripMenuItem";
          this.selectInDrawingToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
          this.selectInDrawingToolStripMenuItem.Text = "Select in Drawing";
          this.selectInDrawingToolStripMenuItem.Click += new System.EventHandler(this.selectInDrawingToolStripMenuItem_Click);
          // 
          // addToCurrentSelectionToolStripMenuItem
          // 
          this.addToCurrentSelectionToolStripMenuItem.Name = "addToCurrentSelectionToolStripMenuItem";
          this.addToCurrentSelectionToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
          this.addToCurrentSelectionToolStripMenuItem.Text = "Add to Current Selection";
          this.addToCurrentSelectionToolStripMenuItem.Click += new System.EventHandler(this.addToCurrentSelectionToolStripMenuItem_Click);
          // 
          // removeFromCurrentSelectionToolStripMenuItem
          // 
          this.removeFromCurrentSelectionToolStripMenuItem.Name = "removeFromCurrentSelectionToolStripMenuItem";
          this.removeFromCurrentSelectionToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
          this.removeFromCurrentSelectionToolStripMenuItem.Text = "Remove from Current Selection";
          this.removeFromCurrentSelectionToolStripMenuItem.Click += new System.EventHandler(this.removeFromCurrentSelectionToolStripMenuItem_Click);
          // 
          // selectWithinCurrentSelectionToolStripMenuItem
          // 
          this.selectWithinCurrentSelectionToolStripMenuItem.Name = "selectWithinCurrentSelectionToolStripMenuItem";
          this.selectWithinCurrentSelectionToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
          this.selectWithinCurrentSelectionToolStripMenuItem.Text = "Select within Current Selection";
          this.selectWithinCurrentSelectionToolStripMenuItem.Click += new System.EventHandler(this.selectWithinCurrentSelectionToolStripMenuItem_Click);
          // 
          // selectFromDrawingToolStripMenuItem
          // 
          this.selectFromDrawingToolStripMenuItem.Name = "selectFromDrawingToolStripMenuItem";
          this.selectFromDrawingToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
          this.selectFromDrawingToolStripMenuItem.Text = "Select from Drawing";
          this.selectFromDrawingToolStripMenuItem.Click += new System.EventHandler(this.selectFromDrawingToolStripMenuItem_Click);
          // 
          // toolStripMenuItem1
          // 
          this.toolStripMenuItem1.Name = "toolStripMenuItem1";
          this.toolStripMenuItem1.Size = new System.Drawing.Size(237, 6);
          // 
          // openOnSelectionToolStripMenuItem
          // 
          this.openOnSelectionToolStripMenuItem.Name = "openOnSelectionToolStripMenuItem";
          this.openOnSelectionToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
          this.openOnSelectionToolStripMenuItem.Text = "Open on Selection";
          this.openOnSelectionToolStripMenuItem.Click += new System.EventHandler(this.openOnSelectionToolStripMenuItem_Click);
          // 
          // openOnAllRowsToolStripMenuItem
          // 
          this.openOnAllRowsToolStripMenuItem.Name = "openOnAllRowsToolStripMenuItem";
          this.openOnAllRowsToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
          this.openOnAllRowsToolStripMenuItem.Text = "Open on All Rows";
          this.openOnAllRowsToolStripMenuItem.Click += new System.EventHandler(this.openOnAllRowsToolStripMenuItem_Click);
          // 
          // toolStripSeparator3
          // 
          this.toolStripSeparator3.Name = "toolStripSeparator3";
          this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
          // 
          // toolStripButtonHelp
          // 
          this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
          this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripButtonHelp.Name = "toolStripButtonHelp";
          this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
          this.toolStripButtonHelp.Text = "toolStripButton1";
          this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
          // 
          // flexGridControlChangeLog
          // 
          this.flexGridControlChangeLog.AllowGlobalEdit = true;
          this.flexGridControlChangeLog.AllowQueryBasedFiltering = false;
          this.flexGridControlChangeLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                      | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.flexGridControlChangeLog.ApplicationModel = null;
          this.flexGridControlChangeLog.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
          this.flexGridControlChangeLog.CausesValidation = false;
          this.flexGridControlChangeLog.IsDockingWindow = false;
          this.flexGridControlChangeLog.ListViewMode = false;
          this.flexGridControlChangeLog.Location = new System.Drawing.Point(3, 28);
          this.flexGridControlChangeLog.Name = "flexGridControlChangeLog";
          this.flexGridControlChangeLog.QueryModelingElementType = Syrofen.Domain.ModelingElementType.All;
          this.flexGridControlChangeLog.RefreshAfterGlobalEdit = false;
          this.flexGridControlChangeLog.Size = new System.Drawing.Size(621, 357);
          this.flexGridControlChangeLog.SupportsColumnTooltips = false;
          this.flexGridControlChangeLog.TabIndex = 1;
          this.flexGridControlChangeLog.TableModel = null;
          this.flexGridControlChangeLog.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlChangeLog_ItemsChanged);
          this.flexGridControlChangeLog.FlexGridRowMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowMenuRequestedHandler(this.flexGridControlChangeLog_FlexGridRowMenuRequested);
          this.flexGridControlChangeLog.FlexGridRowHeaderDoubleClick += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowHeaderActionHandler(this.flexGridControlChangeLog_FlexGridRowHeaderDoubleClick);
          this.flexGridControlChangeLog.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(this.flexGridControlChangeLog_FlexGridColumnMenuRequested);
          this.flexGridControlChangeLog.AfterSortAndFilter += new System.EventHandler(this.flexGridControlChangeLog_AfterSortAndFilter);
          this.flexGridControlChangeLog.PostCellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.flexGridControlChangeLog_PostCellFormatting);
          // 
          // labelWhereClause
          // 
          this.labelWhereClause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.labelWhereClause.AutoSize = true;
          this.labelWhereClause.Location = new System.Drawing.Point(12, 397);
          this.labelWhereClause.Name = "labelWhereClause";
          this.labelWhereClause.Size = new System.Drawing.Size(57, 13);
          this.labelWhereClause.TabIndex = 2;
          this.labelWhereClause.Text = "[WHERE]:";
          // 
          // textBoxWhereClause
          // 
          this.textBoxWhereClause.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right)));
          this.textBoxWhereClause.Location = new System.Drawing.Point(75, 394);
          this.textBoxWhereClause.Name = "textBoxWhereClause";
          this.textBoxWhereClause.Size = new System.Drawing.Size(473, 20);
          this.textBoxWhereClause.TabIndex = 3;
          // 
          // buttonApplyWhereClause
          // 
          this.buttonApplyWhereClause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.buttonApplyWhereClause.Location = new System.Drawing.Point(554, 391);
          this.buttonApplyWhereClause.Name = "buttonApplyWhereClause";
          this.buttonApplyWhereClause.Size = new System.Drawing.Size(67, 25);
          this.buttonApplyWhereClause.TabIndex = 4;
          this.buttonApplyWhereClause.Text = "[Apply]";
          this.buttonApplyWhereClause.UseVisualStyleBackColor = true;
          this.buttonApplyWhereClause.Click += new System.EventHandler(this.buttonApplyWhereClause_Click);
          // 
          // statusStrip
          // 
          this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelFilterState,
            this.statusStripLabelProgress,
            this.statusStripProgressBar});
          this.statusStrip.Location = new System.Drawing.Point(0, 419);
          this.statusStrip.Name = "statusStrip";
          this.statusStrip.Size = new System.Drawing.Size(624, 22);
          this.statusStrip.TabIndex = 5;
          // 
          // toolStripStatusLabelFilterState
          // 
          this.toolStripStatusLabelFilterState.Name = "toolStripStatusLabelFilterState";
          this.toolStripStatusLabelFilterState.Size = new System.Drawing.Size(0, 17);
          // 
          // statusStripLabelProgress
          // 
          this.statusStripLabelProgress.Name = "statusStripLabelProgress";
          this.statusStripLabelProgress.Size = new System.Drawing.Size(46, 17);
          this.statusStripLabelProgress.Text = "[status]";
          this.statusStripLabelProgress.Visible = false;
          // 
          // statusStripProgressBar
          // 
          this.statusStripProgressBar.Name = "statusStripProgressBar";
          this.statusStripProgressBar.Size = new System.Drawing.Size(125, 16);
          this.statusStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
          this.statusStripProgressBar.Visible = false;
          // 
          // ChangeLogForm
          // 
          this.AcceptButton = this.buttonApplyWhereClause;
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(624, 441);
          this.Name = "ChangeLogForm";
          this.helpProviderSyrofenForm.SetShowHelp(this, false);
          this.ShowInTaskbar = false;
          this.Text = "ChangeLogDataTableForm";
          this.panelTopLevelClientArea.ResumeLayout(false);
          this.panelTopLevelClientArea.PerformLayout();
          this.toolStripChangeLog.ResumeLayout(false);
          this.toolStripChangeLog.PerformLayout();
          this.statusStrip.ResumeLayout(false);
          this.statusStrip.PerformLayout();
          this.ResumeLayout(false);

      }
      #endregion

      private Label labelWhereClause;
      private TextBox textBoxWhereClause;
      private Button buttonApplyWhereClause;
      private Framework.Windows.Forms.Components.ToolStripEx toolStripChangeLog;
      private Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlChangeLog;
      private ToolStripSplitButton toolStripSplitButtonCopy;
      private ToolStripSeparator toolStripSeparator1;
      private ToolStripButton toolStripButtonHelp;
      private ToolStripButton toolStripButtonRefresh;
      private ToolStripSeparator toolStripSeparator2;
      private ToolStripButton toolStripButtonFilter;
      private StatusStrip statusStrip;
      private ToolStripStatusLabel toolStripStatusLabelFilterState;
      private ToolStripMenuItem copyToolStripMenuItem;
      private ToolStripMenuItem copyWithHeadersToolStripMenuItem;
      private ToolStripSplitButton toolStripSplitButtonSelectInDrawing;
      private ToolStripSeparator toolStripSeparator3;
      private ToolStripMenuItem selectInDrawingToolStripMenuItem;
      private ToolStripMenuItem addToCurrentSelectionToolStripMenuItem;
      private ToolStripMenuItem removeFromCurrentSelectionToolStripMenuItem;
      private ToolStripMenuItem selectWithinCurrentSelectionToolStripMenuItem;
      private ToolStripMenuItem selectFromDrawingToolStripMenuItem;
      private ToolStripSeparator toolStripMenuItem1;
      private ToolStripMenuItem openOnSelectionToolStripMenuItem;
      private ToolStripMenuItem openOnAllRowsToolStripMenuItem;
      private ToolStripButton toolStripButtonZoomTo;
      private ToolStripButton toolStripButtonFind;
      private ToolStripSeparator toolStripSeparator4;
      private ToolStripProgressBar statusStripProgressBar;
      private ToolStripStatusLabel statusStripLabelProgress;
      List<string> m_findDialogSearchMemory = new List<string>(m_findDialogSearchMemoryCapacity);
      static int m_findDialogSearchMemoryCapacity = 5;
      Framework.Windows.Forms.Grid.Forms.FlexGridControlFindForm m_findForm;
   }
}
