/*
 * Kinds of storage chamber, each set to an explicit integer from 0 to 4.
 */
namespace Syrofen.Domain.LibraryObjects
{
   public enum StorageChamberType
   {
      CircularPipeStorage = 0,
      BoxPipeStorage = 1,
      LevelWidthStorage = 2,
      ArchPipeStorage = 3,
      VolumePerLengthStorage = 4
   }
}
