namespace Syrofen.GraphicsLibrary.Support
{
	#region I3DCamera

	/// <summary>
	/// This is the interface to a 3D frustum.
	/// </summary>
	public interface I3DCamera : ICamera, IViewVolume, ITransform
	{
	    /// <summary>
	    /// Both aspect ratios are given so the camera can be resized to fit the window without
	    /// distorting the original view.
	    /// </summary>
	    void AdjustCameraSize(double offsetX, double offsetY, double originalAspectRatio, double windowAspectRatio);
    }

	#endregion
}
