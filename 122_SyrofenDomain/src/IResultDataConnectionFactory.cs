/*
 * Creates a result data connection bound to a domain data set and a numerical engine.
 */
using System.Data.Common;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Result Connection object interface.
   /// </summary>
   public interface IResultDataConnectionFactory
   {
      IResultDataConnection NewResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine);
   }
}
