using System.Runtime.InteropServices;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IDrawStyleManager

	/// <summary>
	/// This interface gives access to aspects of drawing style control.
	/// </summary>
	public interface IDrawStyleManager
	{
		/// <summary>
		/// Controls the function of the blender combining logically the source fragment's color and the destination fragment's color or depth value.
		/// </summary>
        LogicOp LogicOp { get; set; }

		/// <summary>
		/// Enables the selected drawing style.
		/// </summary>
		bool LogicOpEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
	}

	#endregion
}
