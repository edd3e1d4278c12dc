using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.Application;
using System.ComponentModel;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using DrawingColor = Syrofen.Support.Support.DrawingColor;
using System.Drawing;
using Syrofen.Framework.Windows.Forms.Grid;


namespace Syrofen.ScenarioComparison.Components
{
	/// <summary>
	/// Summary description for PropertyComparisonUserControl.
	/// </summary>
	public class PropertyComparisonUserControl : SyrofenUserControl
	{
		bool m_boolIsLoaded;

		private System.ComponentModel.IContainer components;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl propertiesGrid;

		#region Constructors
		public PropertyComparisonUserControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		#endregion Constructors

		#region Properties
		#endregion Properties
	
		#region Methods

		public void RefreshControl(SyrofenContainerControlModel amodelUserControl)
		{
			// Both this control and the grid are suspended so the new table model is laid out in
			// one pass.
			this.SuspendLayout();
			this.propertiesGrid.SuspendLayout();

			ITableEditorModel tableModel = ((PropertyComparisonUserControlModelBase)amodelUserControl).GetTableEditorModel();

			propertiesGrid.TableModel = tableModel;
			this.propertiesGrid.ResumeLayout(true);
			this.ResumeLayout(true);
		}


		#endregion Methods

		#region Handlers
		#endregion Handlers

		#region Events

		/// <summary>
		/// Loading marks the control as loaded and then binds the grid from the model passed in.
		/// </summary>
		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl(amodelUserControl);
			m_boolIsLoaded = true;
			RefreshControl(amodelUserControl);
		}

		public bool IsLoaded
		{
			get
			{
				return m_boolIsLoaded;
			}
		}

		protected override void InitializeEvents()
		{
			base.InitializeEvents();
			this.propertiesGrid.PostCellFormatting += new DataGridViewCellFormattingEventHandler(this.HandleQueryCellInfo);
		}

		/// <summary>
		/// The Query Cell Info event is called for each cell when drawing the flex grid. Here we set the color
		/// of every cell outside the first row and column to the difference color.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HandleQueryCellInfo(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Only row 0 and column 0 are left untinted; every other cell gets the difference
			// colour, as the model supplies rows that already differ.
			if (e.RowIndex == 0 || e.ColumnIndex == 0)
			{
				return;
			}

			// The colour is read on every formatting call, so a change to the model's colour shows
			// on the next repaint.
			DrawingColor color = ((PropertyComparisonUserControlModelBase)UserControlModel).DifferenceColor;
			e.CellStyle.BackColor = Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
		}
		#endregion Events

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyComparisonUserControl));
			this.propertiesGrid = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.SuspendLayout();
			// 
			// propertiesGrid
			// 
			this.propertiesGrid.AllowGlobalEdit = true;
			this.propertiesGrid.AllowQueryBasedFiltering = false;
			this.propertiesGrid.ApplicationModel = null;
			resources.ApplyResources(this.propertiesGrid, "propertiesGrid");
			this.propertiesGrid.IsDockingWindow = false;
			this.propertiesGrid.Name = "propertiesGrid";
			this.propertiesGrid.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.propertiesGrid, ((bool)(resources.GetObject("propertiesGrid.ShowHelp"))));
			this.propertiesGrid.TableModel = null;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.propertiesGrid);
			this.Name = "PropertyComparisonUserControl";
			this.ResumeLayout(false);
		}
		#endregion Component Designer generated code
	}
}
