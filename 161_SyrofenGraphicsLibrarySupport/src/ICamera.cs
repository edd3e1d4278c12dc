using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	#region ICamera

	/// <summary>
	/// This is the interface to a camera for zooming and panning around in a scene.
	/// </summary>
	public interface ICamera : IZoom, IPan
	{
		/// <summary>
		/// The extents of the view volume.
		/// </summary>
		GeometryRectangle Extents { get; }

		/// <summary>
		/// Disables all event handlers that expect a device other than the CPU.
		/// </summary>
		bool SuppressEvents { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

		/// <summary>
		/// Triggered when the extents change.
		/// </summary>
		event EventHandler ExtentsChanged;
	}

	#endregion
}
