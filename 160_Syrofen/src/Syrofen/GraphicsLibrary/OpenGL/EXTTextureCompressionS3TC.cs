/*
 * Describes the S3TC texture-compression extension. It builds on ARBTextureCompression, overrides
 * the extension name and adds four read-only format constants. Initialization defers entirely to
 * the base class.
 */
using System;
using System.Runtime.InteropServices;


namespace Syrofen.GraphicsLibrary.OpenGL
{
	/// <summary>
	/// Summary description for EXTTextureCompressionS3TC.
	/// </summary>
	internal class EXTTextureCompressionS3TC : ARBTextureCompression, IEXTTextureCompressionS3TC
	{
    public EXTTextureCompressionS3TC()
		{
		}

    /// <summary>
    /// The name reported for this extension, replacing the one the base class gives.
    /// </summary>
    public override string Name
    {
      get
      {
        return "GL_EXT_texture_compression_s3tc";
      }
    }
  
    /// <summary>
    /// Each of these format properties returns a fixed value and is virtual, so a subclass may
    /// replace it.
    /// </summary>
    public virtual uint GL_COMPRESSED_RGB_S3TC_DXT1_EXT
    {
      get
      {
        return 0x83F0;
      }
    }
  
    public virtual uint GL_COMPRESSED_RGBA_S3TC_DXT1_EXT
    {
      get
      {
        return 0x83F1;
      }
    }
  
    public virtual uint GL_COMPRESSED_RGBA_S3TC_DXT3_EXT
    {
      get
      {
        return 0x83F2;
      }
    }
  
    public virtual uint GL_COMPRESSED_RGBA_S3TC_DXT5_EXT
    {
      get
      {
        return 0x83F3;
      }
    }

    /// <summary>
    /// Adds no behaviour; the supported flag goes straight to the base initialization.
    /// </summary>
    protected override void InitializeExtension([MarshalAs(UnmanagedType.U1)] bool supported)
    {
      base.InitializeExtension (supported);
    }

    /// <summary>
    /// Only suppresses finalization of this object.
    /// </summary>
    public void DisposeS3TCExtension()
    {
      GC.SuppressFinalize(this);
    }
  }
}
