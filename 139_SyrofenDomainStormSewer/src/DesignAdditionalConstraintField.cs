/*
 * Resolves a per-element design constraint value by choosing between the element's own stored
 * value and the single value held on the alternative's system record. An element uses its own
 * value only when two flags are both true: the shared Design_SpecifyLocalConduitConstraint flag
 * and the extra flag named by additionalConstraintFieldName. Otherwise it gets the
 * alternative-record value. The three helper fields are looked up lazily from the data set's
 * FieldManager and cached, and the virtual getters let the alternative-bound subclass resolve them
 * against an active alternative ID. Before any alternative-record read, its working unit index is
 * copied from this field so both sources report in one unit.
 */
using Syrofen.Support.Support;
using SupportLib = Syrofen.Support.Library;
using Dm = Syrofen.Domain;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Class for alternative dependent system overridden fields
	/// driven by the additional constraint fields
	/// </summary>
	public class DesignAdditionalConstraintField : Dm.ModelingObjects.DomainElementUnitizedFieldBase
	{
		/// <summary>
		/// Helper fields are cached by their lazy getters; null means the getter has not run yet.
		/// </summary>
		private IField m_fieldSpecifyLocalPipeConstraints = null;
		private string m_stringAlternativeFieldName = null;
		private IField m_fieldAlternativeField = null;

		/// <summary>
		/// Name given to the constructor; it resolves the second flag, which must also be true for
		/// the local value to win.
		/// </summary>
		private string m_stringAdditionalConstraintFieldName = null;
		private IField m_fieldAdditionalConstraintField = null;

		/// <summary>
		///  Constructor
		/// </summary>
		public DesignAdditionalConstraintField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Dm.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, string alternativeFieldName, string additionalConstraintFieldName) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			m_stringAlternativeFieldName = alternativeFieldName;
			m_stringAdditionalConstraintFieldName = additionalConstraintFieldName;
		}

		// IField
		public override double GetDoubleValue(int id)
		{
			// GetValue returns a value in this field's working unit, because the alternative field
			// is synced to it. The result is then converted to the storage unit using this field's
			// units before being returned as a double.
			return (double)Dm.ModelingObjects.UnitLibrary.GetValueInStorageUnit(GetValue(id), this);
		}

		// DomainElementFieldBase Overrides
		public override object GetValue(int elementID)
		{
			// Both flags must be true to use the local value. For example, flags true and false
			// send the element to the alternative record, and with && the extra flag is not read
			// at all when the first flag is false.
			if ((bool)SpecifyLocalPipeConstraintsField.GetValue(elementID) && (bool)AdditionalConstraintField.GetValue(elementID))
			{
				return base.GetValue(elementID);
			}

			((IUnitizedField)AlternativeField).WorkingUnitIndex = this.WorkingUnitIndex;
			// Every fallback element reads the same system record, keyed by the current
			// alternative's ID rather than by the element ID.
			return AlternativeField.GetValue(this.AlternativeRecord().Alternative.Id);
		}

		public override System.Collections.IDictionary GetValues()
		{
			((IUnitizedField)AlternativeField).WorkingUnitIndex = this.WorkingUnitIndex;
			IHmIDToObjectDictionary specifyLocalConstraints = (IHmIDToObjectDictionary)SpecifyLocalPipeConstraintsField.GetValues();
			IHmIDToObjectDictionary additionalConstraints = (IHmIDToObjectDictionary)AdditionalConstraintField.GetValues();
			// The three dictionaries are read in bulk once, then merged per key instead of calling
			// GetValue for each element.
			IHmIDToDoubleDictionary localConstraints = (IHmIDToDoubleDictionary)base.GetValues();

			// Keys come only from the first flag dictionary, so an element missing from it does
			// not appear in the result; its count sets the capacity.
			IHmIDToDoubleDictionary returnValueHashTable = new HmIDToDoubleHashtable(specifyLocalConstraints.Count);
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
						// Each fallback re-reads the alternative record with the same alternative
						// ID, so all fallback elements get the same value.
						returnValueHashTable.Add(e1.Int32Key, AlternativeField.GetValue(this.AlternativeRecord().Alternative.Id));
					}
				}
			}
			return returnValueHashTable;
		}

		/// <summary>
		/// Same merge as GetValues, with all three bulk reads limited to the given IDs.
		/// </summary>
		public override System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			((IUnitizedField)AlternativeField).WorkingUnitIndex = this.WorkingUnitIndex;
			IHmIDToObjectDictionary specifyLocalConstraints = (IHmIDToObjectDictionary)SpecifyLocalPipeConstraintsField.GetValues(ids);
			IHmIDToObjectDictionary additionalConstraints = (IHmIDToObjectDictionary)AdditionalConstraintField.GetValues(ids);
			IHmIDToDoubleDictionary localConstraints = (IHmIDToDoubleDictionary)base.GetValues(ids);

			IHmIDToDoubleDictionary returnValueHashTable = new HmIDToDoubleHashtable(specifyLocalConstraints.Count);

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
						returnValueHashTable.Add(e1.Int32Key, AlternativeField.GetValue(this.AlternativeRecord().Alternative.Id));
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
					// The flag field name is fixed here; only the additional flag's name comes
					// from the constructor.
					m_fieldSpecifyLocalPipeConstraints = this.DomainDataSet.FieldManager.DomainElementField("Design_SpecifyLocalConduitConstraint", AlternativeType.Name, this.DomainElementType.Name);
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
					// Resolved from the system record of the alternative type rather than from a
					// domain element type, so it holds one value per alternative.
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
			// Exposed so subclasses can resolve the same named fields against an active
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
