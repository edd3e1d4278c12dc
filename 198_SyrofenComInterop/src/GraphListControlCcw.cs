/*
 * Wraps the graph-list panel held by the ApplicationManager so COM hosts can create it by ProgId.
 * Construction borrows the panel and fills the wrapper with it. Disposal hands the panel back by
 * removing it from Controls before the base class disposes children. GetUserControl exposes the
 * same borrowed instance. The two static methods add and remove CLSID registry subkeys during COM
 * registration and unregistration.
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
    [ProgId("Syrofen.SyrofenGraphListControl"),
    Guid("2C76616B-24B7-4081-9310-1081D6793047")]
    public class GraphListControlCcw : UserControl, System.IDisposable
    {
        private GraphListViewUserControlProxy graphListViewUserControlProxy;

        public GraphListControlCcw()
        {
            InitializeComponent();

            // A null panel leaves an empty wrapper; the Dock and Controls.Add steps are skipped.
            if (graphListViewUserControlProxy == null)
            {
                return;
            }

            graphListViewUserControlProxy.Dock = DockStyle.Fill;
            this.Controls.Add(graphListViewUserControlProxy);
        }

        /// <summary>
        /// The finalizer passes false, so only the base cleanup runs and the panel is not touched.
        /// </summary>
        ~GraphListControlCcw()
        {
            this.Dispose(false);
        }

        private void InitializeComponent()
        {
            ApplicationManager data = CSyrofenComComponentData.Value;
            graphListViewUserControlProxy = data.graphListViewUserControlProxy;
        }

        protected override void Dispose(bool disposing)
        {
            // base.Dispose disposes every control still in Controls, so the borrowed panel has to
            // leave first to stay usable elsewhere.
            if (disposing && graphListViewUserControlProxy != null)
            {
                this.Controls.Remove(graphListViewUserControlProxy);
            }
            base.Dispose(disposing);
        }

        public UserControl GetUserControl()
        {
            return graphListViewUserControlProxy;
        }

        #region COM Registration
        // This function takes precedence over the Regasm tool. 
        // The Regasm tool will not overwrite this function.
        [ComRegisterFunction]
        public static void RegisterClass(Type t)
        {
            // Format "B" yields the braced GUID, so the key is
            // CLSID\{2c76616b-24b7-4081-9310-1081d6793047}. It is opened for writing and must
            // already exist.
            String keyName = @"CLSID\" + t.GUID.ToString("B");

            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true))
            {
                // The subkey carries no value; its presence alone marks the class as a control to
                // containers.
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
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            k.DeleteSubKey("Control", false);
            // The false flag lets Control and CodeBase be absent without an exception.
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
