/*
 * Supplies the concrete, sealed result-record broker that GenericCompositeResultDataConnection
 * creates; every query comes unchanged from CompositeResultRecordDataBrokerBase, which routes it
 * to the active child engine's broker.
 */
#region Using Directives


using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;


#endregion

namespace Syrofen.Domain.ModelingObjects
{
   #region Class GenericCompositeResultRecordDataBroker

   /// <summary>
   /// This class represents GenericCompositeResultRecordDataBroker
   /// </summary>
   public sealed class GenericCompositeResultRecordDataBroker : CompositeResultRecordDataBrokerBase
   {
      #region Constructors
      /// <summary>
      /// Adds no state; the connection and record type name go straight to the base.
      /// </summary>
      public GenericCompositeResultRecordDataBroker(CompositeResultDataConnectionBase resultDataConnection, string resultRecordTypeName)
         : base(resultDataConnection, resultRecordTypeName)
      {
      }
      #endregion
   }

   #endregion
}
