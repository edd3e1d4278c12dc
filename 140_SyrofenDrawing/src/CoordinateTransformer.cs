namespace Syrofen.Drawing
{
	/// <summary>
	/// The four transforms between world and device coordinates (points and distances), as the
	/// drawing control that owns the view sets them.
	/// </summary>
	public class CoordinateTransformer : ICoordinateTransformer
	{
		public TransformPoint WorldToDevice { get; set; }

		public TransformPoint DeviceToWorld { get; set; }

		public TransformPoint WorldToDeviceDistance { get; set; }

		public TransformPoint DeviceToWorldDistance { get; set; }
	}
}
