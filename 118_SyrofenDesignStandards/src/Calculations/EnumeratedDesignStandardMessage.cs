using System;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.DesignStandards.Calculations
{
    /// <summary>
    ///    Represents the notification of a mismatch between a field value of ModelingElement 
    ///    and a design standard.
    /// </summary>
    public class EnumeratedDesignStandardMessage : DesignStandardMessageBase
    {
        #region Constructors
        
        public EnumeratedDesignStandardMessage (string designStandardLabel, NotificationLevel messageLevel, int domainElementTypeID, int elementID, string elementLabel, string targetFieldName, string targetFieldDisplayLabel, 
            string targetAlternativeName, ComparisonOperator comparisonOperator, string criterionValueString,  object elementPropertyValue) 
            :
            base (designStandardLabel, messageLevel, domainElementTypeID,elementID,elementLabel,targetFieldName,targetFieldDisplayLabel,targetAlternativeName,comparisonOperator,criterionValueString,null,elementPropertyValue)
        {
            Type = DesignStandardType.Enumerated;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates an enumerated list from the string array that is passed in.
        /// </summary>
        /// <param name="values">String array to enumerate from</param>
        /// <returns>A string representing the enumeration of the list.</returns>
        private string EnumerateList(string[] values)
        {
            // An empty array does not return early: the loop does not run and the result is an
            // empty string.
            int valuesCount = values.Length;
            // Handle empty and single item lists
            if (valuesCount == 1)
            {
                return values[0];
            }

            string enumeratedList = string.Empty;
            for (int i = 0; i < valuesCount; i++)
            {
                // Builds "a, b, c or d": commas between the earlier items, a plain space before
                // the last pair, and "or " before the final item.
                if (i == valuesCount - 1)
                {
                    enumeratedList += "or " + values[i];
                }
                else if (i == valuesCount-2)
                {
                    enumeratedList += values[i] + " ";
                }
                else
                {
                    enumeratedList += values[i] + ", ";
                }
            }

            // For Differ with two or more values the list becomes "either a or b".
            if (m_criterionComparisonOperator == ComparisonOperator.NotEqualTo && valuesCount > 1)
            {
                enumeratedList = "either " + enumeratedList;
            }

            return enumeratedList;
        }

        #endregion

        #region IUserNotification Members

        /// <summary>
        /// Gets the values of the parameters to be placed into the string defined by MessageKey
        /// </summary>
        public string[] CriterionValue
        {
            get
            {
                // Values are split on "; " with empties dropped, so "A; B; " gives A and B.
                string[] delimiters = new string[] { "; " };
                return CriterionValueString.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public override object[] Parameters
        {
            get { 
                // Two parameters: the field label and the formatted list of allowed values; the
                // element's own value is not shown.
                object[] parameters = new string[] { TargetFieldDisplayLabel, EnumerateList(CriterionValue) };
                return parameters;
            }
        }

        /// <summary>
        /// Gets the names of the working units of the parameters.
        /// </summary>
        public override Unit[] WorkingUnits
        {
            // One unit per parameter, none for either, since both are text.
            get { return new Unit[] { Unit.None, Unit.None}; }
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
                // Differ selects the "not equals" text; every other operator, including Equal,
                // selects the equals text.
                if (CriterionComparisonOperator == ComparisonOperator.NotEqualTo)
                {
                    return "DSEnumeratedMessageNotEquals";
                }
                return "DSEnumeratedMessageEquals";
            }
        }
        #endregion
    }//Class
}
