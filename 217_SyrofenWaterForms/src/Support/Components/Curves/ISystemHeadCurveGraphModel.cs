/*
 * Adds the index of the full-speed pump curve to a general curve graph.
 */
namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public interface ISystemHeadCurveGraphModel : IGeneralCurveGraphModel
	{
		#region Class Property

		int FullSpeedPumpCurveIndex { get;}

		#endregion
	}
}
