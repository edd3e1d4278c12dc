/*
 * Groups message keys so that one field check runs every validator registered under them in
 * SwmmValidatorLibrary.Instance. Validate combines the results with &=, which still calls each
 * validator after a failure, so every failing check can report.
 */
using System.Collections.Generic;
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public class ValidationContract
    {
        IList<MessageKeys> _MessageKeys = new List<MessageKeys>(); 

        public ValidationContract()
        {
        }

        public ValidationContract(MessageKeys key)
        {
            AddMessageKey(key);
        }

        /// <summary>
        /// A contract with no keys returns true.
        /// </summary>
        public bool Validate(int elementID, int elementType, object value, string fieldName)
        {
            bool returnVal = true;

            foreach (MessageKeys key in _MessageKeys)
            {
                returnVal &= SwmmValidatorLibrary.Instance[key].Validate(
                    elementID, elementType, value, fieldName);
            }

            return returnVal;
        }

        public void AddMessageKey(MessageKeys key)
        {
            _MessageKeys.Add(key);
        }
    }
}
