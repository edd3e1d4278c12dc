/*
 * Field manager with a settable IsLoadingControls flag that callers can read or toggle.
 */
namespace Syrofen.Domain {
	public interface IControlFieldManager : IFieldManager {
		bool IsLoadingControls { get; set; }
	}
}
