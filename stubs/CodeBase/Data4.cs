// Stand-in for CodeBase's Data4 (outside library): one open dBASE table with a record cursor. The
// table is read whole when it is opened and written back whole when it is closed after a change;
// NetTopologySuite's dBASE reader and writer read and write the file. Records marked deleted stay
// in the file (with their deletion mark) until pack.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;

namespace CodeBase
{
	public class Data4
	{
		internal const int Success = 0;
		internal const int EndOfFile = 3;
		internal const int ErrorCreate = -10;
		internal const int ErrorOpen = -30;
		internal const int ErrorWrite = -60;
		internal const int ErrorReadOnly = -70;
		internal const int ErrorFieldType = -80;
		internal const int ErrorNoRecord = -90;

		private class Record
		{
			internal object[] Values;
			internal bool Deleted;
		}

		/// <summary>
		/// The open table's state, which every Data4 made from its handle (see dat) shares.
		/// </summary>
		private sealed class Table
		{
			internal Code4 Code;
			internal string FileName;
			internal FileStream Stream;
			internal Encoding Encoding;
			internal List<DbfField> Fields;
			internal List<Record> Records = new List<Record>();
			internal int Current = -1;
			internal object[] AppendBuffer;
			internal bool ReadOnly;
			internal bool Changed;
			internal int ErrorCode;
			internal GCHandle Handle;
		}

		private readonly Table m_Table = new Table();

		public Data4()
		{
		}

		/// <summary>
		/// The table that the handle from dat() stands for.
		/// </summary>
		public Data4(IntPtr data)
		{
			if (data != IntPtr.Zero)
				m_Table = (Table)GCHandle.FromIntPtr(data).Target;
		}

		/// <summary>
		/// Opens the table (".dbf" is added to a name without an extension); isValid tells whether
		/// it opened.
		/// </summary>
		public Data4(Code4 code, string name)
		{
			m_Table.Code = code;
			m_Table.FileName = FullName(name);
			m_Table.ReadOnly = code.readOnly != 0;
			try
			{
				byte[] content = ReadContent(code);
				using (DbfReader reader = new DbfReader(new MemoryStream(content), null))
				{
					m_Table.Encoding = reader.Encoding;
					m_Table.Fields = new List<DbfField>(reader.Fields);
					bool deleted;
					while (reader.Read(out deleted))
					{
						object[] values = new object[m_Table.Fields.Count];
						for (int i = 0; i < values.Length; i++)
							values[i] = Field4.Normalize(m_Table.Fields[i].Value);
						m_Table.Records.Add(new Record { Values = values, Deleted = deleted });
					}
				}
				code.OpenTables.Add(this);
			}
			catch (Exception)
			{
				Release();
				m_Table.ErrorCode = ErrorOpen;
			}
		}

		/// <summary>
		/// Creates an empty table with the given fields and opens it; a file of that name is
		/// replaced only when the engine's safety is off.
		/// </summary>
		public int create(ref Code4 code, string name, ref Field4info fields)
		{
			m_Table.Code = code;
			m_Table.FileName = FullName(name);
			m_Table.ReadOnly = false;
			if ((code.safety != 0 && File.Exists(m_Table.FileName)) || fields.Fields.Count == 0)
				return m_Table.ErrorCode = ErrorCreate;
			try
			{
				m_Table.Stream = OpenStream(FileMode.Create);
				m_Table.Encoding = null;	// the writer's own default
				m_Table.Fields = new List<DbfField>(fields.Fields);
				code.OpenTables.Add(this);
				return m_Table.ErrorCode = Flush();
			}
			catch (Exception)
			{
				Release();
				return m_Table.ErrorCode = ErrorCreate;
			}
		}

		public int isValid()
		{
			return (m_Table.Fields != null) ? 1 : 0;
		}

		public string fileName()
		{
			return m_Table.FileName;
		}

		public int getErrorCode()
		{
			return m_Table.ErrorCode;
		}

		/// <summary>
		/// A handle that stands for this table in calls to the engine's native functions.
		/// </summary>
		public IntPtr dat()
		{
			if (m_Table.Fields == null)
				return IntPtr.Zero;
			if (!m_Table.Handle.IsAllocated)
				m_Table.Handle = GCHandle.Alloc(m_Table);
			return GCHandle.ToIntPtr(m_Table.Handle);
		}

		/// <summary>
		/// Writes the table out if it changed, then closes it.
		/// </summary>
		public int close()
		{
			int result = Success;
			if (m_Table.Fields != null && m_Table.Changed && !m_Table.ReadOnly)
				result = Flush();
			Release();
			return result;
		}

		public int numFields()
		{
			return (m_Table.Fields == null) ? 0 : m_Table.Fields.Count;
		}

		/// <summary>
		/// The number of records, those marked deleted included.
		/// </summary>
		public int recCount()
		{
			return m_Table.Records.Count;
		}

		/// <summary>
		/// Goes to the first record; EndOfFile when there is none.
		/// </summary>
		public int top()
		{
			m_Table.AppendBuffer = null;
			m_Table.Current = (m_Table.Records.Count > 0) ? 0 : m_Table.Records.Count;
			return (m_Table.Records.Count > 0) ? Success : EndOfFile;
		}

		/// <summary>
		/// Goes to the next record; EndOfFile past the last one.
		/// </summary>
		public int skip()
		{
			m_Table.AppendBuffer = null;
			if (m_Table.Current + 1 >= m_Table.Records.Count)
			{
				m_Table.Current = m_Table.Records.Count;
				return EndOfFile;
			}
			m_Table.Current++;
			return Success;
		}

		public int deleted()
		{
			return (CurrentRecord != null && CurrentRecord.Deleted) ? 1 : 0;
		}

		/// <summary>
		/// Marks the current record deleted; pack takes it out.
		/// </summary>
		public int deleteRec()
		{
			if (m_Table.ReadOnly)
				return ErrorReadOnly;
			if (CurrentRecord == null)
				return ErrorNoRecord;
			CurrentRecord.Deleted = true;
			m_Table.Changed = true;
			return Success;
		}

		/// <summary>
		/// Starts a new record in the record buffer, as a copy of the current one.
		/// </summary>
		public int appendStart()
		{
			if (m_Table.ReadOnly || m_Table.Fields == null)
				return ErrorReadOnly;
			object[] current = Values;
			m_Table.AppendBuffer = (current != null) ? (object[])current.Clone() : new object[m_Table.Fields.Count];
			return Success;
		}

		/// <summary>
		/// Blanks every field of the record buffer.
		/// </summary>
		public void blank()
		{
			object[] values = Values;
			if (values != null)
				Array.Clear(values, 0, values.Length);
		}

		/// <summary>
		/// Adds the record begun by appendStart at the end of the table and makes it current.
		/// </summary>
		public int append()
		{
			if (m_Table.AppendBuffer == null)
				return ErrorNoRecord;
			m_Table.Records.Add(new Record { Values = m_Table.AppendBuffer });
			m_Table.AppendBuffer = null;
			m_Table.Current = m_Table.Records.Count - 1;
			m_Table.Changed = true;
			return Success;
		}

		/// <summary>
		/// Takes the records marked deleted out of the table.
		/// </summary>
		public int pack()
		{
			if (m_Table.ReadOnly)
				return ErrorReadOnly;
			if (m_Table.Records.RemoveAll(record => record.Deleted) > 0)
				m_Table.Changed = true;
			m_Table.AppendBuffer = null;
			m_Table.Current = m_Table.Records.Count;
			return Success;
		}

		internal IList<DbfField> Fields
		{
			get { return m_Table.Fields; }
		}

		/// <summary>
		/// The record buffer: the record being appended, else the current record (null past the end).
		/// </summary>
		internal object[] Values
		{
			get
			{
				if (m_Table.AppendBuffer != null)
					return m_Table.AppendBuffer;
				Record record = CurrentRecord;
				return (record != null) ? record.Values : null;
			}
		}

		/// <summary>
		/// Called when a field of the record buffer is assigned; false when the table is read-only.
		/// </summary>
		internal bool BeginChange()
		{
			if (m_Table.ReadOnly || Values == null)
				return false;
			if (m_Table.AppendBuffer == null)
				m_Table.Changed = true;
			return true;
		}

		private Record CurrentRecord
		{
			get { return (m_Table.Current >= 0 && m_Table.Current < m_Table.Records.Count) ? m_Table.Records[m_Table.Current] : null; }
		}

		private static string FullName(string name)
		{
			if (Path.GetExtension(name).Length == 0)
				name += ".dbf";
			return Path.GetFullPath(name);
		}

		/// <summary>
		/// The file's content. The engine opens a file more than once, as one program may: a
		/// read-only table reads it through a table of the engine that has it open (even
		/// exclusively), else from the file, and keeps no handle on it.
		/// </summary>
		private byte[] ReadContent(Code4 code)
		{
			Data4 open = m_Table.ReadOnly ? code.OpenTables.Find(table => table.m_Table.Stream != null
				&& string.Equals(table.m_Table.FileName, m_Table.FileName, StringComparison.OrdinalIgnoreCase)) : null;
			FileStream stream = (open != null) ? open.m_Table.Stream : OpenStream(FileMode.Open);
			byte[] content = new byte[stream.Length];
			stream.Position = 0;
			stream.Read(content, 0, content.Length);
			if (!m_Table.ReadOnly)
				m_Table.Stream = stream;
			else if (open == null)
				stream.Dispose();
			return content;
		}

		private FileStream OpenStream(FileMode mode)
		{
			FileAccess access = m_Table.ReadOnly ? FileAccess.Read : FileAccess.ReadWrite;
			FileShare share = (m_Table.Code.accessMode != 0) ? FileShare.None : FileShare.ReadWrite;
			return new FileStream(m_Table.FileName, mode, access, share);
		}

		/// <summary>
		/// Writes the whole table through NetTopologySuite's dBASE writer, then marks the deleted
		/// records in what it wrote.
		/// </summary>
		private int Flush()
		{
			try
			{
				MemoryStream output = new MemoryStream();
				using (DbfWriter writer = new DbfWriter(output, m_Table.Fields, m_Table.Encoding))
				{
					foreach (Record record in m_Table.Records)
					{
						for (int i = 0; i < m_Table.Fields.Count; i++)
							m_Table.Fields[i].Value = Field4.ToFieldValue(m_Table.Fields[i], record.Values[i]);
						writer.Write();
					}
				}
				byte[] content = output.ToArray();
				int headerLength = BitConverter.ToUInt16(content, 8);
				int recordLength = BitConverter.ToUInt16(content, 10);
				for (int i = 0; i < m_Table.Records.Count; i++)
				{
					if (m_Table.Records[i].Deleted)
						content[headerLength + i * recordLength] = (byte)'*';
				}
				m_Table.Stream.SetLength(0);
				m_Table.Stream.Write(content, 0, content.Length);
				m_Table.Stream.Flush();
				m_Table.Changed = false;
				return Success;
			}
			catch (Exception)
			{
				return ErrorWrite;
			}
		}

		private void Release()
		{
			if (m_Table.Stream != null)
			{
				m_Table.Stream.Dispose();
				m_Table.Stream = null;
			}
			if (m_Table.Handle.IsAllocated)
				m_Table.Handle.Free();
			if (m_Table.Code != null)
				m_Table.Code.OpenTables.Remove(this);
			m_Table.Fields = null;
			m_Table.Records.Clear();
			m_Table.Current = -1;
			m_Table.AppendBuffer = null;
			m_Table.Changed = false;
		}
	}
}
