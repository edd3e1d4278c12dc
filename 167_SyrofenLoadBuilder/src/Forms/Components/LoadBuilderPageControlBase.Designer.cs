using System.Windows.Forms;

namespace Syrofen.LoadBuilder.Forms.Components
{
	public partial class LoadBuilderPageControlBase
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeEvents();

				if (components != null)
					{ components.Dispose(); }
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
			this.components = new System.ComponentModel.Container();
			this.errorProviderValidation = new System.Windows.Forms.ErrorProvider( this.components );
			this.labelNotVisible = new System.Windows.Forms.Label();
			( (System.ComponentModel.ISupportInitialize ) ( this.errorProviderValidation ) ).BeginInit();
			this.SuspendLayout();
			// 
			// errorProviderValidation
			// 
			this.errorProviderValidation.ContainerControl = this;
			// 
			// labelNotVisible
			// 
			this.labelNotVisible.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.labelNotVisible.AutoSize = true;
			this.labelNotVisible.Location = new System.Drawing.Point( 18, 105 );
			this.labelNotVisible.Name = "labelNotVisible";
			this.labelNotVisible.Size = new System.Drawing.Size( 0, 13 );
			this.labelNotVisible.TabIndex = 0;
			this.labelNotVisible.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LoadBuilderPageControlBase
			// 
			this.Controls.Add( this.labelNotVisible );
			this.Name = "LoadBuilderPageControlBase";
			( (System.ComponentModel.ISupportInitialize) ( this.errorProviderValidation ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion

		protected System.Windows.Forms.ErrorProvider errorProviderValidation;
		protected System.Windows.Forms.Label labelNotVisible;
	}
}
