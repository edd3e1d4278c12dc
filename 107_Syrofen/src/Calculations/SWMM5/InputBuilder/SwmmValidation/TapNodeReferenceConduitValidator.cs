/*
 * Warns when the ID in the test value belongs to a tap node or a conduit element, looking the type
 * up through the shared SwmmDataHelper. A null ID passes.
 */
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public class TapNodeReferenceConduitValidator : Validator
    {
        public TapNodeReferenceConduitValidator()
            : base(MessageKeys.OneD_SHI_001_HTML_MESSAGE, NotificationLevel.Warning)
        {
        }

        protected override bool IsValidImpl()
        {
            // The test value must be null or a boxed int; other types make this cast throw.
            int? conduitid = (int?)ValidatorArgs.TestValue;
            if (conduitid.HasValue)
            {
                DomainElementType conDomType = SwmmDataHelper.Instance.GetDomainElementTypeForID(conduitid.Value);
                return (conDomType != DomainElementType.TapNodeElementManager &&
                          conDomType != DomainElementType.ConduitElementManager);
            }
            else
                return true;
        }

        protected override IUserNotification GetNotification()
        {
            // Uses the literal element type 26 rather than the args' ElementType.
            return NewUserNotificationWithNoParameters(26, ValidatorArgs.ElementID);
        }
    }
}
