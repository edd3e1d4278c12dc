/*
 * Defines two global validators that differ only in message key and level: one keyed _20104 at
 * error level, and one keyed DmwGlobalRainfall at information level.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{

    public class GlobalSwmmCatchmentsValidator : GlobalValidator
    {
        public GlobalSwmmCatchmentsValidator() : base(MessageKeys._20104,  NotificationLevel.Error)
        {
        }
    }

    public class GlobalStormEventValidator : GlobalValidator
    {
        public GlobalStormEventValidator() : base(MessageKeys.DmwGlobalRainfall, NotificationLevel.Information)
        {
        }
    }
}
