/*
 * Loaded link data: invert and rise at each end, a scaled length, a user-defined length with its
 * flag, slope, rise slope and a polyline.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
	public interface ILinkData : IElementData
	{
		double StartInvert { get; }

		double StopInvert { get; }

		double StartRise { get; }

		double StopRise { get; }

		double ScaledLength { get; }

		double UserDefinedLength { get; }

		bool IsUserDefinedLength { get; }

		double Slope { get; }

		double RiseSlope { get; }

		GeometryPoint[] Polyline { get; }
	}
}
