using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Microsoft.Win32;

namespace Syrofen.Arx.Managed.Tests
{
    /// <summary>
    /// Plays the CAD host (AutoCAD) for the loader: its registry keys (installation and user
    /// profiles, under keys of its own), its start (RuntimeSystem.Initialize), the way it runs a
    /// command of a loaded add-in (a new instance of the class whose method carries the command's
    /// CommandMethod, then the method), and its idle loop, which takes the queued LISP expressions.
    /// </summary>
    internal sealed class CadHost : HostApplicationServices, IDisposable
    {
        private readonly string m_root = "Software\\SyrofenTests\\R20.1-" + Path.GetRandomFileName().Replace(".", "");

        public override string MachineRegistryProductRootKey
        {
            get { return m_root + "\\ACAD-F000:409"; }
        }

        public override string UserRegistryProductRootKey
        {
            get { return m_root + "\\ACAD-F000:409"; }
        }

        /// <summary>Installs the host as the product whose id is given (…000 is Civil 3D, …001 AutoCAD)
        /// with one profile, the active one, holding its trusted and support paths.</summary>
        public CadHost(string productId, string activeProfile)
        {
            using (RegistryKey machine = Registry.LocalMachine.CreateSubKey(MachineRegistryProductRootKey))
            {
                machine.SetValue("ProductId", productId);
            }
            using (RegistryKey profiles = Registry.CurrentUser.CreateSubKey(UserRegistryProductRootKey + "\\Profiles"))
            {
                profiles.SetValue(string.Empty, activeProfile);
                using (RegistryKey variables = profiles.CreateSubKey(activeProfile + "\\Variables"))
                {
                    variables.SetValue("TRUSTEDPATHS", "C:\\Trusted");
                }
                using (RegistryKey general = profiles.CreateSubKey(activeProfile + "\\General"))
                {
                    general.SetValue("ACAD", "C:\\Support", RegistryValueKind.ExpandString);
                }
            }
            RuntimeSystem.Initialize(this, 1033);
            while (TakeQueuedExpression() != null)
            {
            }
        }

        public RegistryKey OpenProfile(string name)
        {
            return Registry.CurrentUser.OpenSubKey(UserRegistryProductRootKey + "\\Profiles\\" + name);
        }

        public static void RunCommand(string name)
        {
            foreach (Type type in typeof(HLoader).Assembly.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (method.GetCustomAttributes(typeof(CommandMethodAttribute), false).Cast<CommandMethodAttribute>()
                        .Any(c => string.Equals(c.GlobalName, name, StringComparison.OrdinalIgnoreCase)))
                    {
                        method.Invoke(Activator.CreateInstance(type), null);
                        return;
                    }
                }
            }
            throw new InvalidOperationException("Unknown command " + name);
        }

        [DllImport("accore.dll", CharSet = CharSet.Unicode)]
        private static extern int acStandIn_TakeQueuedExpr(StringBuilder buffer, int capacity);

        public static string TakeQueuedExpression()
        {
            StringBuilder buffer = new StringBuilder(4096);
            int length = acStandIn_TakeQueuedExpr(buffer, buffer.Capacity);
            return length < 0 ? null : buffer.ToString(0, length);
        }

        public static List<string> TakeQueuedExpressions()
        {
            List<string> all = new List<string>();
            for (string e = TakeQueuedExpression(); e != null; e = TakeQueuedExpression())
            {
                all.Add(e);
            }
            return all;
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(m_root, false);
            Registry.CurrentUser.DeleteSubKeyTree(m_root, false);
        }
    }
}
