using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Forms.Components;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Forms
{
	/// <summary>
	/// The water load builder's window (its form model is LoadBuilderParentFormModel, and
	/// its caller the water products' load builder action): the project's load builds in the water
	/// list, from which the wizard runs; they are saved with the project when the window closes.
	/// </summary>
	public class LoadBuilderParentForm : SyrofenForm
	{
		private readonly LoadBuilderListViewControl m_listViewControl = new LoadBuilderListViewControl();

		public LoadBuilderParentForm(LoadBuilderParentFormModel formModel)
			: base(formModel)
		{
			m_listViewControl.Dock = DockStyle.Fill;
			Controls.Add(m_listViewControl);
			Name = "LoadBuilderParentForm";
			ClientSize = new Size(275, 350);
			StartPosition = FormStartPosition.CenterParent;
		}

		private LoadBuilderParentFormModel LoadBuilderFormModel
		{
			get { return (LoadBuilderParentFormModel)FormModel; }
		}

		/// <summary>Shows the load builds over the input context and blocks until the window closes.</summary>
		public void OpenLoadBuilder(InputDataContext context, object ownerWindow)
		{
			LoadBuilderFormModel.InitializeLoadBuilder(context);
			m_listViewControl.LoadUserControl(LoadBuilderFormModel.LoadBuilderListViewControlModel);
			ShowDialog(ownerWindow as IWin32Window);
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current["LoadBuilderWizardTitle"];
		}

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			LoadBuilderFormModel.Save();
			base.SyrofenForm_Closing(sender, e);
		}
	}
}
