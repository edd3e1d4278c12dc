/*
 * Presents a tank's primary elevation-or-level field as one editable field while keeping a paired
 * operand field in step with it. Most interface members forward to the primary field. Single-value
 * reads and writes also call Compute, which reads the element's operating range type and, in feet,
 * sets either the operand or the primary from the other using the base elevation (level =
 * elevation − base, elevation = level + base). Which side is written depends on whether the
 * operand's name contains "Level" or "Elevation". In property grid editor mode the primary is
 * never written by Compute.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Domain
{
	#region Class: TankElevationLevelUnitizedField
	public class TankElevationLevelUnitizedField : IEditField, IUnitizedField, IAlternativeField, IDomainElementField, IDataField, ISelectableField, IFieldStatistics, ISelectableFieldStatistics, ICloneable, IEditDomainElementField
	{
		#region Public Members

		#region Constructor

		/// <summary>
		/// All four fields are stored as given; Compute dereferences each of them and unboxes the
		/// operating range value, so none may be null once values are read or written.
		/// </summary>
		public TankElevationLevelUnitizedField(IField operatingRangeType, IUnitizedField primaryField,
			IUnitizedField operandField, IUnitizedField baseElevation, bool isPropertyGridEditorModel)
		{
			m_fieldOperatingRange = operatingRangeType;
			m_fieldPrimary = primaryField;
			m_fieldOperand = operandField;
			m_fieldBaseElevation = baseElevation;
			m_isPropertyGridEditorModel = isPropertyGridEditorModel;
		}

		#endregion


		#region Public methods

		/// <summary>
		/// Recomputes each ID in turn, which may write the operand or primary for every element; an
		/// empty collection does nothing.
		/// </summary>
		public void Refresh(HmIDCollection ids)
		{
			for (int i = 0; i < ids.Count; i++)
			{
				Compute(ids[i]);
			}
		}

		public object DefaultValue
		{
			// Requires the primary to implement IEditField; otherwise the cast throws
			// InvalidCastException.
			get { return ((IEditField)PrimaryField).DefaultValue; }
		}

		/// <summary>
		/// Bulk writes go straight to the primary without Compute, so operands stay as they were
		/// until a later Refresh or single-element read or write.
		/// </summary>
		public void SetValues(SetValuesOperation operation, object value)
		{
			((IEditField)PrimaryField).SetValues(operation, value);
		}

		/// <summary>
		/// Uses the overload carrying makeLocal when the primary supports it, then Compute
		/// propagates the new value to the operand.
		/// </summary>
		public void SetValue(int elementID, bool makeLocal, object newValue)
		{
			if (PrimaryField is IEditDomainElementField)
			{
				((IEditDomainElementField)PrimaryField).SetValue(elementID,makeLocal,newValue);
			}
			else
			{
				((IEditField)PrimaryField).SetValue(elementID, newValue);
			}
			Compute(elementID);
		}

		public void SetValue(int id, object value)
		{
			((IEditField)PrimaryField).SetValue(id, value);
			Compute(id);
		}
		
		/// <summary>
		/// Computes before reading, so a read can write: in elevation mode with a level operand,
		/// primary 110 ft and base 100 ft set the operand to 10 ft. Compute has just left the
		/// primary's working unit at feet, and the value comes back as a double.
		/// </summary>
		public object GetValue(int id)
		{
			Compute(id);
			return PrimaryField.GetDoubleValue(id);
		}

		/// <summary>
		/// Dictionary reads skip Compute and return the primary's stored values.
		/// </summary>
		public IDictionary GetValues(HmIDCollection ids)
		{
			return PrimaryField.GetValues(ids);
		}

		public IDictionary GetValues()
		{
			return PrimaryField.GetValues();
		}

		public double GetDoubleValue(int id)
		{
			Compute(id);
			return PrimaryField.GetDoubleValue(id);
		}

		public IAlternativeRecord AlternativeRecord()
		{
			if (PrimaryField is IDomainElementField)
			{
				return ((IDomainElementField)PrimaryField).AlternativeRecord();
			}
			// Null when the primary is not a domain element field.
			return null;
		}

		#region ISelectableField member

		public void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{
			// Does nothing when the primary lacks ISelectableField, and never runs Compute.
			if (PrimaryField is ISelectableField)
			{
				((ISelectableField)PrimaryField).SetValues(operation, value, filterContextCollection);
			}
		}

		#endregion

		#region IFieldStatistics Members

		public double[] GetStatistics(Syrofen.Domain.StatisticType[] statTypes)
		{
			// Requires the primary to implement IFieldStatistics; otherwise the as cast gives null
			// and the call throws.
			return (PrimaryField as IFieldStatistics).GetStatistics(statTypes);
		}

		#endregion

		#region ISelectableFieldStatistics Members

		public double[] GetStatistics(Syrofen.Domain.StatisticType[] statTypes, FilterContextCollection filterContexts)
		{
			return (PrimaryField as ISelectableFieldStatistics).GetStatistics(statTypes, filterContexts);
		}

		#endregion

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// Cloning is delegated to the primary field alone.
			return (PrimaryField as ICloneable).Clone();
		}

		#endregion

		#region IField Members

		/// <summary>
		/// Identity and display properties come from the primary, so this wrapper reports the
		/// primary's id, name and label.
		/// </summary>
		public int Id
		{
			get
			{
				return PrimaryField.Id;
			}
		}

		public string Notes
		{
			get
			{
				return PrimaryField.Notes;
			}
			set
			{
				PrimaryField.Notes = value;
			}
		}

		public string Name
		{
			get
			{
				return PrimaryField.Name;
			}
		}

		public FieldDataType FieldDataType
		{
			get
			{
				return PrimaryField.FieldDataType;
			}
		}

		public string Label
		{
			get
			{
				return PrimaryField.Label;
			}
			set
			{
				PrimaryField.Label = value;
			}
		}

		public string Category
		{
			get
			{
				return PrimaryField.Category;
			}
			set
			{
				PrimaryField.Category = value;
			}
		}

		#endregion

		#region IUnitizedField Members

		/// <summary>
		/// A working unit set here lasts only until the next Compute, which resets primary, operand
		/// and base to feet.
		/// </summary>
		public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return PrimaryField.WorkingUnitIndex;
			}
			set
			{
				PrimaryField.WorkingUnitIndex = value;
			}
		}

		public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return PrimaryField.StorageUnitIndex;
			}
		}

		#endregion

		#region IAlternativeField Members

		public IAlternativeType AlternativeType
		{
			get
			{
				if (PrimaryField is IAlternativeField)
				{
					return ((IAlternativeField)PrimaryField).AlternativeType;
				}
				// Null when the primary is not an alternative field.
				return null;
			}
		}

		public IDomainElementType OwnerDomainElementType
		{
			get
			{
				if (PrimaryField is IAlternativeField)
				{
					return ((IAlternativeField)PrimaryField).OwnerDomainElementType;
				}
				return null;
			}
		}

		/// <summary>
		/// Read from the operating range field, but the setter pushes the same ID to all four
		/// wrapped fields so Compute reads range type, primary, operand and base from one
		/// alternative.
		/// </summary>
		public int ActiveAlternativeID
		{
			get
			{
				if (OperatingRangeTypeField is IAlternativeField)
				{
					return ((IAlternativeField)OperatingRangeTypeField).ActiveAlternativeID;
				}
				return 0;
			}
			set
			{
				if (OperatingRangeTypeField is IAlternativeField)
				{
					((IAlternativeField)OperatingRangeTypeField).ActiveAlternativeID = value;
				}
				if (PrimaryField is IAlternativeField)
				{
					((IAlternativeField)PrimaryField).ActiveAlternativeID = value;
				}
				if (OperandField is IAlternativeField)
				{
					((IAlternativeField)OperandField).ActiveAlternativeID = value;
				}
				if (BaseElevationField is IAlternativeField)
				{
					((IAlternativeField)BaseElevationField).ActiveAlternativeID = value;
				}
			}
		}

		#endregion

		#region IDomainElementField Members

		public IDomainElementType DomainElementType
		{
			get
			{
				if (PrimaryField is IAlternativeField)
				{
					return ((IAlternativeField)PrimaryField).DomainElementType;
				}
				// Null when the primary is not an IAlternativeField.
				return null;
			}
		}

		#endregion

		#region IDataField Members

		public string TableName
		{
			get
			{
				if(PrimaryField is IDataField)
				{
					return ((IDataField)PrimaryField).TableName;
				}

				// Empty string rather than null when the primary has no table.
				return string.Empty;
			}
		}

		#endregion

		#endregion

		#region Private members

		/// <summary>
		/// Brings one element's operand in line with the primary, or the primary with the operand.
		/// All three unitized fields are switched to feet first so the sum or difference uses one
		/// unit. Range types other than the two handled cases change nothing.
		/// </summary>
		private void Compute(int id)
		{
			OperandField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
			PrimaryField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
			BaseElevationField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;

			 // The value is unboxed straight to the enum, so it must box that enum or its
			 // underlying type; a null value throws.
			 switch ((OperatingRangeTypeEnum)(OperatingRangeTypeField.GetValue(id)))
			{
				case OperatingRangeTypeEnum.OperatingRange_ElevationType :
				// Elevation mode with a level operand: operand = primary − base, e.g. 110 − 100
				// writes 10 ft. The primary record's IsLocal flag is passed as makeLocal, so the
				// operand becomes local only where the primary is.
				if (OperandField.Name.IndexOf("Level") > -1)
				{
					if (OperandField is IEditDomainElementField)
					{
						((IEditDomainElementField)OperandField).SetValue(id, ((IDomainElementField)PrimaryField).AlternativeRecord().IsLocal(id), PrimaryField.GetDoubleValue(id)- BaseElevationField.GetDoubleValue(id));
					}
					else
					{
						((IEditField)OperandField).SetValue(id, PrimaryField.GetDoubleValue(id)- BaseElevationField.GetDoubleValue(id));
					}

				}
				else
				{
					// Otherwise primary = operand − base, skipped in property grid editor mode so
					// the primary keeps the value being edited.
					if (!IsPropertyGridEditorModel)
					{
						
					if (PrimaryField is IEditDomainElementField)
					{
						((IEditDomainElementField)PrimaryField).SetValue(id, ((IDomainElementField)OperandField).AlternativeRecord().IsLocal(id), OperandField.GetDoubleValue(id) - BaseElevationField.GetDoubleValue(id));
					}
					else
					{
						((IEditField)PrimaryField).SetValue(id, OperandField.GetDoubleValue(id) - BaseElevationField.GetDoubleValue(id));
					}
					}
				}

				break;

				case OperatingRangeTypeEnum.OperatingRange_LevelType:

				// Level mode with an elevation operand: operand = primary + base, e.g. level 10
				// and base 100 write 110 ft.
				if (OperandField.Name.IndexOf("Elevation") > -1)
				{
					if (OperandField is IEditDomainElementField)
					{
						((IEditDomainElementField)OperandField).SetValue(id, ((IDomainElementField)PrimaryField).AlternativeRecord().IsLocal(id), PrimaryField.GetDoubleValue(id) + BaseElevationField.GetDoubleValue(id));
					}
					else
					{
						((IEditField)OperandField).SetValue(id, PrimaryField.GetDoubleValue(id) + BaseElevationField.GetDoubleValue(id));
					}
				}
				else
				{
					// The reverse case adds the base to the operand level to give the primary elevation.
					if (!IsPropertyGridEditorModel)
					{
						// makeLocal here comes from the operand's record, since the operand is the
						// source value.
						if (PrimaryField is IEditDomainElementField)
						{
							((IEditDomainElementField)PrimaryField).SetValue(id, ((IDomainElementField)OperandField).AlternativeRecord().IsLocal(id), OperandField.GetDoubleValue(id) + BaseElevationField.GetDoubleValue(id));
						}
						else
						{
							((IEditField)PrimaryField).SetValue(id, OperandField.GetDoubleValue(id) + BaseElevationField.GetDoubleValue(id));
						}
					}
				}

				break;
			}


		}

		private IField OperatingRangeTypeField
		{
			get { return m_fieldOperatingRange; }
		}

		private IUnitizedField PrimaryField
		{
			get { return m_fieldPrimary; }
		}

		private IUnitizedField OperandField
		{
			get { return m_fieldOperand; }
		}

		private IUnitizedField BaseElevationField
		{
			get { return m_fieldBaseElevation; }
		}

		private bool IsPropertyGridEditorModel
		{
			get{return m_isPropertyGridEditorModel;}
		}

		#region Class members

		IField m_fieldOperatingRange;
		IUnitizedField m_fieldPrimary;
		IUnitizedField m_fieldOperand;
		IUnitizedField m_fieldBaseElevation;
		/// <summary>
		/// When true, Compute only ever writes the operand, never the primary.
		/// </summary>
		bool m_isPropertyGridEditorModel;

		#endregion
		#endregion
	}
	#endregion
}
