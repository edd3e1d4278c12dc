/*
 * Exposes a signal-history DataTable as a read-only element manager. Count follows the table's
 * rows, and the add, delete, commit and requery members change nothing. The fields are built once
 * from the table's columns: each column is matched against column names supplied by the SCADA
 * source adapter, and only recognised columns become fields.
 */
using System;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Forms.Domain.Signals
{
	public class SignalHistoricalDataTableManager : IDataTableManager
	{
		#region Class Data

		private DataTable m_dataTable;
		private FieldCollection m_fields;

		#endregion Class Data

		#region Constructors

		public SignalHistoricalDataTableManager(IScadaSourceAdapter scadaSource, DataTable dataTable)
		{
			this.ScadaSource = scadaSource;
			this.DataTable = dataTable;
			// InitializeFields reads both the table and the adapter, so it must run after both are
			// assigned.
			InitializeFields();
		}

		#endregion Constructor(s)

		#region Public Properties

		public DataTable DataTable
		{
			get { return m_dataTable; }
			private set { m_dataTable = value; }
		}

		#endregion

		#region IElementManager Interface Implementation

		/// <summary>
		/// No row is ever added here; callers get -1 and null from Add and Commit.
		/// </summary>
		public int Add()
		{
			return -1;
		}

		public object Add(object[] aarrayArgs)
		{
			return null;
		}

		public void Delete(int id)
		{
		}

		public int Commit()
		{
			return -1;
		}

		public void ReQuery()
		{
		}

		public FieldCollection SupportedFields()
		{
			return m_fields;
		}

		public Type ElementType
		{
			get { return typeof(DataRow); }
		}

		#endregion

		#region IListManager Members

		public int Count
		{
			get { return this.DataTable.Rows.Count; }
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// For example, a table with name, value, raw value and timestamp columns yields three
		/// fields: value as a formatted unitless double with its own model, raw value with the
		/// generic model, and timestamp with the date-time model. The name column is skipped.
		/// </summary>
		private void InitializeFields()
		{
			m_fields = new FieldCollection();

			for (int columnIndex = 0; columnIndex < this.DataTable.Columns.Count; columnIndex++)
			{
				DataColumn dataColumn = this.DataTable.Columns[columnIndex];
				IAttributeDefinition aiad = null;
				DataTableAttributeModel field = null;

				if (dataColumn.ColumnName == ScadaSource.SignalNameField)
				{
					continue;
				}

				if (dataColumn.ColumnName == ScadaSource.SignalValueField)
				{
					aiad = new DisconnectedAttributeDefinition(
						dataColumn.ColumnName,
						typeof(double),
						Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SCADAValueFormatter),
						Unit.UnitlessUnit,
						Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None());
					aiad.Label = TextManager.Current["SignalValue"];
					field = new SignalValueDataTableAttributeModel(aiad, this, dataColumn.ColumnName);
				}
				if (dataColumn.ColumnName == ScadaSource.SignalRawValueField)
				{
					aiad = new DisconnectedAttributeDefinition(dataColumn.ColumnName, dataColumn.DataType);
					aiad.Label = TextManager.Current["SignalRawValue"];
				}
				if (dataColumn.ColumnName == ScadaSource.SignalDateTimeField)
				{
					aiad = new DisconnectedAttributeDefinition(dataColumn.ColumnName, dataColumn.DataType);
					aiad.Label = TextManager.Current["DateTimeStamp"];
					field = new SignalDateTimeDataTableAttributeModel(aiad, this, dataColumn.ColumnName);
				}
				// The questionable column becomes a field only when the adapter reports that flag
				// as available.
				if (ScadaSource.IsQuestionableAvailable && dataColumn.ColumnName == ScadaSource.SignalQuestionableField)
				{
					aiad = new DisconnectedAttributeDefinition(dataColumn.ColumnName, dataColumn.DataType);
					aiad.Label = TextManager.Current["Questionable"];
				}

				// Columns matching none of the adapter's names leave aiad null and are not added.
				if (aiad != null)
				{
					// NOTE: Use the generic attribute model if not special field type
					//
					if (field == null)
					{
						field = new DataTableAttributeModel(aiad, this, dataColumn.ColumnName);
					}
					m_fields.Add(field);
				}
			}
		}
		#endregion

		#region Private Properties

		private IScadaSourceAdapter ScadaSource { get; set; }

		#endregion Private Properties
	}
}
