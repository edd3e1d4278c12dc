/*
 * Wraps a user notification proxy, taken from shared component data, in a UserControl that COM
 * clients can create. InitializeComponent copies the proxy reference, and the constructor docks it
 * to fill the control when it is not null. Disposing with true takes the proxy out of Controls
 * before the base class runs, and GetUserControl hands back the same reference. At COM
 * registration the static functions add Control, MiscStatus, TypeLib and Version subkeys, and at
 * unregistration they remove Control, InprocServer32 and CodeBase.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using Syrofen.ComInterfaces;
using Syrofen.Drawing.Control.Components;

namespace Syrofen.ComInterop
{
	[ProgId("Syrofen.SyrofenUserNotificationControl")]
	[Guid("C9F58B9E-9522-4d1c-83D6-1797E2F42238")]
	public class UserNotificationControlCcw : UserControl, IDisposable
	{	
		/// <summary>
		/// The user notification control
		/// </summary>
		private UserNotificationUserControlProxy userNotificationListViewControlProxy;
		
		
		public UserNotificationControlCcw()
		{
			InitializeComponent();
		
			// A null proxy leaves this control empty, and GetUserControl then also returns null.
			if (userNotificationListViewControlProxy == null)
				return;
			
			//The user notification control fills the whole control.
			userNotificationListViewControlProxy.Dock = DockStyle.Fill;
			Controls.Add(userNotificationListViewControlProxy);
		}
		
		~UserNotificationControlCcw()
		{
			// False skips the Controls removal and lets only the base class clean up.
			Dispose(false);
			
		}
		
		private void InitializeComponent()
        {  
			Syrofen.Melrevik.AutoCAD.ApplicationManager data = Syrofen.ComInterfaces.CSyrofenComComponentData.Value;
			this.userNotificationListViewControlProxy = data.userNotificationListViewControlProxy;
           
      }
		
		protected override void Dispose(bool disposing)
		{
			// Child controls are disposed with their parent, so the shared proxy is detached first
			// so that it outlives this control.
			if (disposing && userNotificationListViewControlProxy != null)
				Controls.Remove(userNotificationListViewControlProxy);
			base.Dispose(disposing);
		}
		
		#region GetUserControl -- Returns user notification control reference.
        public UserControl GetUserControl()
        {
            return userNotificationListViewControlProxy;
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
            using (RegistryKey regKey1 = Registry.ClassesRoot.OpenSubKey(key1, true))
            {
                // The empty Control subkey marks the CLSID as an ActiveX control.
                regKey1.CreateSubKey("Control").Close();

                using (RegistryKey subkey = regKey1.CreateSubKey("MiscStatus"))
                {
                    subkey.SetValue("", "131457");
                }

                using (RegistryKey subkey = regKey1.CreateSubKey("TypeLib"))
                {
                    Guid libid = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
                    // The type library GUID is written in the braced "B" format, the same format
                    // used for the CLSID key name.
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
            // Example: "HKEY_CLASSES_ROOT\CLSID\{guid}" becomes "CLSID\{guid}".
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            // Open HKCR\CLSID\{guid} for write access
            RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

              k.DeleteSubKey("Control", false);
              // Removes InprocServer32 together with any subkeys under it.
              k.DeleteSubKeyTree("InprocServer32");
              k.DeleteSubKey("CodeBase", false);
              k.Close();
			
        }
		
		
		#endregion

        #region IDisposable Members


        void IDisposable.Dispose()
        {
            // Maps the explicit IDisposable call to the managed disposal path.
            Dispose(true);
        }
        #endregion
	}
}
