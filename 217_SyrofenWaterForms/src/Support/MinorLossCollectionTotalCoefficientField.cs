/*
 * Computes an element's total minor loss coefficient: its quantity times the coefficient of the
 * record that its coefficient ID points to, exposed as a unitized field. GetValue reads the
 * coefficient ID and the quantity by element ID, then reads the coefficient by record ID. An
 * element with no coefficient ID gives 0.0. Unit indexes, Id, Notes, data type and Category are
 * passed through to the coefficient field, and the label is looked up in the text manager under
 * Name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support
{
    public class MinorLossCollectionTotalCoefficientField : IUnitizedField, IField
    {
        private IField m_fieldCoefficient;
        private IField m_fieldCoefficientID;
        /// <summary>
        /// This field is read by element ID and unboxed as int, so it must hold a boxed int
        /// whenever a coefficient ID is set.
        /// </summary>
        private IField m_fieldQuantity;

        public MinorLossCollectionTotalCoefficientField(ISupportElementField coefficientField,
            IField coefficientIDField,
            IField quantityField)
        {
            m_fieldCoefficient = coefficientField;
            m_fieldCoefficientID = coefficientIDField;
            m_fieldQuantity = quantityField;
        }

        #region IUnitizedField Members

        public object GetValue(int id)
        {
            object idObj = m_fieldCoefficientID.GetValue(id);

            if (idObj != null && idObj != DBNull.Value)
            {
				int intId = (int)idObj;

                // The quantity is read only when a coefficient ID exists. At that point a null or
                // DBNull quantity throws on unboxing instead of yielding 0.
                int quantity = (int)m_fieldQuantity.GetValue(id);
                double coefficient = (double)m_fieldCoefficient.GetValue(intId);

                // An int times a double gives a double, so GetDoubleValue can unbox the result.
                // For example, quantity 3 and coefficient 0.25 give 0.75.
                return quantity * coefficient;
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
            get { return m_fieldCoefficient.Id; }
        }

        public string Notes
        {
            get { return m_fieldCoefficient.Notes; }
            set { m_fieldCoefficient.Notes = value; }
        }

        public string Name
        {
            get { return "MinorLossCoefficientTotal"; }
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
            // The label text comes from the text manager keyed by Name, and the setter discards
            // any value.
            get { return Syrofen.Support.Support.TextManager.Current[Name]; }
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
