/*
 * Lists electrical frequency units; Hertz, at 1, is the only member.
 */
namespace Syrofen.Support.Units
   {
   public enum ElectricalFrequencyUnit
      {
      Hertz=1
      }
   }
