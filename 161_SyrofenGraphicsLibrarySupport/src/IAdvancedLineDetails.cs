using System.Runtime.InteropServices;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IAdvancedLineDetails

	/// <summary>
	/// This is the advanced interface to the OpenGL line options.
	/// </summary>
	public interface IAdvancedLineDetails
	{
	    /// <summary>
	    /// The factor repeats each bit of the 16-bit pattern, as in OpenGL line stipple.
	    /// </summary>
	    void GetLineStipplePattern(out int factor, out ushort pattern);
	    void SetLineStipplePattern(int factor, ushort pattern);
	    /// <summary>
	    /// The booleans are marshalled as one byte for the native side.
	    /// </summary>
	    bool LineStipple { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
		bool LineAntialiasing { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
	}

	#endregion
}
