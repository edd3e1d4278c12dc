/*
 * Provides a COM-creatable test panel made of a toolbar with one button, a status bar and a
 * message list. Clicking the button sends a fixed script of command names and point coordinates,
 * one string per call to CSyrofenComComponentData.SendCommandString. The registration functions
 * write the CLSID subkeys that let a host embed the class as a control, and the unregister
 * function deletes some of them again.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using Syrofen.ComInterfaces;

namespace Syrofen.ComInterop
{
	/// <summary>
	/// Summary description for AutoCADTestingControl.
	/// </summary>
	[GuidAttribute("BD5FA95A-FBF6-4b09-A0A4-C1E8C2977C98"), ProgId("Syrofen.SyrofenAutoCADTestingControl")]
	public class AutoCADTestingControl : UserControl, IDisposable
	{
		#region Private Fields
		/// <summary>
		/// Shows progress messages. The constructor adds the first entry once the layout is built.
		/// </summary>
		private System.Windows.Forms.ListBox m_messageList;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Dispose checks this field for null because InitializeComponent never creates the
		/// container.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		public AutoCADTestingControl()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
			// This line must follow InitializeComponent, which creates the list.
			m_messageList.Items.Add("Window Initialized.");
			Syrofen.Melrevik.AutoCAD.ApplicationManager app = Syrofen.ComInterfaces.CSyrofenComComponentData.Value;
		}
		/// <summary>
		/// The finalizer calls Dispose(false), so the components container is only disposed by an
		/// explicit dispose.
		/// </summary>
		~AutoCADTestingControl()
		{ 
			this.Dispose(false);
		}

		/// <summary>
		/// When disposing is true, the component container is released before the base class
		/// disposes the child controls.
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

		#region COM Registration
		[ComRegisterFunction]
		public static void RegisterClass(System.Type t)
		{
			// Builds CLSID\{GUID} from the upper-case type GUID. Writing below it requires the key
			// to be opened writable.
			string keyName = @"CLSID\{" + t.GUID.ToString().ToUpper() + @"}";
			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(keyName, true);

			// Add the 'Control' SubKey
			RegistryKey ctrlKey = regKey.CreateSubKey("Control");
			ctrlKey.Close();

			// Add the 'MiscStatus' SubKey and set it's Default Value
			RegistryKey subKey = regKey.CreateSubKey("MiscStatus");
			subKey.SetValue("", "131457");
			subKey.Close();

			// Add the 'TypeLib' SubKey and set it's Default value to the
			// TypeLib Guid.
			subKey = regKey.CreateSubKey("TypeLib");
			// The default value stored here is the type library GUID of the assembly, in braced
			// form.
			System.Guid clsid = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
			subKey.SetValue("", clsid.ToString("B"));
			subKey.Close();

			// Add the 'Version' SubKey and set it's Default value to the
			// Version of the Control.
			subKey = regKey.CreateSubKey("Version");
			System.Version v = t.Assembly.GetName().Version; // assembly version
			string sVersion = string.Format("{0}.{1}",v.Major,v.Minor);
			if(sVersion == "0.0")
			{
				sVersion = "1.0";
			}
			subKey.SetValue("", sVersion);
			subKey.Close();
			regKey.Close();
		}

		[ComUnregisterFunction]
		public static void UnregisterClass(string key)
		{
			StringBuilder sb = new StringBuilder(key);
			// Removes the hive-name prefix, because the path is opened relative to ClassesRoot.
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			regKey.DeleteSubKey("Control", false);
			// This overload has no flag to ignore a missing key, so it raises an exception if
			// InprocServer32 is absent.
			regKey.DeleteSubKeyTree("InprocServer32");
			regKey.DeleteSubKey("CodeBase", false);
			regKey.Close();
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// The add order matters for docking. Controls added later sit further back in z-order and
		/// dock first, so the status bar and toolbar claim the bottom and top edges. The list then
		/// fills the space between them, and the button, added first, draws in front of the
		/// toolbar.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_messageList = new System.Windows.Forms.ListBox();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_messageList
			// 
			this.m_messageList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_messageList.Location = new System.Drawing.Point(0, 42);
			this.m_messageList.Name = "m_messageList";
			this.m_messageList.Size = new System.Drawing.Size(160, 277);
			this.m_messageList.TabIndex = 1;
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 330);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(160, 22);
			this.statusBar1.TabIndex = 4;
			// 
			// toolBar1
			// 
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(160, 42);
			this.toolBar1.TabIndex = 5;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(8, 8);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(144, 23);
			this.button1.TabIndex = 6;
			this.button1.Text = "Run AutoCAD Tests";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// AutoCADTestingControl
			// 
			this.Controls.Add(this.button1);
			this.Controls.Add(this.m_messageList);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.statusBar1);
			this.Name = "AutoCADTestingControl";
			this.Size = new System.Drawing.Size(160, 352);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs the full dispose path and then suppresses the finalizer, because nothing is left
		/// for it to release.
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Each element takes two strings: the command name, then an x,y point, each ending in a
		/// space that closes that entry. The six valve types share x = 200, with y rising by 25
		/// from 50 to 175. The last two elements sit at x = 250.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			CSyrofenComComponentData.SendCommandString("_WTRGJunction ");
			CSyrofenComComponentData.SendCommandString("10,69 ");

			CSyrofenComComponentData.SendCommandString("_WTRGHydrant ");
			CSyrofenComComponentData.SendCommandString("10,224 ");

			CSyrofenComComponentData.SendCommandString("_WTRGTank ");
			CSyrofenComComponentData.SendCommandString("44,271 ");

			CSyrofenComComponentData.SendCommandString("_WTRGReservoir ");
			CSyrofenComComponentData.SendCommandString("44,171 ");

			CSyrofenComComponentData.SendCommandString("_WTRGPump ");
			CSyrofenComComponentData.SendCommandString("100,171 ");

			CSyrofenComComponentData.SendCommandString("_WTRGPumpStation ");
			CSyrofenComComponentData.SendCommandString("100,271 ");

			CSyrofenComComponentData.SendCommandString("_WTRGPBV ");
			CSyrofenComComponentData.SendCommandString("200,50 ");

			CSyrofenComComponentData.SendCommandString("_WTRGPRV ");
			CSyrofenComComponentData.SendCommandString("200,75 ");

			CSyrofenComComponentData.SendCommandString("_WTRGPSV ");
			CSyrofenComComponentData.SendCommandString("200,100 ");

			CSyrofenComComponentData.SendCommandString("_WTRGFCV ");
			CSyrofenComComponentData.SendCommandString("200,125 ");

			CSyrofenComComponentData.SendCommandString("_WTRGTCV ");
			CSyrofenComComponentData.SendCommandString("200,150 ");

			CSyrofenComComponentData.SendCommandString("_WTRGGPV ");
			CSyrofenComComponentData.SendCommandString("200,175 ");

			CSyrofenComComponentData.SendCommandString("_WTRGIsolationValve ");
			CSyrofenComComponentData.SendCommandString("250,175 ");

			CSyrofenComComponentData.SendCommandString("_WTRGSpotElevation ");
			CSyrofenComComponentData.SendCommandString("250,100 ");
		}
	}
}
