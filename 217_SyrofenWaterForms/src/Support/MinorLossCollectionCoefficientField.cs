/*
 * Presents a per-element minor loss coefficient as a unitized field by reading through a lookup.
 * The coefficient ID field maps an element ID to a coefficient record ID, and the coefficient
 * field is then read at that record. Elements with no coefficient ID read as 0.0. Unit indexes,
 * Id, Notes, data type and Category are passed through to the coefficient field, while Name and
 * Label are fixed here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support
{
    public class MinorLossCollectionCoefficientField : IUnitizedField, IField
    {
        /// <summary>
        /// This field is read by coefficient record ID. The unit members cast it to IUnitizedField,
        /// so a field without that interface makes them throw InvalidCastException.
        /// </summary>
        private IField m_fieldCoefficient;
        /// <summary>
        /// This field is read by element ID. Its value is the coefficient record ID and must be a
        /// boxed int when present.
        /// </summary>
        private IField m_fieldCoefficientID;

        public MinorLossCollectionCoefficientField(ISupportElementField coefficientField, IField coefficientIDField)
        {
            m_fieldCoefficient = coefficientField;
            m_fieldCoefficientID = coefficientIDField;
        }

        #region IUnitizedField Members

        public object GetValue(int id)
        {
            object idObj = m_fieldCoefficientID.GetValue(id);

            // Null and DBNull both mean no coefficient is assigned, so the element gets 0.0. For
            // example, element 12 with coefficient ID 5 returns the coefficient field's value for
            // record 5.
            if (idObj != null && idObj != DBNull.Value)
            {
				int intId = (int)idObj;

				return m_fieldCoefficient.GetValue(intId);
            }
            else
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Tells the origin of the double property values.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return ((IUnitizedField)m_fieldCoefficient).WorkingUnitIndex;
            }
            set
            {
                ((IUnitizedField)m_fieldCoefficient).WorkingUnitIndex = value;
            }
        }
        
        public double GetDoubleValue(int id)
        {
            // Unboxing to double throws if the coefficient field returns any other boxed type,
            // such as float or decimal.
            return (double)GetValue(id);
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return ((IUnitizedField)m_fieldCoefficient).StorageUnitIndex; }
        }

        public IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids)
        {
            return null;
        }

        public IDictionary GetValues()
        {
            return null;
        }

        #endregion

        #region IField Members

        public int Id
        {
            get { return m_fieldCoefficient.Id ; }
        }

        public string Notes
        {
            get { return m_fieldCoefficient.Notes; }
            set { m_fieldCoefficient.Notes = value; }
        }

        public string Name
        {
            get { return "HmiMinorLossCoefficient"; }
        }

        /// <summary>
        /// Gets the underlying <see cref="Syrofen.Support.Support.FieldDataType"/>.
        /// this is basically always double
        /// </summary>
        public Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get { return m_fieldCoefficient.FieldDataType; }
        }

        public string Label
        {
            get { return Syrofen.Support.Support.TextManager.Current["KEach"]; }
            set { }
        }

        public string Category
        {
            get { return m_fieldCoefficient.Category; }
            set { m_fieldCoefficient.Category = value; }
        }

        #endregion
    }
}
