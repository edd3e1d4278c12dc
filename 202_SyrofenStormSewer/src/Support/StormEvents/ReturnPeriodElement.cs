/*
 * Holds a single return period as a double that starts at 0, as one element of a list that
 * ReturnPeriodElementManager creates and exposes through its ReturnPeriod field.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.StormSewer.Support.StormEvents
{
    public class ReturnPeriodElement
    {


        private double m_doubleReturnPeriod;

        #region Constructor(s)

        public ReturnPeriodElement()
        { }

        #endregion

        #region Public Property(s)

        public double ReturnPeriod
        {
            get { return m_doubleReturnPeriod; }
            set { m_doubleReturnPeriod = value; }
        }

        #endregion
    }
}
