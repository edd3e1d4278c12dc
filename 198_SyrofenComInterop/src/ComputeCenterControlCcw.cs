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
	/// Summary description for ComputeCenterControl.
	/// </summary>
	[GuidAttribute("8F4F29DB-E965-45C5-BB85-E0B207E3B850"), ProgId("Syrofen.SyrofenComputeCenterControl")]
	public class ComputeCenterControlCcw : System.Windows.Forms.UserControl, IDisposable
	{
        private ComputeCenterUserControlProxy m_computeCenterUserControlProxy= null;
        #region Constructor

		public ComputeCenterControlCcw()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

            // Without a proxy from the application manager the control is left empty instead of
            // throwing.
            if (null == m_computeCenterUserControlProxy)
                return;

            m_computeCenterUserControlProxy.Dock = DockStyle.Fill;
            Controls.Add(m_computeCenterUserControlProxy);
		}
        #endregion
        #region UserContol Methods

		/// <summary>
		/// Calls Dispose(false) from the finalizer, which leaves child controls to their owning
		/// thread.
		/// </summary>
		~ComputeCenterControlCcw()
		{ 
			Dispose(false);
		}

		protected override void Dispose(bool disposing)
		{
            if (disposing && null != m_computeCenterUserControlProxy)
                Controls.Remove(m_computeCenterUserControlProxy);
            base.Dispose(disposing);
		}

        // DEBUGGING HELPER
        public System.Windows.Forms.UserControl GetUserControl()
        {
            return m_computeCenterUserControlProxy;
        }

		#region Component Designer generated code
		private void InitializeComponent()
		{
			Syrofen.Melrevik.AutoCAD.ApplicationManager app = Syrofen.ComInterfaces.CSyrofenComComponentData.Value;
			m_computeCenterUserControlProxy = app.computeCenterUserControlProxy;
		}
        #endregion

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
			// OLEMISC flags as a decimal string, identical across all panels.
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
			// Substitutes 1.0 when the assembly carries no version.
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
			// Strips the root prefix so the path opens under ClassesRoot.
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
			regKey.DeleteSubKey("Control", false);
			// Throws when InprocServer32 is missing, skipping the CodeBase delete.
			regKey.DeleteSubKeyTree("InprocServer32");
			regKey.DeleteSubKey("CodeBase", false);
			regKey.Close();
		}
		#endregion
	}
}
