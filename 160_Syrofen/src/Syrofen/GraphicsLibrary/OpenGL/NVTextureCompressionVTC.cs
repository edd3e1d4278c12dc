/*
 * Names the VTC texture-compression extension. It inherits all of S3TC's format constants and
 * initialization, and changes only the reported name.
 */
using System;
using System.Runtime.InteropServices;


namespace Syrofen.GraphicsLibrary.OpenGL
{
	/// <summary>
	/// Summary description for NVTextureCompressionVTC.
	/// </summary>
	internal class NVTextureCompressionVTC : EXTTextureCompressionS3TC, INVTextureCompressionVTC
	{
    public NVTextureCompressionVTC()
		{
		}

    public override string Name
    {
      get
      {
        return "GL_NV_texture_compression_vtc";
      }
    }

    /// <summary>
    /// Passes the supported flag straight through the base chain.
    /// </summary>
    protected override void InitializeExtension([MarshalAs(UnmanagedType.U1)] bool supported)
    {
      base.InitializeExtension (supported);
    }

    /// <summary>
    /// Only suppresses finalization of this object.
    /// </summary>
    public void DisposeVTCExtension()
    {
      GC.SuppressFinalize(this);
    }
  }
}
