/*
 * Chooses, per element, between the element's own stored value and the one value stored on the
 * alternative's system record, with no unit conversion on either path. The local value is used
 * only when both Design_SpecifyLocalConduitConstraint and the extra flag named in the constructor
 * are true for that element. GetValues merges bulk reads of both flag dictionaries and the local
 * values into a new object dictionary keyed by the first flag dictionary's IDs. The helper fields
 * are resolved lazily through the FieldManager and cached. The two flag getters are virtual so the
 * alternative-bound subclass can resolve them for an active alternative ID.
 */
using Syrofen.Support.Support;
using SupportLib = Syrofen.Support.Library;
using Dm = Syrofen.Domain;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Class for alternative dependent system overridden fields
	/// driven by the additional constraint field
	/// </summary>
	public class DesignNonUnitizedAdditionalConstraintField : Dm.ModelingObjects.DomainElementFieldBase
	{
		/// <summary>
		/// Cached helper fields; each stays null until its matching getter first runs.
		/// </summary>
		private IField m_fieldSpecifyLocalPipeConstraints = null;
		private IField m_fieldAdditionalConstraintField = null;
		private IField m_fieldAlternativeField = null;

		/// <summary>
		/// Names given to the constructor, used by the lazy getters to find the alternative field
		/// and the extra flag field.
		/// </summary>
		private string m_stringAlternativeFieldName = null;
		private string m_stringAdditionalConstraintFieldName = null;

		/// <summary>
		///  Constructor
		/// </summary>
		public DesignNonUnitizedAdditionalConstraintField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Dm.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, string alternativeFieldName, string additionalConstraintFieldName) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			m_stringAlternativeFieldName = alternativeFieldName;
			m_stringAdditionalConstraintFieldName = additionalConstraintFieldName;
		}

		// DomainElementFieldBase Overrides
		public override object GetValue(int elementID)
		{
			// For example, flags true and true return the local value, while true and false, or a
			// false first flag, go to the alternative record. With && the extra flag is not read
			// when the first flag is false.
			if ((bool)SpecifyLocalPipeConstraintsField.GetValue(elementID) && (bool)AdditionalConstraintField.GetValue(elementID))
			{
				return base.GetValue(elementID);
			}

			// The alternative record is read by the current alternative's ID, so the element ID
			// has no effect on this path.
			return AlternativeField.GetValue(AlternativeRecord().Alternative.Id);
		}

		public override System.Collections.IDictionary GetValues()
		{
			IHmIDToObjectDictionary specifyLocalConstraints = (IHmIDToObjectDictionary)SpecifyLocalPipeConstraintsField.GetValues();
			IHmIDToObjectDictionary additionalConstraints = (IHmIDToObjectDictionary)AdditionalConstraintField.GetValues();
			// Values stay as objects, so no cast to double and no unit handling take place.
			IHmIDToObjectDictionary localConstraints = (IHmIDToObjectDictionary)base.GetValues();

			// Output keys come from the first flag dictionary only, and its count sets the
			// capacity.
			IHmIDToObjectDictionary returnValueHashTable = new HmIDToObjectHashtable(specifyLocalConstraints.Count);

			{
				IHmIDToObjectDictionaryEnumerator e1 = specifyLocalConstraints.GetEnumerator();
				while (e1.MoveNext())
				{
					if ((bool)e1.Value && (bool)additionalConstraints[e1.Int32Key])
					{
						returnValueHashTable.Add(e1.Int32Key, localConstraints[e1.Int32Key]);
					}
					else
					{
						// Each falling-back element triggers a fresh read with the same
						// alternative ID, so they all receive the same value.
						returnValueHashTable.Add(e1.Int32Key, AlternativeField.GetValue(AlternativeRecord().Alternative.Id));
					}
				}
			}
			return returnValueHashTable;
		}

		/// <summary>
		/// The flag reads are limited to ids, so the output holds only the IDs that the first flag
		/// read returns.
		/// </summary>
		public override System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			IHmIDToObjectDictionary specifyLocalConstraints = (IHmIDToObjectDictionary)SpecifyLocalPipeConstraintsField.GetValues(ids);
			IHmIDToObjectDictionary additionalConstraints = (IHmIDToObjectDictionary)AdditionalConstraintField.GetValues(ids);
			IHmIDToObjectDictionary localConstraints = (IHmIDToObjectDictionary)base.GetValues();

			IHmIDToObjectDictionary returnValueHashTable = new HmIDToObjectHashtable(specifyLocalConstraints.Count);

			{
				IHmIDToObjectDictionaryEnumerator e1 = specifyLocalConstraints.GetEnumerator();
				while (e1.MoveNext())
				{
					if ((bool)e1.Value && (bool)additionalConstraints[e1.Int32Key])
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
		///  Gets the field indicating true when the local pipe constraints should be used instead of the designAlternative constraints.
		/// </summary>
		protected virtual IField SpecifyLocalPipeConstraintsField
		{
			get
			{
				if (m_fieldSpecifyLocalPipeConstraints == null)
				{
					// The flag field name is fixed; it is resolved for this element type and
					// cached.
					m_fieldSpecifyLocalPipeConstraints = this.DomainDataSet.FieldManager.DomainElementField("Design_SpecifyLocalConduitConstraint", AlternativeType.Name, DomainElementType.Name);
				}
				return m_fieldSpecifyLocalPipeConstraints;
			}
		}

		/// <summary>
		///  Gets the alternative constraints field
		/// </summary>
		protected IField AlternativeField
		{
			get
			{
				if (m_fieldAlternativeField == null)
				{
					// Resolved on the alternative type's system record, giving one value per
					// alternative. It is not virtual, so subclasses keep this lookup.
					m_fieldAlternativeField = this.DomainDataSet.FieldManager.SystemRecordField(m_stringAlternativeFieldName, AlternativeType.Id);
				}
				return m_fieldAlternativeField;
			}
		}

		/// <summary>
		///  Gets the field that indicates that the local pipe constraints should be used
		/// </summary>
		protected virtual IField AdditionalConstraintField
		{
			get
			{
				if (m_fieldAdditionalConstraintField == null)
				{
					// Second flag, looked up by the name supplied to the constructor.
					m_fieldAdditionalConstraintField = this.DomainDataSet.FieldManager.DomainElementField(m_stringAdditionalConstraintFieldName, AlternativeType.Name, DomainElementType.Name);
				}
				return m_fieldAdditionalConstraintField;
			}
		}

		/// <summary>
		///  String holding the name of the alternative field.
		/// </summary>
		protected string AlternativeFieldName
		{
			// Exposed so the alternative-bound subclass can resolve the same names for its active
			// alternative.
			get
			{
				return m_stringAlternativeFieldName;
			}
		}

		protected string AdditionalConstraintFieldName
		{
			get
			{
				return m_stringAdditionalConstraintFieldName;
			}
		}
	}
}
