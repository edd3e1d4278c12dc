using Dm = Syrofen.Domain;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Class for alternative dependent system overridden fields
	/// </summary>
	public class DesignConstraintAlternativeField : DesignConstraintField, IAlternativeField
	{
		private Syrofen.Support.Support.IField m_fieldSpecifyLocalPipeConstraints = null;
		/// <summary>
		/// Defaults to zero until a caller sets the active alternative.
		/// </summary>
		private int m_alternativeID = 0;

		/// <summary>
		///  Constructor
		/// </summary>
		public DesignConstraintAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Dm.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, string alternativeFieldName) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, alternativeFieldName)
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
			// The setter moves the switch field to the new alternative, so it must run before
			// values are read for that alternative.
			set
			{
				((IAlternativeField)SpecifyLocalConstraintsField).ActiveAlternativeID = value;
				m_alternativeID = value;
			}
		}

		/// <summary>
		///  Gets the field indicating true when the local conduit constraints should be used instead of the designAlternative constraints.
		/// </summary>
		protected override Syrofen.Support.Support.IField SpecifyLocalConstraintsField
		{
			get
			{
				if (m_fieldSpecifyLocalPipeConstraints == null)
				{
					// Reads ActiveAlternativeID when the field is first created; later changes
					// arrive through the setter.
					m_fieldSpecifyLocalPipeConstraints = this.DomainDataSet.FieldManager.AlternativeField("Design_SpecifyLocalConduitConstraint", AlternativeType.Name, DomainElementType.Name, ActiveAlternativeID);
				}
				return m_fieldSpecifyLocalPipeConstraints;
			}
		}
	}
}
