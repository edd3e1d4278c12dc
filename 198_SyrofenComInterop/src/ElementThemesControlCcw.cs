using System;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Components;
using Syrofen.ComInterfaces;


namespace Syrofen.ComInterop
{
	/// <summary>
	/// Summary description for ThemesControl.
	/// </summary>
	[GuidAttribute("54784767-8FDC-4ca1-8A37-6FBFBCCFFD52"), ProgId("Syrofen.SyrofenThemesControl")]
	public class ElementThemesControlCcw : System.Windows.Forms.UserControl, IDisposable
	{
        private ElementSymbologyUserControlProxy elementThemeUserControlProxy = null;
        #region Constructor

		public ElementThemesControlCcw()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

            // A missing proxy leaves the themes panel empty rather than failing construction.
            if ( null == elementThemeUserControlProxy )
				return;

            elementThemeUserControlProxy.Dock = DockStyle.Fill;
            Controls.Add(elementThemeUserControlProxy);
		}
        #endregion

		#region UserContol Methds
		~ElementThemesControlCcw()
		{ 
			Dispose(false);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			Syrofen.Melrevik.AutoCAD.ApplicationManager app = Syrofen.ComInterfaces.CSyrofenComComponentData.Value;
			elementThemeUserControlProxy = app.elementThemeUserControlProxy;
		}
        #endregion

		protected override void Dispose(bool disposing)
		{
            // The themes panel belongs to the shared manager; detach it so it survives this wrapper.
            if ( disposing && null != elementThemeUserControlProxy )
                Controls.Remove(elementThemeUserControlProxy);
            base.Dispose(disposing);
		}
		
		// DEBUGGING HELPER
		public System.Windows.Forms.UserControl GetUserControl()
		{
			return elementThemeUserControlProxy;
		}

		void IDisposable.Dispose()
		{
			Dispose(true);
		}
		#endregion

		#region COM Registration Functions
		[ComRegisterFunction]
		public static void RegisterClass(System.Type t)
		{
			string keyName = @"CLSID\{" + t.GUID.ToString().ToUpper() + @"}";
			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(keyName, true);

			// Add the 'Control' SubKey
			RegistryKey ctrlKey = regKey.CreateSubKey("Control");
			ctrlKey.Close();

			// Add the 'MiscStatus' SubKey and set it's Default Value
			RegistryKey subKey = regKey.CreateSubKey("MiscStatus");
			// OLEMISC flags as a decimal string, identical to the other panels.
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
			// Substitutes 1.0 for an unversioned assembly.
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
			// Produces a ClassesRoot-relative path from the registrar's full key.
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			regKey.DeleteSubKey("Control", false);
			// Throws if InprocServer32 is already gone, leaving CodeBase in place.
			regKey.DeleteSubKeyTree("InprocServer32");
			regKey.DeleteSubKey("CodeBase", false);
			regKey.Close();
		}
		#endregion
	}
}
