/*
 * Manages stored queries by keeping two places in step: a named query definition in the database,
 * and a row in the metadata cache that holds its type, text, label and notes. Writes that change
 * query text touch the database first and then the cache, while reads go to the cache alone.
 */
using System;
using System.Collections.Specialized;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.User;

namespace Syrofen.Domain.DataObjects.Dao
{
	public class DaoStoredQueryDataBroker : DaoMetaDataBrokerBase, IStoredQueryDataBroker
	{
		public DaoStoredQueryDataBroker(IDaoDataConnection dataConnection) : base (dataConnection)
		{
		}

		#region IStoredQueryDataBroker Members

		/// <summary>
		/// Reads from the metadata cache only; the database is not queried.
		/// </summary>
		public StoredQueryType GetQueryType(string name)
		{
			return StoredQueryDataBrokerPriv.GetQueryType(MetaDataCache, name);
		}

		public string GetQueryText(string name)
		{
			return StoredQueryDataBrokerPriv.GetQueryText(MetaDataCache, name);
		}

		/// <summary>
		/// The existing definition is deleted and created again with the new text before the cache
		/// is updated.
		/// </summary>
		public void SetQueryText(string name, string value)
		{
			Database.DeleteQueryDef(name);
			Database.CreateQueryDef(name, value);

			StoredQueryDataBrokerPriv.SetQueryText(MetaDataCache, name, value);
		}

		/// <summary>
		/// Creates the database query definition first, then returns the ID assigned by the cache
		/// row.
		/// </summary>
		public int Add(string name, StoredQueryType type, string queryText)
		{
			Database.CreateQueryDef(name, queryText);

			return StoredQueryDataBrokerPriv.Add(MetaDataCache, name, type, queryText);
		}

		public bool Exists(string name)
		{
			return StoredQueryDataBrokerPriv.Exists(MetaDataCache, name);
		}

		public StringCollection GetQueryNames()
		{
			return StoredQueryDataBrokerPriv.GetQueryNames(MetaDataCache);
		}
		#endregion

		#region ITypeDataBroker Members

		public string GetLabel(int id)
		{
			return MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id).Label;
		}

		public void SetLabel(int id, string label)
		{
			MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id).Label = label;
		}

		public string GetName(int id)
		{
			return MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id).Name;
		}

		/// <summary>
		/// Renaming is not supported and always throws.
		/// </summary>
		public void SetName(int id, string name)
		{
			throw new NotSupportedException();
		}

		public string GetNotes(int id)
		{
			return MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id).Notes;
		}

		public void SetNotes(int id, string notes)
		{
			MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id).Notes = notes;
		}

		/// <summary>
		/// Accepts every name.
		/// </summary>
		public bool IsValidName(string name)
		{
			return true;
		}

		public void Delete(int id)
		{
			// The name is read from the cache row before that row is deleted, because it is needed
			// to drop the matching database query definition.
			MetaDataCache.StoredQueryRow row = MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id);
			string name = row.Name;

			Database.DeleteQueryDef(name);
			row.Delete();
		}

		public bool IsStandardType(int id)
		{
			return MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, id).IsStandardType;
		}

		public int GetId(string name)
		{
			return MetaDataCacheLibrary.StoredQueryRowFor(MetaDataCache, name).StoredQueryID;
		}
		#endregion
	}
}
