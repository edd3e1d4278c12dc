/*
 * Base for prototype modeling elements; it exposes the element's data broker typed as the
 * prototype broker that the constructor passes to the base class.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Domain.ModelingObjects
{
	#region PrototypeElementBase

	public abstract class PrototypeElementBase : ModelingElementBase
	{
		#region Construction

		public PrototypeElementBase(int id, IPrototypeManager manager, IPrototypeManagerDataBroker prototypeDataBroker)
			: base(id, manager, prototypeDataBroker)
		{}

		#endregion


		#region Private & Protected Members

		protected IPrototypeManagerDataBroker PrototypeManagerDataBroker
		{
			get
			{
				return (IPrototypeManagerDataBroker)ModelingElementDataBroker;
			}
		}

		#endregion
	}
	#endregion
}
