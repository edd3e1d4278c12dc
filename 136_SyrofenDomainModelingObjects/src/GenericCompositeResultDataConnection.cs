#region Using Directives


using Syrofen.Support.Support;

using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

#endregion

namespace Syrofen.Domain.ModelingObjects
{
   #region Class GenericCompositeResultDataConnection

   /// <summary>
   /// This class represents GenericCompositeResultDataConnection
   /// </summary>
   public sealed class GenericCompositeResultDataConnection : CompositeResultDataConnectionBase
   {
      /// <summary>
      /// result database that is a combination of one or more result databases.
      /// </summary>
      #region Constructors
      public GenericCompositeResultDataConnection(IDomainDataSet domainDataSet, CompositeNumericalEngineBase numericalEngine)
         : base(domainDataSet, numericalEngine)
      {
      }
      #endregion

      /// <summary>
      /// Each record type gets a composite broker bound to this connection, so its reads are
      /// redirected per scenario to the same record type on the active sub-engine.
      /// </summary>
      protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
      {
         return new GenericCompositeResultRecordDataBroker(this, resultRecordTypeName);
      }
   }

   #endregion
}
