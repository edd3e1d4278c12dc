#region Using Directives


using Syrofen.Domain;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Domain.ModelingObjects
{
   #region Class GenericCompositeNumericalEngine

   /// <summary>
   /// This class represents GenericCompositeNumericalEngine
   /// </summary>
   public sealed class GenericCompositeNumericalEngine : CompositeNumericalEngineBase
   {
      /// <summary>
      /// This is a generic numericalengine that consists of one or many childnumericalengines
      /// </summary>
      #region Constructors
      public GenericCompositeNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName)
         : base(domainDataSet, numericalEngineTypeName)
      {
      }
      #endregion

      /// <summary>
      /// Pairs this engine with a composite connection, so result calls are forwarded to whichever
      /// sub-engine GetActiveNumericalEngine picks for each scenario.
      /// </summary>
      protected override IResultDataConnection NewResultDataConnection()
      {
         return new GenericCompositeResultDataConnection(DomainDataSet, this);
      }
   }

   #endregion
}
