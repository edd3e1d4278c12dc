// Stand-in for ESRI ArcObjects' DataSourcesRaster (outside GIS host library, not rebuilt): the raster
// workspace, dataset, band and pixel declarations that 211's ArcGIS terrain sources name. A raster
// workspace is a folder; the stand-in reads the one raster format that is plain text, the ASCII grid
// (header ncols, nrows, xllcorner or xllcenter, yllcorner or yllcenter, cellsize and an optional
// NODATA_value, then the rows from north to south), as a one-band float raster with no spatial
// reference (the unknown coordinate system). Any other raster format needs the GIS host's raster
// drivers and is refused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.DataSourcesRaster
{
	public interface IRasterWorkspace
	{
		IRasterDataset OpenRasterDataset(string name);
	}

	public interface IRasterProps
	{
		ISpatialReference SpatialReference { get; }
		int Height { get; }
		int Width { get; }
		rstPixelType PixelType { get; }
		IEnvelope Extent { get; }
	}

	public interface IRasterBand { }

	public interface IEnumRasterBand
	{
		IRasterBand Next();
	}

	public interface IRasterBandCollection
	{
		int Count { get; }
		IEnumRasterBand Bands { get; }
	}

	public interface IRawPixels
	{
		IPixelBlock CreatePixelBlock(IPnt size);
		void Read(IPnt pixelOrigin, IPixelBlock block);
	}

	/// <summary>A raster's cell value at a map point, as a raster layer's identify reads it.</summary>
	public interface IRaster2
	{
		void MapToPixel(double x, double y, out int column, out int row);
		object GetPixelValue(int band, int column, int row);
	}

	public interface PixelBlock : IPixelBlock { }

	/// <summary>A block of pixel values, filled by a raw pixel read.</summary>
	public class PixelBlockClass : PixelBlock
	{
		public PixelBlockClass(int width, int height)
		{
			Values = new object[width, height];
		}

		internal object[,] Values { get; private set; }
	}

	public class RasterWorkspaceFactoryClass : IWorkspaceFactory
	{
		public IWorkspace OpenFromFile(string fileName, int hWnd)
		{
			if (!Directory.Exists(fileName))
				throw new DirectoryNotFoundException("No raster workspace (folder) " + fileName + ".");
			return new RasterFolderWorkspace(fileName);
		}
	}

	/// <summary>A folder of rasters.</summary>
	internal class RasterFolderWorkspace : IWorkspace, IRasterWorkspace
	{
		public RasterFolderWorkspace(string path)
		{
			PathName = path;
		}

		public string PathName { get; private set; }
		public esriWorkspaceType Type { get { return esriWorkspaceType.esriFileSystemWorkspace; } }
		public ESRI.ArcGIS.esriSystem.IPropertySet ConnectionProperties { get { return null; } }

		public IEnumDataset get_Datasets(esriDatasetType datasetType)
		{
			throw new NotSupportedException("The GIS host lists a raster folder's datasets.");
		}

		/// <summary>Reads the named ASCII grid of the folder (with or without its .asc ending).</summary>
		public IRasterDataset OpenRasterDataset(string name)
		{
			string file = Path.Combine(PathName, name);
			if (!File.Exists(file) && File.Exists(file + ".asc"))
				file += ".asc";
			return AsciiGrid.Read(file);
		}
	}

	/// <summary>An ASCII grid: its dataset, its one band and its default raster are this one object.</summary>
	internal class AsciiGrid : IRasterDataset, IRaster, IRaster2, IRasterBandCollection, IEnumRasterBand, IRasterBand, IRasterProps, IRawPixels
	{
		private float[,] m_Cells;
		private float? m_NoData;
		private double m_XMin, m_YMin, m_CellSize;
		private bool m_BandRead;

		public static AsciiGrid Read(string file)
		{
			AsciiGrid grid = new AsciiGrid();
			Dictionary<string, double> header = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
			using (StreamReader reader = new StreamReader(file))
			{
				string[] words = reader.ReadToEnd().Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				int next = 0;
				double value;
				while (next + 1 < words.Length && char.IsLetter(words[next][0]))
				{
					if (!double.TryParse(words[next + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
						throw new InvalidDataException(file + " is no ASCII grid: its header value " + words[next] + " is no number.");
					header[words[next]] = value;
					next += 2;
				}
				foreach (string key in new[] { "ncols", "nrows", "cellsize" })
					if (!header.ContainsKey(key))
						throw new NotSupportedException(file + " is no ASCII grid (no " + key + "): other raster formats are read inside the GIS host only.");
				int columns = (int)header["ncols"], rows = (int)header["nrows"];
				grid.m_CellSize = header["cellsize"];
				grid.m_XMin = header.ContainsKey("xllcenter") ? header["xllcenter"] - grid.m_CellSize / 2 : header["xllcorner"];
				grid.m_YMin = header.ContainsKey("yllcenter") ? header["yllcenter"] - grid.m_CellSize / 2 : header["yllcorner"];
				if (header.ContainsKey("NODATA_value"))
					grid.m_NoData = (float)header["NODATA_value"];
				if (words.Length - next != columns * rows)
					throw new InvalidDataException(file + " holds " + (words.Length - next) + " cells, not " + columns + " by " + rows + ".");
				grid.m_Cells = new float[columns, rows];
				for (int row = 0; row < rows; row++)
					for (int column = 0; column < columns; column++)
						grid.m_Cells[column, row] = float.Parse(words[next++], NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			return grid;
		}

		public IRaster CreateDefaultRaster() { return this; }

		public int Count { get { return 1; } }

		public IEnumRasterBand Bands
		{
			get
			{
				m_BandRead = false;
				return this;
			}
		}

		public IRasterBand Next()
		{
			if (m_BandRead)
				return null;
			m_BandRead = true;
			return this;
		}

		public ISpatialReference SpatialReference
		{
			get
			{
				ISpatialReference unknown = new UnknownCoordinateSystemClass();
				unknown.SetFalseOriginAndUnits(0.0, 0.0, 1.0);
				return unknown;
			}
		}

		public int Width { get { return m_Cells.GetLength(0); } }

		public int Height { get { return m_Cells.GetLength(1); } }

		public rstPixelType PixelType { get { return rstPixelType.PT_FLOAT; } }

		public IEnvelope Extent
		{
			get
			{
				IEnvelope extent = new EnvelopeClass();
				extent.PutCoords(m_XMin, m_YMin, m_XMin + Width * m_CellSize, m_YMin + Height * m_CellSize);
				return extent;
			}
		}

		/// <summary>The cell holding the point; row 0 is the northern one.</summary>
		public void MapToPixel(double x, double y, out int column, out int row)
		{
			column = (int)Math.Floor((x - m_XMin) / m_CellSize);
			row = Height - 1 - (int)Math.Floor((y - m_YMin) / m_CellSize);
		}

		/// <summary>The cell's value; null for a cell without data or outside the raster.</summary>
		public object GetPixelValue(int band, int column, int row)
		{
			if (column < 0 || row < 0 || column >= Width || row >= Height)
				return null;
			float value = m_Cells[column, row];
			return m_NoData.HasValue && value == m_NoData.Value ? null : value;
		}

		public IPixelBlock CreatePixelBlock(IPnt size)
		{
			return new PixelBlockClass((int)size.X, (int)size.Y);
		}

		public void Read(IPnt pixelOrigin, IPixelBlock block)
		{
			object[,] values = ((PixelBlockClass)block).Values;
			for (int column = 0; column < values.GetLength(0); column++)
				for (int row = 0; row < values.GetLength(1); row++)
					values[column, row] = GetPixelValue(0, (int)pixelOrigin.X + column, (int)pixelOrigin.Y + row);
		}
	}
}
