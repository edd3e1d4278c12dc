namespace Syrofen.Network.Segmentation
{
	public partial class HmiSegmentList
	{
		/// <summary>
		/// Holds no native memory: its values were copied out of the segment finder.
		/// </summary>
		private void RunFinalizer()
		{
		}
	}
}
