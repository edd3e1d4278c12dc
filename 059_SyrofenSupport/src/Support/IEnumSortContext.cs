/*
 * Extends a sort context with an untyped dictionary used as the enumeration mapping.
 */
using System.Collections;

namespace Syrofen.Support.Support
   {
   public interface IEnumSortContext : ISortContext
      {
      IDictionary EnumMapping { get; }
      }
   }
