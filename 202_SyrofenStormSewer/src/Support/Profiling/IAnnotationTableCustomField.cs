/*
 * Exposes only a read-only NumericFormatter for a custom annotation table field.
 */
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Profiling
{
   public interface IAnnotationTableCustomField
   {
      NumericFormatter NumericFormatter { get; }
   }
}
