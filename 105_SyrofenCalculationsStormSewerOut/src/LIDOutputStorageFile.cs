namespace Syrofen.Calculations.StormSewer.OutputReader
{
	/// <summary>
	///  The StorageFile class
	/// </summary>
	public class LIDOutputStorageFile :Syrofen.Support.Storage.BinaryStorageFileBase
	{
		#region Construction
		////****************************
		/// <summary>
		///  Constructor
		/// </summary>
		public LIDOutputStorageFile(string astringPath):base("LID Output File", astringPath)
		{
		}

		////****************************
		/// <summary>
		/// OpenRead
		/// </summary>
		public override Syrofen.Support.Storage.IStorageFileHeader OpenRead()
		{
			// The override only passes through to the base implementation.
			return base.OpenRead();
		}

		////****************************
		/// <summary>
		/// Close
		/// </summary>
		public override void Close()
		{
			// The override only passes through to the base implementation.
			base.Close ();
		}
		#endregion
	}
}
