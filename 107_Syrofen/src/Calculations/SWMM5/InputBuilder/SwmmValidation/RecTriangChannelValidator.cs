/*
 * Warns when a rectangular-triangle channel's triangle height is greater than its rise. The height
 * is carried as the test value and the rise as a property set at construction; the notification
 * always uses the channel element type.
 */
using System;
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
   public class RecTriangChannelValidator : Validator
   {
      public RecTriangChannelValidator()
         :base(MessageKeys.OneD_RecTriangChannel_Comparison_WithRise_TriangHeight, NotificationLevel.Warning)
      {
         //Do Nothing
      }

      private SwmmRectTriangleValidatorArgs ChanArgs
      {
         // The as-cast gives null for args of any other type, and IsValidImpl then throws
         // NullReferenceException.
         get { return ValidatorArgs as SwmmRectTriangleValidatorArgs; }
      }

      protected override Type ValidArgsType
      {
         get { return typeof(SwmmRectTriangleValidatorArgs); }
      }

      protected override IUserNotification GetNotification()
      {
         return NewUserNotificationWithNoParameters(SwmmInputBuilder.SwmmDataHelper.SWMM_ELEMENT_TYPE_CHANNEL, ValidatorArgs.ElementID);
      }

      protected override bool IsValidImpl()
      {
         // Equal values pass: height 1.5 with rise 1.5 is valid, and height 1.6 is not.
         return ChanArgs.TriangleHeight <= ChanArgs.Rise;
      }
   }

   public class SwmmRectTriangleValidatorArgs : ValidatorArgs
   {
      public SwmmRectTriangleValidatorArgs(int elementID, double triangleHeight, double rise)
         :base("RectTriangleChannelType_RectTriangleTriangleHeight", elementID, SwmmInputBuilder.SwmmDataHelper.SWMM_ELEMENT_TYPE_CHANNEL, triangleHeight)
      {
         Rise = rise;  
      }

      public double TriangleHeight
      {
         get
         {
            return (double)TestValue;
         }

      }

      public double Rise { get; private set; }
   }
}
