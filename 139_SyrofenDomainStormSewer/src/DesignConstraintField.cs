/*
 * Resolves a per-element design constraint value as either the element's own stored value or the
 * single value held on the alternative's system record, switching on each element's
 * Design_SpecifyLocalConduitConstraint flag. GetValue handles one element, while the two GetValues
 * overloads merge bulk reads of the flag and local values. The flag and alternative fields are
 * fetched lazily from the FieldManager and cached. The flag getter is virtual so an
 * alternative-bound subclass can resolve it for an active alternative ID, while AlternativeField
 * is not virtual. The alternative field's working unit is synced to this field's before it is
 * read.
 */
using Syrofen.Support.Support;
using SupportLib = Syrofen.Support.Library;
using Dm = Syrofen.Domain;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Class for alternative dependent system overridden fields
	/// </summary>
	public class DesignConstraintField : Dm.ModelingObjects.DomainElementUnitizedFieldBase
	{
		private IField m_fieldSpecifyLocalConstraints = null;
		private IField m_fieldAlternativeField = null;
		private string m_stringAlternativeFieldName = null;

		/// <summary>
		///  Constructor
		/// </summary>
		public DesignConstraintField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Dm.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, string alternativeFieldName) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			m_stringAlternativeFieldName = alternativeFieldName;
		}

		public override double GetDoubleValue(int id)
		{
			// Converts GetValue's working-unit result to the storage unit using this field's
			// units.
			return (double)Dm.ModelingObjects.UnitLibrary.GetValueInStorageUnit(GetValue(id), this);
		}

		// DomainElementFieldBase Overrides
		public override object GetValue(int elementID)
		{
			// A true flag keeps the element's own value; false uses the alternative record's
			// value, read by alternative ID rather than element ID.
			if ((bool)SpecifyLocalConstraintsField.GetValue(elementID))
			{
				return base.GetValue(elementID);
			}

			((IUnitizedField)AlternativeField).WorkingUnitIndex = this.WorkingUnitIndex;
			return AlternativeField.GetValue(this.AlternativeRecord().Alternative.Id);
		}

		public override System.Collections.IDictionary GetValues()
		{
			((IUnitizedField)AlternativeField).WorkingUnitIndex = this.WorkingUnitIndex;
			IHmIDToObjectDictionary specifyLocalConstraints = (IHmIDToObjectDictionary)SpecifyLocalConstraintsField.GetValues();
			IHmIDToDoubleDictionary localConstraints = (IHmIDToDoubleDictionary)base.GetValues();

			// The result is built from the flag dictionary's keys alone, so elements absent from
			// it are left out; its count sets the capacity.
			IHmIDToDoubleDictionary returnValueHashTable = SupportLib.DictionaryLibrary.NewHmIDToDoubleDictionary(specifyLocalConstraints.Count);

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
						// Every false-flag element reads the same alternative record with the same
						// ID, so they all share one value.
						returnValueHashTable.Add(e1.Int32Key, AlternativeField.GetValue(this.AlternativeRecord().Alternative.Id));
					}
				}
			}
			return returnValueHashTable;
		}

		/// <summary>
		/// Restricts the flag and local reads to ids; the alternative value is still one per
		/// alternative.
		/// </summary>
		public override System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			((IUnitizedField)AlternativeField).WorkingUnitIndex = this.WorkingUnitIndex;
			IHmIDToObjectDictionary specifyLocalConstraints = (IHmIDToObjectDictionary)SpecifyLocalConstraintsField.GetValues(ids);
			IHmIDToDoubleDictionary localConstraints = (IHmIDToDoubleDictionary)base.GetValues(ids);

			IHmIDToDoubleDictionary returnValueHashTable = SupportLib.DictionaryLibrary.NewHmIDToDoubleDictionary(specifyLocalConstraints.Count);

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
						returnValueHashTable.Add(e1.Int32Key, AlternativeField.GetValue(this.AlternativeRecord().Alternative.Id));
					}
				}
			}
			return returnValueHashTable;
		}


		/// <summary>
		///  Gets the field indicating true when the local conduit constraints should be used instead of the designAlternative constraints.
		/// </summary>
		protected virtual IField SpecifyLocalConstraintsField
		{
			get
			{
				if (m_fieldSpecifyLocalConstraints == null)
				{
					// Looked up once by field name for this domain element type, then cached in
					// the field.
					m_fieldSpecifyLocalConstraints = this.DomainDataSet.FieldManager.DomainElementField("Design_SpecifyLocalConduitConstraint", AlternativeType.Name, DomainElementType.Name);
				}
				return m_fieldSpecifyLocalConstraints;
			}
		}

		/// <summary>
		///  Gets the alternative constraints field
		/// </summary>
		protected Syrofen.Support.Support.IField AlternativeField
		{
			get
			{
				if (m_fieldAlternativeField == null)
				{
					// Keyed by the alternative type's ID, so it yields one value per alternative,
					// not per element.
					m_fieldAlternativeField = this.DomainDataSet.FieldManager.SystemRecordField(m_stringAlternativeFieldName, AlternativeType.Id);
				}
				return m_fieldAlternativeField;
			}
		}

		/// <summary>
		///  String holding the name of the alternative field.
		/// </summary>
		protected string AlternativeFieldName
		{
			// Read-only access to the constructor's name, for subclasses.
			get
			{
				return m_stringAlternativeFieldName;
			}
		}
	}
}
