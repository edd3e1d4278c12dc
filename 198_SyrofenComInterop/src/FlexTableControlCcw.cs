/*
 * Embeds a flex-table panel in a COM-creatable WinForms control and writes the registry entries a
 * COM container needs to find it. The constructor takes the panel from the ApplicationManager
 * returned by CSyrofenComComponentData.Value, docks it and adds it as the only child. This class
 * neither creates nor disposes that panel. Dispose takes the panel back out, so it outlives the
 * wrapper. RegisterClass and UnregisterClass run at COM registration time and share no instance
 * state.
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
    [ProgId("Syrofen.SyrofenFlexTableControl"),
    Guid("F3AED748-0301-44f7-9BFA-5390CDD61369")]
    public class FlexTableControlCcw : UserControl, System.IDisposable
    {
        private FlexTableManagerUserControlProxy flexTableUserControlProxy;

        public FlexTableControlCcw()
        {
            InitializeComponent();

            // With no panel in the ApplicationManager the wrapper stays empty, and GetUserControl
            // returns null.
            if (flexTableUserControlProxy == null)
            {
                return;
            }

            flexTableUserControlProxy.Dock = DockStyle.Fill;
            this.Controls.Add(flexTableUserControlProxy);
        }

        ~FlexTableControlCcw()
        {
            this.Dispose(false);
        }

        private void InitializeComponent()
        {
            ApplicationManager data = CSyrofenComComponentData.Value;
            flexTableUserControlProxy = data.flexTableManagerUserControlProxy;
        }

        protected override void Dispose(bool disposing)
        {
           // Adding a control to a new parent moves it there, so the Parent check detaches the
           // panel only while this wrapper still hosts it. Detaching before base.Dispose stops the
           // base class from disposing the panel along with the other children.
           if (disposing && flexTableUserControlProxy != null && flexTableUserControlProxy.Parent == this)
           {
               this.Controls.Remove(flexTableUserControlProxy);
           }
           base.Dispose(disposing);
        }

        public UserControl GetUserControl()
        {
            return flexTableUserControlProxy;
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
            // The path arrives rooted, e.g. HKEY_CLASSES_ROOT\CLSID\{...}; stripping the prefix
            // makes it relative to Registry.ClassesRoot.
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
            this.Dispose(true);
        }
    }
}
