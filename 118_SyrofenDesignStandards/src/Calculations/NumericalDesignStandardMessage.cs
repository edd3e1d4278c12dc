using System;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.DesignStandards.Calculations
{
    /// <summary>
    ///    Represents the notification of a mismatch between a field value of ModelingElement 
    ///    and a numeric value in a design standard.
    /// </summary>
    public class NumericalDesignStandardMessage : DesignStandardMessageBase
    {
        #region Fields

        private double m_criterionValue;
        #endregion

        #region Constructors

        public NumericalDesignStandardMessage(string designStandardLabel, NotificationLevel messageLevel, int domainElementTypeID, int elementID, string elementLabel, string targetFieldName, string targetFieldDisplayLabel,
            string targetAlternativeName, ComparisonOperator criterionComparisonOperator, string criterionValueString, Unit criterionUnit, object elementPropertyValue)
            :
            base (designStandardLabel, messageLevel, domainElementTypeID,elementID,elementLabel,targetFieldName,targetFieldDisplayLabel,targetAlternativeName,criterionComparisonOperator,criterionValueString,criterionUnit,elementPropertyValue)
        {
            Type = DesignStandardType.Numerical;
        }

        #endregion

        #region IUserNotification Members

        /// <summary>
        /// Gets the value of the criterion
        /// </summary>
        public double CriterionValue
        {
            get 
            {
                // Parsed on every read; throws if the criterion string is not a number.
                m_criterionValue = double.Parse(CriterionValueString);
                return m_criterionValue; 
            }
        }

        public override object[] Parameters
        {
            get {
                // The element value must not be null; it and the criterion are converted to text
                // with the current culture.
                object[] parameters = new string[] { TargetFieldDisplayLabel, m_elementPropertyValue.ToString(), CriterionValue.ToString() };
                return parameters;
            }
        }

        /// <summary>
        /// Gets the names of the working units of the parameters.
        /// </summary>
        public override Unit[] WorkingUnits
        {
            // The label has no unit; the element value and the criterion share the criterion unit.
            get { return new Unit[] { Unit.None, m_criterionUnit, m_criterionUnit }; }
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
            get
            {
                switch (m_criterionComparisonOperator)
                {
                    case ComparisonOperator.GreaterThan:
                        return "DSNumericMessageGreater";
                    case ComparisonOperator.GreaterThanOrEqualTo:
                        return "DSNumericMessageGreaterOrEqual";
                    case ComparisonOperator.LessThan:
                        return "DSNumericMessageLess";
                    case ComparisonOperator.LessThanOrEqualTo:
                        return "DSNumericMessageLessOrEqual";
                    case ComparisonOperator.EqualTo:
                        return "DSNumericMessageEquals";

                    // Any operator not listed, Differ included, falls back to the not-equals text.
                    default://Differ
                        return "DSNumericMessageNotEquals";
                }
            }
        }
        #endregion
    }// Class
}
