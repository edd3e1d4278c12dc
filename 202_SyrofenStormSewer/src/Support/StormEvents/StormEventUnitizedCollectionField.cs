/*
 * Exposes one real-valued DataColumn of storm-event data as a unitized field addressed by position
 * in a separate DataView. Reads and writes take an index into that view and read the element ID
 * from the view row's first column. They then find the matching row in the column's own table by
 * primary key and convert between the storage unit and the working unit. Positions past the view
 * and DBNull cells read as 0.0, SetValues throws, and failed single writes are only traced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using static Syrofen.Support.Units.UnitConversionManager;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.StormSewer.Support.StormEvents
{
	public class StormEventUnitizedCollectionField : IStormEventCollectionField
	{
		#region Constructors
		public StormEventUnitizedCollectionField(DataColumn dataColumn, DataView mainDataView, UnitIndex storageUnitIndex, string numericFormatterName, IStormEventCollectionFieldListManager cflm)
		{
			m_dataColumn = dataColumn;
			m_dataView = mainDataView;

			m_storageUnitIndex = storageUnitIndex;
			// The working unit starts equal to the storage unit and stays so until a caller sets
			// WorkingUnitIndex.
			m_workingUnitIndex = m_storageUnitIndex;
			m_cflm = cflm;

			m_stringNumericFormatterName = numericFormatterName;
		}
		#endregion

		#region Methods

		#region IField Implementation

		public object GetValue(int id)
		{
			return UnitLibrary.GetValueInWorkingUnit(GetValueImpl(id), this);
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			IDictionary dictionary = new Hashtable(ids.Count);

			for (int i = 0; i < ids.Count; i++)
			{
				int id = ids[i];
				dictionary[id] = GetValue(id);
			}

			return dictionary;
		}

		/// <summary>
		/// Keys are positions 0 to Count-1 of the field list manager, each read through GetValue,
		/// so positions beyond the view's rows get the default.
		/// </summary>
		public IDictionary GetValues()
		{
			IDictionary dictionary = new Hashtable(StormEventCollectionFieldListManager.Count);

			for (int i = 0; i < StormEventCollectionFieldListManager.Count; i++)
			{
				dictionary[i] = GetValue(i);
			}
			return dictionary;
		}

		#endregion

		public void SetValues(SetValuesOperation operation, object value)
		{
			throw new ApplicationException("SetValues not supported.");
		}

		public void SetValue(int id, object value)
		{
			try
			{
				// id is a view position, and column 0 of that view row supplies the element ID
				// that Rows.Find looks up as primary key.
				int elementId = (int)MainDataView[id][0];

				DataRow dataRow = DataColumn.Table.Rows.Find(elementId);
				if (value == null)
				{
					value = DBNull.Value;
				}
				double valueInBaseUnits = (double)UnitLibrary.GetValueInStorageUnit(value, this);
				dataRow[DataColumn] = valueInBaseUnits;
			}
			catch (Exception ex)
			{
				// Any failure, such as a cast or conversion error, is traced and swallowed before
				// the assignment, so the row keeps its old value.
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SetValue", ex);
			}
		}

		public double GetDoubleValue(int id)
		{
			return (double)GetValue(id);
		}

		#endregion

		#region Properties

		public int Id
		{
			get { return m_intIndex; }
			set { m_intIndex = value; }
		}

		public string Notes
		{
			get { return m_stringNotes; }
			set { m_stringNotes = value; }
		}

		public string Name
		{
			get { return DataColumn.ColumnName; }
		}

		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Real; }
		}

		public string Label
		{
			get { return m_stringLabel; }
			set { m_stringLabel = value; }
		}

		public string Category
		{
			get { return string.Empty; }
			set {}
		}

		public object DefaultValue
		{
			get { return 0.0; }
		}
		public UnitIndex WorkingUnitIndex
		{
			get { return m_workingUnitIndex; }
			set { m_workingUnitIndex = value; }
		}

		public UnitIndex StorageUnitIndex
		{
			get { return m_storageUnitIndex; }
			set { m_storageUnitIndex = value; }
		}

		public string NumericFormatterName
		{
			get { return m_stringNumericFormatterName; }
			set { m_stringNumericFormatterName = value; }
		}
		#endregion

		#region Implementation

		private object GetValueImpl(int id)
		{
			// Any position in an empty view, and positions past the view's end, read as
			// DefaultValue; for example, id 5 in a five-row view gives 0.0.
			if (MainDataView.Count == 0 || id >= MainDataView.Count)
			{
				return DefaultValue;
			}

			int elementId = (int)MainDataView[id][0];

			DataRow dataRow = DataColumn.Table.Rows.Find(elementId);
			object value = dataRow[DataColumn];
			if (value == DBNull.Value)
			{
				return DefaultValue;
			}
			return value;
		}

		#endregion

		#region Member Varaibles and Properties

		private DataView MainDataView { get { return m_dataView; } }
		private DataColumn DataColumn { get { return m_dataColumn; } }
		private IStormEventCollectionFieldListManager StormEventCollectionFieldListManager { get { return m_cflm; } }

		#endregion

		#region Member Variables
		private DataColumn m_dataColumn;
		private DataView m_dataView;

		IStormEventCollectionFieldListManager m_cflm;

		private string m_stringNotes;
		private string m_stringLabel;

		private UnitIndex m_storageUnitIndex;
		private UnitIndex m_workingUnitIndex;

		private int m_intIndex;

		private string m_stringNumericFormatterName;
		#endregion
	}
}
