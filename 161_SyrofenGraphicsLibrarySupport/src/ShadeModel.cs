/*
 * Backs IShadeModelManager.ShadeModel; zero, the default, is not a member.
 */
namespace Syrofen.GraphicsLibrary.Support {
	public enum ShadeModel : uint {
		Flat = 0x1d00,
		Smooth = 0x1d01
	}
}
