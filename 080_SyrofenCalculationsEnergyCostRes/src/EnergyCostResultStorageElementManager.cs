/*
 * Passes a storage file to StorageManagerBase; the energy-cost reader-writers cast their storage
 * manager to this type.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
	using Syrofen.Support.Storage;

	public class EnergyCostResultStorageElementManager : StorageManagerBase
	{
		#region Constructors
		public EnergyCostResultStorageElementManager(IStorageFile storageFile) : base(storageFile)
		{
		}
		#endregion
	}
}
