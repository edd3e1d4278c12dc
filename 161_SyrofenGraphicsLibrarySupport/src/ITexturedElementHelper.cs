/*
 * Creates textures from one Bitmap or an array of Bitmap levels, returning a uint id that
 * DeleteTexture takes back.
 */
using System.Drawing;


namespace Syrofen.GraphicsLibrary.Support {
	public interface ITexturedElementHelper {
		bool UseCompressionHint { get; set; }
		bool UseOptimalRasterMode { get; set; }
		uint CreateTexture( Bitmap[] bitmapLevels, bool isAlphaMask );
		uint CreateTexture( Bitmap bitmap, bool isAlphaMask );
		void DeleteTexture( uint texId );
	}
}
