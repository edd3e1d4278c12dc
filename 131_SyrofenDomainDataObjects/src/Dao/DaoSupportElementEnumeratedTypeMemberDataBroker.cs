/*
 * Manages enumerated members for support elements. Adding a member also creates its own table
 * keyed by SupportElementID and a foreign key between that table and the support element type's
 * table. Deleting a member first deletes the field types that depend on it, then the member
 * itself, and finally drops its table if the table exists.
 */
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;
using Syrofen.Support.OOP.Data;
using Syrofen.Domain;

namespace Syrofen.Domain.DataObjects.Dao
{
	#region SupportElementEnumeratedTypeMemberDataBroker

	/// <summary>
	/// Represents the relationship between an <see cref="ElementType"/> and the enumeration
	/// values associated with a given model element type.
	/// </summary>
	internal sealed class DaoSupportElementEnumeratedTypeMemberDataBroker : DaoEnumeratedTypeMemberDataBrokerBase
	{
		/// <summary>
		/// The new table is named after the member, so the member name also becomes a table name.
		/// </summary>
		public override int Add(string name, int memberValue, int attributeTypeId)
		{
			int supportElementEnumeratedTypeID = base.Add (name, memberValue, attributeTypeId);
			CreateEmptyEnumeratedTypeTable(DataConnection.Database, name, "SupportElementID");

			CreateForeignKey(name, attributeTypeId, "SupportElementID", "SupportElementID");
			return supportElementEnumeratedTypeID;
		}

		public override void Delete(int id)
		{
			// The name and the dependent field type IDs are read before base.Delete removes the
			// member.
			string name = GetName(id);
			HmIDCollection supportElementFieldTypeIDs = SupportedFieldTypeIDs(id);

			foreach (int fieldTypeId in supportElementFieldTypeIDs)
			{
				DataConnection.SupportElementFieldTypeDataBroker.Delete(fieldTypeId);				
			}

			base.Delete (id);

			// Drops the table only if it exists, so a member with no table can still be deleted.
			if (TableExists(Database, name))
			{
				DropTable(Database, name);
			}
		}

		public DaoSupportElementEnumeratedTypeMemberDataBroker(IDaoDataConnection dataConnection) 
			: base(dataConnection) 
		{
		}

		#region Private Methods
        /// <summary>
        /// The key name joins the support element type name, the member name and "_FK". The
        /// member's table is the primary key side and the support element type's table is the
        /// foreign key side, both linked on SupportElementID.
        /// </summary>
        private void CreateForeignKey(string name, int attributeTypeId, string parentFieldName, string pkFieldName)
        {
            int supportElementTypeID = DataConnection.SupportElementFieldTypeDataBroker.GetSupportElementTypeID(attributeTypeId);
            string aElementName = DataConnection.SupportElementTypeDataBroker.GetName(supportElementTypeID); 
            string fkName = aElementName + name + "_FK";
            string pkTableName = name;
            string fkTableName = aElementName;
            string fkFieldName = parentFieldName;
            string pkFieldName1 = pkFieldName;
            DataConnection.Database.CreateForeignKey(fkName, fkTableName, fkFieldName, pkTableName, pkFieldName1);
        }
		#endregion
	}

	#endregion
}
