/*
 * Keeps a diversion rating table: one headwater elevation column plus one flow column per outfall,
 * stored in a DataTable and read through a DataView. A FieldCollection holds a field object for
 * each column in column order, and a name map lets callers look fields up by column name. The
 * constructor creates the table and then the headwater field, which therefore sits at index 0.
 * AddOutfall appends flow columns, and AddElevation appends rows whose elevation is converted
 * through the elevation field's unit settings. Write stores the outfall list and then every row's
 * values. Read replays that through AddOutfall and AddElevationRow, so it expects a table that
 * holds only the headwater field.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System;
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Network.Nodes
{
	public class DiversionRatingTable : IDiversionRatingTable, ICollectionFieldListManager, IOrderedListManager, IListManager, INamable, IWriteable, IReadable, IDisposable
	{
		private DataTable m_dataTable;
		private DataView m_dataView;
		/// <summary>
		/// Fields in column order. Index 0 is the headwater elevation field, followed by one flow
		/// field per outfall in the order AddOutfall created them.
		/// </summary>
		private FieldCollection m_fields;
		/// <summary>
		/// Maps a column name to its field and is filled alongside Fields. The FieldMap property
		/// creates it on first use.
		/// </summary>
		private IDictionary m_fieldMap;
		private string m_stringName;
		private NumericFormatter m_elevationFormatter;
		private NumericFormatter m_flowFormatter;
		private IMessageHandler m_messageHandler;
		/// <summary>
		/// Byte length of the last Write, measured from the position it seeked to.
		/// </summary>
		private long m_longTableSize;

		public int Count
		{
			get
			{
				// Counts the rows seen through the view, which is also how row indexes are given
				// to the fields.
				return this.MainDataView.Count;
			}
		}

		public string Name
		{
			get
			{
				return this.m_stringName;
			}
		}

		public long TableSize
		{
			get
			{
				return this.m_longTableSize;
			}
			set
			{
				this.m_longTableSize = value;
			}
		}

		private DataView MainDataView
		{
			get
			{
				return this.m_dataView;
			}
		}

		private DataTable DataTable
		{
			get
			{
				return this.m_dataTable;
			}
		}

		private FieldCollection Fields
		{
			get
			{
				return this.m_fields;
			}
		}

		private IDictionary FieldMap
		{
			get
			{
				if (this.m_fieldMap == null)
				{
					this.m_fieldMap = new Hashtable();
				}
				return this.m_fieldMap;
			}
		}

		private NumericFormatter ElevationFormatter
		{
			get
			{
				return this.m_elevationFormatter;
			}
		}

		private NumericFormatter FlowFormatter
		{
			get
			{
				return this.m_flowFormatter;
			}
		}

		public DiversionRatingTable(string name, NumericFormatter elevationFormatter, NumericFormatter flowFormatter, IMessageHandler messageHandler)
		{
			this.m_stringName = name;
			this.m_messageHandler = messageHandler;
			this.m_elevationFormatter = elevationFormatter;
			this.m_flowFormatter = flowFormatter;
			this.InitializeDataTable();
			this.InitializeDefaultFields();
		}

		/// <summary>
		/// Returns only the outfall flow fields: the loop starts at 1 to skip the headwater
		/// elevation field. With three fields, for example, the result holds fields 1 and 2.
		/// </summary>
		public FieldCollection Columns()
		{
			FieldCollection fieldCollection = new FieldCollection(this.Fields.Count);
			for (int i = 1; i < this.Fields.Count; i++)
			{
				fieldCollection.Add(this.Fields[i]);
			}
			return fieldCollection;
		}

		public void AddOutfall(int outfallID, string outfallLabel)
		{
			// The column name joins id and label, so outfall 3 labelled "A" becomes "3_A". A
			// repeat call with the same pair adds nothing.
			string text = outfallID.ToString() + "_" + outfallLabel;
			if (!this.DataTable.Columns.Contains(text))
			{
				DataColumn dc = this.DataTable.Columns.Add(text, typeof(double));
				IDiversionRatingTableField diversionRatingTableField = new DiversionRatingTableField(Guid.NewGuid(), dc, this.MainDataView, UnitConversionManager.UnitIndex.CubicMetersPerSecond, this.FlowFormatter.Name, this);
				diversionRatingTableField.OutfallID = outfallID;
				diversionRatingTableField.OutfallLabel = outfallLabel;
				// Ids above zero get a localized label built with the outfall label as argument;
				// zero or negative ids show the raw label.
				if (outfallID > 0)
				{
					diversionRatingTableField.Label = TextManager.Current["div_OutfallWithSuffix", new string[]
					{
						outfallLabel
					}];
				}
				else
				{
					diversionRatingTableField.Label = outfallLabel;
				}
				((DiversionRatingTableField)diversionRatingTableField).Id = this.Fields.Count;
				this.Fields.Add(diversionRatingTableField);
				this.FieldMap[dc.ColumnName] = diversionRatingTableField;
			}
		}

		public void AddElevation(double headwater)
		{
			// The meters unit passed here is replaced in the overload below.
			this.AddElevation(headwater, UnitConversionManager.UnitIndex.Meters);
		}

		/// <summary>
		/// The workingUnit argument is overwritten, so hw is always taken in the elevation
		/// formatter's display unit before AddElevationRow converts it.
		/// </summary>
		public void AddElevation(double hw, UnitConversionManager.UnitIndex workingUnit)
		{
			UnitConversionManager.UnitIndex workingUnitIndex = workingUnit;
			NumericFormatter elevationFormatter = this.ElevationFormatter;
			workingUnitIndex = UnitConversionManager.Current.UnitIndexFor(elevationFormatter.DisplayUnit);
			this.AddElevationRow(hw, workingUnitIndex);
		}

		/// <summary>
		/// Adds a row whose elevation is hw in the given unit. The field is then reset to storage
		/// units.
		/// </summary>
		private void AddElevationRow(double hw, UnitConversionManager.UnitIndex unitIndex)
		{
			DataRowView dataRowView = this.MainDataView.AddNew();
			// Ending the edit commits the new row so the field can write to it by index.
			dataRowView.EndEdit();
			IEditField editField = (IEditField)this.Field("PondElevationFlowCurve_PondElevation");
			((IUnitizedField)editField).WorkingUnitIndex = unitIndex;
			// Assumes the new row is the last row of the view, at index Count - 1.
			editField.SetValue(this.Count - 1, hw);
			((IUnitizedField)editField).WorkingUnitIndex = ((IUnitizedField)editField).StorageUnitIndex;
			this.DataTable.AcceptChanges();
		}



		public int Insert(int index)
		{
			return 0;
		}

		/// <summary>
		/// Rows must be created through AddElevation, which also sets the elevation value; this
		/// overload always throws.
		/// </summary>
		public int Add()
		{
			throw new ApplicationException("Do not use this Add() method directly.");
		}

		/// <summary>
		/// id is a row index in the view. AcceptChanges removes the deleted row at once, so later
		/// row indexes shift down by one.
		/// </summary>
		public void Delete(int id)
		{
			MainDataView.Delete(id);
			DataTable.AcceptChanges();
		}

		public FieldCollection SupportedFields()
		{
			return Fields;
		}

		public void Clear()
		{
			// Removes all rows but keeps the columns and their fields.
			DataTable.Clear();
			DataTable.AcceptChanges();
		}

		public IField Field(string name)
		{
			// Returns null for a name that was never registered; callers cast the result without
			// checking.
			if (FieldMap.Contains(name))
				return (IField)FieldMap[name];
			else
				return null;
		}

		/// <summary>
		/// Layout: outfall count, then an int id and a string label per outfall, then the row
		/// count, the field count including elevation, and row-major doubles. For example, two
		/// outfalls and three rows give 3 fields and 9 doubles, each row starting with its
		/// elevation.
		/// </summary>
		public void Write(BinaryWriter writer, long position)
		{
			writer.BaseStream.Seek(position, SeekOrigin.Begin);
			// Equals position after the seek and serves as the start for TableSize.
			long position2 = writer.BaseStream.Position;
			FieldCollection fieldCollection = Columns();
			writer.Write(fieldCollection.Count);
			for (int i = 0; i < fieldCollection.Count; i++)
			{
				IDiversionRatingTableField diversionRatingTableField = (IDiversionRatingTableField)fieldCollection[i];
				writer.Write(diversionRatingTableField.OutfallID);
				writer.Write(diversionRatingTableField.OutfallLabel);
			}
			writer.Write(this.Count);
			FieldCollection fieldCollection2 = SupportedFields();
			writer.Write(fieldCollection2.Count);
			for (int j = 0; j < this.Count; j++)
			{
				for (int k = 0; k < fieldCollection2.Count; k++)
				{
					IDiversionRatingTableField fieldValue = (IDiversionRatingTableField)fieldCollection2[k];
					writer.Write(fieldValue.GetDoubleValue(j));
				}
			}
			this.TableSize = writer.BaseStream.Position - position2;
		}

		/// <summary>
		/// Outfalls are re-added in stream order so that Fields[k] lines up with the k-th value of
		/// each row. This holds only if the table held just the headwater field beforehand.
		/// </summary>
		public void Read(BinaryReader reader, long position)
		{
			reader.BaseStream.Seek(position, SeekOrigin.Begin);
			int num = reader.ReadInt32();
			for (int i = 0; i < num; i++)
			{
				int outfallId = reader.ReadInt32();
				string text = reader.ReadString();
				this.AddOutfall(outfallId, text);
			}
			int num2 = reader.ReadInt32();
			int num3 = reader.ReadInt32();
			for (int j = 0; j < num2; j++)
			{
				for (int k = 0; k < num3; k++)
				{
					// The first value of each row is the elevation and creates the row. The
					// remaining values fill the outfall columns of row j.
					if (k == 0)
					{
						IUnitizedField elevationField = (IUnitizedField)this.Field("PondElevationFlowCurve_PondElevation");
						// Passing the storage unit makes the stored value go in unconverted,
						// unlike AddElevation, which applies the display unit.
						this.AddElevationRow(reader.ReadDouble(), elevationField.StorageUnitIndex);
					}
					else
					{
						IDiversionRatingTableField fieldValue = (IDiversionRatingTableField)this.Fields[k];
						fieldValue.SetValue(j, reader.ReadDouble());
					}
				}
			}
		}

		private bool disposedValue = false;

		/// <summary>
		/// Only the view is disposed here. The flag turns repeated calls into no-ops.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposedValue)
			{
				if (disposing)
				{
					if (this.m_dataView != null)
						this.m_dataView.Dispose();
					this.m_dataView = null;
				}
				this.disposedValue = true;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Creates the table with its elevation column. This must run before
		/// InitializeDefaultFields, which looks that column up by name.
		/// </summary>
		private void InitializeDataTable()
		{
			this.m_dataTable = DataTableLibrary.NewDataTable("PondElevationFlowCurve", "PondElevationFlowCurve_PondElevation");
			this.m_dataView = new DataView(this.DataTable);
			this.m_fields = new FieldCollection();
		}

		private void InitializeDefaultFields()
		{
			// The headwater field gets OutfallID -1 and meters as storage unit. It is registered
			// both at index 0 and in the map under its column name.
			DataColumn dataColumn = this.DataTable.Columns["PondElevationFlowCurve_PondElevation"];
			DiversionRatingTableField diversionRatingTableField = new DiversionRatingTableField(Guid.NewGuid(), dataColumn, this.MainDataView, UnitConversionManager.UnitIndex.Meters, this.ElevationFormatter.Name, this);
			diversionRatingTableField.OutfallID = -1;
			diversionRatingTableField.OutfallLabel = "Headwater";
			this.Fields.Add(diversionRatingTableField);
			this.FieldMap["PondElevationFlowCurve_PondElevation"] = this.Fields[this.Fields.Count - 1];
			diversionRatingTableField.Label = TextManager.Current["PondElevationFlowCurve_PondElevation", new string[0]];
		}
	}
}
