/*
 * Exposes the profile panel from the ApplicationManager as a COM-creatable control.
 * InitializeComponent reads the panel into profileManagerProxy, and the constructor docks and adds
 * it when it is not null. Dispose(true) detaches the panel so the base class does not dispose it
 * with the wrapper's children. The static methods maintain the CLSID registry entries for COM
 * containers.
 */
using System;

using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;

using Syrofen.Drawing.Control.Components;
using Syrofen.Melrevik.AutoCAD;
using Syrofen.ComInterfaces;
using Microsoft.Win32;

namespace Syrofen.ComInterop
{
    [ProgId("Syrofen.SyrofenProfileControl"),
    Guid("768AA6B9-9021-4bdb-A6D9-B8F5F9AD1304")]
    public class ProfileControlCcw : UserControl, System.IDisposable
    {
        private ProfileUserControlProxy profileManagerProxy ;

        public ProfileControlCcw()
        {
            InitializeComponent();

            // A missing panel leaves the wrapper blank instead of failing.
            if (profileManagerProxy == null)
            {
                return;
            }

            profileManagerProxy.Dock = DockStyle.Fill;
            this.Controls.Add(profileManagerProxy);
        }

        /// <summary>
        /// The finalizer path skips the detach step and runs only base cleanup.
        /// </summary>
        ~ProfileControlCcw()
        {
            this.Dispose(false);
        }

        private void InitializeComponent()
        {
            ApplicationManager data = CSyrofenComComponentData.Value;
            profileManagerProxy = data.profilemanagerProxy;
        }

        protected override void Dispose(bool disposing)
        {
            // Removing the panel first keeps base.Dispose, which disposes contained controls, from
            // disposing the borrowed panel.
            if (disposing && profileManagerProxy != null)
            {
                this.Controls.Remove(profileManagerProxy);
            }
            base.Dispose(disposing);
        }

        public UserControl GetUserControl()
        {
            return profileManagerProxy;
        }

        #region COM Registration
        // This function takes precedence over the Regasm tool. 
        // The Regasm tool will not overwrite this function.
        [ComRegisterFunction]
        public static void RegisterClass(Type t)
        {
            // Uses the braced GUID of the registered type, e.g.
            // CLSID\{768aa6b9-9021-4bdb-a6d9-b8f5f9ad1304}; the key must already exist because it
            // is opened rather than created.
            String keyName = @"CLSID\" + t.GUID.ToString("B");

            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true))
            {
                using (RegistryKey ctrl = key.CreateSubKey("Control"))
                {
                    ctrl.Close();
                }

                using (RegistryKey ctrl = key.CreateSubKey("MiscStatus"))
                {
                    ctrl.SetValue(string.Empty, "131457");
                }

                using (RegistryKey ctrl = key.CreateSubKey("TypeLib"))
                {
                    Guid guid = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
                    ctrl.SetValue(string.Empty, guid.ToString("B"));
                }

                using (RegistryKey ctrl = key.CreateSubKey("Version"))
                {
                    Version version = t.Assembly.GetName().Version;
                    string vernum = string.Format("{0}.{1}", version.Major, version.Minor);
                    // Major 5 and minor 0 give "5.0"; only an exact "0.0" is rewritten to "1.0".
                    if (vernum == "0.0") vernum = "1.0";
                    ctrl.SetValue(string.Empty, vernum);
                }
            }
        }

        // This function takes precedence over the Regasm tool. 
        // The Regasm tool will not overwrite this function.
        [ComUnregisterFunction()]
        public static void UnregisterClass(string key)
        {
            StringBuilder sb = new StringBuilder(key);
            // Strips the hive name so the remaining CLSID path resolves under
            // Registry.ClassesRoot.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            k.DeleteSubKey("Control", false);
            k.DeleteSubKeyTree("InprocServer32");
            k.DeleteSubKey("CodeBase", false);
            k.Close();
        }
        #endregion // COM Registration

        /// <summary>
        /// This explicit re-implementation routes calls made through an IDisposable reference here,
        /// to Dispose(true).
        /// </summary>
        void System.IDisposable.Dispose()
        {
            this.Dispose(true);
        }
    }
}
