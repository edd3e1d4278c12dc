/*
 * Support element manager that is also selectable, with Flush and a reset of working units.
 */
namespace Syrofen.Domain {
	public interface IControlManager : ISupportElementManager, ISelectableManager {
		void Flush();

		void ResetWorkingUnits();
	}
}
