/*
 * Exposes the scenario-manager tree panel from the ApplicationManager as a COM-creatable
 * UserControl. InitializeComponent reads the panel into m_scenarioManagerTreeViewProxy, and the
 * constructor docks and adds it when present. Dispose(true) removes it again, so the base class
 * never disposes it with the wrapper. The static methods add and delete the CLSID registry subkeys
 * COM containers look for.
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
    [ProgId("Syrofen.SyrofenScenarioTreeControl"),
    Guid("2214D189-745E-4202-819F-8F869B905207")]
    public class ScenarioManagerTreeViewControlCcw : UserControl, System.IDisposable
    {
        private ScenarioManagerUserControlProxy m_scenarioManagerTreeViewProxy ;

        public ScenarioManagerTreeViewControlCcw()
        {
            InitializeComponent();

            // A null panel means the constructor returns early and the wrapper stays blank.
            if (m_scenarioManagerTreeViewProxy == null)
            {
                return;
            }

            m_scenarioManagerTreeViewProxy.Dock = DockStyle.Fill;
            this.Controls.Add(m_scenarioManagerTreeViewProxy);
        }

        /// <summary>
        /// Runs Dispose(false), which skips the Controls removal and calls only base cleanup.
        /// </summary>
        ~ScenarioManagerTreeViewControlCcw()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Copies the panel reference; nothing is created here.
        /// </summary>
        private void InitializeComponent()
        {
            ApplicationManager data = CSyrofenComComponentData.Value;
            m_scenarioManagerTreeViewProxy = data.scenariomanagerProxy ;
        }

        protected override void Dispose(bool disposing)
        {
            // base.Dispose would dispose the panel as a child control, so it is detached first on
            // an explicit dispose.
            if (disposing && m_scenarioManagerTreeViewProxy != null)
            {
                this.Controls.Remove(m_scenarioManagerTreeViewProxy);
            }
            base.Dispose(disposing);
        }

        public UserControl GetUserControl()
        {
            return m_scenarioManagerTreeViewProxy;
        }

        #region COM Registration
        // This function takes precedence over the Regasm tool. 
        // The Regasm tool will not overwrite this function.
        [ComRegisterFunction]
        public static void RegisterClass(Type t)
        {
            // The braced GUID of the type gives the key
            // CLSID\{2214d189-745e-4202-819f-8f869b905207}; it must already exist because it is
            // opened, not created.
            String keyName = @"CLSID\" + t.GUID.ToString("B");

            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName, true))
            {
                // The subkey stays empty; its presence marks the class as a control.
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
            // Strips HKEY_CLASSES_ROOT\ so the remaining path is relative to Registry.ClassesRoot.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");

            RegistryKey k = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);
            // Passing false lets Control and CodeBase be absent without an exception, while
            // InprocServer32 goes with its subtree.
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
