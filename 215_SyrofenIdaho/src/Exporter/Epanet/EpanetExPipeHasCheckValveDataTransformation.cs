/*
 * Declares a transformation whose constructor only passes the field, its attributes and the data
 * exchange to DataTransformationBase. There is no override, so every value is transformed by the
 * base class alone.
 */
#region Imports
using System.Collections;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
   /// <summary>
   /// Summary description for EpanetExPipeHasCheckValveDataTransformation.
   /// </summary>
   public class EpanetExPipeHasCheckValveDataTransformation : DataTransformationBase
   {
      public EpanetExPipeHasCheckValveDataTransformation(IField field, 
         IDictionary fieldAttributes, DataExchangeBase dataExchange) 
         : base(field, fieldAttributes, dataExchange)
      {

      }
   }//end class EpanetExPipeHasCheckValveDataTransformation
}//end namespace Syrofen.Idaho.Exporter.Epanet
