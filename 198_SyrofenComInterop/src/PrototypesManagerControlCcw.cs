/*
 * Hosts the prototypes panel from the ApplicationManager in a COM-creatable UserControl.
 * InitializeComponent copies the panel reference, the constructor docks it and adds it as the only
 * child, and Dispose(true) removes it. The wrapper therefore borrows the panel for display and
 * hands it back on disposal. The static methods add and delete CLSID registry subkeys for COM
 * registration.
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
    [ProgId("Syrofen.SyrofenPrototypesManagerControl"),
    Guid("F1A3363C-3047-4255-A0E2-FE51649E2616")]
    public class PrototypesManagerControlCcw : UserControl, System.IDisposable
    {
        private PrototypeControlProxy prototypesManagerViewUserControlProxy;

        public PrototypesManagerControlCcw()
        {
            InitializeComponent();

            // If the ApplicationManager has no panel, the wrapper stays empty and GetUserControl
            // returns null.
            if (prototypesManagerViewUserControlProxy == null)
            {
                return;
            }

            // Fill docking sizes the panel to the wrapper whenever the host resizes it.
            prototypesManagerViewUserControlProxy.Dock = DockStyle.Fill;
            this.Controls.Add(prototypesManagerViewUserControlProxy);
        }

        ~PrototypesManagerControlCcw()
        {
            // Passing false skips the removal and lets only the base class clean up.
            this.Dispose(false);
        }

        /// <summary>
        /// Reads the panel reference only; nothing is constructed here.
        /// </summary>
        private void InitializeComponent()
        {
            ApplicationManager data = CSyrofenComComponentData.Value;
            prototypesManagerViewUserControlProxy = data.prototypesManagerViewUserControlProxy;
        }

        protected override void Dispose(bool disposing)
        {
            // The shared panel outlives this wrapper, so it is detached before the children are disposed.
            if (disposing)
            {
                this.Controls.Remove(prototypesManagerViewUserControlProxy);
            }
            base.Dispose(disposing);
        }

        public UserControl GetUserControl()
        {
            return prototypesManagerViewUserControlProxy;
        }

        #region COM Registration
        // This function takes precedence over the Regasm tool. 
        // The Regasm tool will not overwrite this function.
        [ComRegisterFunction]
        public static void RegisterClass(Type t)
        {
            // Builds CLSID\{f1a3363c-3047-4255-a0e2-fe51649e2616} from the type's GUID; the key is
            // opened for writing and is expected to exist already.
            String keyName = @"CLSID\" + t.GUID.ToString("B");

            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true))
            {
                using (RegistryKey ctrl = key.CreateSubKey("Control"))
                {
                    // An empty Control subkey is enough, because containers check only for its
                    // presence.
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
            // Strips the hive name so the CLSID path can be opened relative to
            // Registry.ClassesRoot.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            k.DeleteSubKey("Control", false);
            // Removes the in-process server entry together with all of its subkeys.
            k.DeleteSubKeyTree("InprocServer32");
            k.DeleteSubKey("CodeBase", false);
            k.Close();
        }
        #endregion // COM Registration

        void System.IDisposable.Dispose()
        {
            this.Dispose(true);
        }
    }
}
