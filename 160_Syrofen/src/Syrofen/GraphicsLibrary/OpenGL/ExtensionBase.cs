using System;
using Syrofen.Support.Library;
using System.Globalization;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Verifies whether or not OpenGL Extension is supported.
    /// </summary>
    internal abstract class ExtensionBase : IExtension
    {
        #region Fields
        /// <summary>
        /// OpenGL enum passed to glGetString to fetch the space-separated extension list.
        /// </summary>
        private const uint GL_EXTENSIONS = 0x1F03;
        // Indicates whether or not the extension is supported.
        private bool m_isSupported;
        // Indicates whether or not we have queried OpenGL to see if the 
        // extension is supported.
        private bool m_checkedForSupport;
        #endregion

        #region Abstract Properties
        public abstract string Name { get;  }
        #endregion

        #region Abstract Methods
        protected abstract void InitializeExtension(bool supported);
        #endregion

        #region Constructors
        public ExtensionBase()
        {
            m_isSupported = false;
            m_checkedForSupport = false;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The driver is queried lazily on first read and only once; later reads return the cached
        /// result.
        /// </summary>
        public virtual bool IsSupported
        {
            get
            {
                if (m_checkedForSupport == false)
                {
                    CheckForSupport();
                }

                return m_isSupported;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Needs a current OpenGL context on the calling thread, since it calls glGetString
        /// directly.
        /// </summary>
        private unsafe void CheckForSupport()
        {
            int i;
            string[] extensions = null;
            string extensionStr = null;
            string name;
            char[] param_0 = null;
            extensions = null;
            name = null;
            
            //get a string of all extensions supported by OpenGL
            extensionStr = new string((sbyte*)Module1.glGetString(GL_EXTENSIONS));
            // Trimming drops trailing spaces so the split does not end with an empty entry.
            extensionStr = extensionStr.Trim();

            //parse the results into an array of strings
            param_0 = new char[1];
            param_0[0] = ' ';
            extensions = extensionStr.Split(param_0);

            //look through the supported extension list to see if the extension is supported
            m_isSupported = false;
            name = this.Name;
            if (extensions != null)
            {
                for (i = 0; i < extensions.Length; i++)
                {
                    // The match is case-insensitive and must equal a whole token, so "GL_ARB_foo"
                    // does not match "GL_ARB_foo_bar".
                    if (string.Compare(extensions[i], name, true, CultureInfo.CurrentCulture) == 0)
                    {
                        m_isSupported = true;
                        break;
                    }
                }
            }
            
            // Set before InitializeExtension so a read of IsSupported from inside it does not
            // query the driver again.
            m_checkedForSupport = true;

            // Subclasses get the result exactly once, after the search, whether or not the
            // extension was found.
            InitializeExtension(m_isSupported);

            //if the extension is not supported, write a line to the trace log 
            //indicating such.
            if (m_isSupported == false)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug1, "Extension '" + name + "' is NOT supported");
            }
        }
        #endregion

        /// <summary>
        /// CLR Dispose function.
        /// </summary>
        public void DestroyExtension()
        {
            System.GC.SuppressFinalize(this);
        }
    }
}
