/*
 * Stores a labeled IDF curve with a return event and paired time and intensity arrays, and answers
 * intensity lookups by interpolating over those arrays.
 */
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormDerivedEngine.Support.StormEvents
{
    public class IDFCurve : IIDFCurve
    {
        /// <summary>
        /// The arrays are stored without copying. Later changes made to them by the caller, or
        /// through the IDFT and IDFQ getters, alter every intensity lookup.
        /// </summary>
        public IDFCurve( string label , double returnEvent , double[] idfT , double[] idfQ )
        {
            this.m_stringLabel = label;
            this.m_doubleReturnEvent = returnEvent;
            this.m_doubleIDFT = idfT;
            this.m_doubleIDFQ = idfQ;
        }

        public double GetIntensity( double td )
        {
            double returnValue = 0;
            double out2 = 0;
            // IDFT supplies the x values and IDFQ the y values. Only the first result is returned;
            // the second one, out2, is discarded.
            Interpolator.Linear( this.IDFT , this.IDFQ , td , ref returnValue , ref out2 );
            return returnValue;
        }

        #region Getters

        public string Label
        {
            get
            {
                return this.m_stringLabel;
            }
        }

        public double ReturnEvent
        {
            get
            {
                return this.m_doubleReturnEvent;
            }
        }

        public double[] IDFT
        {
            get
            {
                return this.m_doubleIDFT;
            }
        }

        public double[] IDFQ
        {
            get
            {
                return this.m_doubleIDFQ;
            }
        }

        private string m_stringLabel;
        private double m_doubleReturnEvent;
        private double[] m_doubleIDFT;
        private double[] m_doubleIDFQ;

        #endregion
    }
}
