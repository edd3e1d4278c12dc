using Syrofen.Support.Support;
using Dm = Syrofen.Domain;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Class for alternative dependent system overridden fields
	/// driven by the additional constraint fields
	/// </summary>
	public class DesignNonUnitizedAdditionalConstraintAlternativeField : DesignNonUnitizedAdditionalConstraintField, IAlternativeField
	{
		private IField m_fieldSpecifyLocalPipeConstraints = null;
		private IField m_fieldAdditionalConstraintField = null;
		/// <summary>
		/// Zero until the setter runs; the getters read it when they first create their fields.
		/// </summary>
		private int m_alternativeID;

		/// <summary>
		///  Constructor
		/// </summary>
		public DesignNonUnitizedAdditionalConstraintAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Dm.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, string alternativeFieldName, string additionalConstraintFieldName) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, alternativeFieldName, additionalConstraintFieldName)
		{
		}

		/// <summary>
		///  Gets or sets the ID of the active alternative
		/// </summary>
		public int ActiveAlternativeID
		{
			// Inherited from IAlternativeField
			get
			{
				return m_alternativeID;
			}
			// Both gating fields are moved to the new alternative together, keeping their reads
			// consistent.
			set
			{
				((IAlternativeField)SpecifyLocalPipeConstraintsField).ActiveAlternativeID = value;
				((IAlternativeField)AdditionalConstraintField).ActiveAlternativeID = value;
				m_alternativeID = value;
			}
		}

		/// <summary>
		///  Gets the field indicating true when the local conduit constraints should be used instead of the designAlternative constraints.
		/// </summary>
		protected override IField SpecifyLocalPipeConstraintsField
		{
			get
			{
				if (m_fieldSpecifyLocalPipeConstraints == null)
				{
					// Bound to the alternative id current at first access; the setter keeps it up
					// to date afterwards.
					m_fieldSpecifyLocalPipeConstraints = this.DomainDataSet.FieldManager.AlternativeField("Design_SpecifyLocalConduitConstraint", AlternativeType.Name, DomainElementType.Name, ActiveAlternativeID);
				}
				return m_fieldSpecifyLocalPipeConstraints;
			}
		}

		/// <summary>
		///  Gets the field that indicates that the local additional constraints should be used
		/// </summary>
		protected override IField AdditionalConstraintField
		{
			get
			{
				if (m_fieldAdditionalConstraintField == null)
				{
					// Same lazy binding as the switch field above.
					m_fieldAdditionalConstraintField = this.DomainDataSet.FieldManager.AlternativeField(AdditionalConstraintFieldName, AlternativeType.Name, DomainElementType.Name, ActiveAlternativeID);
				}
				return m_fieldAdditionalConstraintField;
			}
		}
	}
}
