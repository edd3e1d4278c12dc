using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects;
using System.Drawing;

namespace Syrofen.StormSewer.Components.PondMaker
{
	partial class PondMakerCompletedUserControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PondMakerCompletedUserControl));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.m_TextBoxMessageUserControl = new TextboxMessageUserControl();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_checkBoxIncludeRoutingWorksheet = new System.Windows.Forms.CheckBox();
			this.m_checkBoxIncludeDesignWorksheet = new System.Windows.Forms.CheckBox();
			this.m_buttonGenerateReport = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_buttonExportToScenarios = new System.Windows.Forms.Button();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			groupBox2.SuspendLayout();
			groupBox1.SuspendLayout();
			base.SuspendLayout();
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.m_TextBoxMessageUserControl);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
			this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
			// 
			// m_TextBoxMessageUserControl
			// 
			resources.ApplyResources(this.m_TextBoxMessageUserControl, "m_TextBoxMessageUserControl");
			this.m_TextBoxMessageUserControl.SyrofenContainerControlModel = null;
			this.m_TextBoxMessageUserControl.Name = "m_TextBoxMessageUserControl";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.m_checkBoxIncludeRoutingWorksheet);
			this.groupBox2.Controls.Add(this.m_checkBoxIncludeDesignWorksheet);
			this.groupBox2.Controls.Add(this.m_buttonGenerateReport);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// m_checkBoxIncludeRoutingWorksheet
			// 
			resources.ApplyResources(this.m_checkBoxIncludeRoutingWorksheet, "m_checkBoxIncludeRoutingWorksheet");
			this.m_checkBoxIncludeRoutingWorksheet.Checked = true;
			this.m_checkBoxIncludeRoutingWorksheet.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_checkBoxIncludeRoutingWorksheet.Name = "m_checkBoxIncludeRoutingWorksheet";
			this.m_checkBoxIncludeRoutingWorksheet.UseVisualStyleBackColor = true;
			// 
			// m_checkBoxIncludeDesignWorksheet
			// 
			resources.ApplyResources(this.m_checkBoxIncludeDesignWorksheet, "m_checkBoxIncludeDesignWorksheet");
			this.m_checkBoxIncludeDesignWorksheet.Checked = true;
			this.m_checkBoxIncludeDesignWorksheet.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_checkBoxIncludeDesignWorksheet.Name = "m_checkBoxIncludeDesignWorksheet";
			this.m_checkBoxIncludeDesignWorksheet.UseVisualStyleBackColor = true;
			// 
			// m_buttonGenerateReport
			// 
			resources.ApplyResources(this.m_buttonGenerateReport, "m_buttonGenerateReport");
			this.m_buttonGenerateReport.Name = "m_buttonGenerateReport";
			this.m_buttonGenerateReport.UseVisualStyleBackColor = true;
			this.m_buttonGenerateReport.Click += new System.EventHandler(this.m_buttonGenerateReport_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_buttonExportToScenarios);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// m_buttonExportToScenarios
			// 
			resources.ApplyResources(this.m_buttonExportToScenarios, "m_buttonExportToScenarios");
			this.m_buttonExportToScenarios.Name = "m_buttonExportToScenarios";
			this.m_buttonExportToScenarios.UseVisualStyleBackColor = true;
			this.m_buttonExportToScenarios.Click += new System.EventHandler(this.m_buttonExportToScenarios_Click);
			// 
			// PondMakerCompletedUserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "PondMakerCompletedUserControl";
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			splitContainer1.ResumeLayout(false);
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			groupBox1.ResumeLayout(false);
			base.ResumeLayout(false);

		}

		#endregion

		private SplitContainer splitContainer1;
		private TextboxMessageUserControl m_TextBoxMessageUserControl;
		private GroupBox groupBox1;
		private Button m_buttonExportToScenarios;
		private GroupBox groupBox2;
		private CheckBox m_checkBoxIncludeRoutingWorksheet;
		private CheckBox m_checkBoxIncludeDesignWorksheet;
		private Button m_buttonGenerateReport;
	}
}
