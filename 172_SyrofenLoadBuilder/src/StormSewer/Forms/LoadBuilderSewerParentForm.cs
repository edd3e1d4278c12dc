using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.StormSewer.Application;
using Syrofen.LoadBuilder.StormSewer.UserControls;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.StormSewer.Forms
{
	/// <summary>
	/// The sewer load builder's window, which 204's OpenLoadBuilderAction opens: the sewer load
	/// build list on the parent form model's list view model; the load builds are saved with the
	/// project when the window closes.
	/// </summary>
	public class LoadBuilderSewerParentForm : SyrofenForm
	{
		private LoadBuilderSewerListViewControl loadBuilderSewerListViewControl;

		public LoadBuilderSewerParentForm(LoadBuilderSewerParentFormModel aformModel)
			: base(aformModel)
		{
			this.loadBuilderSewerListViewControl = new LoadBuilderSewerListViewControl();
			this.SuspendLayout();
			this.loadBuilderSewerListViewControl.Dock = DockStyle.Fill;
			this.loadBuilderSewerListViewControl.Name = "loadBuilderSewerListViewControl";
			this.Controls.Add(this.loadBuilderSewerListViewControl);
			this.Name = "LoadBuilderSewerParentForm";
			this.ClientSize = new System.Drawing.Size(275, 350);
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		private LoadBuilderSewerParentFormModel LoadBuilderFormModel
		{
			get { return (LoadBuilderSewerParentFormModel)FormModel; }
		}

		/// <summary>
		/// Reads the load builds for the input context, shows them and blocks until the window closes.
		/// </summary>
		public void OpenLoadBuilder(InputDataContext acontext, object aownerWindow)
		{
			LoadBuilderFormModel.InitializeLoadBuilder(acontext);
			this.loadBuilderSewerListViewControl.LoadUserControl(LoadBuilderFormModel.LoadBuilderListViewControlModel);
			ShowDialog(aownerWindow as IWin32Window);
		}

		protected override void InitializeText()
		{
			this.Text = TextManager.Current[this.Name];
		}

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			LoadBuilderFormModel.Save();
			base.SyrofenForm_Closing(sender, e);
		}
	}
}
