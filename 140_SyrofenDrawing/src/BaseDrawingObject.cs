namespace Syrofen.Drawing
{
	/// <summary>
	/// The versions of the drawing object storage format at which fields were added, as the
	/// objects' Read methods test them against the version of the stream.
	/// </summary>
	internal static class BaseDrawingObject
	{
		internal enum CurrentVersion
		{
			/// <summary>
			/// Line primitives store whether they are closed.
			/// </summary>
			v6_IsClosed = 6
		}
	}
}
