/*
 * Describes the generic texture compression extension to ExtensionBase, whose IsSupported looks
 * for Name in the driver's extension list. It also publishes the extension's enum values as
 * overridable properties. The constructor zeroes the seven m_gl fields before any support check
 * runs. IsGenericCompressionFormat tells whether a format value lies in the generic compressed
 * range.
 */
using System;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// ARB Generic Texture Compression Extension.
    /// </summary>
    /// <remarks>
    /// Registered as an Architectural Review Board (ARB) extension for OpenGL.
    /// </remarks>
    internal partial class ARBTextureCompression : ExtensionBase, IARBTextureCompression
    {
        #region Constructors
        public ARBTextureCompression()
        {
            // The flag becomes true only after every field is set, so the finally block can tell
            // whether an exception escaped.
            bool initComplete = false;

            try
            {
                // Each m_gl field starts at zero; nothing here loads a value into them.
                m_glCompressedTexImage1DARB = 0;
                m_glCompressedTexImage2DARB = 0;
                m_glCompressedTexImage3DARB = 0;
                m_glCompressedTexSubImage1DARB = 0;
                m_glCompressedTexSubImage2DARB = 0;
                m_glCompressedTexSubImage3DARB = 0;
                m_glGetCompressedTexImageARB = 0;

                initComplete = true;
            }
            finally
            {
                // Runs only when an exception interrupted the field setup; DestroyExtension just
                // suppresses finalization, and the exception still propagates.
                if (initComplete == false) { DestroyExtension(); }
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// ExtensionBase.CheckForSupport compares this token, ignoring case, with each
        /// space-separated entry of the GL_EXTENSIONS string.
        /// </summary>
        public override string Name { get { return "GL_ARB_texture_compression"; } }

        // Texture Compression
        public virtual uint GL_COMPRESSED_ALPHA_ARB { get { return 0x84E9; } }
        public virtual uint GL_COMPRESSED_LUMINANCE_ARB { get { return 0x84EA; } }
        public virtual uint GL_COMPRESSED_LUMINANCE_ALPHA_ARB { get { return 0x84EB; } }
        public virtual uint GL_COMPRESSED_INTENSITY_ARB { get { return 0x84EC; } }
        public virtual uint GL_COMPRESSED_RGB_ARB { get { return 0x84ED; } }
        public virtual uint GL_COMPRESSED_RGBA_ARB { get { return 0x84EE; } }
        public virtual uint GL_TEXTURE_COMPRESSED_IMAGE_SIZE_ARB { get { return 0x86A0; } }
        public virtual uint GL_TEXTURE_COMPRESSED_ARB { get { return 0x86A1; } }
        public virtual uint GL_TEXTURE_COMPRESSION_HINT_ARB { get { return 0x84EF; } }
        public virtual uint GL_NUM_COMPRESSED_TEXTURE_FORMATS_ARB { get { return 0x86A2; } }
        public virtual uint GL_COMPRESSED_TEXTURE_FORMATS_ARB { get { return 0x86A3; } }
        #endregion
        #region Public Methods
        public virtual bool IsGenericCompressionFormat(int format)
        {
            bool result = false;
            int compID = format;

            // The range spans the six generic formats from GL_COMPRESSED_ALPHA_ARB (0x84E9) to
            // GL_COMPRESSED_RGBA_ARB (0x84EE); for example 0x84EE gives true, while 0x84EF (the
            // hint value) gives false.
            if ((compID >= 0x84E9) &&
                (compID <= 0x84EE))
            {
                result = true;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// CLR Dispose function.
        /// </summary>
        public void DestroyTextureCompression()
        {
            // Only suppresses finalization; the m_gl fields and any native state are left as they
            // are.
            System.GC.SuppressFinalize(this);
        }
    }
}
