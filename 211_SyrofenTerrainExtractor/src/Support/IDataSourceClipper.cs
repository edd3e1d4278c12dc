using System;
namespace Syrofen.TerrainExtractor.Support
{
	/// <summary>
	/// A data source clipper cuts out an area defined by its implementation
	/// </summary>
	public interface IDataSourceClipper
	{
		/// <summary>
		/// Returns false for points outside the clipped area so they get no elevation.
		/// </summary>
		Boolean IsPointValid(Double x, Double y);
	}
}
