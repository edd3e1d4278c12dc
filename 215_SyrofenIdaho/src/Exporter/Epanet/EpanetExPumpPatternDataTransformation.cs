using System.Collections;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Exporter.Epanet
{
   /// <summary>
   /// Summary description for EpanetExPumpPatternDataTransformation.
   /// </summary>
   public class EpanetExPumpPatternDataTransformation : DataTransformationBase
   {
      /// <summary>
      /// Adds no behaviour of its own beyond DataTransformationBase.
      /// </summary>
      public EpanetExPumpPatternDataTransformation( IField field , 
         IDictionary fieldAttributes , DataExchangeBase dataExchange )
         : base( field , fieldAttributes , dataExchange )
      {}
   }//end class EpanetExPumpPatternDataTransformation
}//end namespace Syrofen.Idaho.Exporter.Epanet
