/*
 * Supplies a link's invert value for each element, taken either from the link's own value or from
 * the elevation of a connected node. A boolean flag field, named by the constructor, picks the
 * source for each element, and a node ID field gives the node to read from. GetValue and both
 * GetValues overloads check the flag and call GetNodeInvert for flagged elements. GetNodeInvert
 * maps the node's element type to an elevation field and reads that node's value in this field's
 * working units. The flag and node ID fields are created lazily through virtual factories, which
 * the alternative-aware subclass overrides to bind them to a specific alternative.
 */
using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;


namespace Syrofen.Domain.ModelingObjects
{
    #region PhysicalLinkInvertField

    public class PhysicalLinkInvertField : DomainElementUnitizedFieldBase
	{
		#region Public Methods

		/// <summary>
		/// Only stores the two field names; the fields themselves are resolved on first use through
		/// SetInvertToNodeField and NodeIDField.
		/// </summary>
		public PhysicalLinkInvertField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, string nodeIDFieldName, string invertToNodeFieldName) 
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			m_stirngNodeIDFieldName = nodeIDFieldName;
			m_stringInvertToNodeFieldName = invertToNodeFieldName;
		}

		/// <summary>
		/// Goes through GetValue so flagged elements get the node's elevation here too; the cast
		/// expects a boxed double from whichever branch GetValue takes.
		/// </summary>
		public override double GetDoubleValue(int id)
		{
			return (double)GetValue(id);
		}

		public override object GetValue(int elementID)
		{
			// The flag is unboxed directly, so the flag field must return a bool for every element
			// asked about.
			if ((bool)SetInvertToNodeField.GetValue(elementID))
				return GetNodeInvert(elementID);
			else
				return base.GetValue(elementID);
		}

		/// <summary>
		/// Builds the result from the keys of the flag field's values, not of the base values: each
		/// key gets the node's elevation when flagged and the base value otherwise. For example,
		/// flags {5: true, 6: false} give {5: elevation of element 5's node, 6: base value of
		/// element 6}.
		/// </summary>
		public override System.Collections.IDictionary GetValues()
		{
			IHmIDToObjectDictionary setToNodeValues = (IHmIDToObjectDictionary)SetInvertToNodeField.GetValues();
			IHmIDToDoubleDictionary returnValues = DictionaryLibrary.NewHmIDToDoubleDictionary(setToNodeValues.Count);
			// Fetched in one call up front, so unflagged elements are looked up in this dictionary
			// rather than read one at a time.
			IHmIDToDoubleDictionary normalValues = (IHmIDToDoubleDictionary)base.GetValues();

			IHmIDToObjectDictionaryEnumerator setToNodeValueEnum = setToNodeValues.GetEnumerator();
			while (setToNodeValueEnum.MoveNext())
			{
				if ((bool)setToNodeValueEnum.Value)
					returnValues[setToNodeValueEnum.Int32Key] = GetNodeInvert(setToNodeValueEnum.Int32Key);
				else
					returnValues[setToNodeValueEnum.Int32Key] = normalValues[setToNodeValueEnum.Int32Key];
			}

			return returnValues;
		}

		/// <summary>
		/// Same merge as GetValues(), limited to the given IDs, which are passed to both the flag
		/// field and the base field.
		/// </summary>
		public override System.Collections.IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids)
		{
			IHmIDToObjectDictionary setToNodeValues = (IHmIDToObjectDictionary)SetInvertToNodeField.GetValues(ids);
			IHmIDToDoubleDictionary returnValues = DictionaryLibrary.NewHmIDToDoubleDictionary(setToNodeValues.Count);
			IHmIDToDoubleDictionary normalValues = (IHmIDToDoubleDictionary)base.GetValues(ids);

			IHmIDToObjectDictionaryEnumerator setToNodeValueEnum = setToNodeValues.GetEnumerator();
			while (setToNodeValueEnum.MoveNext())
			{
				if ((bool)setToNodeValueEnum.Value)
					returnValues[setToNodeValueEnum.Int32Key] = GetNodeInvert(setToNodeValueEnum.Int32Key);
				else
					returnValues[setToNodeValueEnum.Int32Key] = normalValues[setToNodeValueEnum.Int32Key];
			}

			return returnValues;
		}

		#endregion


		#region Protected Methods

        /// <summary>
        /// Reads the element's node ID, finds the node's element type and picks the elevation field
        /// that type exposes. Manholes, catch basins and outfalls are looked up by the alternative
        /// type's Id and the node type ID; the other listed types by the alternative type's Name
        /// and the standard type name.
        /// </summary>
        protected virtual double GetNodeInvert(int elementID)
        {
            int nodeID = (int)NodeIDField.GetValue(elementID);
            int nodeTypeID = DomainDataSet.DomainElementTypeID(nodeID);
            IUnitizedField invertField = null;

            switch ((DomainElementType)nodeTypeID)
            {
                case Syrofen.Domain.DomainElementType.ManholeElementManager:
                case Syrofen.Domain.DomainElementType.CatchBasinElementManager:
                case Syrofen.Domain.DomainElementType.OutfallElementManager:
                    invertField = DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", AlternativeType.Id, nodeTypeID) as IUnitizedField;
                    break;
                case Syrofen.Domain.DomainElementType.PumpElementManager:
                case Syrofen.Domain.DomainElementType.JunctionChamberElementManager:
                    invertField = DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", AlternativeType.Name, StandardDomainElementTypeName.GetStandardDomainElementTypeName(nodeTypeID)) as IUnitizedField;
                    break;
                case Syrofen.Domain.DomainElementType.WetWellElementManager:
                    invertField = DomainDataSet.FieldManager.DomainElementField("Physical_TankBaseElevation", AlternativeType.Name, StandardDomainElementTypeName.GetStandardDomainElementTypeName(nodeTypeID)) as IUnitizedField;
                    break;
                case Syrofen.Domain.DomainElementType.TurbineElementManager:
                    invertField = DomainDataSet.FieldManager.DomainElementField("Physical_AirValveElevation", AlternativeType.Name, StandardDomainElementTypeName.GetStandardDomainElementTypeName(nodeTypeID)) as IUnitizedField;
                    break;
                case Syrofen.Domain.DomainElementType.PressureJunctionElementManager:
                    invertField = DomainDataSet.FieldManager.DomainElementField("Physical_PressureJunctionElevation", AlternativeType.Name, StandardDomainElementTypeName.GetStandardDomainElementTypeName(nodeTypeID)) as IUnitizedField;
                    break;
                case Syrofen.Domain.DomainElementType.PondElementManager:
                case Syrofen.Domain.DomainElementType.CrossSectionNodeElementManager:
                    invertField = DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", AlternativeType.Name, StandardDomainElementTypeName.GetStandardDomainElementTypeName(nodeTypeID)) as IUnitizedField;
                    break;
                default:
                    // Node types with no known elevation field fall back to the base class's value
                    // for the link.
                    return base.GetDoubleValue(elementID);
            }

            if (invertField != null)
            {
                // Copies this field's working unit so the node's elevation comes back in the same
                // units as the link's own values.
                invertField.WorkingUnitIndex = WorkingUnitIndex;
                return invertField.GetDoubleValue(nodeID);
            }
            // Reached when the field lookup or the IUnitizedField cast yields null.
            return (double)DefaultValue;
        }

		/// <summary>
		/// Factory for the flag field, bound to this field's alternative type and element type;
		/// PhysicalLinkInvertAlternativeField overrides it.
		/// </summary>
		protected virtual IField NewSetInvertToNodeField()
		{
			return DomainDataSet.FieldManager.DomainElementField(SetInvertToNodeFieldName, AlternativeType.Name, DomainElementType.Name);
        }
		protected virtual IField NewNodeIDField()
		{
			// The node ID is read under the HMIDataSetTopology alternative type rather than this
			// field's own alternative type.
			return DomainDataSet.FieldManager.DomainElementField(NodeIDFieldName, "HMIDataSetTopology", DomainElementType.Name);
		}

		#endregion


		#region Properties

		/// <summary>
		/// Created on first access and then cached for the life of this object, so the factory runs
		/// once and its first result is kept.
		/// </summary>
		protected IField SetInvertToNodeField
		{
			get
			{
				if (m_fieldSetInvertToUpstream == null)
					m_fieldSetInvertToUpstream = NewSetInvertToNodeField();
				return m_fieldSetInvertToUpstream;
			}
		}

        protected IField NodeIDField
        {
            get
            {
                if (m_fieldNodeIDField == null)
                    m_fieldNodeIDField = NewNodeIDField();

                return m_fieldNodeIDField;
            }
        }

		protected string SetInvertToNodeFieldName
		{
			get
			{
				return m_stringInvertToNodeFieldName;
			}
		}

		protected string NodeIDFieldName
		{
			get
			{
				return m_stirngNodeIDFieldName;
			}
		}

		#endregion


		#region Class Variables

		/// <summary>
		/// Cache behind SetInvertToNodeField; null until first access.
		/// </summary>
		private IField m_fieldSetInvertToUpstream;
		private IField m_fieldNodeIDField;
		private string m_stirngNodeIDFieldName;
		private string m_stringInvertToNodeFieldName;

		#endregion
	}

	#endregion


	#region PhysicalLinkInvertAlternativeField

	/// <summary>
	/// Alternative-specific variant: the flag and the node elevations come from the alternative in
	/// ActiveAlternativeID, and the node ID comes from the active scenario's topology alternative.
	/// </summary>
	public class PhysicalLinkInvertAlternativeField : PhysicalLinkInvertField, IAlternativeField
	{
		#region Public Methods
		public PhysicalLinkInvertAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, string nodeIDFieldName, string invertToNodeFieldName) 
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, nodeIDFieldName, invertToNodeFieldName)
		{}

		#endregion


		#region IAlternativeField Members

		#region Properties

		/// <summary>
		/// Set this before the first value read: the flag field is built from this ID once and then
		/// cached, while GetNodeInvert reads the ID on every call.
		/// </summary>
		public virtual int ActiveAlternativeID
		{
			get
			{
				return m_intAlternativeID;
			}
			set
			{
				m_intAlternativeID = value;
			}
		}

		#endregion

		#endregion 


		#region Protected Methods

		/// <summary>
		/// Same mapping as the base method, but through alternative fields for ActiveAlternativeID.
		/// Outfalls are not listed here, and any unlisted node type throws NotSupportedException
		/// with the type name instead of falling back.
		/// </summary>
		protected override double GetNodeInvert(int elementID)
		{
			int nodeID = (int)NodeIDField.GetValue(elementID);
			int nodeTypeID = DomainDataSet.DomainElementTypeID(nodeID);
			IUnitizedField invertField = null;

			switch ((DomainElementType)nodeTypeID)
			{
				case Syrofen.Domain.DomainElementType.ManholeElementManager:
				case Syrofen.Domain.DomainElementType.CatchBasinElementManager:
					invertField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", AlternativeType.Id, nodeTypeID, ActiveAlternativeID) as IUnitizedField;
					break;
				case Syrofen.Domain.DomainElementType.PumpElementManager:
				case Syrofen.Domain.DomainElementType.JunctionChamberElementManager:
					invertField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", AlternativeType.Name, StandardDomainElementTypeName.GetStandardDomainElementTypeName(nodeTypeID), ActiveAlternativeID) as IUnitizedField;
					break;
				case Syrofen.Domain.DomainElementType.PressureJunctionElementManager:
					invertField = DomainDataSet.FieldManager.AlternativeField("Physical_PressureJunctionElevation", AlternativeType.Name, StandardDomainElementTypeName.GetStandardDomainElementTypeName(nodeTypeID), ActiveAlternativeID) as IUnitizedField;
					break;
				case Syrofen.Domain.DomainElementType.TurbineElementManager:
					invertField = DomainDataSet.FieldManager.AlternativeField("Physical_AirValveElevation", AlternativeType.Name, StandardDomainElementTypeName.GetStandardDomainElementTypeName(nodeTypeID), ActiveAlternativeID) as IUnitizedField;
					break;
				case Syrofen.Domain.DomainElementType.WetWellElementManager:
					invertField = DomainDataSet.FieldManager.AlternativeField("Physical_TankBaseElevation", AlternativeType.Name, StandardDomainElementTypeName.GetStandardDomainElementTypeName(nodeTypeID), ActiveAlternativeID) as IUnitizedField;
					break;
				case Syrofen.Domain.DomainElementType.PondElementManager:
				case Syrofen.Domain.DomainElementType.CrossSectionNodeElementManager:
					invertField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", AlternativeType.Name, StandardDomainElementTypeName.GetStandardDomainElementTypeName(nodeTypeID), ActiveAlternativeID) as IUnitizedField;
					break;
				default:
					throw new NotSupportedException(StandardDomainElementTypeName.GetStandardDomainElementTypeName(nodeTypeID));
			}

			if (invertField != null)
			{
				((IAlternativeField)invertField).ActiveAlternativeID = ActiveAlternativeID;
				invertField.WorkingUnitIndex =WorkingUnitIndex;
                return invertField.GetDoubleValue(nodeID);
			}

			return (double)this.DefaultValue;
		}

		protected override IField NewSetInvertToNodeField()
		{
			// Uses ActiveAlternativeID as it stands at first access; SetInvertToNodeField then
			// caches the result.
			return DomainDataSet.FieldManager.AlternativeField(SetInvertToNodeFieldName, "Physical", DomainElementType.Name, ActiveAlternativeID);
		}

		protected override IField NewNodeIDField()
		{
            // Takes the topology alternative from the scenario that is active when the node ID
            // field is first built; the field is cached afterwards, so a later change of scenario
            // does not move it.
            IScenario scenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            int topologyAltID = scenario.AlternativeID("HMIDataSetTopology");
            return DomainDataSet.FieldManager.AlternativeField(NodeIDFieldName, "HMIDataSetTopology", DomainElementType.Name, topologyAltID);
		}

		#endregion

		#region Data Members
		private int m_intAlternativeID;

		#endregion
	}
	#endregion
}
