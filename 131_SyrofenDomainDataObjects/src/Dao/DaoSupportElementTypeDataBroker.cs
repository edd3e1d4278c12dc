/*
 * Keeps the database tables of support element types in step with the type records that the base
 * broker manages. Deleting a type flags its elements as deleted, removes the record and drops the
 * type's table. Renaming renames the type's data table and every collection attribute table built
 * from the type name. Changing an ID rewrites the type ID on existing support element rows. Adding
 * a type creates either a plain table or subschema tables, depending on whether the active dataset
 * type has a parent.
 */
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;
using System.Globalization;

namespace Syrofen.Domain.DataObjects.Dao
{
	#region DaoSupportElementTypeDataBroker
	internal class DaoSupportElementTypeDataBroker : SupportElementTypeDataBrokerBase, ITypeDataBrokerUpdatable
	{
		public DaoSupportElementTypeDataBroker(IDaoDataConnection dataConnection)
			: base(dataConnection)
		{ }

		#region ITypeDataBrokerUpdatable Members

		/// <summary>
		/// The element rows are flagged first and the table name is read before base.Delete,
		/// because the name comes from the record that base.Delete removes; the table is dropped
		/// last, once nothing refers to it.
		/// </summary>
		public override void Delete(int id)
		{
			// delete any elements using this definition.
			DeleteElementIDs(id);

			// delete record.
			string tblName = GetName(id);
			base.Delete(id);

			// drop table.
			DaoGenericSupportElementManagerDataBroker.DropSupportElementTable(DaoDataConnection.Database, tblName);
		}

		/// <summary>
		/// GetName must run before base.SetName, since afterwards it returns the new name and the
		/// old table names could no longer be built.
		/// </summary>
		public override void SetName(int id, string name)
		{
			// update name.
			string oldName = GetName(id);
			base.SetName(id, name);

			// rename the data table.
			DaoDataBrokerBase.RenameTable(DaoDataConnection.Database, oldName, name);

			// update collection tables if needed
			HmIDCollection fieldTypeIDs = Connection.SupportElementFieldTypeDataBroker.FieldTypeIDs(id);
			// Only fields of data type Collection have their own table, named from the type name
			// and field name, so each one is renamed from the old-name form to the new-name form.
			foreach (int fieldTypeID in fieldTypeIDs)
            {
                if (Connection.SupportElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID) == FieldDataType.Collection)
				{
                    string fieldName = Connection.SupportElementFieldTypeDataBroker.GetName(fieldTypeID);
					string oldTableName = DaoSupportElementFieldTypeDataBrokerBase.GetCollectionAttributeTableName(oldName, fieldName);
					string newTableName = DaoSupportElementFieldTypeDataBrokerBase.GetCollectionAttributeTableName(name, fieldName);
					DaoDataBrokerBase.RenameTable(DaoDataConnection.Database, oldTableName, newTableName);
				}
			}
		}

		/// <summary>
		/// The record ID changes first, then every support element row still holding oldId is moved
		/// to newId in each domain dataset.
		/// </summary>
		public override void SetID(int oldId, int newId)
		{
			base.SetID(oldId, newId);
			UpdateDataElementTypeID(oldId, newId);
		}

        public override int Add(string name)
        {
            int addedID = base.Add(name);

            // check if db has domains.
            int parentTypeId = DataConnection.DomainDataSetTypeDataBroker.GetParentID(DataConnection.ActiveDataSetTypeID);
            // A parent ID of 0 means the active dataset type has no parent, so only the type's own
            // table is created; otherwise the subschema path below runs.
            if (parentTypeId == 0)
            {
                // create base tables.
                DaoGenericSupportElementManagerDataBroker.CreateEmptySupportElementTable(
                    DaoDataConnection.Database,
                    name);
            }

            // if we are using subschemas then do additional processing.
            else
            {
                // Nothing is created when a table with the type's name already exists; the shared
                // subschema table, named from the active dataset type's name, is created first,
                // because the element table is built against it.
                if (!DaoDataBrokerBase.TableExists(DaoDataConnection.Database, name))
                {
                    // create subschema table if needed.
                    string subSchemaTableName = DaoGenericSupportElementManagerDataBroker.GetSubSchemaTableName(
                        DataConnection.DomainDataSetTypeDataBroker.GetName(DataConnection.ActiveDataSetTypeID));
                    if (!DaoDataBrokerBase.TableExists(DaoDataConnection.Database, subSchemaTableName))
                        DaoGenericSupportElementManagerDataBroker.CreateEmptySubSchemaTable(
                            DaoDataConnection.Database, subSchemaTableName);

                    // create subschema table for new element type.
                    DaoGenericSupportElementManagerDataBroker.CreateEmptySubSchemaSupportElementTable(
                        DaoDataConnection.Database, name, subSchemaTableName);
                }
            }

            return addedID;
        }

		#endregion

		#region Helpers

		/// <summary>
		/// Gives access to the DAO Database behind DataConnection; the cast throws
		/// InvalidCastException if DataConnection is not an IDaoDataConnection.
		/// </summary>
		protected IDaoDataConnection DaoDataConnection
		{
			get { return (IDaoDataConnection)DataConnection; }
		}

		/// <summary>
		/// update the type id of support elements of this type in each domain.
		/// </summary>
		private void UpdateDataElementTypeID(int oldId, int newId)
		{
			// One UPDATE runs per domain dataset of the active dataset type, with {0}=oldId,
			// {1}=newId and {2}=dataset ID; for example 5, 9 and 3 retype to 9 the type-5 support
			// elements whose modeling element is in dataset 3. With no datasets, nothing runs.
			HmIDCollection domainIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(DataConnection.ActiveDataSetTypeID);

			for (int index = 0; index < domainIDs.Count; index++)
			{
				DaoDataConnection.Database.Execute
				(
					string.Format(CultureInfo.InvariantCulture, "UPDATE " +
									"HMIModelingElement " +
									"INNER JOIN " +
									"HMISupportElement " +
									"ON " +
									"HMIModelingElement.ElementID = HMISupportElement.SupportElementID " +
								"SET " +
									"HMISupportElement.SupportElementTypeID = {1} " +
								"WHERE " +
									"HMISupportElement.SupportElementTypeID = {0} AND " +
									"HMIModelingElement.DomainDataSetID = {2};",
					oldId, newId, domainIDs[index])
				);
			}
		}

		/// <summary>
		/// delete any elements using this type.
		/// </summary>
		private void DeleteElementIDs(int typeId)
		{
			// Rows are not removed: IsDeleted is set to True on both the modeling element row and
			// the support element row, for each element of typeId in each domain dataset of the
			// active dataset type.
			HmIDCollection domainIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(DataConnection.ActiveDataSetTypeID);

			for (int index = 0; index < domainIDs.Count; index++)
			{
				DaoDataConnection.Database.Execute
				(
					string.Format(CultureInfo.InvariantCulture, "UPDATE HMIModelingElement INNER JOIN HMISupportElement ON HMIModelingElement.ElementID = HMISupportElement.SupportElementID SET HMIModelingElement.IsDeleted = True, HMISupportElement.IsDeleted = True WHERE HMIModelingElement.DomainDataSetID = {0} AND SupportElementTypeID = {1}",
						domainIDs[index], typeId)
				);
			}
		}

		#endregion
	}
	#endregion
}
