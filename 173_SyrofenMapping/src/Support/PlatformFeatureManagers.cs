namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Feature manager of an ArcGIS host.
	/// </summary>
	public interface IArcGISFeatureManager : IFeatureManager
	{
	}

	/// <summary>
	/// Feature manager of an AutoCAD host.
	/// </summary>
	public interface IAutoCADFeatureManager : IFeatureManager
	{
	}

	/// <summary>
	/// Batch feature manager of an ArcGIS host.
	/// </summary>
	public interface IArcGISBatchFeatureManager : IBatchFeatureManager
	{
	}

	/// <summary>
	/// Batch feature manager of the stand-alone program's own drawing.
	/// </summary>
	public interface IStandAloneBatchFeatureManager : IBatchFeatureManager
	{
	}
}
