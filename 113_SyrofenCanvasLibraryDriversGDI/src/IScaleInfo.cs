using System.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Drivers.GDI
{
	/// <summary>
	/// Implementations return a per-axis factor as a GeometryPoint, so text can be scaled
	/// differently in X and Y for the given font.
	/// </summary>
	public interface IScaleInfo
	{
		/// <summary>
		/// This method retrieves the model scale factor for scaling basic text depending on
		/// what model space you are using
		/// </summary>
		/// <param name="font">The font used for scaling</param>
		/// <returns>This is the model scale factor</returns>
		GeometryPoint GetBaseScaleForFont(Font font);
	}
}
