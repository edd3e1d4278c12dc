/*
 * Hosts a selection set manager proxy, taken from shared component data, inside a Windows Forms
 * control that COM clients can create. The constructor gets the proxy through InitializeComponent
 * and, when one exists, docks it to fill the control. Disposing with true removes it from Controls
 * before the base disposal runs. Static functions run during COM registration add and remove extra
 * keys under the class's CLSID entry.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using Syrofen.ComInterfaces;
using Syrofen.Drawing.Control.Components;
using Syrofen.ComInterop;

namespace Syrofen.ComInterop
{
	[ProgId("Syrofen.SyrofenSelectionSetControl")]
	[Guid("8941894D-33BF-4af4-BFAB-CB78E50EBE0B")]
	public class SelectionSetControlCcw : UserControl, IDisposable
	{	
		/// <summary>
		/// Set only by InitializeComponent; the proxy is shared rather than created here, and it
		/// may be null.
		/// </summary>
		private SelectionSetManagerUserControlProxy selectionsetmanagerProxy;
		
		
		public SelectionSetControlCcw()
		{
			InitializeComponent();
		
			// With no proxy the control stays empty, and GetUserControl returns null.
			if (selectionsetmanagerProxy == null)
				return;
			
			//The selection set manager fills the whole control.
			selectionsetmanagerProxy.Dock = DockStyle.Fill;
			Controls.Add(selectionsetmanagerProxy);
		}
		
		~SelectionSetControlCcw()
		{
			Dispose(false);
			
		}
		
		private void InitializeComponent()
        {  
			Syrofen.Melrevik.AutoCAD.ApplicationManager data = Syrofen.ComInterfaces.CSyrofenComComponentData.Value;
			this.selectionsetmanagerProxy = data.selectionsetmanagerProxy;
           
      }
		
		protected override void Dispose(bool disposing)
		{
			// Base disposal disposes child controls, so the shared proxy is removed first to keep
			// it from being disposed along with this control.
			if (disposing && selectionsetmanagerProxy != null)
				Controls.Remove(selectionsetmanagerProxy);
			base.Dispose(disposing);
		}
		
		#region GetUserControl -- Returns selection set manager control reference.
        public UserControl GetUserControl()
        {
            return selectionsetmanagerProxy;
        }
        #endregion
		
		#region COM Registration Methods
        //These functions get called when the class library
        // is registered with RegAsm.exe/regsvcs.exe, and causes the calling assembly
        // to be registered with COM as well.
        [ComRegisterFunction]
        public static void RegisterClass(Type t)
        {
            // need to add registry key for "Control"
            string key1 = @"CLSID\" + t.GUID.ToString("B");
            // Opened for write; the CLSID key must already exist, since RegAsm writes it before it
            // calls this function.
            using (RegistryKey regKey1 = Registry.ClassesRoot.OpenSubKey(key1, true))
            {
                regKey1.CreateSubKey("Control").Close();

                using (RegistryKey subkey = regKey1.CreateSubKey("MiscStatus"))
                {
                    subkey.SetValue("", "131457");
                }

                using (RegistryKey subkey = regKey1.CreateSubKey("TypeLib"))
                {
                    Guid libid = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
                    subkey.SetValue("", libid.ToString("B"));
                }

                using (RegistryKey subkey = regKey1.CreateSubKey("Version"))
                {
                    Version version = t.Assembly.GetName().Version;
                    string key2 = String.Format("{0}.{1}", version.Major, version.Minor);
                    if (key2 == "0.0")
                        key2 = "1.0";
                    subkey.SetValue("", key2);
                }
            }
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            StringBuilder sb = new StringBuilder(key);
            // Strips the hive prefix so that the rest of the path opens relative to ClassesRoot.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            // Open HKCR\CLSID\{guid} for write access
            RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

              // Passing false means a missing subkey is not an error.
              k.DeleteSubKey("Control", false);
              k.DeleteSubKeyTree("InprocServer32");
              k.DeleteSubKey("CodeBase", false);
              k.Close();
			
        }
		
		
		#endregion

        #region IDisposable Members


        void IDisposable.Dispose()
        {
            Dispose(true);
        }
        #endregion
	}
}
