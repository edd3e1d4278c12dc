using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
//  BEGIN HAND INSERTED USINGS CODE BLOCK
//  END HAND INSERTED USINGS CODE BLOCK

namespace Syrofen.FlowMaster.Domain.RatingElements
{
    /// <summary>
    /// This class is stores the setup settings that will be input by the user
    /// </summary>
    public class RatingTableSetupElement
    {
        #region Attributes
        #region Non-attributes
        /// <summary>
        /// Holds the id of the field the table steps through, stored as a double.
        /// </summary>
        private double m_FieldID;
        public double FieldID
        {
            get
            {
                return m_FieldID;
            }
            set
            {
                m_FieldID = value;
            }
        }

        /// <summary>
        /// The table runs from Minimum to Maximum in steps of Increment. For example, 1 to 2 in
        /// steps of 0.25 gives 5 rows. Nothing here checks that Minimum is below Maximum or that
        /// Increment is positive.
        /// </summary>
        private double m_Minimum;
        public double Minimum
        {
            get
            {
                return m_Minimum;
            }
            set
            {
                m_Minimum = value;
            }
        }


        private double m_Maximum;
        public double Maximum
        {
            get
            {
                return m_Maximum;
            }
            set
            {
                m_Maximum = value;
            }
        }

        private double m_Increment;
        public double Increment
        {
            get
            {
                return m_Increment;
            }
            set
            {
                m_Increment = value;
            }
        }

        #endregion


        #endregion

        #region CtorAndInit

        public RatingTableSetupElement()
        {
            //  BEGIN HAND INSERTED DEFAULT CTOR CODE BLOCK
            //  END HAND INSERTED DEFAULT CTOR CODE BLOCK
        }

        #endregion

        //  BEGIN HAND INSERTED CODE BLOCK
        //  END HAND INSERTED CODE BLOCK
    }
}
