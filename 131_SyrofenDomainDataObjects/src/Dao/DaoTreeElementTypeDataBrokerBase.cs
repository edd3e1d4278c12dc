/*
 * Abstract base for element-type brokers that form a hierarchy. It declares parent and base-parent
 * lookup, reparenting, and child listing that can be recursive.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	abstract public class DaoTreeElementTypeDataBrokerBase : DaoTypeDataBrokerUpdatableBase, ITreeElementTypeDataBroker
	{
		public abstract int GetParentID(int elementTypeID);
		public abstract int GetBaseParentID(int elementTypeID);
		public abstract void SetParentID(int elementTypeID, int parentID);
		public abstract HmIDCollection ChildIDs(int elementTypeID, bool recursive);

		public DaoTreeElementTypeDataBrokerBase( IDaoDataConnection dataConnection )
			: base(dataConnection)
		{
		}
	}
}
