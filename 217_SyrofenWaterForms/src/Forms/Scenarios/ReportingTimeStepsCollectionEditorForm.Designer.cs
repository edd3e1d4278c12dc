namespace Syrofen.Water.Forms.Forms.Scenarios {
	public partial class ReportingTimeStepsCollectionEditorForm {
		private System.ComponentModel.Container components;
		
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
