/*
 * Presents the values of another unitized field, shifted and clamped to a fixed count, so a storm
 * event curve can be read by element position. GetValue maps an element ID to an index in the
 * internal field. It skips the first internal value when the start time is zero or less, and it
 * repeats the last value past the end. The units, and the field type passed to FieldBase, come
 * from the internal field, and clones share that same internal field.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventIncrementalField : FieldBase, IUnitizedField
    {
        #region private member(s)

        private IUnitizedField  m_internalField;
        private int             m_internalCount;
        private double          m_startTime;

        #endregion

        #region Construtor(s)

        /// <summary>
        /// internalField must also implement IDomainField, because its FieldType is read for the
        /// base constructor; otherwise the cast throws InvalidCastException.
        /// </summary>
        public StormEventIncrementalField(IDomainDataSet domainDataSet,
                                          IUnitizedField internalField,
                                          int internalCount,
                                          double startTime) : base(domainDataSet, ((IDomainField)internalField).FieldType)
        {
            m_internalField = internalField;
            m_internalCount = internalCount;
            m_startTime     = startTime;
        }
        #endregion

        #region Public Property(s)

        /// <summary>
        /// Working unit index for the <see cref="StormEventIncrementalField"/>.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return InternalField.WorkingUnitIndex;
            }
            set
            {
                // Setting the unit changes the internal field itself, which any clone shares.
                InternalField.WorkingUnitIndex = value;
            }
        }


		/// <summary> 
		/// Storage unit index for the <see cref="StormEventIncrementalField"/>.
		/// </summary>
		public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return InternalField.StorageUnitIndex;
            }
        }

        #endregion

        #region Public Method(s)

        /// <summary>
        /// Example with InternalCount 4: at start time 0, ID 0 reads index 1, and IDs 3 and above
        /// read index 3. At start time 10, ID 0 reads index 0 and ID 4 reads index 3.
        /// </summary>
        public override object GetValue(int elementID)
        {
            // An empty internal field yields 0.0 for every ID.
            if (InternalCount <= 0)
            {
                return 0.0;
            }

            int index = elementID;

            if (StartTime <= 0.0)
            {
                index++;
            }

            if (index < InternalCount)
            {
                return InternalField.GetValue(index);
            }

            return InternalField.GetValue(InternalCount - 1);
        }

        /// <summary>
        /// Returns InternalCount + 1 entries keyed 0 through InternalCount. When InternalCount is
        /// positive, the last key repeats the final internal value.
        /// </summary>
        public override IDictionary GetValues()
        {
            IDictionary dictionary = new Hashtable(InternalCount + 1);

            for (int iCount = 0; iCount < InternalCount + 1; iCount++)
            {
                dictionary[iCount] = GetValue(iCount);
            }

            return dictionary;
        }

		/// <summary> 
		/// Clone method for the <see cref="StormEventIncrementalField"/>.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
        {
            return new StormEventIncrementalField(DomainDataSet, InternalField, InternalCount, StartTime);
        }
        #endregion

        #region Private Property(s)

        IUnitizedField InternalField
        {
            get { return m_internalField; }
        }

        int InternalCount
        {
            get { return m_internalCount; }
        }

        double StartTime
        {
            get { return m_startTime; }
        }

        #endregion

        #region IUnitizedField Members


        /// <summary>
        /// Unboxes GetValue's result, so the internal field's GetValue must return a boxed double.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return (Double)this.GetValue(id);
        }

        #endregion
    }
}
