/*
 * Holds a settable texture folder and builds texture file names from a given name.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public interface ITextureStorage
	{
		string TextureStorageFolder{ get; set; }
		string BuildTextureFilename( string filename );
	}
}
