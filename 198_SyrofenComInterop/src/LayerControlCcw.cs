/*
 * Puts the ApplicationManager's layer panel inside a COM-creatable UserControl.
 * InitializeComponent copies the panel reference, the constructor docks and adds the panel, and
 * Dispose(true) removes it again. The static registration pair writes and clears CLSID subkeys.
 * The explicit IDisposable.Dispose also suppresses finalization.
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
    [ProgId("Syrofen.SyrofenLayerControl"),
    Guid("7FF9FAA0-13D1-4a21-9B1F-5FFAC8A24E83")]
    public class LayerControlCcw : UserControl, System.IDisposable
    {
        private LayerControl layerControl;

        public LayerControlCcw()
        {
            InitializeComponent();

            // Without a layer panel nothing is added, and the wrapper displays nothing.
            if (layerControl == null)
            {
                return;
            }

            layerControl.Dock = DockStyle.Fill;
            this.Controls.Add(layerControl);
        }

        ~LayerControlCcw()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Copies a reference only; the wrapper borrows the panel and builds nothing.
        /// </summary>
        private void InitializeComponent()
        {
            ApplicationManager data = CSyrofenComComponentData.Value;
            layerControl = data.LayerControl;
        }

        protected override void Dispose(bool disposing)
        {
            // The layer panel is shared, so it is detached rather than disposed with this wrapper.
            if (disposing && layerControl != null)
            {
                this.Controls.Remove(layerControl);
            }
            base.Dispose(disposing);
        }

        public UserControl GetUserControl()
        {
            return layerControl;
        }

        #region COM Registration
        // This function takes precedence over the Regasm tool. 
        // The Regasm tool will not overwrite this function.
        [ComRegisterFunction]
        public static void RegisterClass(Type t)
        {
            // Builds the relative path CLSID\{7ff9faa0-13d1-4a21-9b1f-5ffac8a24e83} from the
            // type's GUID in braced form.
            String keyName = @"CLSID\" + t.GUID.ToString("B");

            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true))
            {
                using (RegistryKey ctrl = key.CreateSubKey("Control"))
                {
                    ctrl.Close();
                }

                using (RegistryKey ctrl = key.CreateSubKey("MiscStatus"))
                {
                    // Writes a fixed status string as the default value of MiscStatus; every
                    // registering wrapper here writes the same string.
                    ctrl.SetValue(string.Empty, "131457");
                }

                using (RegistryKey ctrl = key.CreateSubKey("TypeLib"))
                {
                    // The type library GUID comes from the assembly containing t and is braced the
                    // same way as the CLSID.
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
            // InprocServer32 is removed with its whole subtree, while Control and CodeBase are
            // removed only if present.
            k.DeleteSubKeyTree("InprocServer32");
            k.DeleteSubKey("CodeBase", false);
            k.Close();
        }
        #endregion // COM Registration

        void System.IDisposable.Dispose()
        {
            this.Dispose(true);
            // After a full dispose the finalizer is suppressed, so Dispose(false) does not run
            // again later.
            GC.SuppressFinalize(this);
        }
    }
}
