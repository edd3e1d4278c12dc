/*
 * Adapts the inherited worksheet layout for channel worksheets. OpenGVFProfileForm and
 * OpenGVFProfilePointsForm are empty virtual hooks here.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.FlowMaster.Forms {
	public class WorksheetChannelForm : WorksheetForm	{
		private System.ComponentModel.Container components = null;
		public WorksheetChannelForm( SyrofenFormModel amodel, int aIdentifier, ITreeNodeModel nodeModel ) : base( amodel, aIdentifier, nodeModel ) {
			// The base constructor has already created the status strip, so this private
			// InitializeComponent can only adjust the inherited controls and sizes.
			InitializeComponent();
		}
		public WorksheetChannelForm() {}
		public virtual void OpenGVFProfileForm(){}
		public virtual void OpenGVFProfilePointsForm(){}
		protected override void Dispose( bool disposing ) {
			if (disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private static void ImplementedBySubclass() {}
		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.statusBarAdvWorksheet.DockPadding.All = 3;
			this.statusBarAdvWorksheet.Name = "statusBarAdvWorksheet";
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBarAdvWorksheet, false);
			this.statusBarAdvWorksheet.Size = new System.Drawing.Size(292, 22);
			this.statusBarAdvPanelWorksheet.Name = "statusBarAdvPanelWorksheet";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "WorksheetChannelForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "WorksheetChannelForm";
		}
		#endregion
	}	
}
