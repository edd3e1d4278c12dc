using System;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Respresents the new log polynomial function.
    /// </summary>
    public class IDFLogPolynomialEquationElement
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="stormEventGroupID">The storm event group ID.</param>
        /// <param name="stormEventID">Storm Event ID.</param>
        /// <param name="stormEventIdentifier">The guid associated with this storm event.</param>
        public IDFLogPolynomialEquationElement( int stormEventGroupID, int stormEventID, Guid stormEventIdentifier )
        {
            // The row id and guid cannot be changed after construction, so the element stays tied
            // to the storm event it was made for.
            m_intStormEventGroupID = stormEventGroupID;
            m_intStormEventID = stormEventID;
            m_guid = stormEventIdentifier;
        }

        /// <summary>
        /// Storm EventGroupID.
        /// </summary>
        public int StormEventGroupID
        {
            get
            {
                return m_intStormEventGroupID;
            }
        }

        /// <summary>
        /// Storm event identifier guid.
        /// </summary>
        public Guid StormEventIdentifier
        {
            // This is the key that links the element to its storm event row and to any result
            // column for that event.
            get
            {
                return m_guid;
            }
        }

        /// <summary>
        /// ID of the storm event.
        /// </summary>
        public int StormEventID
        {
            get
            {
                return m_intStormEventID;
            }
        }

        /// <summary>
        /// Return event number.
        /// </summary>
        public double ReturnEvent
        {
            // The return period value. This type does not fix its unit, so callers must keep it
            // consistent.
            get
            {
                return m_doubleReturnEvent;
            }
            set
            {
                m_doubleReturnEvent = value;
            }
        }

        /// <summary>
        /// A coefficient.
        /// </summary>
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

        /// <summary>
        /// B coefficient.
        /// </summary>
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


        /// <summary>
        /// C coefficient.
        /// </summary>
        public double CoeffC
        {
            // C and D extend the A and B coefficients; all four are kept independently with no
            // checks.
            get
            {
                return m_doubleCoeffC;
            }
            set
            {
                m_doubleCoeffC = value;
            }
        }

        /// <summary>
        /// D coefficient.
        /// </summary>
        public double CoeffD
        {
            get
            {
                return m_doubleCoeffD;
            }
            set
            {
                m_doubleCoeffD = value;
            }
        }

        #region private fields
        private int m_intStormEventGroupID;
        private Guid m_guid;
        private int m_intStormEventID;

        private double m_doubleReturnEvent;
        private double m_doubleCoeffA;
        private double m_doubleCoeffB;
        private double m_doubleCoeffC;
        private double m_doubleCoeffD;

        #endregion private fields
    }
}
