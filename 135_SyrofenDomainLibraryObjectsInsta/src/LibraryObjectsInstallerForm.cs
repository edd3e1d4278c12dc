using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.Domain.LibraryObjects.Install
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class LibraryObjectsInstallerForm: Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LibraryObjectsInstallerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "Form1";
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			string assmPath = null;
			string dataDir = null;
			bool install = true;

			try
			{
				switch (args.Length)
				{
					case 1:
						if (args[0] == "/uninstall")
						{
							install = false;
						}
						break;
					// With two arguments, any switch other than "/install" means uninstall, and
					// this executable is the assembly path.
					case 2:
						dataDir = args[0];
						if (args[1] == "/install")
						{
							install = true;
						}
						else
						{
							install = false;
						}
						assmPath = System.Windows.Forms.Application.ExecutablePath;
						break;			
					case 3:
						dataDir = args[0];
						if (args[1] == "/install")
						{
							install = true;
						}
						else
						{
							install = false;
						}
						if (install)
						{
							assmPath = args[2];
						}
						break;
					default:
						break;
				}

				LibraryObjectsInstaller installer = null;
				// An installer is built only when both the data folder and the assembly path are
				// known.
				if (assmPath != null && dataDir != null)
				{
					installer = new LibraryObjectsInstaller(dataDir);
					installer.Context = new InstallContext();
					// The installer's context takes the assembly path under the "assemblypath"
					// key.
					installer.Context.Parameters["assemblypath"] = assmPath;
				}

				if (install)
				{
					Install(installer);
				}
				else
				{
					Uninstall(installer);
				}

				return 0;  //  success;
			}
			catch
			{
				// Every exception, whether from reading the arguments or from the installer, ends
				// here, so -1 is the only failure signal.
				return -1;  //  something went wrong
			}

		}

		static void Install(LibraryObjectsInstaller installer)
		{
			// Install gets a fresh, empty state dictionary that is not kept afterwards.
			IDictionary state = new Hashtable();
			installer.Install(state);
		}

		static void Uninstall(LibraryObjectsInstaller installer)
		{
			// Uninstall gets no saved state.
			installer.Uninstall(null);
		}

	}
}
