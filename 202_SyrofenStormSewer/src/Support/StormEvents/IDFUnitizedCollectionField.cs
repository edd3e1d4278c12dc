using System;
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;

using Syrofen.StormSewer.Library.StormEvents;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.StormSewer.Support.StormEvents
{
	/// <summary>
	/// IDF unitized collection field equates to the field that provides get/set
	/// values for matrix(x, y) specfic which references x and y rowmanager
	/// and field indexes.  
	/// Also knows how to convert storage and collection.
	/// </summary>
	public class IDFUnitizedCollectionField : IDFCollectionField, IIDFUnitizedCollectionField
	{

		#region Members
		
		/// <summary>
		/// StorageUnitIndex
		/// </summary>
		private UnitConversionManager.UnitIndex m_storageUnitIndex;
		/// <summary>
		/// WorkingUnitIndex
		/// </summary>
		private UnitConversionManager.UnitIndex m_workingUnitIndex;
		/// <summary>
		/// NumericFormatter
		/// </summary>
		private string m_stringNumericFormatterName;
		
		#endregion

		#region Constructor
		
		/// <summary>
		/// Initializes a new instance of the IDFUnitizedCollectionField class.
		/// </summary>
		/// <param name="guid">Guid.</param>
		/// <param name="dataColumn">DataColumn.</param>
		/// <param name="mainDataView">DataView.</param>
		/// <param name="storageUnitIndex">StorageUnitIndex.</param>
		/// <param name="numericFormatterName">NumericFormatter.</param>
		/// <param name="cflm"></param>
		public IDFUnitizedCollectionField(Guid guid, DataColumn dataColumn, 
			System.Data.DataView mainDataView, 
			UnitConversionManager.UnitIndex storageUnitIndex, string numericFormatterName, 
			ICollectionFieldListManager cflm) : 
			base(guid, dataColumn, mainDataView, FieldDataType.Real, 0.0, cflm)
		{
			// Working and storage units start out equal, so values pass through unconverted until
			// a caller sets WorkingUnitIndex.
			m_storageUnitIndex = storageUnitIndex;
			m_workingUnitIndex = m_storageUnitIndex;
			m_stringNumericFormatterName = numericFormatterName;
		}
		
		#endregion

		#region Overrides
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="id">Id.</param>
		/// <returns>object.</returns>
		override public object GetValue(int id)
		{
			// Values are read in storage units and returned converted to the current working unit.
			return UnitLibrary.GetValueInWorkingUnit(this.GetValueImpl(id), this);
		}
		
		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="id">Id.</param>
		/// <param name="value">Value.</param>
		override public void SetValue(int id, object value)
		{
			// Errors are traced and swallowed, so a failed write leaves the cell unchanged without
			// the caller being told.
			try
			{
				// An id past the view's row count is ignored silently.
				if (id >= MainDataView.Count)
				{
					return;
				}
				// The view's first column holds the row key used to find the row in the underlying
				// table. The write goes to that table row, not to the view.
				int modelingElementID = (int)MainDataView[id][0];
				DataRow dataRow = DataColumn.Table.Rows.Find(modelingElementID);
				// A null value clears the cell to DBNull. Any other value is converted from the
				// working unit to the storage unit before it is stored.
				if (value != null)
				{
					double storageValue = (double)UnitLibrary.GetValueInStorageUnit(value, this);
					dataRow[DataColumn] = storageValue;
				}
				else
				{
					dataRow[DataColumn] = DBNull.Value;
				}
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine (HmTraceLevel.Error, this, "SetValue", e);
			}
		}
		
		#endregion
	
		#region Properties
		
		/// <summary>
		/// Gets or sets the working unit index.
		/// </summary>
		/// <value>The working unit index.</value>
		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return m_workingUnitIndex;
			}			
			set
			{
				m_workingUnitIndex = value;
			}			
		}

		/// <summary>
		/// Gets or sets the storage unit index.
		/// </summary>
		/// <value>The storage unit index.</value>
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
		
		/// <summary>
		/// Gets the numeric formatter name.
		/// </summary>
		/// <value>The numeric formatter name.</value>
		public string NumericFormatterName
		{
			get { return m_stringNumericFormatterName; }
		}
		/// <summary>
		/// Gets the type category.
		/// </summary>
		/// <value>The type category.</value>
		override public string TypeCategory
		{
			get {return NumericFormatterName;}
		}

		/// <summary>
		/// Gets the storage unit.
		/// </summary>
		/// <value>The storage unit.</value>
		override public Unit StorageUnit
		{
			get {return UnitConversionManager.Current.UnitAt(StorageUnitIndex);}
		}
		
		#endregion
	}
}
