/*
 * Two UK regions, numbered 0 and 1 by their declaration order.
 */
namespace Syrofen.Domain.LibraryObjects
{
   public enum UKStandardLocation
   {
      EnglandAndWales,
      ScotlandAndIreland
   }
}
