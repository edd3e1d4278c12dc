/*
 * Lists energy-per-cubic-meter units from joules to kilowatt hours, numbered from 1.
 */
namespace Syrofen.Support.Units
{
   /// <summary> CalorificValueUnit
   /// </summary>
   public enum CalorificValueUnit 
   {
      JoulesPerCubicMeters =1,
      KiloJoulesPerCubicMeters,
      MegaJoulesPerCubicMeters,
      KiloWattHoursPerCubicMeters
   };
}
