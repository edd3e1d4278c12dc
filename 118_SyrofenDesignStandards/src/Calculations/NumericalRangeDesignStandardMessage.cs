using System;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.DesignStandards.Calculations
{
    /// <summary>
    ///    Represents the notification of a violation of a from a minimum
    ///    and maximum value in the defnintion.
    /// </summary>
    public class NumericalRangeDesignStandardMessage : DesignStandardMessageBase
    {
        #region Fields

        private double[] m_criterionValue;

        #endregion

        #region Constructors

        public NumericalRangeDesignStandardMessage(string designStandardLabel, NotificationLevel messageLevel, int domainElementTypeID, int elementID, string elementLabel, string targetFieldName, string targetFieldDisplayLabel,
            string targetAlternativeName, ComparisonOperator criterionComparisonOperator, string criterionValueString, Unit criterionUnit, object elementPropertyValue)
            :
            base (designStandardLabel, messageLevel, domainElementTypeID,elementID,elementLabel,targetFieldName,targetFieldDisplayLabel,targetAlternativeName,criterionComparisonOperator,criterionValueString,criterionUnit,elementPropertyValue)
        {
            Type = DesignStandardType.Range;
        }
        #endregion

        #region IUserNotification Members

        /// <summary>
        /// Gets the values of the parameters to be placed into the string defined by MessageKey
        /// </summary>
        public double[] CriterionValue
        {
            get 
            {
                // Splits on ", ", the separator the range rule uses when it joins minimum and
                // maximum, e.g. "2, 10" gives 2 and 10.
                string[] delimiters = new string[] { ", " };
                string[] criterionValueStringArray = CriterionValueString.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                // double.Parse throws on any piece that is not a number.
                m_criterionValue = Array.ConvertAll<string, double>(criterionValueStringArray, double.Parse);
                return m_criterionValue;
            }
        }

        public override object[] Parameters
        {
            get {
                // Needs at least two criterion values, read as [0] = minimum and [1] = maximum,
                // and an element value boxed as a double, or the cast throws.
                object[] parameters = new string[] { TargetFieldDisplayLabel, ((double)m_elementPropertyValue).ToString(), CriterionValue[0].ToString(), CriterionValue[1].ToString() };
                return parameters;
            }
        }

        /// <summary>
        /// Gets the names of the working units of the parameters.
        /// </summary>
        public override Unit[] WorkingUnits
        {
            // The field label has no unit; the element value and both bounds use the criterion
            // unit.
            get { return new Unit[] { Unit.None, m_criterionUnit, m_criterionUnit, m_criterionUnit}; }
        }

        /// <summary>
        /// Gets the names of thw NumericFormatter keys used to format the numeric parameters.
        /// </summary>
        public override string[] NumericFormatterKeys
        {
            get { return null; }
        }

    #endregion

        #region IUserNotification Members

        /// <summary>
        /// Gets the message key used to retrieve the message string that will be reported back to the user.
        /// </summary>
        public override string MessageKey
        {
            get { return "DSRangeMessage"; }
        }
        #endregion
    }// Class
}
