/*
 * Places the customization panel held by the shared application manager inside a COM-creatable
 * control. The panel is read from the manager in InitializeComponent and docked to fill this
 * control when present. Dispose detaches it before base cleanup so the manager's instance is not
 * disposed with the wrapper. The registration functions write or delete the CLSID subkeys that a
 * host uses to embed the class.
 */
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
	/// Summary description for CustomizationGridControl.
	/// </summary>
	[GuidAttribute("79195ADB-C441-4970-8556-1950710B5519"), ProgId("Syrofen.SyrofenCustomizationGridControl")]
	public class CustomizationGridControlCcw : System.Windows.Forms.UserControl, IDisposable
	{
        /// <summary>
        /// The field is typed WorkspaceManagerProxy but is filled from the manager's
        /// customizationControlProxy. It is null when none exists.
        /// </summary>
        private WorkspaceManagerProxy customizationGridUserControlProxy = null;

		#region Constructor

		public CustomizationGridControlCcw()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

            // A null panel leaves the control blank, and later Dispose calls skip the removal.
            if ( null == customizationGridUserControlProxy )
				return;

            customizationGridUserControlProxy.Dock = DockStyle.Fill;
            Controls.Add(customizationGridUserControlProxy);
		}
		#endregion

		#region UserContol Methods
		~CustomizationGridControlCcw()
		{ 
			Dispose(false);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			Syrofen.Melrevik.AutoCAD.ApplicationManager app = Syrofen.ComInterfaces.CSyrofenComComponentData.Value;
			customizationGridUserControlProxy = app.customizationControlProxy;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
            // The panel is detached first so base Dispose, which disposes child controls, leaves
            // the manager's panel untouched. The finalizer passes false and skips this.
            if ( disposing && null != customizationGridUserControlProxy )
                Controls.Remove(customizationGridUserControlProxy);
            base.Dispose(disposing);
		}
		
		// DEBUGGING HELPER
		public System.Windows.Forms.UserControl GetUserControl()
		{
			// Returns the embedded panel, or null when none was supplied.
			return customizationGridUserControlProxy;
		}

		void IDisposable.Dispose()
		{
			// No SuppressFinalize follows this call, so the finalizer may still invoke
			// Dispose(false) afterwards.
			Dispose(true);
		}
		#endregion

		#region COM Registration Functions
		[ComRegisterFunction]
		public static void RegisterClass(System.Type t)
		{
			// Uses an upper-case GUID in braces to form the CLSID key path.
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
			// Removes the hive prefix from the full path supplied at unregistration.
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			regKey.DeleteSubKey("Control", false);
			// Raises an exception when InprocServer32 does not exist, because this overload has no
			// ignore flag.
			regKey.DeleteSubKeyTree("InprocServer32");
			regKey.DeleteSubKey("CodeBase", false);
			regKey.Close();
		}
		#endregion
	}
}
