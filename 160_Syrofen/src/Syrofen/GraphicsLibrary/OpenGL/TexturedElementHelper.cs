using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;
using Syrofen.Support.User;


using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
	/// <summary>
	/// TexturedElementHelper
	/// Class for creating textures.
	/// </summary>
	internal partial class TexturedElementHelper : ITexturedElementHelper
	{
		#region Constants

		/// <summary>
		/// These are the standard OpenGL enum values, passed straight to the native texture
		/// manager.
		/// </summary>
		private const int GL_ALPHA = 0x1906;
		private const int GL_RGB = 0x1907;
		private const int GL_LINEAR = 0x2601;
		private const int GL_LINEAR_MIPMAP_LINEAR = 0x2703;
		private const int GL_REPEAT = 0x2901;
		private const int GL_MODULATE = 0x2100;

		#endregion Constants

		#region Members

		unsafe CTextureManager* m_textureManager = null;

		#endregion Members

		#region ITexturedElementHelper Properties

		/// <summary>
		/// Gets or sets whether the device can use 
		/// compression methods in texture storage and display
		/// </summary>
		public virtual unsafe bool UseCompressionHint
		{
			get
			{
				return NativeMethods.GetTextureFlag( m_textureManager );
			}

			set
			{
				NativeMethods.SetTextureFlag( m_textureManager, value );
			}
		}

		/// <summary>
		/// Gets or sets whether the device should 
		/// use the optimal method of super imposing alpha masks.
		/// </summary>
		public virtual unsafe bool UseOptimalRasterMode
		{
			get
			{
				return NativeMethods.CTextureManager_GetUseOptimalRasterMode( m_textureManager );
			}

			set
			{
				NativeMethods.CTextureManager_SetUseOptimalRasterMode( m_textureManager, value );
			}
		}
		#endregion ITexturedElementHelper Properties

		#region Methods

		/// <summary>
		/// Creates a texture with the given dimensions.
		/// </summary>
		/// <param name="bitmapLevels">A bitmap array to use to define the 
		/// mipmap levels for the texture</param>
		/// <param name="isAlphaMask">true - create an alpha texture, 
		/// false - create an RGB texture</param>
		/// <returns>texture id assigned to this texture</returns>
		public virtual unsafe uint CreateTexture(
			Bitmap[] bitmapLevels,
			[ MarshalAs( UnmanagedType.U1 ) ] bool isAlphaMask )
		{
			int mipmapLevel;

			// A null or empty array returns 0, which is never a valid texture id.
			if ( bitmapLevels == null || bitmapLevels.Length == 0)
			{
				return 0;
			}

			// The pixel data is read with the same alpha or RGB choice as pixelFormat, so the
			// buffer layout matches the format passed to the native call.
			void* imagePtr = GetImageData(
				bitmapLevels[0],
				isAlphaMask ).ToPointer();

			UInt32 textureId;
			int pixelFormat = isAlphaMask ? GL_ALPHA
				: GL_RGB;

			// Mipmapped minification is only chosen when the caller supplies extra levels, since a
			// single-level texture sampled with GL_LINEAR_MIPMAP_LINEAR would be incomplete.
			int minFilter = bitmapLevels.Length > 1
				? GL_LINEAR_MIPMAP_LINEAR 
				: GL_LINEAR;

			unsafe
			{
				// The false flag here leaves mipmap generation off, because the caller's own
				// bitmaps supply the remaining levels in the loop below.
				textureId = NativeMethods.CTextureManager_CreateTexture(
					m_textureManager,
					imagePtr,
					bitmapLevels[0].Width,
					bitmapLevels[0].Height,
					pixelFormat,
					false,
					GL_REPEAT,
					GL_REPEAT,
					GL_LINEAR,
					minFilter,
					GL_MODULATE,
					0,
					0,
					0,
					false );
			}

			// The levels are added from 1 upward in array order, so the array must list the
			// bitmaps from largest to smallest.
			for ( mipmapLevel = 1;
					mipmapLevel < bitmapLevels.Length;
					++mipmapLevel )
			{
				imagePtr = GetImageData(
					bitmapLevels[ mipmapLevel ],
					isAlphaMask ).ToPointer();

				unsafe
				{
					NativeMethods.CTextureManager_AddMipmapLevel(
						m_textureManager,
						imagePtr,
						mipmapLevel,
						bitmapLevels[ mipmapLevel ].Width,
						bitmapLevels[ mipmapLevel ].Height,
						pixelFormat,
						0,
						0,
						0,
						false );
				}
			}

			return textureId;
		}

		/// <summary>
		/// Creates a texture with the given dimensions.
		/// </summary>
		/// <param name="bitmap">bitmap to use for forming the texture</param>
		/// <param name="isAlphaMask">true - create an alpha texture, 
		/// false - create an RGB texture</param>
		/// <returns>texture id assigned to this texture</returns>
		public virtual unsafe uint CreateTexture(
			Bitmap bitmap,
			[ MarshalAs( UnmanagedType.U1 ) ] bool isAlphaMask )
		{
			UInt32 textureId;

			if ( bitmap == null )
			{
				return 0;
			}

			void* imagePtr = GetImageData(
				bitmap,
				isAlphaMask ).ToPointer();

			int pixelFormat = isAlphaMask ? GL_ALPHA
				: GL_RGB;

			{
				// The true flag asks the native side to build the mipmaps, which is why this
				// overload can always use GL_LINEAR_MIPMAP_LINEAR.
				textureId = NativeMethods.CTextureManager_CreateTexture(
					m_textureManager,
					imagePtr,
					bitmap.Width,
					bitmap.Height,
					pixelFormat,
					true,
					GL_REPEAT,
					GL_REPEAT,
					GL_LINEAR,
					GL_LINEAR_MIPMAP_LINEAR,
					GL_MODULATE,
					0,
					0,
					0,
					false );
			}			
			
			return textureId;
		}

		/// <summary>
		/// Deletes the texture with the given id.
		/// </summary>
		public virtual unsafe void DeleteTexture( uint texId )
		{
			NativeMethods.CTextureManager_RemoveTexture(
				m_textureManager,
				texId );
		}

		/// <summary>
		/// Suppresses finalization and runs the finalizer immediately.
		/// </summary>
		public void ReleaseUnmanagedTextureHelper()
		{
			// Finalization is suppressed before the finalizer is invoked through reflection, so
			// the native release is not repeated by the GC.
			GC.SuppressFinalize( this );
			typeof( object ).GetMethod( "Finalize", BindingFlags.Instance | BindingFlags.NonPublic )
				.Invoke( this, null );
		}

		#endregion Methods
	}
}
