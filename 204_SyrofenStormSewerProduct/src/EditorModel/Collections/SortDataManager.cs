/*
 * Holds records that pair an element's position before and after a sort with the numeric value it
 * was sorted by. The manager collects these records in a list, and each record compares itself
 * using that value.
 */
using System;
using System.Collections;

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    public class SortDataManager
    {
        /// <summary>
        /// The count only sets the list's initial capacity; the list itself starts empty.
        /// </summary>
        public SortDataManager(int aintCount)
        {
            m_ilistData = new ArrayList(aintCount);
        }

        public int Add(SortData asortdata)
        {
            // Returns the position at which the record was stored, which equals the number of
            // records added before it.
            return List.Add(asortdata);
        }

        public int Add(int aintOldIndex, int aintNewIndex, double adoubleValue)
        {
            return Add(new SortData(aintOldIndex, aintNewIndex, adoubleValue));
        }

        public void Remove(SortData asortdata)
        {
        }

        private IList List
        {
            get {return m_ilistData;}
        }

       private IList m_ilistData;
    }

    public class SortData : System.IComparable
    {
        /// <summary>
        /// A record cannot change after construction, because all three properties are read-only.
        /// </summary>
        public SortData(int aintOldIndex, int aintNewIndex, double adoubleValue)
        {
            m_intOldIndex = aintOldIndex;
            m_intNewIndex = aintNewIndex;
            m_doubleValue = adoubleValue;
        }

        public int OldIndex
        {
            get {return m_intOldIndex;}
        }

        public int NewIndex
        {
            get {return m_intNewIndex;}
        }


        public double Value
        {
            get {return m_doubleValue;}
        }

        /// <summary>
        /// Compares this record's value against obj unboxed as a double, so obj must be a boxed
        /// double. For Value 2.5 and obj 3.0 the result is -1; for equal values it is 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            double doubleOther = (double)obj;
            if(Value < doubleOther)
                return -1;
            if(Value > doubleOther)
                return 1;
            return 0;
        }

        private int m_intOldIndex;
        private int m_intNewIndex;
        private double m_doubleValue;
    }
}
