using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Field type whose name can be changed after creation.
	/// </summary>
	public abstract class FieldTypeUpdatableBase : FieldTypeBase, IElementTypeUpdatable
	{
		/// <summary>
		/// Renames the field type; the storage behind the change is left to subclasses.
		/// </summary>
		public abstract void SetName(string newName);

		/// <summary>
		/// A field type keeps the id it was made with: its values are stored under it.
		/// </summary>
		public virtual void SetId(int newId)
		{
			throw new System.NotSupportedException();
		}

		#region constructor
		public FieldTypeUpdatableBase(int id, IFieldTypeDataBroker dataBroker, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
			: base(id, dataBroker, parentEnumeratedTypeMember, parentCollectionFieldType)
		{
		}
		#endregion
	}
}
