/*
 * Exposes a panel held by the shared application manager as a COM-creatable WinForms control. The
 * constructor takes the panel from CSyrofenComComponentData.Value and docks it to fill this
 * control. Dispose detaches the panel again before the base class cleans up. The static register
 * and unregister methods add or remove the registry keys that let hosts embed the class as a
 * control.
 */
using Syrofen.ComInterfaces;
using Syrofen.Drawing.Control.Components;
using Microsoft.Win32;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Syrofen.ComInterop
{
	[GuidAttribute("B4B11922-348C-498d-BADA-A9324FF544E9"), ProgId("Syrofen.SyrofenAlternativeTreeControl")]
	public class AlternativesTreeViewControlCcw : UserControl, System.IDisposable
	{
        /// <summary>
        /// Only InitializeComponent sets this field. It stays null when the manager has no panel,
        /// and then the control is left empty.
        /// </summary>
        private AlternativeManagerUserControlProxy alternativeManagerTreeViewProxy = null;

		public AlternativesTreeViewControlCcw()
		{
            InitializeComponent();

            // InitializeComponent must run before this check, since it is the step that assigns
            // the field.
            if ( null == alternativeManagerTreeViewProxy )
                return;

            alternativeManagerTreeViewProxy.Dock = DockStyle.Fill;
            Controls.Add(alternativeManagerTreeViewProxy);
		}

		~AlternativesTreeViewControlCcw()
		{
			Dispose(false);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			Syrofen.Melrevik.AutoCAD.ApplicationManager app = Syrofen.ComInterfaces.CSyrofenComComponentData.Value;
            alternativeManagerTreeViewProxy = app.alternativemanagerProxy;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
            // Base Dispose disposes every child control, so the panel, which the application
            // manager holds, is removed first and stays usable. The finalizer passes false and
            // skips this step.
            if ( disposing && null != alternativeManagerTreeViewProxy )
                Controls.Remove(alternativeManagerTreeViewProxy);
            base.Dispose(disposing);
		}

		void System.IDisposable.Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		#region COM Registration Functions
		[ComRegisterFunction]
		public static void RegisterClass(System.Type t)
		{
			// Builds the path CLSID\{GUID} with the type GUID in upper case. The key is opened for
			// writing and is expected to exist already.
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
			// The key arrives as a full path that starts with the hive name, which OpenSubKey on
			// ClassesRoot does not accept, so that prefix is removed.
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			regKey.DeleteSubKey("Control", false);
			// Unlike the calls around it, this overload takes no flag, so a missing InprocServer32
			// key raises an exception.
			regKey.DeleteSubKeyTree("InprocServer32");
			regKey.DeleteSubKey("CodeBase", false);
			regKey.Close();
		}
		#endregion
	}
}
