/*
 * Exposes a support element's conduit control structure list and its count. Both delegate to
 * fields held by the element's manager, read or written at this element's Id. Unlike the typed
 * variant objects, it keeps no field references of its own.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

using Syrofen.Domain.ModelingObjects.Dynamic;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ControlStructureElementElement : SupportElementBase 
	{

		public ControlStructureElementElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
			: base(id, manager, supportElementDataBroker) 
		{
		}

		public ICollectionFieldListManager ConduitControlStructureList
		{
			get
			{
				return (ICollectionFieldListManager)(ControlStructureElementElementManager.ConduitControlStructureListField.GetValue(Id));
			}

			set
			{
				ControlStructureElementElementManager.ConduitControlStructureListField.SetValue(Id, value);
			}
		}

		public int ConduitControlStructureListCount
		{
			get
			{
				// Unboxes to int; there is no setter because the count follows the list.
				return (int)(ControlStructureElementElementManager.ConduitControlStructureListCountField.GetValue(Id));
			}
		}

		/// <summary>
		/// Casts the inherited Manager on every access; a manager of another type throws
		/// InvalidCastException.
		/// </summary>
		private ControlStructureElementElementManager ControlStructureElementElementManager
		{
			get
			{
				return (ControlStructureElementElementManager)(Manager);
			}
		}
	}
}
