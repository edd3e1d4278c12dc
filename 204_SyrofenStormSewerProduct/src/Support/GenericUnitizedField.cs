/*
 * Stores one value per element id in a Hashtable and reports itself as a double field. It holds
 * storage and working unit indices, but no code here uses them to convert anything. Values come
 * back exactly as stored, and GetDoubleValue only unboxes them. SetValues swaps in a whole
 * dictionary for SetEntireArray and ignores every other operation, and the id-filtered GetValues
 * is not supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support
{
	public class GenericUnitizedField : IField, IEditField, IUnitizedField
	{
		/// <summary>
		/// Keys are boxed int element ids; an id that was never set reads back as null from
		/// GetValue.
		/// </summary>
		private IDictionary m_values = new Hashtable();

		private int m_intID;

		private string m_stringCategory;

		private string m_stringLabel;

		private string m_stringNotes;

		private string m_stringName;

		private UnitConversionManager.UnitIndex m_storageUnitIndex;

		private object m_objectDefaultValue;

		private UnitConversionManager.UnitIndex m_UnitIndexWorkingUnitIndex;

		public object GetValue(int id)
		{
			return m_values[id];
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			throw new NotSupportedException();
		}

		public IDictionary GetValues()
		{
			return m_values;
		}

		public void SetValue(int id, object value)
		{
			m_values[id] = value;
		}

		public void SetValues(SetValuesOperation operation, object value)
		{
			if (operation == SetValuesOperation.SetEntireArray)
			{
				// The caller's dictionary becomes this field's storage by reference, so later
				// changes on either side are seen by both.
				m_values = (IDictionary)value;
			}
		}

		public double GetDoubleValue(int id)
		{
			// Unboxing cast: a null, int or other non-double value throws rather than converting.
			return (double)GetValue(id);
		}

		public GenericUnitizedField(int id, string name, UnitConversionManager.UnitIndex storageUnitIndex)
		{
			m_intID = id;
			m_stringName = name;
			m_storageUnitIndex = storageUnitIndex;
		}

		public string Category
		{
			get
			{
				return m_stringCategory;
			}
			set
			{
				m_stringCategory = value;
			}
		}

		public string Label
		{
			get
			{
				if (m_stringLabel != null)
				{
					return m_stringLabel;
				}
				// With no label set, the label is looked up in the current text table under Name.
				return TextManager.Current[Name];
			}
			set
			{
				m_stringLabel = value;
			}
		}

		public string Notes
		{
			get
			{
				return m_stringNotes;
			}
			set
			{
				m_stringNotes = value;
			}
		}

		public FieldDataType FieldDataType => FieldDataType.TypeDouble;

		public int Id => m_intID;

		public string Name => m_stringName;

		public object DefaultValue
		{
			get
			{
				return m_objectDefaultValue;
			}
			set
			{
				m_objectDefaultValue = value;
			}
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return m_storageUnitIndex;
			}
			set
			{
				m_storageUnitIndex = value;
			}
		}

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return m_UnitIndexWorkingUnitIndex;
			}
			set
			{
				m_UnitIndexWorkingUnitIndex = value;
			}
		}
	}
}
