/*
 * Adds and edits field types that belong to a domain dataset type, keeping the metadata cache and
 * a per-type database table in step. Add registers a basic field type and its named row in
 * MetaDataCache. It then makes sure the table named after the active dataset type exists, creating
 * and filling it when missing, and finally adds a column for the new field. Default-value changes
 * alter that same column, while changing the data type or converting to binary throws
 * NotSupportedException.
 */
using System;
using System.Globalization;

using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
  #region DaoDomainDataSetFieldTypeDataBrokerBase
  public abstract class DaoDomainDataSetFieldTypeDataBrokerBase
    : DaoFieldTypeDataBrokerBase,
      IDomainDataSetFieldTypeDataBroker
  {
    #region IDomainDataSetFieldTypeDataBroker Members

    public int Add(string name, FieldDataType type)
    {
      // The id returned by BasicAdd is resolved back to its cached row so the named
      // DomainDataSetFieldType row can hang off it.
      MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(BasicAdd(type, 0, 0, false));
      MetaDataCache.DomainDataSetFieldType.AddDomainDataSetFieldTypeRow(fieldTypeRow, name);

      // The field's column goes into the table named after the active dataset type, so the active
      // type decides where the new field lives.
      string tableName = DataConnection.DomainDataSetTypeDataBroker.GetName(DataConnection.ActiveDataSetTypeID);

      if (!TableExists(Database, tableName))
      {
        // Because the newly added field to the DomainDataSet may need the domain dataset table, which does not
        // exist yet if DomainDataSetFieldType is added before the first DomainDataSet is created, 
        // the cache needs to be dropped to let it rebuild itself with the new domain dataset table.
        DataConnection.DisconnectBrokers();

        AddDomainDataSetTable(Database, tableName);
        // Seeds one row per existing dataset of the active type, so each of them has a row to
        // carry the new column.
        AddRowsForNewDomainDataSetTable(Database, tableName, DataConnection.ActiveDataSetTypeID);
      }
      
      // The column is added with width 255 and the default that GetDefaultValue gives for the new
      // id.
      AddNewColumn(Database, tableName, name, type, 255, GetDefaultValue(fieldTypeRow.FieldTypeID));


      return fieldTypeRow.FieldTypeID;
    }
    
    public bool Exists(int fieldTypeID)
    { return FieldTypeRowFor(fieldTypeID) != null; }

    public int GetId(string name)
    {
      return DomainDataSetFieldTypeDataBrokerPriv.GetId(this.MetaDataCache, name, 0);
    }

    public override string GetName(int id)
    {
      // Exists shows FieldTypeRowFor gives null for an unknown id, so an unknown id fails here
      // instead of returning null; the name comes from the first linked row.
      return FieldTypeRowFor(id).GetDomainDataSetFieldTypeRows()[0].Name;
    }

    public HmIDCollection FieldTypeIDs()
    {
      return DomainDataSetFieldTypeDataBrokerPriv.FieldTypeIDs(this.MetaDataCache);
    }

    #endregion
    
    #region Field Editing Methods

    #region Change Methods

		/// <summary>
		/// Alters the column in the active type's table, found by the field's current name and data
		/// type, keeping the width of 255 that Add used.
		/// </summary>
		protected override void ChangeDefaultValue(int id, object value)
		{
			string tableName = DataConnection.DomainDataSetTypeDataBroker.GetName(DataConnection.ActiveDataSetTypeID);
			ChangeColumnDefaultValue(Database, tableName, GetName(id), GetFieldDataType(id), 255, value);
		}

		protected override void ChangeFieldDataType(int id, FieldDataType type)
    {
      throw new NotSupportedException();
    }

		protected override void UpdateCollectionFieldTypeIntoBinary(int id)
    {
      throw new NotSupportedException();
    }

    #endregion

    #endregion

    #region Constructors
    
    public DaoDomainDataSetFieldTypeDataBrokerBase(IDaoDataConnection dataConnection)
      : base(dataConnection)
    {}

    #endregion

    #region Private Methods

    /// <summary>
    /// For tableName "Water" this creates `Water` keyed by DomainDataSetID with constraint
    /// Water_PK, plus foreign key HMIDomainDataSet_Water_FK back to HMIDomainDataSet.
    /// </summary>
    private static void AddDomainDataSetTable(DaoDatabase database, string tableName)
    {
      string s = string.Format(
        CultureInfo.InvariantCulture, 
        "CREATE TABLE `{0}` (`DomainDataSetID` LONG, " +
        "constraint `{0}_PK` primary key (`DomainDataSetID`) )",
        tableName);

      database.Execute(s);

      database.CreateForeignKey(
        string.Format(CultureInfo.InvariantCulture, "HMIDomainDataSet_{0}_FK", tableName),
        "HMIDomainDataSet",
        "DomainDataSetID",
        tableName,
        "DomainDataSetID");
    }

    /// <summary>
    /// Copies the ids of every dataset whose DomainDataSetTypeID matches, one row each; the id is
    /// formatted straight into the SQL text.
    /// </summary>
    private static void AddRowsForNewDomainDataSetTable(DaoDatabase database, string tableName, int domainDataSetTypeID)
    {
      string s = string.Format(
        CultureInfo.InvariantCulture, 
        "INSERT INTO `{0}` (DomainDataSetID) SELECT DomainDataSetID FROM HMIDomainDataSet WHERE DomainDataSetTypeID = {1}",
        tableName,
        domainDataSetTypeID);

      database.Execute(s);
    }
    #endregion
  }
  #endregion
}
