/*
 * Shows a tool window with a looping animation and a caption for the running task. The constructor
 * fills the caption, makes the animation control visible and autoplaying, and copies the animation
 * from an embedded resource into the temp folder if it is not already there. When the control's
 * handle is created, it opens that file by name. Activating the form repaints it and sets the wait
 * cursor. Closing it reports the stored owner to a form model.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms {
	public class ProcessAnimationForm : Form {
		private Container components = null;

		/// <summary>
		/// Animation component.
		/// </summary>
		private AVIControl aviControl;

		/// <summary>
		/// Current task to show.
		/// </summary>
		private Label labelCurrentTask;

		private object m_owner;
		private bool m_aviFileExists;

		/// <summary>
		/// Default animation resource name.
		/// </summary>
		private static readonly string DEFAULT_AVI = "Syrofen.Framework.Windows.Forms.Forms.ProcessAnimationForm.gemswait.avi";
		private static readonly string DEFAULT_ICON = "";

		private static string m_defaultIconResourceName;
		private static string m_defaultAviResourceName;

		/// <summary>
		/// InitializeAvi sets AviFileExists, which aviControl_HandleCreated reads when the
		/// control's handle is created.
		/// </summary>
		public ProcessAnimationForm( object owner, string taskDescription ) {
			m_owner = owner;

			InitializeComponent();
			InitializeText( taskDescription );
			InitializeVisually();
			InitializeAvi();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProcessAnimationForm));
			this.aviControl = new Syrofen.Framework.Windows.Forms.Components.AVIControl();
			this.labelCurrentTask = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// aviControl
			// 
			this.aviControl.AccessibleDescription = resources.GetString("aviControl.AccessibleDescription");
			this.aviControl.AccessibleName = resources.GetString("aviControl.AccessibleName");
			this.aviControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("aviControl.Anchor")));
			this.aviControl.AutoCenter = true;
			this.aviControl.AutoPlay = true;
			this.aviControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("aviControl.BackgroundImage")));
			this.aviControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("aviControl.Dock")));
			this.aviControl.Enabled = ((bool)(resources.GetObject("aviControl.Enabled")));
			this.aviControl.FileName = null;
			this.aviControl.Font = ((System.Drawing.Font)(resources.GetObject("aviControl.Font")));
			this.aviControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("aviControl.ImeMode")));
			this.aviControl.Location = ((System.Drawing.Point)(resources.GetObject("aviControl.Location")));
			this.aviControl.Name = "aviControl";
			this.aviControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("aviControl.RightToLeft")));
			this.aviControl.Size = ((System.Drawing.Size)(resources.GetObject("aviControl.Size")));
			this.aviControl.TabIndex = ((int)(resources.GetObject("aviControl.TabIndex")));
			this.aviControl.TabStop = false;
			this.aviControl.Text = resources.GetString("aviControl.Text");
			this.aviControl.Transparent = true;
			this.aviControl.Visible = ((bool)(resources.GetObject("aviControl.Visible")));
			this.aviControl.HandleCreated += new System.EventHandler(this.aviControl_HandleCreated);
			// 
			// labelCurrentTask
			// 
			this.labelCurrentTask.AccessibleDescription = resources.GetString("labelCurrentTask.AccessibleDescription");
			this.labelCurrentTask.AccessibleName = resources.GetString("labelCurrentTask.AccessibleName");
			this.labelCurrentTask.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelCurrentTask.Anchor")));
			this.labelCurrentTask.AutoSize = ((bool)(resources.GetObject("labelCurrentTask.AutoSize")));
			this.labelCurrentTask.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelCurrentTask.Dock")));
			this.labelCurrentTask.Enabled = ((bool)(resources.GetObject("labelCurrentTask.Enabled")));
			this.labelCurrentTask.Font = ((System.Drawing.Font)(resources.GetObject("labelCurrentTask.Font")));
			this.labelCurrentTask.Image = ((System.Drawing.Image)(resources.GetObject("labelCurrentTask.Image")));
			this.labelCurrentTask.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelCurrentTask.ImageAlign")));
			this.labelCurrentTask.ImageIndex = ((int)(resources.GetObject("labelCurrentTask.ImageIndex")));
			this.labelCurrentTask.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelCurrentTask.ImeMode")));
			this.labelCurrentTask.Location = ((System.Drawing.Point)(resources.GetObject("labelCurrentTask.Location")));
			this.labelCurrentTask.Name = "labelCurrentTask";
			this.labelCurrentTask.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelCurrentTask.RightToLeft")));
			this.labelCurrentTask.Size = ((System.Drawing.Size)(resources.GetObject("labelCurrentTask.Size")));
			this.labelCurrentTask.TabIndex = ((int)(resources.GetObject("labelCurrentTask.TabIndex")));
			this.labelCurrentTask.Text = resources.GetString("labelCurrentTask.Text");
			this.labelCurrentTask.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelCurrentTask.TextAlign")));
			this.labelCurrentTask.Visible = ((bool)(resources.GetObject("labelCurrentTask.Visible")));
			// 
			// ProcessAnimationForm
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.Add(this.labelCurrentTask);
			this.Controls.Add(this.aviControl);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "ProcessAnimationForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Closed += new System.EventHandler(this.ProcessAnimationForm_Closed);
			this.Activated += new System.EventHandler(this.ProcessAnimationForm_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// If no temp file was written or found, FileName stays null as set in InitializeComponent,
		/// so no animation plays.
		/// </summary>
		private void aviControl_HandleCreated( object sender, EventArgs e ) {
			if( AviFileExists ) {
				aviControl.FileName = AviDiskFileName;
			}
		}

		private void ProcessAnimationForm_Activated( object sender, EventArgs e ) {
			RefreshForm();
		}

		/// <summary>
		/// A new model is built for each close and disposed straight after reporting.
		/// </summary>
		private void ProcessAnimationForm_Closed( object sender, EventArgs e ) {
			PreInitializedSyrofenFormModel model = new PreInitializedSyrofenFormModel( "ProcessAnimationForm" );
			model.ModelessFormClosing( this.Owner );
			model.Dispose();
		}

		public void Show() {
			FormLibrary.Show( this, Owner );
		}

		/// <summary>
		/// Stops the animation control before the form itself closes.
		/// </summary>
		private new void Close() {
			aviControl.Close();
			base.Close();
		}

		private void RefreshForm() {
			this.Refresh();
			labelCurrentTask.Refresh();
			Cursor.Current = Cursors.WaitCursor;
		}

		private void InitializeText( string taskDescription ) {
			this.Text		= Syrofen.Support.Support.TextManager.Current["hfwff.ProgressWithEllipsis"];
			CurrentTask		= taskDescription;
		}

		private void InitializeVisually() {
			aviControl.AutoCenter = true;
			aviControl.AutoPlay = true;
			aviControl.Transparent = true;
			aviControl.Visible = true;
		}

		private void InitializeAvi() {
			CreateAviFileOnDiskIfNeeded();
		}

		/// <summary>
		/// An existing file is accepted without checking its content. If the resource is missing,
		/// the null stream throws on its first read after the new file was created, so that file is
		/// closed and deleted and the flag becomes false. If CreateNew fails, dest stays null and
		/// nothing is deleted.
		/// </summary>
		private void CreateAviFileOnDiskIfNeeded() {
			if( !File.Exists( AviDiskFileName ) ) {
				FileStream dest = null;
				try {
					Stream source = GetGemAviResourceStream();
					dest = new FileStream( AviDiskFileName, FileMode.CreateNew );
					int byteRead = source.ReadByte();
					while( byteRead != -1 ) {
						dest.WriteByte((byte)byteRead);
						byteRead = source.ReadByte();
					}
					dest.Close();
					AviFileExists = true;
				} catch {
					if( dest != null ) {
						try {
							dest.Close();
						} catch {
						}
						try {
							File.Delete( AviDiskFileName );
						} catch {
						}
					}
					AviFileExists = false;
				}
			} else {
				AviFileExists = true;
			}
		}

		private Stream GetGemAviResourceStream() {
			Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
			return thisExe.GetManifestResourceStream( AviResourceName );
		}

		public static string DefaultIconResourceName {
			get { return m_defaultIconResourceName; }
			set { m_defaultIconResourceName = value; }
		}
 
		/// <summary>
		/// Blank values and names with invalid path or file-name characters are silently ignored,
		/// because the name also becomes the temp file name. For example, "a/b.avi" contains '/',
		/// so the earlier name stays.
		/// </summary>
		public static string DefaultAviResourceName { 
			set { 
				if( StringLibrary.IsBlank( value ) ) {
					return; }
					
				if( value.IndexOfAny(Path.GetInvalidPathChars()) != -1 ||
					value.IndexOfAny(Path.GetInvalidFileNameChars()) != -1 ) {
					return; }

				m_defaultAviResourceName = value;
			} 
		}

		public string CurrentTask {
			get { return labelCurrentTask.Text; }
			// Refresh repaints the form so the new task text shows at once.
			set {
				labelCurrentTask.Text = value;
				Refresh();
			}
		}

		private static string IconResourceName {
			get { 
				if( m_defaultIconResourceName != null ) {
					return m_defaultIconResourceName; }
					
				return DEFAULT_ICON; 
			}
		}

		private static string AviResourceName {
			get { 
				if( m_defaultAviResourceName != null ) {
					return m_defaultAviResourceName; }
					
				return DEFAULT_AVI; 
			}
		}

		/// <summary>
		/// Shared by all instances and left on disk after closing, so later forms reuse the copied
		/// file.
		/// </summary>
		private static string AviDiskFileName {
			get { return Path.Combine(Path.GetTempPath(), AviResourceName); }
		}

		/// <summary>
		/// Hides Form.Owner inside this class, so Show and the Closed handler pass the
		/// constructor's owner argument.
		/// </summary>
		private object Owner {
			get { return m_owner; }
		}

		private bool AviFileExists {
			get { return m_aviFileExists; }
			set { m_aviFileExists = value; }
		}
	}
}
