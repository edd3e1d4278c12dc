/*
 * Pipe history length field that returns each pipe's own stored value when its
 * PipeBreak_UseLocalLengthPipeHistory flag is true, and the system-wide SystemLengthPipeHistory
 * value otherwise. The flag field and the system field are looked up once during construction.
 * Every read first copies this field's WorkingUnitIndex onto the system field, so both sources
 * report in the same unit.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class LocalLengthPipeHistoryField : DomainElementUnitizedFieldBase
    {
        protected IField m_fieldUseLocalHistoryLength;
        protected IUnitizedField m_fieldSystemHistoryLength;

        public LocalLengthPipeHistoryField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            // InitializeDependentFields is virtual and is called from this constructor, so an
            // override runs before any derived constructor body.
            InitializeDependentFields();
        }

        public override double GetDoubleValue(int id)
        {
            // The unit is copied on each read rather than only at construction, so a later change
            // of this field's unit is followed.
            SystemHistoryLengthField.WorkingUnitIndex = WorkingUnitIndex;
            if ( (bool)UseLocalHistoryLengthField.GetValue(id) )
            {
                return base.GetDoubleValue(id);
            }
            // The system value is read by this field's AlternativeID(), not by pipe id, so every
            // non-local pipe gets the same number.
            return SystemHistoryLengthField.GetDoubleValue(AlternativeID());
        }

        public override object GetValue(int elementID)
        {
            SystemHistoryLengthField.WorkingUnitIndex = WorkingUnitIndex;
            if ((bool)UseLocalHistoryLengthField.GetValue(elementID))
            {
                // In the local case this returns base.GetDoubleValue boxed as a double, not
                // base.GetValue.
                return base.GetDoubleValue(elementID);
            }
            return SystemHistoryLengthField.GetValue(AlternativeID());
        }

        public override System.Collections.IDictionary GetValues()
        {
            System.Collections.IDictionary returnDictionary = base.GetValues();
            SystemHistoryLengthField.WorkingUnitIndex = WorkingUnitIndex;
            double systemHistoryLength = SystemHistoryLengthField.GetDoubleValue(AlternativeID());
            System.Collections.IDictionary useLocalHistoryLengthValues = UseLocalHistoryLengthField.GetValues();
            // The result starts from the local values and only entries whose flag is false are
            // overwritten; a pipe missing from the flag dictionary keeps its local value. Example:
            // with flags {4: true, 9: false} and a system length of 100, pipe 4 keeps its own
            // value and pipe 9 becomes 100.
            foreach (System.Collections.DictionaryEntry de in useLocalHistoryLengthValues)
            {
                if ((bool)de.Value == false)
                {
                    returnDictionary[(int)de.Key] = systemHistoryLength;
                }
            }
            return returnDictionary;
        }

        public override System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            System.Collections.IDictionary returnDictionary = base.GetValues(ids);
            SystemHistoryLengthField.WorkingUnitIndex = WorkingUnitIndex;
            double systemHistoryLength = SystemHistoryLengthField.GetDoubleValue(AlternativeID());
            // This is the same merge as GetValues(), limited to ids for both the local values and
            // the flags.
            System.Collections.IDictionary useLocalHistoryLengthValues = UseLocalHistoryLengthField.GetValues(ids);
            foreach (System.Collections.DictionaryEntry de in useLocalHistoryLengthValues)
            {
                if ((bool)de.Value == false)
                {
                    returnDictionary[(int)de.Key] = systemHistoryLength;
                }
            }
            return returnDictionary;
        }

        protected virtual void InitializeDependentFields()
        {
            m_fieldUseLocalHistoryLength = this.DomainDataSet.FieldManager.DomainElementField("PipeBreak_UseLocalLengthPipeHistory", "PipeBreak", "IdahoPipe");
            // The as operator yields null unless the system field is an IUnitizedField, and the
            // next line relies on it being one.
            m_fieldSystemHistoryLength = this.DomainDataSet.FieldManager.SystemRecordField("SystemLengthPipeHistory", "PipeBreak") as IUnitizedField;
            SystemHistoryLengthField.WorkingUnitIndex = WorkingUnitIndex;
        }

        protected IField UseLocalHistoryLengthField
        {
            get
            {
                return m_fieldUseLocalHistoryLength;
            }
        }

        protected IUnitizedField SystemHistoryLengthField
        {
            get
            {
                return m_fieldSystemHistoryLength;
            }
        }

    }
}
