/*
 * Puts the query panel from the ApplicationManager inside a COM-creatable UserControl. The
 * constructor takes the panel through InitializeComponent and, when it exists, docks and adds it.
 * Dispose(true) removes the panel before the base class disposes the remaining children, so the
 * panel survives the wrapper. RegisterClass and UnregisterClass maintain the CLSID subkeys that
 * COM containers read.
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
    [ProgId("Syrofen.SyrofenQueryManagerControl"),
    Guid("CF71537A-2B2D-41bb-812A-105FAA86F30F")]
    public class QueryManagerControlCcw : UserControl, System.IDisposable
    {
        private QueryControlProxy queryManagerViewUserControlProxy;

        public QueryManagerControlCcw()
        {
            InitializeComponent();

            // Skips docking and adding when there is no panel, leaving a blank control.
            if (queryManagerViewUserControlProxy == null)
            {
                return;
            }

            queryManagerViewUserControlProxy.Dock = DockStyle.Fill;
            this.Controls.Add(queryManagerViewUserControlProxy);
        }

        /// <summary>
        /// Finalization calls Dispose(false), which skips the detach step.
        /// </summary>
        ~QueryManagerControlCcw()
        {
            this.Dispose(false);
        }

        private void InitializeComponent()
        {
            ApplicationManager data = CSyrofenComComponentData.Value;
            queryManagerViewUserControlProxy = data.queryManagerViewUserControlProxy;
        }

        protected override void Dispose(bool disposing)
        {
            // Detaching only on an explicit dispose with a non-null panel keeps base.Dispose from
            // disposing the borrowed panel.
            if (disposing && queryManagerViewUserControlProxy != null)
            {
                this.Controls.Remove(queryManagerViewUserControlProxy);
            }
            base.Dispose(disposing);
        }

        public UserControl GetUserControl()
        {
            return queryManagerViewUserControlProxy;
        }

        #region COM Registration
        // This function takes precedence over the Regasm tool. 
        // The Regasm tool will not overwrite this function.
        [ComRegisterFunction]
        public static void RegisterClass(Type t)
        {
            // The braced GUID string gives the key name
            // CLSID\{cf71537a-2b2d-41bb-812a-105faa86f30f}.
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
                    // The TypeLib value is the GUID of the type library generated for the assembly
                    // containing t.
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
            // The incoming key includes the hive name, which OpenSubKey on Registry.ClassesRoot
            // must not receive.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            k.DeleteSubKey("Control", false);
            // Deletes InprocServer32 with its subtree; the neighbouring calls tolerate missing
            // keys.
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
