using System;
using System.Collections.Generic;

namespace Syrofen.SCADA.Domain.Application
{
    /// <summary>
    /// Helper class for enumerating the results of an IDataSource query for signal values.
    /// </summary>
    internal class SignalValueIterator : IDisposable
    {
        IEnumerator<ISignalValue> m_signalValueEnumerator;
        ISignalValue m_currentSignalValue;
        ISignalValue m_nextSignalValue;

        public SignalValueIterator(IEnumerable<ISignalValue> signalValueEnumerable)
        {
            m_signalValueEnumerator = signalValueEnumerable.GetEnumerator();
            // If the sequence is empty, Current after a failed MoveNext is whatever the enumerator
            // gives, and MoveNext relies on it being null.
            m_signalValueEnumerator.MoveNext();
            // Until the first seek there is no current value.
            m_currentSignalValue = SignalValue.None;
            m_nextSignalValue = m_signalValueEnumerator.Current;
        }

        public ISignalValue Current
        {
            get { return m_currentSignalValue; }
        }

        /// <summary>
        /// Does the cleanup work of an IDisposable object.
        /// </summary>
        public void Dispose()
        {
            m_signalValueEnumerator.Dispose();
            m_signalValueEnumerator = null;
        }

        /// <summary>
        /// Seeks to the closed SignalValue based on the reference dateTime, which is less than or equal to this date.
        /// </summary>
        /// <param name="referenceDateTime"></param>
        /// <returns>true - if there are more SignalValues to seek through</returns>
        public bool MoveNext(DateTime referenceDateTime)
        {
            // A null next value means nothing is left to seek.
            if (m_nextSignalValue == null)
                return false;

            // A reference time before the next value leaves Current unchanged.
            int result = DateTime.Compare(m_nextSignalValue.TimeStamp, referenceDateTime);
            if (result > 0)
                //seek complete
                return true;

            //move forward
            m_currentSignalValue = m_nextSignalValue;
            while (m_signalValueEnumerator.MoveNext())
            {
                m_nextSignalValue = m_signalValueEnumerator.Current;

                // Stops at the first value later than the reference time; values at or before it
                // become Current.
                result = DateTime.Compare(m_nextSignalValue.TimeStamp, referenceDateTime);
                if (result > 0)
                    //seek complete
                    return true;

                //seek continues
                m_currentSignalValue = m_nextSignalValue;
            }

            //this is the last SignalValue
            bool lastSignalValueLessThanReferenceDateTime = result < 0;

            // After the sequence ends, a final value earlier than the reference time counts as out
            // of range, so both Current and next become None.
            if (lastSignalValueLessThanReferenceDateTime)
            {
                //Data source will return ISignalValue.None when next signal value is
                //less than reference date time.
                m_currentSignalValue = SignalValue.None;
                m_nextSignalValue = SignalValue.None;
            }

            if (lastSignalValueLessThanReferenceDateTime)
                return false;

            // Still true when the last value is exactly at the reference time.
            return true;
        }
    }
}
