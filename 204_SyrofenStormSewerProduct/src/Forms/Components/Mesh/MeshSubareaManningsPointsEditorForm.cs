/*
 * Shows an editable grid of points from the form model's points table model. A toolbar adds a row,
 * deletes the selected rows or opens help, and an OK button closes the dialog. The base form's
 * initialization overrides set the icons, bind the grid to the table model, wire OK and load
 * localized text. The title is built from the label of the model's parent subarea element. The
 * grid's TableModel is the shared state: its Position decides whether Delete is enabled, and every
 * toolbar click or refresh recomputes that state.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application.Components.Mesh;
using Syrofen.Framework.Windows.Forms.Components;
using System.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Forms.Components.Mesh
{
	public class MeshSubareaManningsPointsEditorForm : SyrofenForm
	{
		private IContainer components = null;
		private Panel panelOverall;
		private ToolStripEx toolStripPoints;
		private ToolStripButton toolStripButtonNew;
		private ToolStripButton toolStripButtonDelete;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonHelp;
		private Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlPoints;
		private Button buttonOK;
		private Button buttonHelp;
		
		#region Constructors
		/// <summary>
		/// Builds only the controls. With no form model, the overrides that read
		/// MeshSubareasPointsFormModel would dereference null, so a working dialog uses the other
		/// constructor.
		/// </summary>
		public MeshSubareaManningsPointsEditorForm()
		{
			InitializeComponent();

		}
		#endregion

		#region Constructors
		public MeshSubareaManningsPointsEditorForm(SyrofenFormModel formModel)
				: base(formModel)
		{
			InitializeComponent();
			// Runs after InitializeComponent because buttonHelp does not exist before it; ties
			// that button to a help topic.
			InitializeHelpEx(buttonHelp, "00420");
		}
		#endregion Constructors

		#region Methods
		public void RefreshControls()
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

		#region Initialize
		protected override void InitializeVisually()
		{
			base.InitializeVisually();

			// The image list order fixes the indexes below: new is 0, delete is 1, help is 2, so
			// adding an image in between shifts them.
			Icon = (Icon)GraphicResourceManager.Current["mesh2d16"];
			ImageList imagelist = new ImageList();
			imagelist.Images.Add((Icon)GraphicResourceManager.Current["new"]);
			imagelist.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
			imagelist.Images.Add((Icon)GraphicResourceManager.Current["help"]);
			toolStripPoints.ImageList = imagelist;
			toolStripButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonHelp.ImageIndex = 2;
		}

		protected override void InitializeBindings()
		{
			// The table model must be assigned before UpdateToolbarState, which returns without
			// touching the buttons while TableModel is null.
			flexGridControlPoints.TableModel = MeshSubareasPointsFormModel.MeshSubAreaPointsTableModel;
			UpdateToolbarState();
		}

		protected override void InitializeEvents()
		{
			buttonOK.Click += new EventHandler(buttonOK_Click);
		}

		void MeshGenerationEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			this.RefreshBoundControls(aobject, afea);
		}

		protected override void InitializeText()
		{
			// The localized title takes the parent element's label as a format argument.
			Text = TextManager.Current["MeshSubareasManningsPointsEditorFormTitle", MeshSubareasPointsFormModel.SubAreaParentElement.Label];
			buttonOK.Text = TextManager.Current[buttonOK.Name];
			buttonHelp.Text = TextManager.Current[buttonHelp.Name];
			toolStripButtonNew.ToolTipText = TextManager.Current["toolTipNew"];
			toolStripButtonDelete.ToolTipText = TextManager.Current["toolTipDelete"];
			toolStripButtonHelp.ToolTipText = TextManager.Current["toolTipHelp"];
		}

		
		#endregion Initialize

		
		protected override void DisposeEvents()
		{
			base.DisposeEvents();

			buttonOK.Click -= new EventHandler(buttonOK_Click);
			buttonHelp.Click -= new EventHandler(buttonCancel_Click);
		}

		/// <summary>
		/// Delete follows the current row: Position 0 or more enables it, and -1 (no current row)
		/// disables it. New and Help are enabled whenever a table model is bound.
		/// </summary>
		void UpdateToolbarState()
		{
			if (this.flexGridControlPoints.TableModel == null)
			{
				return;
			}

			toolStripButtonNew.Enabled = true;
			toolStripButtonHelp.Enabled = true;
			if (flexGridControlPoints.TableModel.Position > -1)
			{
				toolStripButtonDelete.Enabled = true;
			}
			else
			{
				toolStripButtonDelete.Enabled = false;
			} 
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			flexGridControlPoints.Refresh();
			UpdateToolbarState();
		}
		#endregion Methods

		#region Properties
		MeshSubareaManningsPointsFormModel MeshSubareasPointsFormModel
		{
			get
			{
				return (MeshSubareaManningsPointsFormModel)FormModel;
			}
		}
		#endregion Properties

		#region Event Handlers
		/// <summary>
		/// Dispatches on the Tag strings set in InitializeComponent. An item with no Tag, such as
		/// the separator, is ignored. After any tagged action the toolbar is recomputed, because
		/// adding or deleting can change the current row.
		/// </summary>
		private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Tag == null)
			{
				return;
			}

			switch ((string)e.ClickedItem.Tag)
			{
				case "New":
					flexGridControlPoints.TableModel.AddNew();
					break;
				case "Delete":
					flexGridControlPoints.EndUpdate();
					flexGridControlPoints.DeleteSelectedItems();
					break;
				case "Help":
					HtmlHelp.ShowHelp(this, Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "80024");
					break;
			}

			UpdateToolbarState();
		}
		private void buttonOK_Click(object sender, EventArgs e)
		{
			// DialogResult is set before Close so a caller using ShowDialog receives OK.
			DialogResult = DialogResult.OK;
			bool bInvalidInput = false;
			if (!bInvalidInput)
			{
				Close();
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeshSubareaManningsPointsEditorForm));
			this.panelOverall = new System.Windows.Forms.Panel();
			this.toolStripPoints = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.flexGridControlPoints = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.panelOverall.SuspendLayout();
			this.toolStripPoints.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelOverall
			// 
			this.panelOverall.Controls.Add(this.toolStripPoints);
			this.panelOverall.Controls.Add(this.flexGridControlPoints);
			resources.ApplyResources(this.panelOverall, "panelOverall");
			this.panelOverall.Name = "panelOverall";
			// 
			// toolStripPoints
			// 
			this.toolStripPoints.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripPoints.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripSeparator1,
            this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripPoints, "toolStripPoints");
			this.toolStripPoints.Name = "toolStripPoints";
			this.toolStripPoints.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStripPoints.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
			// 
			// toolStripButtonNew
			// 
			this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
			this.toolStripButtonNew.Name = "toolStripButtonNew";
			this.toolStripButtonNew.Tag = "New";
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Tag = "Delete";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Tag = "Help";
			// 
			// flexGridControlPoints
			// 
			this.flexGridControlPoints.AllowGlobalEdit = true;
			this.flexGridControlPoints.AllowQueryBasedFiltering = false;
			resources.ApplyResources(this.flexGridControlPoints, "flexGridControlPoints");
			this.flexGridControlPoints.ApplicationModel = null;
			this.flexGridControlPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlPoints.CausesValidation = false;
			this.flexGridControlPoints.IsDockingWindow = false;
			this.flexGridControlPoints.ListViewMode = false;
			this.flexGridControlPoints.Name = "flexGridControlPoints";
			this.flexGridControlPoints.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
			this.flexGridControlPoints.RefreshAfterGlobalEdit = false;
			this.flexGridControlPoints.SupportsColumnTooltips = false;
			this.flexGridControlPoints.TableModel = null;
			this.flexGridControlPoints.Tag = "372, 283";
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			// 
			// MeshSubareaManningsPointsEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.panelOverall);
			this.Name = "MeshSubareaManningsPointsEditorForm";
			helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.panelOverall.ResumeLayout(false);
			this.panelOverall.PerformLayout();
			this.toolStripPoints.ResumeLayout(false);
			this.toolStripPoints.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
