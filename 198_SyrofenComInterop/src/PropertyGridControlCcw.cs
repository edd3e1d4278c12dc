/*
 * Shows the property-grid panel held by the ApplicationManager inside a UserControl that COM
 * containers can create. The constructor reads the panel via InitializeComponent, then docks and
 * adds it. Dispose(true) later detaches it. GetUserControl returns that same panel reference.
 * RegisterClass adds CLSID subkeys describing the control, and UnregisterClass removes Control,
 * InprocServer32 and CodeBase.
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
    [ProgId("Syrofen.SyrofenPropertyGridControl"),
    Guid("6DBBA077-9837-4345-BD3F-5A8F9C3E0B3E")]
    public class PropertyGridControlCcw : UserControl, System.IDisposable
    {
        private PropertyGridUserControlProxy propertyGridUserControlProxy ;

        public PropertyGridControlCcw()
        {
            InitializeComponent();

            // When no panel is available, the constructor returns early and the wrapper has no
            // children.
            if (propertyGridUserControlProxy == null)
            {
                return;
            }

            propertyGridUserControlProxy.Dock = DockStyle.Fill;
            this.Controls.Add(propertyGridUserControlProxy);
        }

        /// <summary>
        /// Runs Dispose(false), which leaves the Controls collection untouched.
        /// </summary>
        ~PropertyGridControlCcw()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Takes the existing panel instead of building one, so each wrapper points at the
        /// ApplicationManager's instance.
        /// </summary>
        private void InitializeComponent()
        {
            ApplicationManager data = CSyrofenComComponentData.Value;
            propertyGridUserControlProxy = data.propertygridProxy;
        }

        protected override void Dispose(bool disposing)
        {
            // The shared panel outlives this wrapper, so it is detached before child disposal.
            if (disposing && propertyGridUserControlProxy != null)
            {
                this.Controls.Remove(propertyGridUserControlProxy);
            }
            base.Dispose(disposing);
        }

        public UserControl GetUserControl()
        {
            return propertyGridUserControlProxy;
        }

        #region COM Registration
        // This function takes precedence over the Regasm tool. 
        // The Regasm tool will not overwrite this function.
        [ComRegisterFunction]
        public static void RegisterClass(Type t)
        {
            // Format "B" wraps the GUID in braces, matching how CLSID keys are named under
            // HKEY_CLASSES_ROOT.
            String keyName = @"CLSID\" + t.GUID.ToString("B");

            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true))
            {
                using (RegistryKey ctrl = key.CreateSubKey("Control"))
                {
                    ctrl.Close();
                }

                using (RegistryKey ctrl = key.CreateSubKey("MiscStatus"))
                {
                    // The same fixed status string is written as the default value in every
                    // registering wrapper.
                    ctrl.SetValue(string.Empty, "131457");
                }

                using (RegistryKey ctrl = key.CreateSubKey("TypeLib"))
                {
                    // The TypeLib default value is the declaring assembly's type library GUID in
                    // braced form.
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
            // Converts a rooted path such as HKEY_CLASSES_ROOT\CLSID\{...} into one relative to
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
        /// Calls through an IDisposable reference arrive here and perform the full Dispose(true)
        /// path.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            this.Dispose(true);
        }
    }
}
