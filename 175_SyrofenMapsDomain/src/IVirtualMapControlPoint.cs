using Syrofen.Support.Support;

namespace Syrofen.Maps.Domain
{
	/// <summary>
	/// One pairing of a longitude/latitude with a drawing point. Several of these tie the drawing
	/// to the map.
	/// </summary>
	public interface IVirtualMapControlPoint
	{
		#region Properties (3)

		/// <summary>
		/// World/Map coordinates of the control point
		/// </summary>
		double Longitude { get; set; }

		/// <summary>
		/// World/Map coordinates of the control point
		/// </summary>
		double Latitude { get; set; }
		
		/// <summary>
		/// Drawing Control Point as it affects image presentation
		/// </summary>
		GeometryPoint GeometryPoint { get; set; }

		#endregion Properties
	}
}
