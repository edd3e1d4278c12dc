// Stand-in for the CAD host's (MicroStation's) managed add-in base (Bentley.MicroStation.AddIn and
// AddInAttribute): the host finds the add-in class by its attribute in the loaded assembly,
// creates it with the native descriptor of the loaded program (mdlDesc), then calls Run with the
// load command's words.
using System;

namespace Bentley.MicroStation
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AddInAttribute : Attribute
    {
        /// <summary>The task id of the loaded program, by which it is unloaded or addressed.</summary>
        public string MdlTaskID { get; set; }

        public string Password { get; set; }

        /// <summary>The key-in table (an XML resource of the add-in's assembly).</summary>
        public string KeyinTree { get; set; }
    }

    public abstract class AddIn
    {
        private readonly IntPtr m_mdlDesc;

        protected AddIn(IntPtr mdlDesc)
        {
            m_mdlDesc = mdlDesc;
        }

        /// <summary>The native descriptor of the loaded program.</summary>
        public IntPtr GetMdlDescriptor()
        {
            return m_mdlDesc;
        }

        /// <summary>Called by the host once the add-in is created; 0 when the add-in started.</summary>
        protected abstract int Run(string[] commandLine);
    }
}
