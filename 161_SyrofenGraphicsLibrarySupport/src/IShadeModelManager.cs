/*
 * Exposes the current ShadeModel as a read-write property.
 */
namespace Syrofen.GraphicsLibrary.Support {
	public interface IShadeModelManager {
		ShadeModel ShadeModel { get; set; }
	}
}
