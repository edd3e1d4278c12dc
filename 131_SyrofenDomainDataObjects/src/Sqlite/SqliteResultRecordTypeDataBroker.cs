/*
 * Reads and edits result record type metadata held in cached in-memory tables reached through the
 * base broker's MetaDataCache. Most members fetch one row by ID through a single helper and read
 * or write a column on it, while name lookups sort or filter the table instead. Two queries walk
 * related tables: from a record type's field types to their supported engine types, and from a
 * domain element type's result field types back to record types. Each of these two queries uses a
 * Hashtable as a set to drop duplicate IDs.
 */
using System;
using System.Data;
using System.Collections;
using Syrofen.SQLite;
using System.Globalization;

using Syrofen.Support.Support;
using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.Domain.DataObjects.Sqlite
{
   internal sealed class SqliteResultRecordTypeDataBroker : SqliteMetaDataBrokerBase, IResultRecordTypeDataBroker
   {
      #region IResultRecordTypeDataBroker Members

      public string GetName(int id)
      {
         return ResultRecordTypeRowFor(id).Name;
      }

      public void SetName(int id, string name)
      {
         // Names are fixed once a row exists, so renaming through this broker always fails.
         throw new NotSupportedException();
      }

      public string GetLabel(int id)
      {
         return ResultRecordTypeRowFor(id).Label;
      }

      public void SetLabel(int id, string name)
      {
         ResultRecordTypeRowFor(id).Label = name;
      }

      public string GetNotes(int id)
      {
         return ResultRecordTypeRowFor(id).Notes;
      }

      public void SetNotes(int id, string notes)
      {
         ResultRecordTypeRowFor(id).Notes = notes;
      }

      public void Delete(int id)
      {
         // Removes the row from the cached table itself rather than only setting its row state to
         // Deleted.
         MetaDataCache.ResultRecordType.Rows.Remove(ResultRecordTypeRowFor(id));
      }

      public int GetId(string name)
      {
         DataView searchView = MetaDataCache.ResultRecordType.DefaultView;

         // Find searches only the view's sort key, so the sort must be set first; this also
         // changes the sort of the shared default view for any other user of it.
         searchView.Sort = "Name";

         int index = searchView.Find(name);

         // Find returns -1 when no row has this name.
         if (index < 0)
            throw new InvalidOperationException(TextManager.Current["ex_NameNotFound", name]);

         return ((MetaDataCache.ResultRecordTypeRow)searchView[index].Row).ResultRecordTypeID;
      }

      public bool IsValidName(string name)
      {
         return true;
      }

      public bool IsStandardType(int id)
      {
         return ResultRecordTypeRowFor(id).IsStandardType;
      }

      public bool Exists(int resultRecordTypeID)
      {
         // Returns true only when the helper yields a non-null row for the ID.
         return ResultRecordTypeRowFor(resultRecordTypeID) != null;
      }

      public bool Exists(string name)
      {
         // Quotes are doubled so a name like O'Hara becomes 'O''Hara' in the filter expression,
         // and a null name is treated as empty.
         string filterString = String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", (name ?? string.Empty).Replace("'", "''"));

         return MetaDataCache.ResultRecordType.Select(filterString).Length > 0;
      }

      public int Add(string name)
      {
         // The new row starts with empty label and notes, and its ID is read back from the row
         // that was added.
         var toRet
            = MetaDataCache.ResultRecordType.AddResultRecordTypeRow(
            name, string.Empty, string.Empty, 
            DataLibrary.IsStandardElementType());

         return toRet.ResultRecordTypeID;
      }

      public HmIDCollection ResultRecordTypeIDs()
      {
         DataRowCollection resRecTypeRowColl = MetaDataCache.ResultRecordType.Rows;

         HmIDCollection toRet = new HmIDCollection(resRecTypeRowColl.Count);

         for (int i = 0; i < resRecTypeRowColl.Count; ++i)
         {
            toRet.Add(((MetaDataCache.ResultRecordTypeRow)resRecTypeRowColl[i]).ResultRecordTypeID);
         }

         return toRet;
      }

      public HmIDCollection SupportedNumericalEngineTypeIDs(int resultRecordTypeID)
      {
         // FindRows matches on the sort key, so the shared view is re-sorted by record type ID
         // first.
         MetaDataCache.ResultRecordFieldType.DefaultView.Sort = "ResultRecordTypeID";

         DataRowView[] resRecFieldTypeRows 
            = MetaDataCache.ResultRecordFieldType.DefaultView.FindRows(
            resultRecordTypeID);

         Hashtable visitedNERTypes = new Hashtable();

         HmIDCollection toRet = new HmIDCollection(resRecFieldTypeRows.Length);

         for (int i = 0; i < resRecFieldTypeRows.Length; ++i)
         {
            // Follows the named relation to the engine types each field type supports.
            DataRow[] chRows
               = ((MetaDataCache.ResultRecordFieldTypeRow)
                  resRecFieldTypeRows[i].Row).GetChildRows(
                  "ResultRecordFieldTypeSupportedNumericalEngineType");

            foreach (var chRow in chRows)
            {
               int numericalEngineTypeID = ((MetaDataCache.SupportedNumericalEngineTypeRow)chRow).NumericalEngineTypeID;

               if (visitedNERTypes.ContainsKey(numericalEngineTypeID))
                  continue;

               visitedNERTypes[numericalEngineTypeID] = true;

               // Each engine ID is added once, even when several field types of this record type share
               // an engine; the visited table filters the repeats.
               toRet.Add(numericalEngineTypeID);
            }
         }

         return toRet;
      }

      public HmIDCollection SupportedResultRecordTypeIDs(int domainElementTypeID)
      {
         var defElemRsltFldTypeRows 
            = MetaDataCache.DomainElementType.FindByDomainElementTypeID(
            domainElementTypeID).GetDomainElementResultFieldTypeRows();

         Hashtable resRecTypeIDsVisited = new Hashtable();

         // Several field types can belong to one record type; for example, field types of record
         // types 3, 3 and 5 leave the set {3, 5}.
         for (int i = 0; i < defElemRsltFldTypeRows.Length; ++i)
            resRecTypeIDsVisited[defElemRsltFldTypeRows[i].ResultRecordFieldTypeRow.ResultRecordTypeID] = true;

         HmIDCollection toRet = new HmIDCollection(resRecTypeIDsVisited.Count);

         var iter = resRecTypeIDsVisited.GetEnumerator();

         // The IDs come out in Hashtable enumeration order, not the order the field type rows were
         // read.
         while (iter.MoveNext())
            toRet.Add((int)iter.Key);

         return toRet;
      }

      #endregion

      #region Constructors

      public SqliteResultRecordTypeDataBroker(ISqliteDataConnection dataConnection)
         : base(dataConnection)
      {
      }

      #endregion

      #region Helpers

      /// <summary>
      /// Every lookup by ID in this broker goes through this helper.
      /// </summary>
      private MetaDataCache.ResultRecordTypeRow ResultRecordTypeRowFor(int id)
      {
         return MetaDataCacheLibrary.ResultRecordTypeRowFor(MetaDataCache, id);
      }

      #endregion
   }
}
