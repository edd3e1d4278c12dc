/*
 * Reads and edits result record types held in the in-memory MetaDataCache, looking each up by ID
 * through the typed table's FindByResultRecordTypeID. Names can't be changed and every name passes
 * IsValidName, while label and notes are written straight onto the cached row. GetId sorts the
 * table's shared default view by Name and searches it. The two Supported queries follow related
 * field-type rows and gather distinct IDs through a Hashtable before building the result
 * collection.
 */
using System;
using System.Data;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	#region DaoResultRecordTypeDataBroker
	internal sealed class DaoResultRecordTypeDataBroker : DaoMetaDataBrokerBase, IResultRecordTypeDataBroker
	{
		public string GetName(int id)
		{
			// The typed Find returns null for an unknown ID, so this getter and the other getters
			// and setters throw NullReferenceException for such an ID.
			return ResultRecordTypeRowFor(id).Name;
		}

		public void SetName(int id, string name)
		{
			// Names stay fixed once added; only label and notes can be changed.
			throw new NotSupportedException();
		}

		public String GetLabel(int id)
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
			MetaDataCache.ResultRecordType.Rows.Remove(ResultRecordTypeRowFor(id));
		}

		public int GetId(string name)
		{
			DataView dataView = MetaDataCache.ResultRecordType.DefaultView;
			// Find searches on the view's sort column, so the sort must be set first; this also
			// changes the order of the shared default view for every other user of it.
			dataView.Sort = "Name";
			int resultRecordTypeIndex = dataView.Find(name);

			// DataView.Find gives -1 when no row has that name.
			if (resultRecordTypeIndex < 0)
			{
				throw new InvalidOperationException(TextManager.Current["ex_NameNotFound", name]);
			}

			return ((MetaDataCache.ResultRecordTypeRow)dataView[resultRecordTypeIndex].Row).ResultRecordTypeID;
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
			// Depends on the typed Find returning null for a missing ID rather than throwing.
			return ResultRecordTypeRowFor(resultRecordTypeID) != null;
		}

		public bool Exists(string name)
		{
			// Single quotes are doubled so a name such as it's still forms a valid filter
			// expression; a null name is searched as an empty string.
			return MetaDataCache.ResultRecordType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", (name ?? string.Empty).Replace("'", "''"))).Length != 0;
		}

		public int Add(string name)
		{
			// Label and notes start empty, and the standard-type flag comes from DataLibrary; the
			// new ID is read from the row after it is added.
			MetaDataCache.ResultRecordTypeRow resultRecordRow = MetaDataCache.ResultRecordType.AddResultRecordTypeRow(
				name,
				string.Empty,
				string.Empty,
				DataLibrary.IsStandardElementType());

			return resultRecordRow.ResultRecordTypeID;
		}

		public HmIDCollection ResultRecordTypeIDs()
		{
			DataRowCollection resultRecordTypeRows = MetaDataCache.ResultRecordType.Rows;
			HmIDCollection resultRecordTypeIDs = new HmIDCollection(resultRecordTypeRows.Count);

			for (int i = 0; i < resultRecordTypeRows.Count; i++)
			{
				resultRecordTypeIDs.Add(((MetaDataCache.ResultRecordTypeRow)resultRecordTypeRows[i]).ResultRecordTypeID);
			}
			return resultRecordTypeIDs;
		}

		public HmIDCollection SupportedNumericalEngineTypeIDs(int resultRecordTypeID)
		{
			DataView resultFieldTypeView = MetaDataCache.ResultRecordFieldType.DefaultView;
			resultFieldTypeView.Sort = "ResultRecordTypeID";
			// FindRows returns every field type of the record type and relies on the view being
			// sorted by ResultRecordTypeID first.
			DataRowView[] resultFieldTypeRows = resultFieldTypeView.FindRows(resultRecordTypeID);
			System.Collections.Hashtable uniqueNumericalEngineTypeIDHashtable = new System.Collections.Hashtable();
			HmIDCollection supportedNumericalEngineTypeIDs = new HmIDCollection(resultFieldTypeRows.Length);

			for (int i = 0; i < resultFieldTypeRows.Length; i++)
			{
				DataRow[] supportedNumericalEngineTypeRows =
					((MetaDataCache.ResultRecordFieldTypeRow)resultFieldTypeRows[i].Row).GetChildRows("ResultRecordFieldTypeSupportedNumericalEngineType");
				for (int j = 0; j < supportedNumericalEngineTypeRows.Length; j++)
				{
					int supportedNumericalEngineTypeID =
						((MetaDataCache.SupportedNumericalEngineTypeRow)supportedNumericalEngineTypeRows[j]).NumericalEngineTypeID;
					// The Hashtable keeps IDs distinct while the collection keeps first-seen
					// order; two field types that both support engine 3 add 3 once.
					if (uniqueNumericalEngineTypeIDHashtable.ContainsKey(supportedNumericalEngineTypeID))
						continue;
					uniqueNumericalEngineTypeIDHashtable[supportedNumericalEngineTypeID] = true;
					supportedNumericalEngineTypeIDs.Add(supportedNumericalEngineTypeID);
				}
			}
			return supportedNumericalEngineTypeIDs;
		}

		public HmIDCollection SupportedResultRecordTypeIDs(int domainElementTypeID)
		{
			// An unknown domain element type makes FindByDomainElementTypeID return null and the
			// chained call throw.
			MetaDataCache.DomainElementResultFieldTypeRow[] domainElementResultFieldTypeRows = MetaDataCache.DomainElementType.FindByDomainElementTypeID(domainElementTypeID).GetDomainElementResultFieldTypeRows();
			System.Collections.Hashtable uniqueResultRecordTypeIDs = new System.Collections.Hashtable();
			for (int i = 0; i < domainElementResultFieldTypeRows.Length; i++)
			{
				// Using record type IDs as keys collapses duplicates when several result fields
				// belong to the same record type.
				uniqueResultRecordTypeIDs[domainElementResultFieldTypeRows[i].ResultRecordFieldTypeRow.ResultRecordTypeID] = true;
			}

			HmIDCollection supportedResultRecordTypeIDs = new HmIDCollection(uniqueResultRecordTypeIDs.Count);
			System.Collections.IDictionaryEnumerator uniqueResultRecordTypeIDEnumerator = uniqueResultRecordTypeIDs.GetEnumerator();
			// Hashtable enumeration order is unspecified, so these IDs come back in no set order,
			// unlike SupportedNumericalEngineTypeIDs.
			while (uniqueResultRecordTypeIDEnumerator.MoveNext())
			{
				supportedResultRecordTypeIDs.Add((int)uniqueResultRecordTypeIDEnumerator.Key);
			}
			return supportedResultRecordTypeIDs;
		}

		#region Private Methods
		private MetaDataCache.ResultRecordTypeRow ResultRecordTypeRowFor(int id)
		{
			return MetaDataCache.ResultRecordType.FindByResultRecordTypeID(id);
		}
		#endregion

		#region Constructors
		public DaoResultRecordTypeDataBroker(IDaoDataConnection dataConnection)
			: base(dataConnection)
		{ }
		#endregion
	}
	#endregion
}
