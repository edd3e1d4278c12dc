using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	#region TreeElementTypeBase
	/// <summary>
	/// TreeElementType class.
	/// </summary>
	public abstract class TreeElementTypeUpdatableBase : TreeElementTypeBase, ITreeElementTypeUpdatable
	{
		#region Construction 

		/// <summary>TreeElementTypeUpdatableBase constructor</summary>
		/// <param name="id">Element type id</param>
		/// <param name="dataBroker">Tree element type data broker</param>
		public TreeElementTypeUpdatableBase(
			int id, ITreeElementTypeDataBroker dataBroker) : base(id, dataBroker) {}
		#endregion

		#region ITreeElementType methods

		/// <summary>Sets a new id for a tree element type</summary>
		/// <param name="newId">New id</param>
		public override void SetId(int newId)
		{
			// Keep the old id, because the children still name it as their parent after base.SetId
			// changes Id.
			int id = Id;
			base.SetId(newId);

			HmIDCollection childIds = TreeElementTypeDataBroker.ChildIDs(id, false);
			foreach(int childId in childIds)
			{
				// Repointing each child to newId keeps the hierarchy linked after the rename.
				TreeElementTypeDataBroker.SetParentID(childId, newId);
			}
		}

		/// <summary>Sets a new parent id for a tree element type</summary>
		/// <param name="newParentID">New parent id</param>
		public void SetParentID(int newParentID)
		{
			// Only this type's own parent link changes; its children keep pointing to it.
			TreeElementTypeDataBroker.SetParentID(Id, newParentID);
		}
		#endregion
	}
	#endregion
}
