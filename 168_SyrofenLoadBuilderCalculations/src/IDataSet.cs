using System;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	///  The place the load builder's input layers come from (a folder of shapefiles, or the
	///  model), which opens them by name.
	/// </summary>
	public interface IDataSet : IDisposable
	{
		IDataLayer DataLayer(string name);
		IDataLayer[] DataLayers();
		string[] DataLayerNames();
		string Path { get; }
		/// <summary>
		/// The unit the layers' coordinates and lengths are in.
		/// </summary>
		LengthUnit LengthUnit { get; }
	}
}
