/*
 * Editable field whose SetValue also takes a makeLocal flag for the given element ID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IEditDomainElementField : IEditField {
		void SetValue(int elementID, bool makeLocal, object newValue);
	}
}
