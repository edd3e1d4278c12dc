/*
 * Embeds the drawing navigator panel from the shared application manager in a COM-creatable
 * UserControl. The constructor docks the fetched panel to fill the control, or stops early when
 * there is none. On explicit disposal the panel is removed before base cleanup, so it outlives
 * this wrapper. Static registration methods write and delete the CLSID subkeys that mark the class
 * as a control.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using Syrofen.Drawing.Control.Components;
using Syrofen.ComInterfaces;


namespace Syrofen.ComInterop
{
	/// <summary>
	/// Summary description for DrawingReviewControlCcw.
	/// </summary>
	[GuidAttribute("81D6509B-8600-4631-8E3C-E39FAFE61D8F"), ProgId("Syrofen.SyrofenDrawingReviewControl")]
	public class DrawingReviewControlCcw : System.Windows.Forms.UserControl, IDisposable
	{
        /// <summary>
        /// InitializeComponent assigns this from the manager. The field stays null when the manager
        /// has no navigator panel.
        /// </summary>
        private DrawingNavigatorUserControlProxy drawingNavigatorUserControlProxy = null;

		#region Constructor

		public DrawingReviewControlCcw()
		{
			InitializeComponent();

            // This check must follow InitializeComponent, the only place that sets the field.
            if ( null == drawingNavigatorUserControlProxy )
				return;

            drawingNavigatorUserControlProxy.Dock = DockStyle.Fill;
            Controls.Add(drawingNavigatorUserControlProxy);
		}
		#endregion

		#region UserContol Methods
		~DrawingReviewControlCcw()
		{ 
			Dispose(false);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			Syrofen.Melrevik.AutoCAD.ApplicationManager app = Syrofen.ComInterfaces.CSyrofenComComponentData.Value;
			drawingNavigatorUserControlProxy = app.drawingNavigatorUserControlProxy;
		}
        #endregion

		protected override void Dispose(bool disposing)
		{
            // Removing the panel first keeps base Dispose from disposing it along with the other
            // children. The finalizer path leaves it as it is.
            if ( disposing && null != drawingNavigatorUserControlProxy )
                Controls.Remove(drawingNavigatorUserControlProxy);
            base.Dispose(disposing);
		}
		
		// DEBUGGING HELPER
		public System.Windows.Forms.UserControl GetUserControl()
		{
			// Hands back the manager's panel instance, or null.
			return drawingNavigatorUserControlProxy;
		}

		void IDisposable.Dispose()
		{
			// Finalization stays enabled, so the finalizer can later call Dispose(false) as well.
			Dispose(true);
		}
		#endregion

		#region COM Registration Functions
		[ComRegisterFunction]
		public static void RegisterClass(System.Type t)
		{
			// Builds CLSID\{GUID}, with the GUID in upper case, and opens it for writing.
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
			// Strips the hive name so the rest can be opened under ClassesRoot.
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			regKey.DeleteSubKey("Control", false);
			// Throws if InprocServer32 is missing, unlike the two flagged deletions.
			regKey.DeleteSubKeyTree("InprocServer32");
			regKey.DeleteSubKey("CodeBase", false);
			regKey.Close();
		}
		#endregion
	}
}
