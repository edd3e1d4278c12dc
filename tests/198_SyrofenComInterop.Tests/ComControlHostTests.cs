/*
 * Stands in for a CAD host that embeds COM controls. It writes registry keys the way the assembly
 * registration tool does, then finds each control by ProgId and loads its class from the
 * in-process server keys. Each control is created and placed in a Form. One test uses three plain
 * controls. Two tests use panel wrappers whose panels come from an ApplicationManager stored in an
 * unmanaged component structure. Dispose removes the keys for both sets of types after every test,
 * and Capture takes an optional screenshot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using AcadInterop;
using Syrofen.ComInterfaces;
using Syrofen.ComInterop;
using Syrofen.Melrevik.AutoCAD;
using Xunit;

namespace Syrofen.ComInterop.Tests
{
    /// <summary>
    /// A short example playing the CAD host's part with 198's COM controls: the controls are registered
    /// in the class registry (here Mono's) the way the assembly registration tool does (the ProgId, the
    /// class key with its in-process server entry, then the class's own [ComRegisterFunction]); the host
    /// then finds each control by its ProgId, creates it from the class key and embeds it in its window.
    /// </summary>
    public class ComControlHostTests : IDisposable
    {
        /// <summary>
        /// Order matters, as the first test compares each created control to the type at the same
        /// index.
        /// </summary>
        private static readonly Type[] s_controls = { typeof(FlushingControlCcw), typeof(HydrantFlowCurveControlCcw), typeof(SystemHeadCurveControlCcw) };

        /// <summary>
        /// Order matters: the first created panel is cast to LayerControlCcw.
        /// </summary>
        private static readonly Type[] s_panels = { typeof(LayerControlCcw), typeof(PropertyGridControlCcw), typeof(ScenarioManagerTreeViewControlCcw) };

        /// <summary>
        /// Both sets are unregistered whichever test ran; Unregister tolerates keys that were never
        /// written.
        /// </summary>
        public void Dispose()
        {
            foreach (Type type in s_controls)
                Unregister(type);
            foreach (Type type in s_panels)
                Unregister(type);
        }

        /// <summary>
        /// Attribute.GetCustomAttribute returns null for a type without ProgIdAttribute, so such a
        /// type would throw NullReferenceException here.
        /// </summary>
        private static string ProgId(Type type)
        {
            return ((ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute))).Value;
        }

        /// <summary>
        /// The "B" format puts braces and hyphens around the GUID and it is then upper-cased, the
        /// same text Register writes under the ProgId's CLSID key, so CreateByProgId builds a path
        /// that matches.
        /// </summary>
        private static string ClassKey(Type type)
        {
            return @"CLSID\" + type.GUID.ToString("B").ToUpperInvariant();
        }

        /// <summary>The registration tool's part: the keys it writes, then the class's own function.</summary>
        private static void Register(Type type)
        {
            // The ProgId key names the type and points to the class ID through its CLSID subkey.
            using (RegistryKey progId = Registry.ClassesRoot.CreateSubKey(ProgId(type)))
            {
                progId.SetValue(string.Empty, type.FullName);
                using (RegistryKey clsid = progId.CreateSubKey("CLSID"))
                    clsid.SetValue(string.Empty, type.GUID.ToString("B").ToUpperInvariant());
            }
            // The class key names the type, holds the in-process server entries the host reads
            // back, and links back to its ProgId.
            using (RegistryKey classKey = Registry.ClassesRoot.CreateSubKey(ClassKey(type)))
            {
                classKey.SetValue(string.Empty, type.FullName);
                using (RegistryKey server = classKey.CreateSubKey("InprocServer32"))
                {
                    server.SetValue(string.Empty, "mscoree.dll");
                    server.SetValue("Class", type.FullName);
                    server.SetValue("Assembly", type.Assembly.FullName);
                    // Uri.AbsoluteUri turns the assembly's file path into a file URI.
                    server.SetValue("CodeBase", new Uri(type.Assembly.Location).AbsoluteUri);
                }
                using (RegistryKey progId = classKey.CreateSubKey("ProgId"))
                    progId.SetValue(string.Empty, ProgId(type));
            }
            // Static methods of any visibility are scanned, and each one marked with
            // ComRegisterFunction is called with the type; an exception it throws reaches the
            // caller wrapped in TargetInvocationException.
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (method.IsDefined(typeof(ComRegisterFunctionAttribute), false))
                    method.Invoke(null, new object[] { type });
        }

        private static void Unregister(Type type)
        {
            // Passing false makes a missing key no error, so Dispose works after a partial or
            // skipped registration.
            Registry.ClassesRoot.DeleteSubKeyTree(ProgId(type), false);
            Registry.ClassesRoot.DeleteSubKeyTree(ClassKey(type), false);
        }

        /// <summary>The host's part: ProgId to class ID, class ID to the in-process server's class, a new instance.</summary>
        private static Control CreateByProgId(string progId)
        {
            string clsid;
            // OpenSubKey returns null for an unregistered ProgId, so the read below would throw
            // NullReferenceException.
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(progId + @"\CLSID"))
                clsid = (string)key.GetValue(string.Empty);
            using (RegistryKey server = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid + @"\InprocServer32"))
            {
                // The assembly is loaded by the display name stored in the server key, and GetType
                // throws if the class is absent.
                Assembly assembly = Assembly.Load((string)server.GetValue("Assembly"));
                Type type = assembly.GetType((string)server.GetValue("Class"), true);
                // A class key left from another build with a different GUID would fail here and
                // not create the wrong type.
                Assert.Equal(new Guid(clsid), type.GUID);
                // Needs a public parameterless constructor and a type derived from Control.
                return (Control)Activator.CreateInstance(type);
            }
        }

        [Fact]
        public void TheHostCreatesThreeRegisteredControlsByProgIdAndShowsThemInItsWindow()
        {
            foreach (Type type in s_controls)
                Register(type);

            // Disposing the form also disposes the controls it contains.
            using (Form hostWindow = new Form())
            {
                hostWindow.Text = "CAD host palettes";
                hostWindow.Size = new System.Drawing.Size(600, 300);
                // The flow panel fills the window and lays the controls out side by side.
                FlowLayoutPanel palettes = new FlowLayoutPanel { Dock = DockStyle.Fill };
                hostWindow.Controls.Add(palettes);

                List<Control> created = new List<Control>();
                foreach (Type type in s_controls)
                {
                    Control control = CreateByProgId(ProgId(type));
                    control.Size = new System.Drawing.Size(180, 240);
                    control.BackColor = System.Drawing.SystemColors.Window;
                    palettes.Controls.Add(control);
                    created.Add(control);
                }

                hostWindow.Show();
                // Runs pending window messages, so the window is laid out and painted before the
                // screenshot and the asserts.
                System.Windows.Forms.Application.DoEvents();
                Capture("198-host-palettes");

                // Each control must have the registered type in order and be visible with a
                // handle, and FindForm must give the host window, which shows it is embedded
                // there.
                Assert.Equal(s_controls.Length, created.Count);
                for (int i = 0; i < s_controls.Length; i++)
                {
                    Assert.IsType(s_controls[i], created[i]);
                    Assert.True(created[i].Visible);
                    Assert.True(created[i].IsHandleCreated);
                    Assert.Same(hostWindow, created[i].FindForm());
                }
                hostWindow.Close();
            }
        }

        /// <summary>
        /// The panel wrappers take their panels from the application manager the host's component
        /// holds (199's CSyrofenComComponentData.Value): the host makes the facade over the product with
        /// its window as the owner, puts it in its component, then creates three wrappers by ProgId.
        /// </summary>
        [Fact]
        public unsafe void TheHostCreatesThreePanelWrappersOverItsApplicationManagerAndShowsThem()
        {
            foreach (Type type in s_panels)
            {
                // Mono has no Marshal.GetTypeLibGuidForAssembly, so the wrapper's own registration
                // function stops at its TypeLib key: the keys it writes before that are checked here.
                TargetInvocationException stopped = Assert.Throws<TargetInvocationException>(() => Register(type));
                // The wrapper's registration function failed with NotImplementedException inside
                // the reflected call.
                Assert.IsType<NotImplementedException>(stopped.InnerException);
                using (RegistryKey classKey = Registry.ClassesRoot.OpenSubKey(ClassKey(type)))
                {
                    // The Control key and the MiscStatus value are written by the wrapper's own
                    // function before it stopped.
                    Assert.NotNull(classKey.OpenSubKey("Control"));
                    Assert.Equal("131457", classKey.OpenSubKey("MiscStatus").GetValue(string.Empty));
                }
            }

            using (Form hostWindow = new Form())
            {
                hostWindow.Text = "CAD host panels";
                hostWindow.Size = new System.Drawing.Size(700, 320);
                // AllocHGlobal does not zero memory, so the structure is reset to default before
                // any field is read.
                CSyrofenComponent* component = (CSyrofenComponent*)Marshal.AllocHGlobal(sizeof(CSyrofenComponent));
                *component = default(CSyrofenComponent);
                // The manager is owned by the host window, and reading Handle makes the form
                // create its window.
                ApplicationManager manager = new ApplicationManager(hostWindow.Handle);
                try
                {
                    component->ApplicationManager = manager;
                    // The component is published before any wrapper is created, since the wrappers
                    // take their panels through it.
                    CSyrofenComComponentData.SetValueByComponent(component);

                    FlowLayoutPanel palettes = new FlowLayoutPanel { Dock = DockStyle.Fill };
                    hostWindow.Controls.Add(palettes);
                    List<Control> created = new List<Control>();
                    foreach (Type type in s_panels)
                    {
                        Control control = CreateByProgId(ProgId(type));
                        control.Size = new System.Drawing.Size(220, 280);
                        palettes.Controls.Add(control);
                        created.Add(control);
                    }

                    hostWindow.Show();
                    System.Windows.Forms.Application.DoEvents();
                    Capture("198-host-panels");

                    // The layer wrapper must hold the manager's own LayerControl, not a copy.
                    Assert.Same(manager.LayerControl, ((LayerControlCcw)created[0]).GetUserControl());
                    for (int i = 0; i < s_panels.Length; i++)
                    {
                        Assert.IsType(s_panels[i], created[i]);
                        Assert.True(created[i].IsHandleCreated);
                        Assert.Same(hostWindow, created[i].FindForm());
                    }
                    hostWindow.Close();
                }
                finally
                {
                    // Clean-up clears the published pointer and the manager field before the
                    // memory is freed, and disposes the manager last.
                    CSyrofenComComponentData.SetValueByComponent(null);
                    component->ApplicationManager = null;
                    Marshal.FreeHGlobal((IntPtr)component);
                    manager.Dispose();
                }
            }
        }

        /// <summary>
        /// The host closes its panel window and opens another: the layer panel belongs to the
        /// application manager, so the second wrapper shows the same, undisposed panel.
        /// </summary>
        [Fact]
        public unsafe void TheHostReopensTheLayerPanelAfterClosingItsFirstWrapper()
        {
            // The owner form is separate from the two host windows, so the manager outlives both
            // of them.
            using (Form owner = new Form())
            {
                CSyrofenComponent* component = (CSyrofenComponent*)Marshal.AllocHGlobal(sizeof(CSyrofenComponent));
                *component = default(CSyrofenComponent);
                ApplicationManager manager = new ApplicationManager(owner.Handle);
                try
                {
                    component->ApplicationManager = manager;
                    CSyrofenComComponentData.SetValueByComponent(component);
                    // Each pass disposes its host window on leaving the using block, so the second
                    // pass shows whether the panel survived the first window's disposal.
                    for (int i = 0; i < 2; i++)
                        using (Form hostWindow = new Form())
                        {
                            // The wrapper is created directly, without registry lookups.
                            hostWindow.Controls.Add(new LayerControlCcw());
                            hostWindow.Show();
                            System.Windows.Forms.Application.DoEvents();
                            // The panel stays undisposed and moves to the current host window.
                            Assert.False(manager.LayerControl.IsDisposed);
                            Assert.Same(hostWindow, manager.LayerControl.FindForm());
                        }
                }
                finally
                {
                    CSyrofenComComponentData.SetValueByComponent(null);
                    component->ApplicationManager = null;
                    Marshal.FreeHGlobal((IntPtr)component);
                    manager.Dispose();
                }
            }
        }

        /// <summary>
        /// Does nothing unless SYROFEN_SCREENSHOTS names a folder; otherwise it writes name.png
        /// there.
        /// </summary>
        private static void Capture(string name)
        {
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
                return;
            // Starts a program named import directly, without the shell, to grab the root window
            // into the file, and waits for it to exit so the image is complete before the test
            // goes on.
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
                process.WaitForExit();
        }
    }
}
