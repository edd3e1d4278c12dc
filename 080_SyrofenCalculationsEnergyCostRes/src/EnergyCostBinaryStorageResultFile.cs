/*
 * Ties a result file name to the fixed storage name "EnergyCostResults" and hands both to the
 * shared binary storage base class.
 */
using Syrofen.Support.Storage;

namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
   #region EnergyCostBinaryStorageResultFile class

   public class EnergyCostBinaryStorageResultFile : BinaryStorageFileBase
   {
      public EnergyCostBinaryStorageResultFile(string filename)
         : base("EnergyCostResults", filename)
      {
      }
   }
   #endregion
}
