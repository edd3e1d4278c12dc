/*
 * Warns when the culvert code given as the test value is not one SwmmCulvertCodeMap accepts. The
 * value is unboxed to int, so it must be a boxed int.
 */
using Syrofen.Support.User;
using Syrofen.Calculations.StormSewer.Library;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
   public class CulvertCodeValidator : Validator
   {
      private SwmmCulvertCodeMap _Map = new SwmmCulvertCodeMap();
      public CulvertCodeValidator()
         : base(MessageKeys.Culvert_CodeOutOfRange, NotificationLevel.Warning)
      {
      }

      protected override bool IsValidImpl()
      {
         return _Map.IsValidCode((int)ValidatorArgs.TestValue);
      }

      protected override IUserNotification GetNotification()
      {
         return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
      }
   }
}
