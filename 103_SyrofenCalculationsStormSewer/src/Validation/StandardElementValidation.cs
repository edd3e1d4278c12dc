using System.Collections;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer.Validation
{
        /// <summary>
        /// The element validation that the data readers use for checks that belong to no one
        /// element type (curves, tables): the common checks of ElementValidationBase as they are.
        /// </summary>
        public class StandardElementValidation : ElementValidationBase
        {
                public StandardElementValidation(int scenarioId, IList userNotifications, IModelingElementManager manager)
                        : base(scenarioId, userNotifications, manager)
                {
                }
        }
}
