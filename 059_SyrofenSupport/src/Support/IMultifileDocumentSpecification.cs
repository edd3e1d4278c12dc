/*
 * Extends a document specification with a list of the nested document specifications it groups.
 */
using System.Collections.Generic;

namespace Syrofen.Support.Support
   {
   public interface IMultifileDocumentSpecification : IDocumentSpecification
      {
      List<IDocumentSpecification> DocumentSpecifications
         {
         get;
         }
      }
   }
