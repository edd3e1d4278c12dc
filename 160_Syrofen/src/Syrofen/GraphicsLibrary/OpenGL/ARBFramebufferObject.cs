using System;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// ARB_framebuffer_object Extension.
    /// </summary>
    /// <remarks>
    /// Registered as an Architectural Review Board (ARB) extension for OpenGL.
    /// </remarks>
    internal partial class ARBFramebufferObject : ExtensionBase, IARBFramebufferObject
    {
        #region Constructors
        public ARBFramebufferObject()
        {
            // Stays false if setup throws, so the finally block can tear down the partly built
            // object.
            bool initComplete = false;

            try
            {
                // The entry point starts at zero, meaning no function has been loaded yet.
                m_glGenerateMipmap = 0;

                initComplete = true;
            }
            finally
            {
                if (initComplete == false) { DestroyExtension(); }
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Compared against the driver extension list by ExtensionBase to decide support.
        /// </summary>
        public override string Name { get { return "GL_ARB_framebuffer_object"; } }
        #endregion

        /// <summary>
        /// CLR Dispose function.
        /// </summary>
        public void DestroyFramebufferObject()
        {
            System.GC.SuppressFinalize(this);
        }
    }
}
