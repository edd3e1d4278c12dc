using System;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.SCADA.Forms.Application;

namespace Syrofen.SCADA.Forms.UserControls
{
	/// <summary>
	/// The base of the SCADA preview panels: a preview group box holding the Preview button and the
	/// auto-refresh check box, over a <see cref="PreviewUserControlModelBase"/>. The button refreshes
	/// the preview at once; the check box sets the model's auto-refresh.
	/// </summary>
	public class PreviewUserControlBase : SyrofenUserControl
	{
		protected GroupBox groupBoxPreview;
		protected Button buttonPreview;
		protected CheckBox checkBoxAutoRefresh;

		public PreviewUserControlBase()
		{
			groupBoxPreview = new GroupBox();
			buttonPreview = new Button();
			checkBoxAutoRefresh = new CheckBox();
			groupBoxPreview.SuspendLayout();
			SuspendLayout();
			groupBoxPreview.Dock = DockStyle.Fill;
			groupBoxPreview.Name = "groupBoxPreview";
			buttonPreview.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonPreview.SetBounds(groupBoxPreview.Width - 81, 16, 75, 23);
			buttonPreview.Name = "buttonPreview";
			buttonPreview.Click += new EventHandler(buttonPreview_Click);
			checkBoxAutoRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			checkBoxAutoRefresh.SetBounds(groupBoxPreview.Width - 190, 18, 100, 20);
			checkBoxAutoRefresh.Name = "checkBoxAutoRefresh";
			checkBoxAutoRefresh.CheckedChanged += new EventHandler(checkBoxAutoRefresh_CheckedChanged);
			groupBoxPreview.Controls.Add(buttonPreview);
			groupBoxPreview.Controls.Add(checkBoxAutoRefresh);
			Controls.Add(groupBoxPreview);
			groupBoxPreview.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// Sets the controls back to the state of a newly selected element.
		/// </summary>
		public virtual void ResetUI()
		{
		}

		/// <summary>
		/// Shows the model's values again; with overrideRefresh they are read again even when
		/// auto-refresh is off.
		/// </summary>
		public virtual void RefreshDataView(bool overrideRefresh)
		{
			RefreshBoundControls();
		}

		protected override void InitializeBindings()
		{
			base.InitializeBindings();
			if (PreviewUserControlModel != null)
			{
				checkBoxAutoRefresh.Checked = PreviewUserControlModel.AutoRefresh;
			}
		}

		protected override void InitializeText()
		{
			base.InitializeText();
			buttonPreview.Text = Syrofen.Support.Support.TextManager.Current["Preview"];
			checkBoxAutoRefresh.Text = Syrofen.Support.Support.TextManager.Current["AutoRefresh"];
		}

		protected PreviewUserControlModelBase PreviewUserControlModel
		{
			get { return UserControlModel as PreviewUserControlModelBase; }
		}

		protected virtual void checkBoxAutoRefresh_CheckedChanged(object sender, EventArgs e)
		{
			if (PreviewUserControlModel != null)
			{
				PreviewUserControlModel.AutoRefresh = checkBoxAutoRefresh.Checked;
			}
		}

		private void buttonPreview_Click(object sender, EventArgs e)
		{
			RefreshDataView(true);
		}
	}
}
