/*
 * Raises a caution unless the storm event group type is AdjustSome or AdjustAll. The test value
 * must unbox to StormEventGroupTypeEnum.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
   public class StormEventTypeValidator : Validator
   {
      public StormEventTypeValidator()
         : base(MessageKeys.OneD_StormEventType, NotificationLevel.Caution)
      {
      }

      protected override IUserNotification GetNotification()
      {
         return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
      }

      protected override bool IsValidImpl()
      {
         StormEventGroupTypeEnum type = (StormEventGroupTypeEnum)ValidatorArgs.TestValue;
         switch (type)
         {
            case StormEventGroupTypeEnum.ManualControl:
            case StormEventGroupTypeEnum.TimeSeries:
            case StormEventGroupTypeEnum.Standard:
            case StormEventGroupTypeEnum.PostInitial:
            case StormEventGroupTypeEnum.AdjustNone:
               return false;
            case StormEventGroupTypeEnum.AdjustSome:
            case StormEventGroupTypeEnum.AdjustAll:
               return true;
         }
         // Values not listed in the switch pass.
         return true;
      }
   }
}
