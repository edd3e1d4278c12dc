/*
 * Exposes stored queries kept in the shared MetaDataCache. Lookups, adds and text changes by query
 * name are passed to StoredQueryDataBrokerPriv along with the cache. Access by ID finds the
 * query's cached StoredQueryRow and reads or writes its columns directly. Nothing here issues SQL
 * itself, so changes stay in the cache held by the base class.
 */
using System;
using System.Collections.Specialized;

namespace Syrofen.Domain.DataObjects.Sqlite {
  public class SqliteStoredQueryDataBroker : SqliteMetaDataBrokerBase, IStoredQueryDataBroker {
    public SqliteStoredQueryDataBroker(ISqliteDataConnection dataConnection)
      : base(dataConnection)
    {
    }

    #region IStoredQueryDataBroker Members

    public StoredQueryType GetQueryType(string name) {
      return StoredQueryDataBrokerPriv.GetQueryType(MetaDataCache, name);
    }

    public string GetQueryText(string name) {
      return StoredQueryDataBrokerPriv.GetQueryText(MetaDataCache, name);
    }

    public void SetQueryText(string name, string value) {
      StoredQueryDataBrokerPriv.SetQueryText(MetaDataCache, name, value);
    }

    public int Add(string name, StoredQueryType type, string queryText) {
      return StoredQueryDataBrokerPriv.Add(MetaDataCache, name, type, queryText);
    }

    public bool Exists(string name) {
      return StoredQueryDataBrokerPriv.Exists(MetaDataCache, name);
    }

    public StringCollection GetQueryNames() {
      return StoredQueryDataBrokerPriv.GetQueryNames(MetaDataCache);
    }

    #endregion


    #region ITypeDataBroker Members

    public string GetLabel(int id) {
      // A row is located by ID through MetaDataCacheLibrary, and the label is read from that
      // cached row.
      MetaDataCache.StoredQueryRow storedQueryRow = MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id);
      return storedQueryRow.Label;
    }

    public void SetLabel(int id, string label) {
      MetaDataCache.StoredQueryRow storedQueryRow = MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id);
      // Only the cached row is changed here; no SQL is issued.
      storedQueryRow.Label = label;
    }

    public string GetName(int id) {
      MetaDataCache.StoredQueryRow storedQueryRow = MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id);
      return storedQueryRow.Name;
    }

    public void SetName(int id, string name) {
      // Renaming is rejected, so a query's name cannot be changed after it is added.
      throw new NotSupportedException();
    }

    public string GetNotes(int id) {
      MetaDataCache.StoredQueryRow storedQueryRow = MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id);
      return storedQueryRow.Notes;
    }

    public void SetNotes(int id, string notes) {
      MetaDataCache.StoredQueryRow storedQueryRow = MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id);
      storedQueryRow.Notes = notes;
    }

    public bool IsValidName(string name) {
      // Every name is accepted.
      return true;
    }

    public void Delete(int id) {
      MetaDataCache.StoredQueryRow storedQueryRow = MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id);
      string name = storedQueryRow.Name;
      // Removes the query's row from the cache it was read from.
      storedQueryRow.Delete();
    }

    public bool IsStandardType(int id) {
      MetaDataCache.StoredQueryRow storedQueryRow = MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id);
      return storedQueryRow.IsStandardType;
    }

    public int GetId(string name) {
      // This is the only lookup in the ITypeDataBroker group that finds the row by name rather
      // than by ID.
      MetaDataCache.StoredQueryRow storedQueryRow = MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, name);
      return storedQueryRow.StoredQueryID;
    }

    #endregion
  }
}
