/*
 * Provides static checks over column data held in IDictionary objects keyed by row index from 0 to
 * Count-1. Each check returns only a bool and creates no notification, so reporting is left to the
 * caller. Every comparison uses SMALLVALUE as its tolerance.
 */
#region Namespaces

using System;
using System.Collections;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;

#endregion

namespace Syrofen.Calculations.StormSewer.Validation
{
    public class StandardValidationLibrary
    {
        #region Public Constants

        /// <summary>
        /// Shared tolerance: for example, 0.00005 counts as not positive, and 5.00005 counts as
        /// equal to 5.
        /// </summary>
        public const double SMALLVALUE = .0001;

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Copies both columns into arrays and sorts them by key, carrying each value along. Each
        /// value must then exceed the previous one by at least SMALLVALUE. The row count comes from
        /// the values column, so the keys column needs at least that many rows. Example: keys
        /// {2,1,3} with values {5,4,6} sort to 4,5,6 and pass; with values {5,4,4} they sort to
        /// 4,5,4 and fail. Empty or single-row data passes.
        /// </summary>
        public static bool ValidateValuesInAscendingOrderAfterSortedByKeyColumn(
           NotificationLevel level,
           IUnitizedField keysColumnField,
           IUnitizedField valuesColumnField,
           bool shouldAllowDupeValues)
        {
            IDictionary keys = keysColumnField.GetValues();
            IDictionary valuesColumn = valuesColumnField.GetValues();

            int columnCount = valuesColumn.Count;

            double[] keysArray = new double[columnCount];
            double[] valuesArray = new double[columnCount];
            double previousValue;
            double currentValue;

            for (int i = 0; i < columnCount; i++)
            {
                keysArray[i] = (double)keys[i];
                valuesArray[i] = (double)valuesColumn[i];
            }

            Array.Sort(keysArray, valuesArray);

            keys = null;
            valuesColumn = null;

            previousValue = 0;
            currentValue = 0;

            for (int i = 0; i < columnCount; i++)
            {
                currentValue = valuesArray[i];
                if (i != 0)
                {
                    // With duplicates allowed, only an exactly equal value is skipped; a rise
                    // smaller than SMALLVALUE still fails.
                    if (shouldAllowDupeValues && currentValue == previousValue)
                    {
                        continue;
                    }
                    if (currentValue - SMALLVALUE < previousValue)
                    {
                        return false;
                    }
                }

                previousValue = currentValue;
            }
            return true;
        }

        /// <summary>
        /// Convenience overload that treats any repeated value as a failure.
        /// </summary>
        public static bool ValidateValuesInAscendingOrderAfterSortedByKeyColumn(
            NotificationLevel level,
            IUnitizedField keysColumnField,
            IUnitizedField valuesColumnField)
        {
            bool shouldAllowDupeValues = false;
            return ValidateValuesInAscendingOrderAfterSortedByKeyColumn(level, keysColumnField, valuesColumnField,
                                                                        shouldAllowDupeValues);
        }

        /// <summary>
        /// Fails at the first entry below SMALLVALUE, so zero and tiny positives fail. An empty
        /// dictionary passes.
        /// </summary>
        public static bool ValidateDataPositive(NotificationLevel level, IDictionary dataList)
        {
            int rowCount = dataList.Count;
            for (int i = 0; i < rowCount; i++)
            {
                double number = (double)dataList[i];
                if (number < SMALLVALUE)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when any entry lies strictly within SMALLVALUE of the target: a target of 5 matches
        /// 5.00005 but not 5.0002. Empty data gives false.
        /// </summary>
        public static bool ValidateColumnDataIncludesValue(NotificationLevel level, double targetValue, IDictionary columnDataList)
        {
            int rowCount = columnDataList.Count;
            for (int i = 0; i < rowCount; i++)
            {
                double number = (double)columnDataList[i];
                if (number > targetValue - SMALLVALUE &&
                    number < targetValue + SMALLVALUE)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Allows values down to -SMALLVALUE, so -0.00005 passes as zero while -0.001 fails. Empty
        /// data passes.
        /// </summary>
        public static bool ValidateDataNonNegative(NotificationLevel level, IDictionary dataList)
        {
            int rowCount = dataList.Count;
            for (int i = 0; i < rowCount; i++)
            {
                double number = (double)dataList[i];
                if (number < -SMALLVALUE)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
