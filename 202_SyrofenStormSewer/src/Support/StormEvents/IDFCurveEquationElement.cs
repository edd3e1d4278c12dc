using System;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// A element within a IDFCurveEquationCollection.  Each element corresponds to
    /// a row in the generic collection in the commit object and contains data for
    /// any components of the tree.
    /// </summary>
    public class IDFCurveEquationElement
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="stormEventGroupID">The storm event group ID.</param>
        /// <param name="stormEventID">The storm event ID.</param>
        /// <param name="guid">The guid associated with this storm event.</param>
        public IDFCurveEquationElement(int stormEventGroupID, int stormEventID, Guid guid)
        {
            // The row id and guid are fixed once built. Only the return event and coefficients can
            // change.
            m_intStormEventGroupID = stormEventGroupID;
            m_intStormEventID = stormEventID;
            m_guid = guid;
        }

        /// <value>The storm event group ID of the storm event.</value>
        public int StormEventGroupID
        {
            get
            {
                return m_intStormEventGroupID;
            }
        }

        /// <value>The storm event ID.</value>
        public int StormEventID
        {
            get
            {
                return m_intStormEventID;
            }
        }

        /// <summary>
        /// Identifies the storm event across saves. The results table keys its intensity column by
        /// this guid.
        /// </summary>
        public Guid StormEventIdentifier
        {
            get
            {
                return m_guid;
            }
        }

        /// <value>Return event number.</value>
        public double ReturnEvent
        {
            // Stored in years when loaded or committed; NeweturnEventInsert compares against it in
            // years.
            get
            {
                return m_doubleReturnEvent;
            }
            set
            {
                m_doubleReturnEvent = value;
            }
        }

        /// <value>A coefficient.</value>
        public double CoeffA
        {
            get
            {
                return m_doubleCoeffA;
            }
            set
            {
                m_doubleCoeffA = value;
            }
        }


        /// <value>B coefficient.</value>
        public double CoeffB
        {
            get
            {
                return m_doubleCoeffB;
            }
            set
            {
                m_doubleCoeffB = value;
            }
        }

        /// <value>N exponent.</value>
        public double ExpoN
        {
            get
            {
                return m_doubleExpoN;
            }
            set
            {
                m_doubleExpoN = value;
            }
        }

        #region private fields
        private int m_intStormEventGroupID;
        private int m_intStormEventID;
        private Guid m_guid;

        private double m_doubleReturnEvent;
        private double m_doubleCoeffA;
        private double m_doubleCoeffB;
        private double m_doubleExpoN;

        #endregion private fields
    }
}
