/*
 * Warns when a rectangular-round channel's bottom radius is smaller than its rise or smaller than
 * half its span. The bottom radius travels as the args' test value, and rise and span as settable
 * properties.
 */
using System;
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
   public class RecRoundChannelValidator : Validator
   {
      public RecRoundChannelValidator()
         : base(MessageKeys.OneD_RecRoundChannel_Comparison_WithRise_BottomRadius, NotificationLevel.Warning)
      {
      }

      protected override IUserNotification GetNotification()
      {
         return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
      }

      private RecRoundChannelArgs ChanArgs
      {
         get { return ValidatorArgs as RecRoundChannelArgs; }
      }

      protected override Type ValidArgsType
      {
         get { return typeof(RecRoundChannelArgs); }
      }

      protected override bool IsValidImpl()
      {
         // Both conditions must hold. Radius 3, rise 2 and span 5 pass, since 3 >= 2.5; the same
         // with span 7 fails, since 3 < 3.5.
         return ChanArgs.BottomRadius >= ChanArgs.Rise &&
                ChanArgs.BottomRadius >= 0.5 * ChanArgs.Span;
      }
   }

   public class RecRoundChannelArgs : ValidatorArgs
   {
      /// <summary>
      /// The notification uses ValidatorArgs.ElementType, so it reports the literal element type
      /// given here.
      /// </summary>
      public RecRoundChannelArgs(int elementID, double bottomRadius, double rise, double span)
         : base("RectRoundChannelType_RectBottomRadius", elementID, 3, bottomRadius)
      {
         //swmmElementType 3 is channel
         Rise       = rise;
         Span       = span;
      }

      public double BottomRadius
      {
         get
         {
            return (double)TestValue;
         }
      }

      public double Rise { get; set; }

      public double Span { get; set; }
   }
}
