/*
 * Warns when a conduit's invert rises from start to stop, unless dynamic wave routing is selected.
 * The args carry both inverts and the length, and compute the slope each time it is read.
 */
using System;
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
   /// <summary>
   /// Fails on an adverse slope, unless the routing method is WAVE.
   /// </summary>
   public class AdverseSlopeValidatior : Validator
   {
      public AdverseSlopeValidatior()
         : base(MessageKeys.OneD_AdverseSlope_Message, NotificationLevel.Warning)
      {
      }

      protected override Type ValidArgsType
      {
         get { return typeof(AdverseSlopeValidatorArgs); }
      }

      protected override bool IsValidImpl()
      {
         AdverseSlopeValidatorArgs argsToVailidate = AdverseSlopeArgs;

         if (argsToVailidate.SwmmRoutMethod == CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType)
         {
            return true;
         }

         // A slope of zero passes. For example, inverts 10.0 and 10.2 over length 50 give -0.004,
         // which fails.
         return argsToVailidate.Slope >= 0;
      }

      protected override IUserNotification GetNotification()
      {
         return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
      }

      private AdverseSlopeValidatorArgs AdverseSlopeArgs
      {
         // A direct cast, so args of any other type throw InvalidCastException.
         get { return (AdverseSlopeValidatorArgs)ValidatorArgs; }
      }

      public class AdverseSlopeValidatorArgs : ValidatorArgs
      {
         public double Slope
         {
            get
            {
               // A zero length reports slope 0, which passes, instead of infinity or NaN from
               // dividing by zero.
               if (Length != 0)
               {
                  return (StartInvert - StopInvert) / Length;
               }
               else
               {
                  return 0;
               }
            }
         }

         /// <summary>
         /// Passes an empty source field and a null test value to the base; every value checked
         /// sits in this class's own properties.
         /// </summary>
         public AdverseSlopeValidatorArgs(int elementID, int elementType, double startInvert, double stopInvert, double length, CivilStormDynamicEngine_SwmmRoutingMethodEnum routingMethod)
            : base(String.Empty, elementID, elementType, null)
         {
            StartInvert = startInvert;
            StopInvert = stopInvert;
            Length = length;
            SwmmRoutMethod = routingMethod;
         }

         public double StartInvert { get; set; }
         public double StopInvert { get; set; }
         public double Length { get; set; }
         public CivilStormDynamicEngine_SwmmRoutingMethodEnum SwmmRoutMethod { get; set; }
      }
   }
}
