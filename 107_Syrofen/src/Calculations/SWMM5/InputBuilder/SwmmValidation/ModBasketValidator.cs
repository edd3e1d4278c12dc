/*
 * Warns when a channel's rise is less than half its span. The args carry span as the test value
 * and rise as its own property, and the notification always uses the channel element type.
 */
using System;
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
   public class ModBasketValidator : Validator
   {

      public ModBasketValidator()
         :base(MessageKeys.OneD_ModBasketChannel_Comparison_WithRise_Span, NotificationLevel.Warning)
      {
         //Do Nothing
      }

      private ModBasketValidatorArgs ChanArgs
      {
         // The as-cast gives null for args of any other type, and IsValidImpl then throws
         // NullReferenceException.
         get { return ValidatorArgs as ModBasketValidatorArgs; }
      }

      protected override Type ValidArgsType
      {
         get { return typeof(ModBasketValidatorArgs); }
      }

      protected override IUserNotification GetNotification()
      {
         return NewUserNotificationWithNoParameters(SwmmInputBuilder.SwmmDataHelper.SWMM_ELEMENT_TYPE_CHANNEL, ValidatorArgs.ElementID);
      }

      protected override bool IsValidImpl()
      {
         // For example, span 4.0 needs a rise of at least 2.0, so a rise of 1.9 fails.
         return ChanArgs.Rise >= 0.5 * ChanArgs.Span;
      }
   }

   public class ModBasketValidatorArgs : ValidatorArgs
   {
      public ModBasketValidatorArgs(int elementID, double span, double rise)
         : base("RectTriangleChannelType_RectTriangleTriangleHeight", elementID, SwmmInputBuilder.SwmmDataHelper.SWMM_ELEMENT_TYPE_CHANNEL, span)
      {
         Rise = rise;
      }

      public double Span
      {
         get
         {
            // The constructor boxes a double here, so the unboxing cast matches.
            return (double)TestValue;
         }

      }

      public double Rise { get; private set; }
   }
}
