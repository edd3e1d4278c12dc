using Dm = Syrofen.Domain;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Class for alternative dependent system overridden fields
	/// </summary>
	public class DesignNonUnitizedConstraintAlternativeField : DesignNonUnitizedConstraintField, IAlternativeField
	{
		private Syrofen.Support.Support.IField m_fieldSpecifyLocalPipeConstraints = null;
		/// <summary>
		/// Zero until the active alternative is set through the property.
		/// </summary>
		private int m_alternativeID = 0;

		/// <summary>
		///  Constructor
		/// </summary>
		public DesignNonUnitizedConstraintAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Dm.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, string alternativeFieldName) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, alternativeFieldName)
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
			// Forwards the new alternative to the switch field so later reads use it.
			set
			{
				((IAlternativeField)SpecifyLocalPipeConstraintsField).ActiveAlternativeID = value;
				m_alternativeID = value;
			}
		}

		/// <summary>
		///  Gets the field indicating true when the local conduit constraints should be used instead of the designAlternative constraints.
		/// </summary>
		protected override Syrofen.Support.Support.IField SpecifyLocalPipeConstraintsField
		{
			get
			{
				if (m_fieldSpecifyLocalPipeConstraints == null)
				{
					// Uses the ActiveAlternativeID current at first access; the setter updates it
					// after that.
					m_fieldSpecifyLocalPipeConstraints = this.DomainDataSet.FieldManager.AlternativeField("Design_SpecifyLocalConduitConstraint", AlternativeType.Name, DomainElementType.Name, ActiveAlternativeID);
				}
				return m_fieldSpecifyLocalPipeConstraints;
			}
		}
	}
}
