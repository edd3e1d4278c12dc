// Stand-in for ESRI ArcObjects' Geodatabase (outside GIS host library, not rebuilt): the raster, TIN,
// surface and workspace factory declarations that 211's ArcGIS terrain sources name. Raster datasets
// are read by the DataSourcesRaster stand-in; TINs and surfaces come from the GIS host, which no
// stand-in here opens. A pixel point keeps its coordinates.
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
	public enum rstPixelType { PT_FLOAT = 9 }

	public interface IPnt
	{
		double X { get; }
		double Y { get; }
		void SetCoords(double x, double y);
	}

	public interface DblPnt : IPnt { }

	public class DblPntClass : DblPnt
	{
		public double X { get; private set; }
		public double Y { get; private set; }

		public void SetCoords(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	public interface IPixelBlock { }

	public interface IRaster { }

	public interface IRasterDataset
	{
		IRaster CreateDefaultRaster();
	}

	public interface IGeoDataset
	{
		IEnvelope Extent { get; }
		ISpatialReference SpatialReference { get; }
	}

	public interface ITin { }

	public interface ISurface
	{
		double GetElevation(IPoint point);
	}

	public interface ITinWorkspace
	{
		bool get_IsTin(string name);
		ITin OpenTin(string name);
	}

	public interface IWorkspaceFactory
	{
		IWorkspace OpenFromFile(string fileName, int hWnd);
	}

	public partial interface IWorkspace
	{
		IEnumDataset get_Datasets(esriDatasetType datasetType);
	}

	public partial interface IDataset
	{
		IWorkspace Workspace { get; }
	}

	public partial interface IFeatureCursor
	{
		int FindField(string name);
	}

	public partial interface IFeatureClass
	{
		IFeatureDataset FeatureDataset { get; }
	}

	public partial interface IFeatureDataset
	{
		string Name { get; }
	}
}
