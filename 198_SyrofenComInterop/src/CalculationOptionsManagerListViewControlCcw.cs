/*
 * Hosts the calculation options panel taken from the shared application manager inside a
 * COM-creatable control. InitializeComponent fetches the panel, and the constructor docks it to
 * fill the control, or leaves the control empty when the panel is null. Dispose takes the panel
 * out of Controls before base cleanup. The registry functions write or delete the CLSID subkeys
 * used to embed the class as a control.
 */
using Microsoft.Win32;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Syrofen.ComInterfaces;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Components;

namespace Syrofen.ComInterop
{
	/// <summary>
	/// Summary description for CalculationOptionsManagerListViewControlCcw.
	/// </summary>
	[GuidAttribute("9C4EF5D9-029D-4764-A1D8-1690FD8BDAF2"), ProgId("Syrofen.SyrofenCalculationOptionsControl")]
	public class CalculationOptionsManagerListViewControlCcw : UserControl, System.IDisposable
    {
        /// <summary>
        /// This field holds the manager's panel, not a new one, and is null until
        /// InitializeComponent runs.
        /// </summary>
        private CalculationOptionsTreeUserControlProxy calculationoptionsmanagerProxy = null;
        
        #region Constructor
        public CalculationOptionsManagerListViewControlCcw()
		{
			InitializeComponent();

            // With no panel the constructor returns early, and nothing is added to Controls.
            if ( null == calculationoptionsmanagerProxy )
				return;

            calculationoptionsmanagerProxy.Dock = DockStyle.Fill;
            Controls.Add(calculationoptionsmanagerProxy);
		}
		#endregion

		#region UserContol Methods
		~CalculationOptionsManagerListViewControlCcw()
		{
			Dispose(false);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			Syrofen.Melrevik.AutoCAD.ApplicationManager app = Syrofen.ComInterfaces.CSyrofenComComponentData.Value;
			calculationoptionsmanagerProxy = app.calculationoptionsmanagerProxy;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
            // Base Dispose would also dispose the panel as a child control. Removing it first
            // leaves it intact for the manager. On the finalizer path disposing is false and the
            // panel is left in place.
            if ( disposing && null != calculationoptionsmanagerProxy )
                Controls.Remove(calculationoptionsmanagerProxy);
            base.Dispose(disposing);
		}
		
		// DEBUGGING HELPER
		public System.Windows.Forms.UserControl GetUserControl()
		{
			// Returns the embedded panel itself, or null when the manager supplied none.
			return calculationoptionsmanagerProxy;
		}

		void System.IDisposable.Dispose()
		{
			// Finalization is not suppressed here, so the finalizer can still run later and call
			// Dispose(false).
			Dispose(true);
		}
		#endregion

		#region COM Registration Functions
		[ComRegisterFunction]
		public static void RegisterClass(System.Type t)
		{
			// The GUID is upper-cased and wrapped in braces to match the CLSID key name.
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
			// The incoming path names the hive, so that prefix is stripped before the key is
			// opened under ClassesRoot.
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			regKey.DeleteSubKey("Control", false);
			// With no ignore flag, this call raises an exception if InprocServer32 is missing. The
			// other two deletions tolerate absence.
			regKey.DeleteSubKeyTree("InprocServer32");
			regKey.DeleteSubKey("CodeBase", false);
			regKey.Close();
		}
		#endregion
	}
}
