/*
 * Wraps a native DAO recordset for managed callers: each member forwards to a Module1 helper, many
 * of them through OnDaoRecordset with a lambda that works on the native recordset. Field and index
 * wrappers are cached per recordset and released with it in DisposeInternal. Reads and writes act
 * on the current record, so callers move, Seek or Find first. BulkLoadData brackets a read loop,
 * from the current record to EOF, between DaoBulkLoadLibrary's Initialize and Uninitialize.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DaoInterop
{
	/// <summary>
	/// The members of DaoRecordset that its callers use: moving,
	/// reading and writing field values, seeking on an index, finding and bulk loading.
	/// </summary>
	public partial class DaoRecordset
	{
		private unsafe void DisposeInternal()
		{
			// The caches are released before the native recordset goes, and each member is set to
			// null, so a second call does nothing.
			if (fieldsCacheByIndex != null)
			{
				InteropLibrary.ReleaseCache(fieldsCacheByIndex);
				fieldsCacheByIndex = null;
			}
			if (fieldsCacheByName != null)
			{
				InteropLibrary.ReleaseCache(fieldsCacheByName);
				fieldsCacheByName = null;
			}
			if (indexesCacheByIndex != null)
			{
				InteropLibrary.ReleaseCache(indexesCacheByIndex);
				indexesCacheByIndex = null;
			}
			if (pRecordset != null)
			{
				// Close runs before DeleteDaoRecordset frees the native object.
				Module1.GetRecordsetPointer((NativeBlockG*)pRecordset)->Close();
				Module1.DeleteDaoRecordset(pRecordset, 1u);
				pRecordset = null;
			}
		}

		/// <summary>
		/// Fields met by name are cached like those met by position; each is wrapped once.
		/// </summary>
		private unsafe DaoField FieldCacheByName(string fieldName)
		{
			// Created on first use with a case-insensitive comparer, so "ID" and "id" share one
			// wrapper.
			if (fieldsCacheByName == null)
				fieldsCacheByName = new Hashtable(StringComparer.OrdinalIgnoreCase);
			DaoField field = (DaoField)fieldsCacheByName[fieldName];
			if (field == null)
			{
				field = new DaoField(Module1.GetDaoRecordsetField(pRecordset, fieldName));
				fieldsCacheByName[fieldName] = field;
			}
			return field;
		}

		public unsafe short FieldCount
		{
			get { return Module1.OnDaoRecordset(pRecordset, r => ((DAO.Recordset*)r)->FieldCount); }
		}

		public unsafe short IndexCount
		{
			get { return Module1.OnDaoRecordset(pRecordset, r => ((DAO.Recordset*)r)->IndexCount); }
		}

		public DaoField[] Fields
		{
			get
			{
				// Sized by one read of FieldCount, and entry i is the field at position i.
				DaoField[] fields = new DaoField[FieldCount];
				for (short i = 0; i < fields.Length; i++)
					fields[i] = FieldCacheByIndex(i);
				return fields;
			}
		}

		/// <summary>
		/// SpecialName marks this as the getter of an indexed Fields member. The index is narrowed
		/// to short without a check, so 40000 would become -25536.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public DaoField get_Fields(int fieldIndex)
		{
			return FieldCacheByIndex((short)fieldIndex);
		}

		public unsafe string Name
		{
			get { return Module1.OnDaoRecordset(pRecordset, r => ((DAO.Recordset*)r)->Name); }
		}

		public unsafe bool EOF
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return Module1.IsRecordsetEof(pRecordset); }
		}

		public unsafe bool BOF
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return Module1.IsRecordsetBof(pRecordset); }
		}

		public unsafe int RecordCount
		{
			get { return Module1.GetRecordsetRowCount(pRecordset); }
		}

		public unsafe int AbsolutePosition
		{
			get { return Module1.GetRecordsetAbsolutePosition(pRecordset); }
			// The lambda returns 0 only because OnDaoRecordset needs a result, and that result is
			// discarded; the move and edit methods below do the same.
			set { Module1.OnDaoRecordset(pRecordset, r => { Module1.SetRecordsetAbsolutePosition(pRecordset, value); return 0; }); }
		}

		public unsafe bool LockEdits
		{
			set { Module1.SetRecordsetDeleted(pRecordset, value); }
		}

		public unsafe void MoveFirst()
		{
			Module1.MoveRecordsetFirst(pRecordset);
		}

		public unsafe void MoveLast()
		{
			Module1.MoveRecordsetLast(pRecordset);
		}

		public unsafe void MoveNext()
		{
			Module1.OnDaoRecordset(pRecordset, r => { Module1.MoveRecordsetNext(pRecordset); return 0; });
		}

		public unsafe void MovePrevious()
		{
			Module1.OnDaoRecordset(pRecordset, r => { Module1.MoveRecordsetPrevious(pRecordset); return 0; });
		}

		public unsafe void AddNew()
		{
			Module1.OnDaoRecordset(pRecordset, r => { Module1.AddNewRecord(pRecordset); return 0; });
		}

		public unsafe void Edit()
		{
			Module1.OnDaoRecordset(pRecordset, r => { Module1.EditRecord(pRecordset); return 0; });
		}

		public unsafe void Delete()
		{
			Module1.OnDaoRecordset(pRecordset, r => { Module1.DeleteRecord(pRecordset); return 0; });
		}

		public unsafe void Update()
		{
			Module1.OnDaoRecordset(pRecordset, r => { ((DAO.Recordset*)r)->Update(); return 0; });
		}

		public object GetFieldValue(int fieldIndex)
		{
			return get_Fields(fieldIndex).Value;
		}

		public object GetFieldValue(string fieldName)
		{
			return get_Fields(fieldName).Value;
		}

		public int GetInt32FieldValue(int fieldIndex)
		{
			// Convert.ToInt32 turns a null value into 0 and rounds doubles to even, so 2.5 gives 2
			// and 3.5 gives 4.
			return Convert.ToInt32(GetFieldValue(fieldIndex));
		}

		public double GetDoubleFieldValue(int fieldIndex)
		{
			return Convert.ToDouble(GetFieldValue(fieldIndex));
		}

		public double GetDoubleFieldValue(string fieldName)
		{
			return Convert.ToDouble(GetFieldValue(fieldName));
		}

		public void SetFieldValue(int fieldIndex, object value)
		{
			get_Fields(fieldIndex).Value = value;
		}

		public void SetFieldValue(string fieldName, object value)
		{
			get_Fields(fieldName).Value = value;
		}

		/// <summary>
		/// The name of the current index of a table recordset, which Seek uses.
		/// </summary>
		public unsafe string Index
		{
			get { return Module1.OnDaoRecordset(pRecordset, r => ((DAO.Recordset*)r)->Index); }
			set { Module1.OnDaoRecordset(pRecordset, r => ((DAO.Recordset*)r)->Index = value); }
		}

		/// <summary>
		/// Finds the record whose current index key equals the keys (the table's primary key unless
		/// an index was set, whatever its name); NoMatch tells whether one was found.
		/// </summary>
		public unsafe void Seek(params object[] keys)
		{
			// The condition is checked again on each pass. With no index set and index 1 of 3
			// primary, Index takes its name at i=1 and the loop stops before i=2. An Index already
			// set skips the loop, and with no primary index Index stays empty.
			for (short i = 0; string.IsNullOrEmpty(Index) && i < IndexCount; i++)
				if (get_Indexes(i).Primary) Index = get_Indexes(i).Name;
			// Seek always asks for equality with the given keys.
			Module1.OnDaoRecordset(pRecordset, r => { ((DAO.Recordset*)r)->Seek("=", keys); return 0; });
		}

		public unsafe bool NoMatch
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return Module1.OnDaoRecordset(pRecordset, r => ((DAO.Recordset*)r)->NoMatch != 0); }
		}

		public unsafe void FindFirst(string criteria)
		{
			Module1.OnDaoRecordset(pRecordset, r => { ((DAO.Recordset*)r)->FindFirst(criteria); return 0; });
		}

		public unsafe void FindNext(string criteria)
		{
			Module1.OnDaoRecordset(pRecordset, r => { ((DAO.Recordset*)r)->FindNext(criteria); return 0; });
		}

		public unsafe void FindPrevious(string criteria)
		{
			Module1.OnDaoRecordset(pRecordset, r => { ((DAO.Recordset*)r)->FindPrevious(criteria); return 0; });
		}

		/// <summary>
		/// Reads the first field of every remaining record into the ID collection.
		/// </summary>
		public void BulkLoadData(HmIDCollection ids)
		{
			// Initialize gives the target to the bulk-load library before the shared loop runs;
			// BulkLoad's finally block undoes it.
			DaoBulkLoadLibrary.Initialize(ids);
			BulkLoad();
		}

		/// <summary>
		/// Reads every remaining record: the first field is the ID, and each later field goes into the
		/// dictionary at its position less one.
		/// </summary>
		public void BulkLoadData(IDictionary[] dictionaries)
		{
			DaoBulkLoadLibrary.Initialize(dictionaries);
			BulkLoad();
		}

		private void BulkLoad()
		{
			try
			{
				// One buffer of FieldCount values is refilled for each record. With 3 fields,
				// values[0..2] are read, passed to AddRecord, and then overwritten after MoveNext.
				object[] values = new object[FieldCount];
				// Reading starts at the current record, so records already passed are left out,
				// and an empty or finished recordset adds none.
				while (!EOF)
				{
					for (short i = 0; i < values.Length; i++)
						values[i] = get_Fields(i).Value;
					DaoBulkLoadLibrary.AddRecord(values);
					MoveNext();
				}
			}
			finally
			{
				// This runs even when a read or AddRecord throws, so every Initialize made through
				// BulkLoadData is followed by Uninitialize.
				DaoBulkLoadLibrary.Uninitialize();
			}
		}
	}
}
