/*
 * Exposes one field whose value and metadata come from whichever of three unit fields (area,
 * population or count) fits an element's unit demand. Each GetValue first chooses that field: it
 * reads the element's unit demand ID, reads that demand's load type, and switches on it, falling
 * back to the area field when a value is missing. The choice is kept in shared state, so Id,
 * FieldDataType, Category, Notes and both GetValues overloads follow the last element read, or the
 * area field before any read.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Support.Domain
{
	#region Class: UnitDemandUnitField
	public class UnitDemandUnitField : IField
	{
		#region Public Methods

		#region Constructor

		public UnitDemandUnitField(IField unitLoadTypeField, IField areaUnitField, IField populationUnitField, IField countUnitField, IField unitDemandIDField)
		{
			m_fieldUnitLoadType = unitLoadTypeField;
			m_fieldArea = areaUnitField;
			m_fieldPopulation = populationUnitField;
			m_fieldCount = countUnitField;
			m_unitDemandIDField = unitDemandIDField;
			// Starts on the area field so metadata can be read before any GetValue.
			SetCurrentField(-1);
		}

		#endregion

		#region Public methods

		public object GetValue(int id)
		{
			SetCurrentField(id);

			// ID -1 returns 0 without reading a demand.
			if (id == -1)
			{
				return 0;
			}

			object demandId = UnitDemandId.GetValue(id);

			if (demandId != null && demandId != DBNull.Value)
			{
				int unitDemandId = (int)demandId;

				// The unit value is read by unit demand ID, not element ID: element 40 with demand
				// 7 returns the chosen field's value for 7.
				return CurrentField.GetValue(unitDemandId);
			}

			// 0 when the element has no unit demand.
			return 0;
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			// Uses whichever field the last GetValue chose, for all IDs, even if their load types
			// differ.
			return CurrentField.GetValues(ids);
		}

		public IDictionary GetValues()
		{
			return CurrentField.GetValues();
		}

		#endregion

		#region IField Members

		public int Id
		{
			get
			{
				return CurrentField.Id;
			}
		}

		public string Notes
		{
			get
			{
				return CurrentField.Notes;
			}
			set
			{
				CurrentField.Notes = value;
			}
		}

		public string Name
		{
			get
			{
				// This fixed name is also the TextManager key for Label; setting Label is ignored.
				return "UnitDemandUnitField";
			}
		}

		public FieldDataType FieldDataType
		{
			get
			{
				return CurrentField.FieldDataType;
			}
		}

		public string Label
		{
			get
			{
				return Syrofen.Support.Support.TextManager.Current[Name];
			}
			set
			{
			}
		}

		public string Category
		{
			get
			{
				return CurrentField.Category;
			}
			set
			{
				CurrentField.Category = value;
			}
		}

		#endregion

		#endregion

		#region Private Methods

		private void SetCurrentField(int id)
		{
			if (id == -1)
			{
				CurrentField = AreaUnitField;
				return;
			}

			object demandId = UnitDemandId.GetValue(id);

			// Cleared so a missing demand or load type falls through to the area default below.
			CurrentField = null;

			if (demandId != null && demandId != DBNull.Value)
			{
				int unitDemandId = (int)demandId;

				object loadType = UnitLoadType.GetValue(unitDemandId);

				if (loadType != null && loadType != DBNull.Value)
				{
					// Unboxing cast: the stored value must box this enum or its underlying type.
					UnitDemandLoadTypeEnum unitLoadType = (UnitDemandLoadTypeEnum)loadType;
					switch (unitLoadType)
					{
						case UnitDemandLoadTypeEnum.AreaBasedType:
							CurrentField = AreaUnitField;
							break;
						case UnitDemandLoadTypeEnum.CountUnitType:
							CurrentField = CountUnitField;
							break;
						case UnitDemandLoadTypeEnum.PopulationBasedType:
							CurrentField = PopulationUnitField;
							break;
						// Unrecognized load types also use the area field.
						default:
							CurrentField = AreaUnitField;
							break;
					}
				}
			}

			if (CurrentField == null)
			{
				CurrentField = AreaUnitField;
			}

		}

		private IField UnitLoadType
		{
			get { return m_fieldUnitLoadType; }
		}

		private IField AreaUnitField
		{
			get { return m_fieldArea; }
		}

		private IField PopulationUnitField
		{
			get { return m_fieldPopulation; }
		}

		private IField CountUnitField
		{
			get { return m_fieldCount; }
		}

		private IField UnitDemandId
		{
			get { return m_unitDemandIDField; }
		}

		private IField CurrentField
		{
			get { return m_fieldCurrent; }
			set{m_fieldCurrent = value;}
		}

		#endregion

		#region Class members

		private IField m_fieldUnitLoadType;
		private IField m_fieldArea;
		private IField m_fieldPopulation;
		private IField m_fieldCount;
		private IField m_unitDemandIDField;
		private IField m_fieldCurrent;

		#endregion
	}
	#endregion
}
