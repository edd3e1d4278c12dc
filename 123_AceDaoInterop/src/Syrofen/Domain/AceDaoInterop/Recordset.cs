/*
 * Managed wrappers for native DAO fields, indexes and recordsets. Each wrapper owns one native
 * pointer, deletes it in Dispose, then nulls it, so repeat calls do nothing. DaoRecordset hands
 * out DaoField and DaoIndex wrappers from caches filled on first access, so repeated lookups
 * return the same object. DaoField reads its name, values and foreign name by passing a lambda to
 * Module1.OnDaoField.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DaoInterop
{
	public class DaoField:IDisposable
	{

		#region IDisposable Implementation

		unsafe protected void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
			if(pField != null)
			{
				CDaoField* temp = pField;
				if (temp != null)
				{
					Module1.DeleteDaoField((CDaoField*) temp, 1u);
				}
				pField = null;
			}
		}

		public virtual void Dispose()
		{
			Dispose (true);
		}

		#endregion

		unsafe internal DaoField(CDaoField* field)
		{
			pField = field;
		}
	
		unsafe private CDaoField* pField;

		public string Name
		{
			get { unsafe { return Module1.OnDaoField(pField, f => ((DAO._Field*)f)->Name); } }
		}

		public DaoType Type
		{
			get { unsafe { return (DaoType)Module1.GetDaoFieldType(pField); } }
		}

		public int Size
		{
			get { unsafe { return Module1.GetDaoFieldSize(pField); } }
		}

		/// <summary>
		/// The value in the current record; writing it needs AddNew or Edit first, and Update after.
		/// </summary>
		public object Value
		{
			get { unsafe { return Module1.OnDaoField(pField, f => ((DAO._Field*)f)->Value); } }
			// The lambda returns 0 only because OnDaoField expects a result; the setter discards
			// it.
			set { unsafe { Module1.OnDaoField(pField, f => { ((DAO._Field*)f)->SetValue(value); return 0; }); } }
		}

		public int Int32Value
		{
			// Convert.ToInt32 turns a null Value into 0 and throws InvalidCastException on DBNull.
			// A double rounds to nearest with ties to even, so 2.5 gives 2 and 3.5 gives 4.
			get { return Convert.ToInt32(Value); }
		}

		public object DefaultValue
		{
			get { unsafe { return Module1.OnDaoField(pField, f => ((DAO._Field*)f)->DefaultValue); } }
		}

		/// <summary>
		/// For a field of a relation: the matching field of the foreign table.
		/// </summary>
		public string ForeignName
		{
			get { unsafe { return Module1.OnDaoField(pField, f => ((DAO._Field*)f)->ForeignName); } }
		}

		/// <summary>
		/// The attribute that IsDaoFieldVariableLength tests, 0x10, is the engine's auto-increment flag.
		/// </summary>
		public bool IsAutoIncrement
		{
			get { unsafe { return Module1.IsDaoFieldVariableLength(pField); } }
		}
	}

	/// <summary>
	/// Owns one native DAO index. Name, Primary and GetFieldNames all read through Module1.Index on
	/// every call, and nothing is cached.
	/// </summary>
	public class DaoIndex:IDisposable
	{

		#region IDisposable Implementation

		unsafe protected void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
			if(pIndex != null)
			{
				CDaoIndex* temp = pIndex;
				if (temp != null)
				{
					Module1.DeleteDaoIndex((CDaoIndex*) temp, 1u);
				}
				pIndex = null;
			}
		}

		public virtual void Dispose()
		{
			Dispose (true);
		}

		#endregion

		unsafe internal DaoIndex(CDaoIndex* index)
		{
			pIndex = index;
		}
	
		unsafe private CDaoIndex* pIndex;

		public string Name
		{
			get { unsafe { return Module1.Index(pIndex)->Name; } }
		}

		public bool Primary
		{
			// The native Primary flag is numeric, and any non-zero value counts as primary.
			get { unsafe { return Module1.Index(pIndex)->Primary != 0; } }
		}

		/// <summary>
		/// Builds a new array on every call, sized from the index's FieldCount and filled from
		/// position 0 upward, so each caller gets its own copy.
		/// </summary>
		public string[] GetFieldNames()
		{
			unsafe
			{
				DAO._Index* index = Module1.Index(pIndex);
				string[] names = new string[index->FieldCount];
				for (int i = 0; i < names.Length; i++)
					names[i] = index->FieldName(i);
				return names;
			}
		}
	}

	public partial class DaoRecordset:IDisposable
	{
		#region Constructor

		unsafe internal DaoRecordset(CDaoRecordset* recordset, string source, DaoDatabase dbOwner)
		{
			// fieldsCacheByIndex and indexesCacheByIndex start null and are sized on first use.
			fieldsCacheByName=null;
			sourceText=source;
			database=dbOwner;
			pRecordset=recordset;
		}
	
		#endregion
	
		unsafe private CDaoRecordset* pRecordset;
	
		#region Property Implementations

		public string SourceText
		{
			get
			{
				return sourceText;
			}
		}

		#endregion

		#region Public Methods

		public void Close()
		{
			DisposeInternal();
		}

		#endregion

		#region Dispose methods

		private void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
			Close();
		}

		public virtual void Dispose()
		{
			Dispose (true);
		}

		#endregion

		#region Private Methods

		unsafe private DaoField FieldCacheByIndex(short fieldIndex)
		{
			DaoField field=null;
			if (fieldsCacheByIndex==null)
			{
				// Sized from FieldCount once. For example, with 5 fields an index of 5, or any
				// negative index, throws IndexOutOfRangeException on the next line.
				fieldsCacheByIndex=new DaoField[FieldCount];
			}
			field=fieldsCacheByIndex[fieldIndex];
			if(field==null)
			{
				// The wrapper is created once for each position and kept, so asking for field 2
				// twice returns the same DaoField.
				field=new DaoField(Module1.GetDaoRecordsetField((CDaoRecordset*) pRecordset, fieldIndex));
				fieldsCacheByIndex[fieldIndex]=field;

			}
			return field;
		}
		

		unsafe private DaoIndex IndexCacheByIndex(short indexIndex)
		{
			DaoIndex index=null;
			if (indexesCacheByIndex==null)
			{
				// Same pattern as the field cache: sized from IndexCount on first use, with each
				// position filled at most once.
				indexesCacheByIndex=new DaoIndex[IndexCount];
			}
			index=indexesCacheByIndex[indexIndex];
			if(index==null)
			{
				index=new DaoIndex(Module1.GetDaoRecordsetIndex((CDaoRecordset*) pRecordset, indexIndex));
				indexesCacheByIndex[indexIndex]=index;
			}
			return index;
		}
				
		#endregion

		private IDictionary fieldsCacheByName;
		private DaoField[] fieldsCacheByIndex;
		private DaoIndex[] indexesCacheByIndex;
		private string sourceText;
		private DaoDatabase database;

		#region Indexed Properties
		[SpecialName]
		public DaoField get_Fields(short fieldIndex)
		{
			// Returns the cached wrapper rather than a new one, so callers share it.
			DaoField field = FieldCacheByIndex(fieldIndex);

			return field;
		}

		[SpecialName]
		public DaoField get_Fields(string fieldName)
		{
			DaoField field = FieldCacheByName(fieldName);

			return field;
		}

		[SpecialName]
		public DaoIndex get_Indexes(short indexIndex)
		{
				DaoIndex index = IndexCacheByIndex(indexIndex);

				return index;
		}

		#endregion

	}
}
