/*
 * Wraps the scenario-animation panel from the ApplicationManager so a COM host can create it by
 * ProgId. InitializeComponent copies the panel reference, the constructor docks and adds it, and
 * Dispose(true) removes it before base disposal so the panel is not disposed with the wrapper.
 * GetUserControl hands out the same instance. The static pair writes and removes CLSID subkeys
 * during COM registration.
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
    [ProgId("Syrofen.SyrofenAnimationControl"),
    Guid("8C9B51C1-962A-4af8-9B4F-D7F4AEFF6BB2")]
    public class ScenarioAnimationControlCcw : UserControl, System.IDisposable
    {
        private ScenarioAnimationUserControlProxy scenarioanimationsmanagerProxy ;

        public ScenarioAnimationControlCcw()
        {
            InitializeComponent();

            // With no panel from the ApplicationManager the wrapper shows nothing.
            if (scenarioanimationsmanagerProxy == null)
            {
                return;
            }

            // Filling the wrapper makes the panel follow every resize by the host.
            scenarioanimationsmanagerProxy.Dock = DockStyle.Fill;
            this.Controls.Add(scenarioanimationsmanagerProxy);
        }

        /// <summary>
        /// The finalizer path passes false and leaves the panel attached to Controls.
        /// </summary>
        ~ScenarioAnimationControlCcw()
        {
            this.Dispose(false);
        }

        private void InitializeComponent()
        {
            ApplicationManager data = CSyrofenComComponentData.Value;
            scenarioanimationsmanagerProxy = data.scenarioanimationsmanagerProxy;
        }

        protected override void Dispose(bool disposing)
        {
            // The panel is removed first because base.Dispose disposes every control it still
            // contains.
            if (disposing && scenarioanimationsmanagerProxy != null)
            {
                this.Controls.Remove(scenarioanimationsmanagerProxy);
            }
            base.Dispose(disposing);
        }

        public UserControl GetUserControl()
        {
            return scenarioanimationsmanagerProxy;
        }

        #region COM Registration
        // This function takes precedence over the Regasm tool. 
        // The Regasm tool will not overwrite this function.
        [ComRegisterFunction]
        public static void RegisterClass(Type t)
        {
            // Format "B" gives the braced CLSID key name, e.g.
            // CLSID\{8c9b51c1-962a-4af8-9b4f-d7f4aeff6bb2}.
            String keyName = @"CLSID\" + t.GUID.ToString("B");

            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true))
            {
                using (RegistryKey ctrl = key.CreateSubKey("Control"))
                {
                    ctrl.Close();
                }

                using (RegistryKey ctrl = key.CreateSubKey("MiscStatus"))
                {
                    // Writes the same fixed status string as the default value used by every
                    // registering wrapper.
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
            // Makes the rooted key path relative so it can be opened under Registry.ClassesRoot.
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
            // An IDisposable call is routed here and runs the full Dispose(true) path.
            this.Dispose(true);
        }
    }
}
