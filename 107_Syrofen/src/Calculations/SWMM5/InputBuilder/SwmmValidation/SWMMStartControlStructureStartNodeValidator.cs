/*
 * Checks the start node of a control structure link when dynamic wave routing is not selected.
 * That node must be a pond, or a node whose target has type IdahoJunctionElementManager. The args
 * carry the start node as the test value and the routing method as a property.
 */
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Domain;
using Syrofen.Support.User;
using System;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
   public class SWMMStartControlStructureStartNodeValidator : Validator
   {
      public SWMMStartControlStructureStartNodeValidator()
         : base(MessageKeys.OneD_Swmm5_StartInvalidFor_Control, NotificationLevel.Warning, false)
      {
      }

      protected override IUserNotification GetNotification()
      {
         return NewUserNotificationWithNoParameters(ValidatorArgs.ElementType, ValidatorArgs.ElementID);
      }

      protected override bool IsValidImpl()
      {
         if (StartConduitArgs.SwmmRouteMethod == CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType)
         {
            return true;
         }

         var startNode = StartConduitArgs.StartNode;

         // HasATarget short-circuits the target lookup, so a node without a target passes only as
         // a pond. The start node must not be null, and its target ID must resolve in the shared
         // map.
         return (startNode.DomType == DomainElementType.PondElementManager ||
                 (startNode.HasATarget && (startNode.GetTargetNode().DomType == DomainElementType.IdahoJunctionElementManager))
                );
      }

      private SWMMStartConduitControlStructureValidatorArgs StartConduitArgs
      {
         // A direct cast, so args of any other type throw InvalidCastException.
         get { return ((SWMMStartConduitControlStructureValidatorArgs)ValidatorArgs); }
      }
      
      protected override Type ValidArgsType
      {
         get { return typeof(SWMMStartConduitControlStructureValidatorArgs); }
      }
   }

   public class SWMMStartConduitControlStructureValidatorArgs : ValidatorArgs
   {
      public SWMMStartConduitControlStructureValidatorArgs(int elementID, int elementType, NetworkNode startNode, CivilStormDynamicEngine_SwmmRoutingMethodEnum routeMethod)
         :base(string.Empty, elementID, elementType, startNode)
      {
         SwmmRouteMethod = routeMethod;
      }

      public CivilStormDynamicEngine_SwmmRoutingMethodEnum SwmmRouteMethod { get; private set; }

      public NetworkNode StartNode
      {
         get { return (NetworkNode)TestValue; }
      }
   }
}
