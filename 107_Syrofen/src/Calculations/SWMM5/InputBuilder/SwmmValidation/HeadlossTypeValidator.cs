/*
 * Raises a caution unless the conduit's headloss method is one of three accepted types. The test
 * value must unbox to HeadlossMethodType.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
   class HeadlossTypeValidator : Validator
   {
      public HeadlossTypeValidator()
         : base(MessageKeys.OneD_Conduit_HeadlossMethodType, NotificationLevel.Caution)
      {
      }

      protected override bool IsValidImpl()
      {
         Domain.StormSewer.HeadlossMethodType type = (Domain.StormSewer.HeadlossMethodType)ValidatorArgs.TestValue;

         switch (type)
         {
            case Domain.StormSewer.HeadlossMethodType.AllUserDefined:
            case Domain.StormSewer.HeadlossMethodType.MinorLossesOnly:
            case Domain.StormSewer.HeadlossMethodType.LocalHeadlossMethod:
               return true;
         }

         // Every other method type falls through to here, including values outside the enum.
         return false;
      }

      protected override IUserNotification GetNotification()
      {
         return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
      }
   }
}
