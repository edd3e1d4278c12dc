/*
 * Works out a rim elevation for each element. A per-element boolean flag chooses the source: when
 * it is set, the value is the element's ground elevation, read in this field's working unit;
 * otherwise it is the rim value stored through the base field. RimElevationDomainElementField
 * looks up the flag field and the ground elevation field on first use, caches them, and merges
 * them with the base values in GetValue and GetValues. RimElevationAlternativeField does the same
 * for one alternative and passes its active alternative id on to both helper fields. Each lookup
 * turns the field manager's UseStandardField switch on, then turns it off in a finally block, so
 * the switch is cleared even when the lookup throws.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Alternative-bound variant: the record and both helper fields are resolved for
    /// ActiveAlternativeID rather than at the domain-element level.
    /// </summary>
    public class RimElevationAlternativeField : RimElevationDomainElementField, IAlternativeField
    {
        #region Private variables

        /// <summary>
        /// Id of the alternative that is read; it stays 0 until the property is assigned.
        /// </summary>
        private int m_intActiveAlternativeID;

        #endregion

        #region Constructor

        public RimElevationAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        #endregion

        #region ISupportsAlternativeRecord Members
        public override IAlternativeRecord AlternativeRecord()
        {
            // Finds the alternative by the active id in the manager for this field's alternative
            // type, then returns that alternative's record for this element type.
            return ((IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(this.ActiveAlternativeID)).AlternativeRecord(DomainElementType.Id);
        }
        #endregion

        #region IAlternativeField Members

        public int ActiveAlternativeID
        {
            get { return m_intActiveAlternativeID; }
            set
            {
                // Stored before the helper properties are read, so that if this is their first
                // access the lazy getters already build them for the new id. Both helpers must
                // implement IAlternativeField, or the casts below throw.
                m_intActiveAlternativeID = value;
                ((IAlternativeField)this.SetRimToGroundElevationField).ActiveAlternativeID = value;
                ((IAlternativeField)this.GroundElevationField).ActiveAlternativeID = value;
            }
        }
        #endregion
        
        #region DomainElementUnitizedFieldBase Overrides

        protected override IField GetSetRimToGroundField()
        {
            try
            {
                ((StormSewerFieldManager)(DomainDataSet.FieldManager)).UseStandardField = true;
                // Requests an alternative field bound to the current ActiveAlternativeID. Later id
                // changes reach the cached field only through the ActiveAlternativeID setter.
                return DomainDataSet.FieldManager.AlternativeField("Physical_SetRimToGroundElevation", this.AlternativeType.Id, this.DomainElementType.Id, ActiveAlternativeID);
            }
            finally
            {
                ((StormSewerFieldManager)(DomainDataSet.FieldManager)).UseStandardField = false;
            }
        }

        protected override IField GetGroundElevationField()
        {
            try
            {
                ((StormSewerFieldManager)(DomainDataSet.FieldManager)).UseStandardField = true;
                return DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", this.AlternativeType.Id, this.DomainElementType.Id, ActiveAlternativeID);
            }
            finally
            {
                ((StormSewerFieldManager)(DomainDataSet.FieldManager)).UseStandardField = false;
            }
        }

        #endregion
    }

    public class RimElevationDomainElementField : DomainElementUnitizedFieldBase
    {
        #region Private variables

        /// <summary>
        /// Cached helper fields, null until first read through their properties and never cleared
        /// afterwards.
        /// </summary>
        private IField m_setRimToGroundElevationField;
        private IField m_groundElevationField;
        
        #endregion

        #region Constructor

        public RimElevationDomainElementField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            :base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        { 
        }

        #endregion

        #region DomainElementUnitizedFieldBase Overrides

        public override double GetDoubleValue(int id)
        {
            // Unboxes the result, so both branches of GetValue must return a boxed double.
            return (Double)GetValue(id);
        }

        public override object GetValue(int elementID)
        {
            // The flag value is unboxed directly, so a null or non-bool value throws. Example:
            // with the flag true for element 7, the result is element 7's ground elevation; with
            // it false, it is the stored rim value.
            if ((bool)SetRimToGroundElevationField.GetValue(elementID))
            {
                ((IUnitizedField)GroundElevationField).WorkingUnitIndex = base.WorkingUnitIndex;
                return ((IUnitizedField)GroundElevationField).GetDoubleValue(elementID);
            }

            return base.GetValue(elementID);
        }

        public override IDictionary GetValues()
        {
            // The keys of the result come only from the flag dictionary; an element without a flag
            // entry is left out even if it has a rim value.
            IHmIDToObjectDictionary setToGroundDictionary = (IHmIDToObjectDictionary)SetRimToGroundElevationField.GetValues();

            IHmIDToObjectDictionaryEnumerator nameDicEnumerator = setToGroundDictionary.GetEnumerator();
            IHmIDToDoubleDictionary rimElevDict = new HmIDToDoubleHashtable(setToGroundDictionary.Count);

            // Both source dictionaries are read in full before the loop, and each id then takes
            // its value from exactly one of them. Example: flags {1: true, 2: false} give {1:
            // ground[1], 2: rim[2]}.
            IHmIDToDoubleDictionary commonRimElevationDictionary = (IHmIDToDoubleDictionary)base.GetValues();
                        
            ((IUnitizedField)GroundElevationField).WorkingUnitIndex = base.WorkingUnitIndex;
            IHmIDToDoubleDictionary groundElevationDictionary = (IHmIDToDoubleDictionary)GroundElevationField.GetValues();

            while (nameDicEnumerator.MoveNext())
            {
                if ((bool)nameDicEnumerator.Value)
                {
                    rimElevDict.Add(nameDicEnumerator.Int32Key, groundElevationDictionary[nameDicEnumerator.Int32Key]);
                }
                else
                {
                    rimElevDict.Add(nameDicEnumerator.Int32Key, commonRimElevationDictionary[nameDicEnumerator.Int32Key]);
                }
            }

            return rimElevDict;
        }

        /// <summary>
        /// Same merge as GetValues(), limited to the given ids for all three reads.
        /// </summary>
        public override IDictionary GetValues(HmIDCollection ids)
        {
            IHmIDToObjectDictionary setToGroundDictionary = (IHmIDToObjectDictionary)this.SetRimToGroundElevationField.GetValues(ids);

            IHmIDToObjectDictionaryEnumerator nameDicEnumerator = setToGroundDictionary.GetEnumerator();
            IHmIDToDoubleDictionary rimElevDict = new HmIDToDoubleHashtable(setToGroundDictionary.Count);

            IHmIDToDoubleDictionary commonRimElevationDictionary = (IHmIDToDoubleDictionary)base.GetValues(ids);
            ((IUnitizedField)GroundElevationField).WorkingUnitIndex = base.WorkingUnitIndex;
            IHmIDToDoubleDictionary groundElevationDictionary = (IHmIDToDoubleDictionary)GroundElevationField.GetValues(ids);

            while (nameDicEnumerator.MoveNext())
            {
                if ((bool)nameDicEnumerator.Value)
                {
                    rimElevDict.Add(nameDicEnumerator.Int32Key, groundElevationDictionary[nameDicEnumerator.Int32Key]);
                }
                else
                {
                    rimElevDict.Add(nameDicEnumerator.Int32Key, commonRimElevationDictionary[nameDicEnumerator.Int32Key]);
                }
            }

            return rimElevDict;
        }               

        protected virtual IField GetSetRimToGroundField()
        {
            // Looks up the domain-element (non-alternative) flag field; the alternative subclass
            // overrides this. The finally block clears UseStandardField even if the lookup fails.
            try
            {
                ((StormSewerFieldManager)(DomainDataSet.FieldManager)).UseStandardField = true;
                return DomainDataSet.FieldManager.DomainElementField("Physical_SetRimToGroundElevation", this.AlternativeType.Id, this.DomainElementType.Id);
            }
            finally
            {
                ((StormSewerFieldManager)(DomainDataSet.FieldManager)).UseStandardField = false;
            }
        }

        protected virtual IField GetGroundElevationField()
        {
            try
            {
                ((StormSewerFieldManager)(DomainDataSet.FieldManager)).UseStandardField = true;
                return DomainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", this.AlternativeType.Id, this.DomainElementType.Id);
            }
            finally
            {
                ((StormSewerFieldManager)(DomainDataSet.FieldManager)).UseStandardField = false;
            }
        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// Lazily calls the virtual factory once and keeps the result. In the alternative subclass,
        /// the id used is whatever ActiveAlternativeID holds at that first access.
        /// </summary>
        protected IField SetRimToGroundElevationField
        {
            get 
            {
                if (m_setRimToGroundElevationField == null)
                {
                    m_setRimToGroundElevationField = GetSetRimToGroundField(); 
                }

                return m_setRimToGroundElevationField;
            }
        }

        protected IField GroundElevationField
        {
            get
            {
                if (m_groundElevationField == null)
                {
                    m_groundElevationField = GetGroundElevationField();
                }

                return m_groundElevationField;
            }
        }

        /// <summary>
        /// The as-cast yields null if the ground field does not implement IUnitizedField.
        /// </summary>
        protected IUnitizedField GroundElevationUnitizedField
        {
            get { return GroundElevationField as IUnitizedField; }
        }

        /// <summary>
        /// Null when the ground field is not an IEditField.
        /// </summary>
        protected IEditField GroundElevationEditableField
        {
            get { return GroundElevationField as IEditField; }
        }

        #endregion
    }
}
