/*
 * Presents a conduit's design constraints as one field that normally reads from a local design
 * constraints field but falls back to a system record value when the conduit is not a design
 * conduit or has no local constraints. GetValue holds all of that logic; every other member
 * forwards to the local field, so writes, statistics, unique values and metadata always apply to
 * the local field. Interfaces that the local field may lack (IEnumeratedField, IUnitizedField) are
 * tested first and answered with empty or neutral values; the others are cast directly and throw
 * if the local field does not implement them.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using System;
using System.Collections.Generic;
using System.Collections;

namespace Syrofen.StormSewer.Support.Alternatives
{
	public class LocalDesignConstraintsConduitWrapperField : IEditField, Syrofen.Support.Support.IField, ISelectableField, IDomainField, IEnumeratedField, IUnitizedField, IFieldStatistics, ISelectableFieldStatistics, ICloneable
	{
		#region Class Data
		Syrofen.Support.Support.IField m_fieldDesignConduit;
		Syrofen.Support.Support.IField m_fieldHasLocalDesignConstraints;
		Syrofen.Support.Support.IField m_fieldSystemRecordDesignConstraints;
		Syrofen.Support.Support.IField m_fieldLocalDesignConstraintsField;
		int m_intAlternativeTypeId;
		int m_intAlternativeId;

		Syrofen.Support.Support.IHmIDToObjectDictionary m_defaultIniitalizedMap;	//Keeps track of which conduits will later be given default
		//values from SystemRecordToLocalCrosswalk objects.
		#endregion

		#region Constructors
		public LocalDesignConstraintsConduitWrapperField(
			Syrofen.Support.Support.IField designConduit, 
			Syrofen.Support.Support.IField hasLocalDesignConstraints, 
			Syrofen.Support.Support.IField systemRecordDesignConstraintsField,
			Syrofen.Support.Support.IField localDesignConstraintsField,
			int alternativeTypeId, int alternativeId)
		{
			m_fieldDesignConduit = designConduit;
			m_fieldHasLocalDesignConstraints = hasLocalDesignConstraints;
			m_fieldSystemRecordDesignConstraints = systemRecordDesignConstraintsField;
			m_fieldLocalDesignConstraintsField = localDesignConstraintsField;
			m_intAlternativeTypeId = alternativeTypeId;
			m_intAlternativeId = alternativeId;
		}
		#endregion

		#region IEnumeratedField Members
		public Syrofen.Domain.IEnumeratedMember[] GetEnumeratedMembers()
		{
			// When the local field is not enumerated, an empty array is returned rather than null.
			if (DesignConstraintsField is IEnumeratedField)
			{
				return ((IEnumeratedField)(DesignConstraintsField)).GetEnumeratedMembers();
			}

			return new Syrofen.Domain.IEnumeratedMember[0];
		}
		#endregion

		#region IEditField Members

		/// <summary>
		/// Decides per element: the design-conduit flag gates first, and is treated as true when
		/// that field is null; then the has-local flag must be true for the local value to be
		/// returned. For example, a conduit whose design flag is true but has-local flag is false
		/// falls through to the system record value. Both flag fields must yield boxed bools, or
		/// the casts throw.
		/// </summary>
		public virtual object GetValue(int id)
		{
			bool proceed = true;
			if (DesignConduitField != null)
			{
				proceed = (bool)DesignConduitField.GetValue(id);
			}
			if (proceed && (bool)HasLocalDesignConstraintsField.GetValue(id))
			{
				return DesignConstraintsField.GetValue(id);
			}

			// Taking the fallback path drops this id from the default map, if present.
			if (DefaultSetMap.Contains(id))
			{
				DefaultSetMap.Remove(id);
			}

			// The system record is read by AlternativeId, not by the element id, so every conduit
			// that falls back in the same alternative gets the same value.
			return SystemRecordDesignConstraintsField.GetValue(AlternativeId);
		}


		public System.Collections.IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids)
		{
			return DesignConstraintsField.GetValues(ids);
		}

		public System.Collections.IDictionary GetValues()
		{
			return DesignConstraintsField.GetValues();
		}

		public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
		{
			((IEditField)DesignConstraintsField).SetValues(operation, value);
		}

		public void SetValue(int id, object value)
		{
			((IEditField)DesignConstraintsField).SetValue(id, value);
		}

		#endregion

		#region ISelectableField Members

		public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value, Syrofen.Support.Support.FilterContextCollection filterContextCollection)
		{
			((ISelectableField)DesignConstraintsField).SetValues(operation, value, filterContextCollection);
		}
		#endregion

		#region IDomainField Members

		public System.Array GetUniqueValues()
		{
			return ((IDomainField)DesignConstraintsField).GetUniqueValues();
		}

		#endregion

		#region IUnitizedField Members

		/// <summary>
		/// Returns 0 when the local field is not unitized, which a caller cannot tell apart from a
		/// real zero.
		/// </summary>
		public virtual double GetDoubleValue(int id)
		{
			if (DesignConstraintsField is IUnitizedField)
			{
				return ((IUnitizedField)DesignConstraintsField).GetDoubleValue(id);
			}
			else
			{
				return 0;
			}
		}
		#endregion

		#region IFieldStatistics Members

		public double[] GetStatistics(StatisticType[] statTypes)
		{
			return ((IFieldStatistics)DesignConstraintsField).GetStatistics(statTypes);
		}

		public double[] GetStatistics(StatisticType[] statTypes, Syrofen.Support.Support.FilterContextCollection filterContexts)
		{
			return ((ISelectableFieldStatistics)DesignConstraintsField).GetStatistics(statTypes, filterContexts);
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// The clone is of the wrapped local field, not of this wrapper, so the copy does not fall
		/// back to system record values.
		/// </summary>
		public object  Clone()
		{
			return (DesignConstraintsField as ICloneable).Clone();
		}

		#endregion

		#region IField Members

		public int Id
		{
			get
			{
				return DesignConstraintsField.Id;
			}
		}

		public string Notes
		{
			get
			{
				return DesignConstraintsField.Notes;
			}
			set
			{
				DesignConstraintsField.Notes = value;
			}
		}

		public string Name
		{
			get
			{
				return DesignConstraintsField.Name;
			}
		}

		public Syrofen.Support.Support.FieldDataType FieldDataType
		{
			get
			{
				return DesignConstraintsField.FieldDataType;
			}
		}

		public string Label
		{
			get
			{
				return DesignConstraintsField.Label;
			}
			set
			{
				DesignConstraintsField.Label = value;
			}
		}

		public string Category
		{
			get
			{
				return DesignConstraintsField.Category;
			}
			set
			{
				DesignConstraintsField.Category = value;
			}
		}

		public object DefaultValue
		{
			get
			{
				return ((IEditField)DesignConstraintsField).DefaultValue;
			}
		}

		public IFieldType FieldType
		{
			get
			{
				return ((IDomainField)DesignConstraintsField).FieldType;
			}
		}

		public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				if (DesignConstraintsField is IUnitizedField)
				{
					return ((IUnitizedField)DesignConstraintsField).WorkingUnitIndex;
				}
				return Syrofen.Support.Units.UnitConversionManager.UnitIndex.None;
			}
			// The setter does nothing when the local field is not unitized, so the value read back
			// stays None.
			set
			{
				if (DesignConstraintsField is IUnitizedField)
				{
					((IUnitizedField)DesignConstraintsField).WorkingUnitIndex = value;
				}
			}
		}

		public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				if (DesignConstraintsField is IUnitizedField)
				{
					return ((IUnitizedField)DesignConstraintsField).StorageUnitIndex;
				}
				return Syrofen.Support.Units.UnitConversionManager.UnitIndex.None;
			}
		}
		#endregion

		#region Class Properties

		protected Syrofen.Support.Support.IField DesignConduitField
		{
			get
			{
				return m_fieldDesignConduit;
			}
		}

		protected Syrofen.Support.Support.IField HasLocalDesignConstraintsField
		{
			get
			{
				return m_fieldHasLocalDesignConstraints;
			}
		}

		protected Syrofen.Support.Support.IField SystemRecordDesignConstraintsField
		{
			get
			{
				return m_fieldSystemRecordDesignConstraints;
			}
		}

		protected Syrofen.Support.Support.IField DesignConstraintsField
		{
			get
			{
				return m_fieldLocalDesignConstraintsField;
			}
		}

		protected int AlternativeTypeId	//Associates the design constraint context (Storm vs. SS Tables)
										//that we need to know when looking up system record table values for the conduit.
		{
			get
			{
				return m_intAlternativeTypeId;
			}
		}

		protected int AlternativeId		//Associates theh design constraint context (Set 1, Set 2, etc.)
										//that we need to know when looking up system record table values for the conduit.  
		{
			get
			{
				return m_intAlternativeId;
			}
		}

		/// <summary>
		/// The map is created on first access.
		/// </summary>
		protected Syrofen.Support.Support.IHmIDToObjectDictionary DefaultSetMap
		{            
			get
			{
				if (m_defaultIniitalizedMap == null)
				{
					m_defaultIniitalizedMap = new Syrofen.Support.Support.HmIDToObjectHashtable();
				}

				return m_defaultIniitalizedMap;
			}
		}
		#endregion
	}
}
