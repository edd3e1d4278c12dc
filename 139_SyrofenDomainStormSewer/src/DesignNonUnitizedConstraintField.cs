/*
 * Returns each element's constraint value either from its own stored value or from the single
 * value on the alternative's system record, switching on the Design_SpecifyLocalConduitConstraint
 * flag. Values are handled as objects, with no unit conversion. The flag and alternative fields
 * are resolved lazily through the FieldManager and cached, and both getters are virtual so a
 * subclass can bind them to an active alternative.
 */
using Syrofen.Support.Support;
using SupportLib = Syrofen.Support.Library;
using Dm = Syrofen.Domain;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Class for alternative dependent system overridden fields
	/// </summary>
	public class DesignNonUnitizedConstraintField : Dm.ModelingObjects.DomainElementFieldBase
	{
		private IField m_fieldSpecifyLocalPipeConstraints = null;
		private IField m_fieldAlternativeField = null;
		private string m_stringAlternativeFieldName = null;

		/// <summary>
		///  Constructor
		/// </summary>
		public DesignNonUnitizedConstraintField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Dm.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, string alternativeFieldName) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			m_stringAlternativeFieldName = alternativeFieldName;
		}

		// DomainElementFieldBase Overrides
		public override object GetValue(int elementID)
		{
			// A true flag keeps the local value; false falls back to the alternative record, read
			// by alternative ID.
			if ((bool)SpecifyLocalPipeConstraintsField.GetValue(elementID))
			{
				return base.GetValue(elementID);
			}

			return AlternativeField.GetValue(AlternativeRecord().Alternative.Id);
		}

		public override System.Collections.IDictionary GetValues()
		{
			IHmIDToObjectDictionary specifyLocalConstraints = (IHmIDToObjectDictionary)SpecifyLocalPipeConstraintsField.GetValues();
			IHmIDToObjectDictionary localConstraints = (IHmIDToObjectDictionary)base.GetValues();

			// Only IDs in the flag dictionary appear in the result, which is sized to its count.
			IHmIDToObjectDictionary returnValueHashTable = new HmIDToObjectHashtable(specifyLocalConstraints.Count);

			{
				IHmIDToObjectDictionaryEnumerator e1 = specifyLocalConstraints.GetEnumerator();
				while (e1.MoveNext())
				{
					if ((bool)e1.Value)
					{
						returnValueHashTable.Add(e1.Int32Key, localConstraints[e1.Int32Key]);
					}
					else
					{
						// All false-flag elements read the same alternative record ID, so they
						// share its value.
						returnValueHashTable.Add(e1.Int32Key, AlternativeField.GetValue(AlternativeRecord().Alternative.Id));
					}
				}
			}
			return returnValueHashTable;
		}

		/// <summary>
		/// The flag and local reads are both limited to ids, then merged the same way as in
		/// GetValues.
		/// </summary>
		public override System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			IHmIDToObjectDictionary specifyLocalConstraints = (IHmIDToObjectDictionary)SpecifyLocalPipeConstraintsField.GetValues(ids);
			IHmIDToObjectDictionary localConstraints = (IHmIDToObjectDictionary)base.GetValues(ids);

			IHmIDToObjectDictionary returnValueHashTable = new HmIDToObjectHashtable(specifyLocalConstraints.Count);

			{
				IHmIDToObjectDictionaryEnumerator e1 = specifyLocalConstraints.GetEnumerator();
				while (e1.MoveNext())
				{
					if ((bool)e1.Value)
					{
						returnValueHashTable.Add(e1.Int32Key, localConstraints[e1.Int32Key]);
					}
					else
					{
						returnValueHashTable.Add(e1.Int32Key, AlternativeField.GetValue(AlternativeRecord().Alternative.Id));
					}
				}
			}
			return returnValueHashTable;
		}


		/// <summary>
		///  Gets the field indicating true when the local conduit constraints should be used instead of the designAlternative constraints.
		/// </summary>
		protected virtual IField SpecifyLocalPipeConstraintsField
		{
			get
			{
				if (m_fieldSpecifyLocalPipeConstraints == null)
				{
					// Cached after the first lookup for this element type.
					m_fieldSpecifyLocalPipeConstraints = this.DomainDataSet.FieldManager.DomainElementField("Design_SpecifyLocalConduitConstraint", AlternativeType.Name, DomainElementType.Name);
				}
				return m_fieldSpecifyLocalPipeConstraints;
			}
		}

		/// <summary>
		///  Gets the alternative constraints field
		/// </summary>
		protected virtual IField AlternativeField
		{
			get
			{
				if (m_fieldAlternativeField == null)
				{
					// Resolved on the system record of the alternative type, giving one value per
					// alternative.
					m_fieldAlternativeField = this.DomainDataSet.FieldManager.SystemRecordField(m_stringAlternativeFieldName, AlternativeType.Id);
				}
				return m_fieldAlternativeField;
			}
		}
	}
}
