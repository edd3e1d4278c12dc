/*
 * Warns when the test value's text does not name an existing file, with the source field as the
 * single message parameter. File.Exists gives false for directories and for empty or invalid
 * paths, and a null test value throws.
 */
using System.IO;
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
   public class SWMMFileExistValidator : Validator
   {
      public SWMMFileExistValidator()
         : base(MessageKeys.SWMMFileNotExist, NotificationLevel.Warning, false)
      {
      }

      protected override IUserNotification GetNotification()
      {
         return NewUserNotificationWithSingleParameter(ValidatorArgs.ElementType, ValidatorArgs.ElementID, ValidatorArgs.SourceField);
      }

      protected override bool IsValidImpl()
      {
         return File.Exists(ValidatorArgs.TestValue.ToString());
      }
   }
}
