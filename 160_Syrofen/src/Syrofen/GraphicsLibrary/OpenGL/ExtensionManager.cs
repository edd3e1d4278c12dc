/*
 * Holds one object for each of three texture-compression extensions. All three are created in the
 * constructor and exposed through interface-typed properties. Because each property returns its
 * stored field, repeated reads give back the same instance.
 */
using System;


namespace Syrofen.GraphicsLibrary.OpenGL
{
	/// <summary>
	/// Summary description for ExtensionManager.
	/// </summary>
	internal class ExtensionManager : IExtensionManager
	{
		#region Class Data
    /// <summary>
    /// The three types form an inheritance chain, but each field holds its own separate object.
    /// </summary>
    private ARBTextureCompression m_arbTextureCompression;
    private EXTTextureCompressionS3TC m_extTextureCompressionS3TC;
    private NVTextureCompressionVTC m_nvTextureCompressionVTC;
    #endregion // Class Data

    /// <summary>
    /// All three extension objects are built eagerly here, so the properties never return null
    /// unless the fields are changed elsewhere.
    /// </summary>
    public ExtensionManager()
    {
      m_arbTextureCompression = new ARBTextureCompression();
      m_extTextureCompressionS3TC = new EXTTextureCompressionS3TC();
      m_nvTextureCompressionVTC = new NVTextureCompressionVTC();
    }

    /// <summary>
    /// Each property hands out the instance created in the constructor rather than a new one.
    /// </summary>
    public virtual IARBTextureCompression IARBTextureCompression
    {
      get 
      {
        return this.m_arbTextureCompression;
      }
    }

    public virtual IEXTTextureCompressionS3TC IEXTTextureCompressionS3TC
    {
      get 
      {
        return this.m_extTextureCompressionS3TC;
      }
    }

    public virtual INVTextureCompressionVTC INVTextureCompressionVTC
    {
      get 
      {
        return this.m_nvTextureCompressionVTC;
      }
    }

    #region Disposal

    /// <summary>
    /// Only suppresses finalization; the extension objects are left as they are.
    /// </summary>
    public void DisposeExtensions()
    {
      GC.SuppressFinalize(this);
    }
    #endregion // #Disposal
	}
}
