/*
 * Makes the named-view panel from the ApplicationManager available as a COM control. The
 * constructor fetches the panel through InitializeComponent and, when one is present, docks it to
 * fill the wrapper. Dispose(true) removes the panel from Controls before base disposal, so closing
 * the wrapper leaves the panel alive. Registration adds Control, MiscStatus, TypeLib and Version
 * under the class's CLSID key. Unregistration clears Control, InprocServer32 and CodeBase.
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
    [ProgId("Syrofen.SyrofenNamedViewControl"),
    Guid("D31ADD96-F16A-4c7a-870D-F6E058ED4CF0")]
    public class NamedViewControlCcw : UserControl, System.IDisposable
    {
        private NamedViewControlProxy NamedViewControlProxy ;

        public NamedViewControlCcw()
        {
            InitializeComponent();

            // Stops before docking when the ApplicationManager supplies no panel.
            if (NamedViewControlProxy == null)
            {
                return;
            }

            NamedViewControlProxy.Dock = DockStyle.Fill;
            this.Controls.Add(NamedViewControlProxy);
        }

        ~NamedViewControlCcw()
        {
            this.Dispose(false);
        }

        private void InitializeComponent()
        {
            ApplicationManager data = CSyrofenComComponentData.Value;
            NamedViewControlProxy = data.namedViewControlProxy;
        }

        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose detaches the panel; a call from the finalizer leaves
            // Controls alone.
            if (disposing)
            {
                this.Controls.Remove(NamedViewControlProxy);
            }
            base.Dispose(disposing);
        }

        public UserControl GetUserControl()
        {
            return NamedViewControlProxy;
        }

        #region COM Registration
        // This function takes precedence over the Regasm tool. 
        // The Regasm tool will not overwrite this function.
        [ComRegisterFunction]
        public static void RegisterClass(Type t)
        {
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
                    // Records which type library describes this class, using the braced GUID of
                    // the declaring assembly.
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
            // Turns HKEY_CLASSES_ROOT\CLSID\{...} into CLSID\{...} so the key can be opened under
            // Registry.ClassesRoot.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            k.DeleteSubKey("Control", false);
            k.DeleteSubKeyTree("InprocServer32");
            k.DeleteSubKey("CodeBase", false);
            k.Close();
        }
        #endregion // COM Registration

        void System.IDisposable.Dispose()
        {
            // Suppressing finalization after Dispose(true) keeps the finalizer from calling
            // Dispose(false) later.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
