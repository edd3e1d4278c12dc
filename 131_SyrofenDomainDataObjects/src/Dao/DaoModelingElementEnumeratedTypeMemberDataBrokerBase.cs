/*
 * Makes adding an enumerated type member also build its storage. After the base class records the
 * member, a static helper creates an empty table named after the member with the subclass's key
 * column. A foreign key then links that table to the parent element table. The parent table's name
 * comes from the field type's element type ID, resolved through the element type broker that
 * subclasses supply.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
	public abstract class DaoModelingElementEnumeratedTypeMemberDataBrokerBase : DaoEnumeratedTypeMemberDataBrokerBase
	{
		#region Constructor 
		public DaoModelingElementEnumeratedTypeMemberDataBrokerBase(IDaoDataConnection dataConnection) : base(dataConnection) {}
		#endregion
		#region Method
		public override int Add(string name, int memberValue, int attributeTypeId)
		{
			int id = base.Add(name, memberValue, attributeTypeId);
			DaoModelingElementEnumeratedTypeMemberDataBrokerBase.CreateEmptyEnumeratedTypeTable(DataConnection.Database, name, PrimaryKeyFieldName);
			CreateForeignKey(name, attributeTypeId, PrimaryKeyFieldName, PrimaryKeyFieldName);
			return id;
		}
		#endregion
		#region Types
		protected abstract string PrimaryKeyFieldName { get; }
		#endregion
		#region Properties :  Abstract 
		protected abstract ITypeDataBroker ElementTypeDataBroker { get; }
		protected abstract ModelingElementType ModelingElementType { get; }
		#endregion

		#region Privates

		/// <summary>
		/// The key name is the parent table name followed by the member name and "_FK", so parent
		/// "Node" and member "Color" give "NodeColor_FK". Add passes the same PrimaryKeyFieldName
		/// as both the parent field and the member table's key.
		/// </summary>
		private void CreateForeignKey(string name, int attributeTypeId, string parentFieldName, string pkFieldName)
		{
			int elementTypeID = DataConnection.ModelingElementFieldTypeDataBroker(this.ModelingElementType).GetElementTypeID(attributeTypeId);
			string parentTableName = ElementTypeDataBroker.GetName(elementTypeID);
			string keyName = parentFieldName;
			DataConnection.Database.CreateForeignKey(parentTableName + name + "_FK", parentTableName, keyName, name, pkFieldName);
		}

		#endregion
	}
}
