/*
 * Lists mass-per-area units numbered from 1, from pounds per acre to micrograms per square
 * centimeter.
 */
namespace Syrofen.Support.Units
   {
   public enum MassPerAreaUnit
      {
      PoundsPerAcre=1,
      KilogramsPerHectare,
      MilligramsPerSquareFeet,
      MicrogramsPerSquareFeet,
      MilligramsPerSquareMeter,
      MicrogramsPerSquareMeter,
      MilligramsPerSquareCentimeter,
      MicrogramsPerSquareCentimeter
      }
   }
