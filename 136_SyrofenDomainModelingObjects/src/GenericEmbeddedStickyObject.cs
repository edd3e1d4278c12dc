/*
 * Declares a concrete embedded sticky object whose constructor passes its id, manager and modeling
 * element broker to the base class.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    internal sealed class GenericEmbeddedStickyObject : EmbeddedStickyObjectBase
	{
		public GenericEmbeddedStickyObject(int id,
			IEmbeddedStickyObjectManager manager, 
			IModelingElementDataBroker modelingElementDataBroker)
			: base(id, manager, modelingElementDataBroker)
		{
		}
	}
}
