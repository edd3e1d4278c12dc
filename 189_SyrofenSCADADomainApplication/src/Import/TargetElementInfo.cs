/*
 * Resolves a SCADA element into the model element and attribute it feeds. The SCADA alternative's
 * target-element and target-attribute fields give the target ID and the attribute. From these the
 * class derives the element type, validity, active state, the initial-condition field to write and
 * that field's storage unit. Field handles, the target ID and the attribute field data are looked
 * up on first use and kept.
 */
using System;
using Syrofen.Framework;
using Syrofen.Calculations.Support;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class TargetElementInfo
	{
		private ITargetAttributeFieldData m_targetAttributeFieldData;
		private IField m_targetElementIDField;
		private IField m_targetElementIsActiveField;
		private IField m_targetAttributeField;
		private Int32 m_targetElementID;
		/// <summary>
		/// Sentinel meaning the target ID has not been read yet; a stored ID of -1 is therefore
		/// read again on every access.
		/// </summary>
		private const Int32 NO_ELEMENT_ID = -1; 

		public TargetElementInfo( IDomainDataSet domainDataSet, IScenario scenario, IAlternative scadaAlternative, int scadaElementID )
		{
			DomainDataSet = domainDataSet;
			Scenario = scenario;
			ScadaAlternative = scadaAlternative;
			ScadaElementID = scadaElementID;
			m_targetElementID = NO_ELEMENT_ID;
		}

		public virtual Int32 ScadaElementID
		{
			get;
			private set;
		}

		public virtual string TargetElementLabel
		{
			get
			{
				// Reads the element's Label field for its type. The cast gives null if the value
				// is not a string.
				return DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.DomainElement, TargetElementTypeID ).GetValue( TargetElementID ) as String;
			}
		}

		public virtual bool TargetIsValid
		{
			get { return TargetField != null; }
		}

		public virtual IEditField TargetField
		{
			get
			{
				// Null for a missing element or for NullAttribute, which is also what makes
				// TargetIsValid false.
				if (!TargetElementIsValid)
					return null;

				if (TargetAttribute == TargetAttribute.NullAttribute)
					return null;

				return TargetAttributeFieldData.InitialConditionFieldFor( TargetElementTypeID );
			}
		}

		public virtual UnitConversionManager.UnitIndex TargetFieldUnitIndex
		{
			get
			{
				if (!TargetElementIsValid)
					return UnitConversionManager.UnitIndex.None;

				if (TargetAttribute == TargetAttribute.NullAttribute)
					return UnitConversionManager.UnitIndex.None;

				return TargetAttributeFieldData.InitialConditionStorageUnitIndexFor( TargetElementTypeID );
			}
		}

		public int TargetElementID
		{
			get
			{
				// Read once from the SCADA alternative's target-element field at ScadaElementID,
				// then kept.
				if (m_targetElementID == NO_ELEMENT_ID)
					m_targetElementID = Convert.ToInt32( TargetElementIDField.GetValue( ScadaElementID ) );

				return m_targetElementID;
			}
		}

		public int TargetElementTypeID
		{
			get
			{
				return DomainDataSet.DomainElementTypeID( TargetElementID );
			}
		}

		public bool TargetElementIsValid
		{
			get
			{
				// IDs of zero or below count as no target and skip the data set lookup.
				if (TargetElementID <= 0)
					return false;

				return DomainDataSet.DomainElementManager( TargetElementTypeID ).Exists( TargetElementID ); 
			}
		}

		public bool TargetElementIsActive
		{
			get
			{
				if (TargetElementID <= 0)
					return false;

				// Active state comes from the scenario's HMI active topology alternative, not from
				// the SCADA alternative.
				return Convert.ToBoolean( TargetElementIsActiveField.GetValue( TargetElementID ) );
			}
		}

		public TargetAttribute TargetAttribute
		{
			// Not cached: each access reads the SCADA element's stored attribute code again.
			get { return (TargetAttribute)Convert.ToInt32( TargetAttributeField.GetValue( ScadaElementID ) ); }
		}

		protected IDomainDataSet DomainDataSet
		{
			get;
			set;
		}

		protected IScenario Scenario
		{
			get;
			set;
		}

		protected IAlternative ScadaAlternative
		{
			get;
			set;
		}

		protected ITargetAttributeFieldData TargetAttributeFieldData
		{
			get
			{
				// Chosen by the attribute code at first use and kept for the life of the object.
				if (m_targetAttributeFieldData == null)
					m_targetAttributeFieldData = ScadaElementLibrary.GetTargetAttributeFieldData( DomainDataSet )[(int)TargetAttribute];

				return m_targetAttributeFieldData;
			}
		}

		private IField TargetElementIDField
		{
			get
			{
				if (m_targetElementIDField == null)
					m_targetElementIDField = ScadaAlternative.AlternativeField( "Scada_TargetElement", (int)DomainElementType.ScadaElementManager );

				return m_targetElementIDField;
			}
		}

		private IField TargetElementIsActiveField
		{
			get
			{
				if (m_targetElementIsActiveField == null)
				{
					// The field is bound to the element type and topology alternative found at
					// first use.
					Int32 topologyAlternativeId = Scenario.AlternativeID( (int)AlternativeType.HMIActiveTopologyAlternative );
					m_targetElementIsActiveField = DomainDataSet.FieldManager.AlternativeField( "HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, TargetElementTypeID, topologyAlternativeId );
				}

				return m_targetElementIsActiveField;
			}
		}

		private IField TargetAttributeField
		{
			get
			{
				if (m_targetAttributeField == null)
					m_targetAttributeField = ScadaAlternative.AlternativeField( "TargetAttribute", (int)DomainElementType.ScadaElementManager );

				return m_targetAttributeField;
			}
		}
	}
}
