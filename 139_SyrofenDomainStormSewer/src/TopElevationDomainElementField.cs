/*
 * Computes an element's top elevation, letting a per-element boolean flag decide the source: when
 * the flag is true the value comes from the ground elevation field, otherwise from the field's own
 * stored value through the base class. Both helper fields are looked up by name on first use and
 * cached, and subclasses can override those lookups. Single-value reads test the flag for one
 * element. Bulk reads walk the flag dictionary and build a new ID-to-double table, so the result's
 * keys are exactly the IDs present in the flag values.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;


namespace Syrofen.Domain.StormSewer
{
	public class TopElevationDomainElementField : DomainElementUnitizedFieldBase
    {
        private IField m_fieldSetTopToGroundElevation;
        private IField m_fieldGroundElevation;
        
        public TopElevationDomainElementField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker )
            : base( domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker )
        {
        }

        /// <summary>
        /// Unboxes whatever GetValue returns, so it depends on both branches yielding a boxed
        /// double.
        /// </summary>
        public override double GetDoubleValue(int id)
        {
            return (double ) GetValue( id );
        }

        public override object GetValue(int elementID)
        {
            // Example: a true flag for element 7 returns element 7's ground elevation; a false
            // flag falls through to the stored top value.
            if ( ( bool ) SetTopToGroundElevation.GetValue( elementID ) )
            {
                ( ( IUnitizedField ) GroundElevationField).WorkingUnitIndex = WorkingUnitIndex;
                return ( ( IUnitizedField ) GroundElevationField ).GetDoubleValue( elementID );
            }

            return base.GetValue( elementID );
        }
        

        public override System.Collections.IDictionary GetValues()
        {
            IHmIDToObjectDictionary topToGroundDic =		(IHmIDToObjectDictionary)SetTopToGroundElevation.GetValues();
            IHmIDToObjectDictionaryEnumerator en =			topToGroundDic.GetEnumerator();

            // Sized to the flag count, since exactly one entry is added per flag entry.
            IHmIDToDoubleDictionary values =				new HmIDToDoubleHashtable(topToGroundDic.Count);
            IHmIDToDoubleDictionary topValues =				(IHmIDToDoubleDictionary)base.GetValues();

            ((IUnitizedField)GroundElevationField).WorkingUnitIndex = WorkingUnitIndex;
            IHmIDToDoubleDictionary groundValues =			(IHmIDToDoubleDictionary)GroundElevationField.GetValues();

            while (en.MoveNext())
            {
                // Example: flags {1:true, 2:false} give {1: ground[1], 2: top[2]}.
                if ((bool)en.Value == true)
                {
                    values.Add(en.Int32Key, groundValues[en.Int32Key]);
                }
                else
                {
                    values.Add(en.Int32Key, topValues[en.Int32Key]);
                }
            }
            return values;
        }

        public override System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            // Same merge as GetValues(), but the flag lookup is limited to ids, which therefore
            // fixes the keys of the result.
            IHmIDToObjectDictionary topToGroundDic =		(IHmIDToObjectDictionary)SetTopToGroundElevation.GetValues(ids);
            IHmIDToObjectDictionaryEnumerator en =			topToGroundDic.GetEnumerator();

            IHmIDToDoubleDictionary values =				new HmIDToDoubleHashtable(topToGroundDic.Count);
            IHmIDToDoubleDictionary topValues =				(IHmIDToDoubleDictionary)base.GetValues();

            ((IUnitizedField)GroundElevationField).WorkingUnitIndex = WorkingUnitIndex;
            IHmIDToDoubleDictionary groundValues =			(IHmIDToDoubleDictionary)GroundElevationField.GetValues();

            while (en.MoveNext())
            {
                if ((bool)en.Value == true)
                {
                    values.Add(en.Int32Key, groundValues[en.Int32Key]);
                }
                else
                {
                    values.Add(en.Int32Key, topValues[en.Int32Key]);
                }
            }
            return values;
        }
        
        #region Accessors

        /// <summary>
        /// Element-level lookup of the flag field, made once and cached; the alternative-bound
        /// subclass overrides this.
        /// </summary>
        protected virtual IField SetTopToGroundElevation 
        {
            get
            {
                if (m_fieldSetTopToGroundElevation == null)
                {
                    m_fieldSetTopToGroundElevation = 
                        DomainDataSet.FieldManager.DomainElementField(
                            "Physical_SetTopToGroundElevation", 
                            AlternativeType.Name, 
                            DomainElementType.Name );
                }
                return m_fieldSetTopToGroundElevation;
            }
        }
        
        protected virtual IField GroundElevationField
        {
            get
            {
                if (m_fieldGroundElevation == null)
                {
                    m_fieldGroundElevation = 
                        DomainDataSet.FieldManager.DomainElementField(
                            "Physical_GroundElevation", 
                            AlternativeType.Name, 
                            DomainElementType.Name );
                }
                return m_fieldGroundElevation;
            }
        }
        #endregion
	}
}
