/*
 * Subscribes to the current AppDomain's AssemblyLoad event in the static constructor and passes
 * each loaded assembly to the log set by Register. The first call to Register runs that
 * constructor, and any load seen while the log is still null is dropped.
 */
using System;

using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Writes the name of loaded assemblies to the log.
    /// </summary>
    internal static class AssemblyLoadLogger
    {
        private static SyrofenLog m_log;

        static AssemblyLoadLogger()
        {
            System.AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;
        }

        static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            if (m_log != null)
            {
                m_log.WriteAssemblyLoad(args.LoadedAssembly);
            }
        }

        internal static void Register(SyrofenLog m_syrofenlog)
        {
            m_log = m_syrofenlog;
        }
    }
}
