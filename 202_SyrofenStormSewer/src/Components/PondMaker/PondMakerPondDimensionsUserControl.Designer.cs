namespace Syrofen.StormSewer.Components.PondMaker
{
	partial class PondMakerPondDimensionsUserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PondMakerPondDimensionsUserControl));
			this.propertyGridControl = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
			this.buttonGenerateDimensions = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.graphUserControl = new Syrofen.Framework.Windows.Forms.Steema.Components.ComponentGraphUserControl();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// propertyGridControl
			// 
			this.propertyGridControl.AllowModelChange = true;
			this.propertyGridControl.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
			resources.ApplyResources(this.propertyGridControl, "propertyGridControl");
			this.propertyGridControl.ElementEditorModel = null;
			this.propertyGridControl.IgnoreEqualCheck = true;
			this.propertyGridControl.Name = "propertyGridControl";
			this.propertyGridControl.ShowCustomizations = false;
			this.propertyGridControl.ShowToolbar = false;
			// 
			// buttonGenerateDimensions
			// 
			resources.ApplyResources(this.buttonGenerateDimensions, "buttonGenerateDimensions");
			this.buttonGenerateDimensions.Name = "buttonGenerateDimensions";
			this.buttonGenerateDimensions.UseVisualStyleBackColor = true;
			this.buttonGenerateDimensions.Click += new System.EventHandler(this.buttonGenerateDimensions_Click);
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.buttonGenerateDimensions);
			this.splitContainer1.Panel1.Controls.Add(this.propertyGridControl);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.graphUserControl);
			// 
			// graphUserControl
			// 
			this.graphUserControl.AutomaticBottomAxis = true;
			resources.ApplyResources(this.graphUserControl, "graphUserControl");
			this.graphUserControl.GraphableComponent = null;
			this.graphUserControl.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
			this.graphUserControl.Name = "graphUserControl";
			this.graphUserControl.OverrideUserSettings = false;
			this.graphUserControl.ShowGraphList = true;
			this.graphUserControl.ShowLegends = false;
			this.graphUserControl.GraphModelRequested += new Syrofen.Framework.Adapting.GraphModelRequestedDelegate(this.graphUserControl_GraphModelRequested);
			// 
			// PondMakerPondDimensionsUserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "PondMakerPondDimensionsUserControl";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private Syrofen.Framework.Windows.Forms.Components.PropertyGridControl propertyGridControl;
		private System.Windows.Forms.Button buttonGenerateDimensions;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private Syrofen.Framework.Windows.Forms.Steema.Components.ComponentGraphUserControl graphUserControl;
	}
}
