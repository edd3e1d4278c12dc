/*
 * Exposes a hide-in-UI flag for alternative types as a getter and setter method pair instead of a
 * property.
 */
namespace Syrofen.Domain {
	public interface IAlternativeTypeUI {
		bool GetHideInUI();
		void SetHideInUI(bool value);
	}
}
