using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.ScenarioComparison.Application;
using System.ComponentModel;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using DrawingColor = Syrofen.Support.Support.DrawingColor;
using System.Drawing;


namespace Syrofen.ScenarioComparison.Components
{
	/// <summary>
	/// Summary description for CollectionComparisonUserControl.
	/// </summary>
	public class CollectionComparisonUserControl : SyrofenUserControl
	{
		private System.ComponentModel.IContainer components;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl gridControl;

		#region Constructors
		public CollectionComparisonUserControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		#endregion Constructors

		#region Methods

		/// <summary>
		/// Hosts a single grid bound to the collection comparison table model and tints the cells
		/// whose values differ between scenarios.
		/// </summary>
		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl(amodelUserControl);

			ITableEditorModel tableModel =
				((CollectionComparisonUserControlModel)UserControlModel).GetCollectionComparisonTableEditorModel();

			// Binding the model is done with layout suspended so the grid lays out once, after all
			// columns exist.
			this.gridControl.SuspendLayout();
			this.gridControl.TableModel = tableModel;
			this.gridControl.ResumeLayout(true);

		}
		#endregion Methods

		#region Events

		/// <summary>
		/// This routine fills in the rest of the InitializeComponent() routine plus
		/// any component initializations you need on startup.
		/// </summary>
		protected override void InitializeBindings()
		{
			base.InitializeBindings();
			this.gridControl.PostCellFormatting += new DataGridViewCellFormattingEventHandler(this.HandleQueryCellInfo);
		}

		/// <summary>
		/// The Query Cell Info event is called for each cell when drawing the flex grid. Here we set the color of the cell
		/// depending on whether there is a difference in the value.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HandleQueryCellInfo(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Header cells have negative indices, so they are never tinted.
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}

			// The table model is indexed like the grid's data cells, so grid cell (3, 2)
			// maps to model value (3, 2).
			if (((CollectionComparisonTableEditorModel)this.gridControl.TableModel).IsValueDifference(e.RowIndex, e.ColumnIndex))
			{
				DrawingColor color = ((CollectionComparisonUserControlModel)UserControlModel).DifferenceColor;
				// The model colour carries its channels separately; the alpha channel is passed
				// through, so a low alpha gives a faint tint.
				e.CellStyle.BackColor = Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
			}
		}


		#endregion Events
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollectionComparisonUserControl));
			this.gridControl = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.SuspendLayout();
			// 
			// gridControl
			// 
			this.gridControl.AllowGlobalEdit = true;
			this.gridControl.AllowQueryBasedFiltering = false;
			this.gridControl.ApplicationModel = null;
			resources.ApplyResources(this.gridControl, "gridControl");
			this.gridControl.IsDockingWindow = false;
			this.gridControl.Name = "gridControl";
			this.gridControl.RefreshAfterGlobalEdit = false;
			this.gridControl.TableModel = null;
			// 
			// CollectionComparisonUserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridControl);
			this.Name = "CollectionComparisonUserControl";
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code
	}
}
