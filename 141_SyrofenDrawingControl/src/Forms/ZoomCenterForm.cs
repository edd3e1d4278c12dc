using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// Zoom Center: the point to centre the view on (X, Y, starting at the view's centre) and the
	/// zoom to show it at, each edited through the zoom-center editor model's fields.
	/// </summary>
	public class ZoomCenterForm : SyrofenForm
	{
		private readonly FlowLayoutPanel panelFields = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 96, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
		private readonly Button buttonOK = new Button { DialogResult = DialogResult.OK, Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
		private readonly Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
		private readonly Button buttonHelp = new Button { Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
		private readonly string m_helpFile;

		public ZoomCenterForm(ZoomCenterFormModel formModel, double x, double y, string helpFile)
			: base(formModel)
		{
			m_helpFile = helpFile;
			ZoomCenterData data = formModel.ZoomCenterEditorModel.GetValueAt(formModel.ZoomCenterEditorModel.Position);
			data.X = x;
			data.Y = y;
			ClientSize = new Size(360, 140);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			buttonOK.Location = new Point(117, 108);
			buttonCancel.Location = new Point(198, 108);
			buttonHelp.Location = new Point(279, 108);
			Controls.AddRange(new System.Windows.Forms.Control[] { panelFields, buttonOK, buttonCancel, buttonHelp });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		private ZoomCenterFormModel ZoomCenterFormModel
		{
			get { return (ZoomCenterFormModel)FormModel; }
		}

		/// <summary>The point and zoom entered.</summary>
		public ZoomCenterData ZoomCenterData
		{
			get { return ZoomCenterFormModel.ZoomCenterEditorModel.GetValueAt(ZoomCenterFormModel.ZoomCenterEditorModel.Position); }
		}

		protected override void InitializeBindings()
		{
			foreach (string name in new[] { "ZoomCenterData.X", "ZoomCenterData.Y", "ZoomCenterData.Zoom" })
				panelFields.Controls.Add(new FieldDefinitionControl { Width = 330, FieldDefinition = ZoomCenterFormModel.ZoomCenterEditorModel.BindingFieldDefinitionNamed(name) });
			InitializeHelpEx(buttonHelp, m_helpFile, "35089");
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current["ZoomCenter"];
			buttonOK.Text = TextManager.Current["buttonOK"];
			buttonCancel.Text = TextManager.Current["buttonCancel"];
			buttonHelp.Text = TextManager.Current["buttonHelp"];
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
				ZoomCenterFormModel.ZoomCenterEditorModel.EndEdit();
			base.SyrofenForm_Closing(sender, e);
		}
	}
}
