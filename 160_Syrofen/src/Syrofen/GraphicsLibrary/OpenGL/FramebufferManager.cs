using System;
using Syrofen.GraphicsLibrary.Support;
using System.Diagnostics;


namespace Syrofen.GraphicsLibrary.OpenGL
{
	////////////////////////////////////////////////////////////////
	// FramebufferManager
	////////////////////////////////////////////////////////////////
	internal class FramebufferManager : IFramebufferManager
	{
		#region Member Variables

		/// <summary>
		/// The OpenGL framebuffer manager.
		/// </summary>
		unsafe CFramebufferManager* m_framebufferManager;

		#endregion

		#region IFramebufferManager Members

		/// <returns>A pointer to the newly allocated pixel data.  The owner of this memory
		/// is responsible for freeing it.</returns>
		public IntPtr ReadPixels(
			int x,
			int y, 
			int width, 
			int height, 
			ReadPixelsFormat format, 
			ReadPixelsType type)
		{
			unsafe
			{
				// RGBA with UnsignedByte gives 4 × 1 = 4 bytes. An unknown format or type gives 0.
				int bytesPerPixel = GetBytesPerPixel( format, type );
				// Only unsigned-byte reads reach native code. Any other type, or a zero size,
				// yields a null pointer that callers must check.
				if( bytesPerPixel == 0 || type != ReadPixelsType.UnsignedByte ) // fail
				{
					return new IntPtr( 0 );
				}

				return new IntPtr( Module1.ReadPixels( 
					m_framebufferManager, x, y, width, height, (uint)format, (uint)type, bytesPerPixel ) );
			}
		}

		#endregion

		/// <summary>
		/// Returns components times bytes per component, or 0 when either switch hits its default.
		/// Debug.Assert fires only in debug builds.
		/// </summary>
		private int GetBytesPerPixel(
			ReadPixelsFormat format, 
			ReadPixelsType type)
		{
			int bytesPerPixel = 0;

			// Get the number of color components for our desired format.
			int numComponents = 0;
			switch( (uint)format )
			{
				case 6403/* RED */:
				case 6404/* GREEN */:
				case 6405/* BLUE */:
				case 6406/* ALPHA */:  { numComponents = 1; break; }
				case 6407/* RGB */:    { numComponents = 3; break; }
				case 6408/* RGBA */:   { numComponents = 4; break; }
				default:
				{
					Debug.Assert( false, "Invalid ReadPixelsFormat" ); 
					break;
				}
			}

			// Get the number of bytes that comprise 1 color component for our desired type.
			int bytesPerComponent = 0;
			// Types are offsets from BYTE (5120). Values below 5120 wrap around as uint and fall
			// to the default.
			switch( (uint)type - /* BYTE */5120 )
			{
				case 0/* BYTE */:
				case 1/* UNSIGNED_BYTE */:
				{ 
					bytesPerComponent = 1; 
					break; 
				}
				case 2/* SHORT */:
				case 3/* UNSIGNED_SHORT */:
				{ 
					bytesPerComponent = 2; 
					break; }
				case 4/* INT */:
				case 5/* UNSIGNED_INT */:
				case 6/* FLOAT */:
				{ 
					bytesPerComponent = 4;
					break; 
				}
				default:
				{
					Debug.Assert( false, "Invalid ReadPixelsType" ); 
					break;
				}
			}

			bytesPerPixel = numComponents * bytesPerComponent;

			return bytesPerPixel;
		}
	}
}
