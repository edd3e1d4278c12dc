/*
 * Wraps the contour panel owned by the shared application manager in a COM-creatable UserControl.
 * The panel is fetched during InitializeComponent, then docked to fill this control unless it is
 * null. Dispose removes it before base cleanup. The static COM functions add or remove the
 * registry entries that make the class embeddable.
 */
using Microsoft.Win32;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Syrofen.ComInterfaces;
using Syrofen.Drawing.Control.Components;

namespace Syrofen.ComInterop
{
	[GuidAttribute("D6345D5D-4322-4ddb-B89D-1E0F460D810C"), ProgId("Syrofen.SyrofenContourUserControl")]
	public class ContourControlCcw : UserControl, System.IDisposable
	{
        /// <summary>
        /// This field is null when the manager has no contour panel, and the control then stays
        /// empty.
        /// </summary>
        private ContourProxy m_ContourControlProxy = null;

		#region Constructor
        public ContourControlCcw()
		{
			InitializeComponent();

            // The field is only assigned in InitializeComponent, so this check must come after
            // that call.
            if ( null == m_ContourControlProxy )
				return;

            m_ContourControlProxy.Dock = DockStyle.Fill;
            Controls.Add(m_ContourControlProxy);
		}
		#endregion

		#region UserControl Methds
		~ContourControlCcw()
		{
			Dispose(false);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			Syrofen.Melrevik.AutoCAD.ApplicationManager app = Syrofen.ComInterfaces.CSyrofenComComponentData.Value;
			m_ContourControlProxy = app.contourUserControlProxy;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
            // The panel is removed before base Dispose, because that call disposes every child
            // control. This keeps the manager's panel alive. Nothing is removed when the finalizer
            // calls in.
            if ( disposing && null != m_ContourControlProxy )
                Controls.Remove(m_ContourControlProxy);
            base.Dispose(disposing);
		}
		
		// DEBUGGING HELPER
		public System.Windows.Forms.UserControl GetUserControl()
		{
			// Returns the same instance the manager holds, or null.
			return m_ContourControlProxy;
		}

		void System.IDisposable.Dispose()
		{
			// Finalization is not suppressed after this call.
			Dispose(true);
		}
		#endregion

		#region COM Registration Functions
		[ComRegisterFunction]
		public static void RegisterClass(System.Type t)
		{
			// The path is built as CLSID\{GUID} with an upper-case GUID.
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
			// The hive-name prefix is removed because OpenSubKey is called relative to
			// ClassesRoot.
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			regKey.DeleteSubKey("Control", false);
			// If InprocServer32 is absent, this overload raises an exception. The flagged calls
			// beside it do not.
			regKey.DeleteSubKeyTree("InprocServer32");
			regKey.DeleteSubKey("CodeBase", false);
			regKey.Close();
		}
		#endregion
	}
}
