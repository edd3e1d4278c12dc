using Syrofen.Support.Support;
using Dm = Syrofen.Domain;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Class for alternative dependent system overridden fields
	/// driven by the favored pipe and Junction Local Losses fields
	/// </summary>
	public class DesignAdditionalConstraintAlternativeField : DesignAdditionalConstraintField, IAlternativeField
	{
		/// <summary>
		/// These fields hide the base class's private caches, so the overrides below keep their own
		/// copies.
		/// </summary>
		private Syrofen.Support.Support.IField m_fieldSpecifyLocalPipeConstraints = null;
		private Syrofen.Support.Support.IField m_fieldAlternativeField = null;
		private Syrofen.Support.Support.IField m_fieldAdditionalConstraintField = null;
		/// <summary>
		/// Starts at zero until the setter runs; the getters below read it the first time they
		/// build a field.
		/// </summary>
		private int m_activeAlternativeID;

		/// <summary>
		///  Constructor
		/// </summary>
		public DesignAdditionalConstraintAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Dm.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, string alternativeFieldName, string additionalConstraintFieldName) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, alternativeFieldName, additionalConstraintFieldName)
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
				return m_activeAlternativeID;
			}
			// The active alternative is pushed into both switch fields, so both gates are read
			// from the same alternative.
			set
			{
				((IAlternativeField)SpecifyLocalPipeConstraintsField).ActiveAlternativeID = value;
				((IAlternativeField)AdditionalConstraintField).ActiveAlternativeID = value;
				m_activeAlternativeID = value;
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
					// Bound to ActiveAlternativeID as it is on first use; a later change reaches
					// this field only through the setter.
					m_fieldSpecifyLocalPipeConstraints = this.DomainDataSet.FieldManager.AlternativeField("Design_SpecifyLocalConduitConstraint", AlternativeType.Name, DomainElementType.Name, ActiveAlternativeID);
				}
				return m_fieldSpecifyLocalPipeConstraints;
			}
		}

		/// <summary>
		///  Gets the alternative constraints field
		/// </summary>
		protected override IField AlternativeField
		{
			get
			{
				if (m_fieldAlternativeField == null)
				{
					// The system record field does not depend on the active alternative and is not
					// updated by the setter.
					m_fieldAlternativeField = this.DomainDataSet.FieldManager.SystemRecordField(AlternativeFieldName, AlternativeType.Id);
				}
				return m_fieldAlternativeField;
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
					// Same binding as the switch field: the id is taken at creation time and
					// changed later only by the setter.
					m_fieldAdditionalConstraintField = this.DomainDataSet.FieldManager.AlternativeField(AdditionalConstraintFieldName, AlternativeType.Name, DomainElementType.Name, ActiveAlternativeID);
				}
				return m_fieldAdditionalConstraintField;
			}
		}
	}
}
