/*
 * Holds the settings and loaded content for one background layer of a drawing. The layer can come
 * from a file, which yields vector data sets or a raster image, or it can be a virtual map. A long
 * chain of constructors each adds defaults and forwards to the next, ending in the one that
 * assigns every value through its property setter. Visible and Active are both gated by a
 * file-path flag, which IsFilePathValid re-checks on disk while it is false. Shapefile settings
 * can be captured into a memento and restored from one, and Dispose releases the vector data sets
 * and the image.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using Syrofen.Maps.Domain;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.Support.Cad;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
namespace Syrofen.Drawing.Domain {
	/// <summary>
	/// A loaded background layer.
	/// </summary>
	public class BackgroundLayerFileDefinitionData : BackgoundLayerDefinitionDataBase, IBackgroundLayerFileDefinitionData, IBackgroundLayerShapefileDefinitionData {
		#region Fields
		/// <summary>
		/// Fixes the size of the array GetAllFilenamesNeeded builds for shapefile types: the main
		/// file plus its .shx and .dbf siblings. Changing it without changing the three assignments
		/// there would leave null entries or cause an index error.
		/// </summary>
		private const int NUMBER_OF_FILES_PER_SHAPEFILE = 3;
		private string m_filename;
		private string m_relativePath;
		private double m_transparency;
		private int m_lineColor;
		private int m_fillColor;
		private double m_symbolSize;
		private double m_lineWidth;
		/// <summary>
		/// Every constructor sets this to null. In this class only the setter and
		/// SetShapefileMemento ever replace it.
		/// </summary>
		private uint[] m_displayListIDs;
		/// <summary>
		/// The final constructor always sets this to true, so a new layer starts marked as
		/// modified.
		/// </summary>
		private bool m_isVisibleStateModified;
		private bool m_fillFigure;
		private GeometryRectangle m_extents;
		private Unit m_lengthunit;
		private BackgroundLayerType m_backgroundLayerType;
		/// <summary>
		/// Together with m_image, this decides BackgroundLoaded. Dispose disposes only those
		/// elements that implement IDisposable.
		/// </summary>
		private IVectorFileDataSet[] m_dataSets = null;
		private bool m_defaultColor;
		private DrawingSymbol m_symbol;
		/// <summary>
		/// The final constructor resets this to -1 whatever the caller passes, so only the setter
		/// or a memento gives it another value.
		/// </summary>
		private int m_pointLayerIndex;
		/// <summary>
		/// While this is false, Visible and Active report false whatever the base class holds, and
		/// each read of IsFilePathValid checks the disk again.
		/// </summary>
		private bool m_filePathValid = true;
		private ImageFilter m_imageFilter;
		/// <summary>
		/// Starts at 0 from the final constructor. Nothing in this class assigns another value
		/// except the setter.
		/// </summary>
		private uint m_imageId;
		private Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap m_image;
		private ImageSize[] m_imageResolutions;
		private int m_currentResolution;
		private bool m_useImageCompression;
		private bool m_useOptimalRasterMode;
		private BackgroundLayerImageManager m_backgroundLayerImageManager;
		#endregion
		#region Constructors
		/// <summary>
		/// The label comes from TextManager with the id formatted in the invariant culture, so id
		/// 1234 is passed as "1234" on every locale, with no group separator.
		/// </summary>
		public BackgroundLayerFileDefinitionData(int id)
			: this(id, TextManager.Current["hdd.BackgroundLayerDefinitionDataBackgroundLayerId", id.ToString(CultureInfo.InvariantCulture)]) { }

		public BackgroundLayerFileDefinitionData(int id, string label)
			: this(id, label, string.Empty) {
		}

		/// <summary>
		/// Virtual-map layers start with a null label, visible, under parent 0 at index 0, and
		/// active.
		/// </summary>
		public BackgroundLayerFileDefinitionData(int id, Maps.Application.EnumVirtualMapsType virtualMapType)
			: this(id, null, true, 0, 0, true, virtualMapType, 0, 0, 0, 0) {
		}

		/// <summary>
		/// Forwards with empty filename and relative path, a BingMap layer type, the VirtualMaps
		/// data type and defaultColor false. Because the type is not DXF, the BackgroundLayerType
		/// setter would force DefaultColor to false anyway.
		/// </summary>
		public BackgroundLayerFileDefinitionData(int id, string label, bool visible, int parentID,
			int index, bool active, Maps.Application.EnumVirtualMapsType virtualMapType, double xVal, double yVal, double latVal, double longVal)
			: this(id, label, string.Empty, string.Empty, visible, 0, null, 0, 0, 0, 0, DrawingSymbol.Point, false, false,
			parentID, index, active, null, ImageFilter.Point, BackgroundLayerType.BingMap, null, null, 0, true, EnumBackgoundLayerDefinitionDataType.VirtualMaps, 0, 0, 0, 0) {
		}

		/// <summary>
		/// Constructor.  Uses the default values.
		/// </summary>
		/// <param name="id">Element's ID.</param>
		/// <param name="label">Label</param>
		public BackgroundLayerFileDefinitionData(int id, string label, string filename)
			: this(id, label, filename, string.Empty) { }

		/// <summary>
		/// Constructor.  Uses the default values.
		/// </summary>
		/// <param name="id">Element's ID.</param>
		/// <param name="label">Label</param>
		/// <param name="filename">Path of background lyaer file.</param>
		/// <param name="relativePath">RelativePath of the background layer file.</param>
		public BackgroundLayerFileDefinitionData(int id, string label, string filename, string relativePath)
			: this(id, label, filename, relativePath, true) {
		}

		/// <summary>
		/// Constructor.  Uses the default values.
		/// </summary>
		/// <param name="id">Element's ID.</param>
		/// <param name="label">Label</param>
		/// <param name="filename">Path of background lyaer file.</param>
		/// <param name="relativePath">RelativePath of the background layer file.</param>
		/// <param name="visible">Visible</param>
		public BackgroundLayerFileDefinitionData(int id, string label, string filename, string relativePath, bool visible)
			: this(id, label, filename, relativePath, visible, Color.Black.ToArgb()) {
		}

		/// <summary>
		/// From here the chain adds one default per step: line colour black, length unit feet, fill
		/// colour white, symbol Point, then defaultColor and fillFigure both true.
		/// </summary>
		public BackgroundLayerFileDefinitionData(int id, string label, string filename, string relativePath, bool visible, int linecolor)
			: this(id, label, filename, relativePath, visible, linecolor, Unit.Feet) {
		}

		public BackgroundLayerFileDefinitionData(int id, string label, string filename, string relativePath, bool visible, int linecolor, Unit lengthunit)
			: this(id, label, filename, relativePath, visible, linecolor, lengthunit, Color.White.ToArgb()) {
		}

		public BackgroundLayerFileDefinitionData(int id, string label, string filename, string relativePath, bool visible, int linecolor, Unit lengthunit, int fillcolor)
			: this(id, label, filename, relativePath, visible, linecolor, lengthunit, fillcolor, DrawingSymbol.Point) {
		}

		public BackgroundLayerFileDefinitionData(int id, string label, string filename, string relativePath, bool visible, int linecolor, Unit lengthunit, int fillcolor, DrawingSymbol symbol)
			: this(id, label, filename, relativePath, visible, linecolor, lengthunit, fillcolor, symbol, true, true) {
		}

		/// <summary>
		/// Supplies transparency 0, symbol size 1, line width 1, parent -1, index 0 and active
		/// true. The later steps add empty notes, ImageFilter.Point, the DXF type, no image manager
		/// or resolutions, resolution 0, compression on, optimal raster mode on and the File data
		/// type.
		/// </summary>
		public BackgroundLayerFileDefinitionData(int id, string label, string filename, string relativePath, bool visible, int linecolor, Unit lengthunit, int fillcolor, DrawingSymbol symbol, bool defaultColor, bool fillFigure)
			: this(id, label, filename, relativePath, visible, linecolor, lengthunit, 0, 1, 1, fillcolor, symbol, defaultColor, fillFigure, -1, 0, true) {
		}

		public BackgroundLayerFileDefinitionData(int id, string label, string filename, string relativePath, bool visible, int linecolor, Unit lengthunit, double transparency, double symbolSize, double lineWidth, int fillcolor, DrawingSymbol symbol, bool defaultColor, bool fillFigure, int parentID, int index, bool active)
			: this(id, label, filename, relativePath, visible, linecolor, lengthunit, transparency, symbolSize, lineWidth, fillcolor, symbol, defaultColor, fillFigure, parentID, index, active, string.Empty) {
		}

		/// <summary>
		/// Constructor.  Fills all values.
		/// </summary>
		/// <param name="id">Element's ID.</param>
		/// <param name="label">Label</param>
		/// <param name="filename">Path of background lyaer file.</param>
		/// <param name="relativePath">RelativePath of the background layer file.</param>
		public BackgroundLayerFileDefinitionData(int id, string label, string filename, string relativePath, bool visible, int linecolor, Unit lengthunit, double transparency, double symbolSize, double lineWidth, int fillcolor, DrawingSymbol symbol, bool defaultColor, bool fillFigure, int parentID, int index, bool active, string notes)
			: this(id, label, filename, relativePath, visible, linecolor, lengthunit, transparency, symbolSize, lineWidth, fillcolor, symbol, defaultColor, fillFigure, parentID, index, active, notes, ImageFilter.Point,
			BackgroundLayerType.DXF, null, null, 0, true) {
		}

		/// <summary>
		/// Constructor.  Fills all values.
		/// </summary>
		/// <param name="id">Element's ID.</param>
		/// <param name="label">Label</param>
		/// <param name="filename">Path of background lyaer file.</param>
		/// <param name="relativePath">RelativePath of the background layer file.</param>
		public BackgroundLayerFileDefinitionData(
			int id, string label, string filename, string relativePath,
			bool visible, int linecolor, Unit lengthunit, double transparency, double symbolSize, double lineWidth, int fillcolor,
			DrawingSymbol symbol, bool defaultColor, bool fillFigure, int parentID, int index, bool active, string notes, ImageFilter imageFilter, BackgroundLayerType backgroundLayerType, BackgroundLayerImageManager abackgroundLayerImageManager, ImageSize[] imageResolutions, int currentResolution, bool useImageCompression)
			: this(id, label, filename, relativePath, visible, linecolor, lengthunit, transparency, symbolSize, lineWidth, fillcolor, symbol, defaultColor, fillFigure, parentID, index, active, notes, imageFilter, backgroundLayerType, abackgroundLayerImageManager, imageResolutions, currentResolution, useImageCompression, true) {
		}

		/// <summary>
		/// Constructor.  Fills all values.
		/// </summary>
		/// <param name="id">Element's ID.</param>
		/// <param name="label">Label</param>
		/// <param name="filename">Path of background lyaer file.</param>
		/// <param name="relativePath">RelativePath of the background layer file.</param>
		public BackgroundLayerFileDefinitionData(
			int id, string label, string filename, string relativePath,
			bool visible, int linecolor, Unit lengthunit, double transparency, double symbolSize, double lineWidth, int fillcolor,
			DrawingSymbol symbol, bool defaultColor, bool fillFigure, int parentID, int index, bool active, string notes, ImageFilter imageFilter, BackgroundLayerType backgroundLayerType, BackgroundLayerImageManager abackgroundLayerImageManager, ImageSize[] imageResolutions, int currentResolution, bool useImageCompression, bool useOptimalRasterMode)
			: this(id, label, filename, relativePath, visible, linecolor, lengthunit, transparency, symbolSize, lineWidth, fillcolor, symbol, defaultColor, fillFigure, parentID, index, active, notes, imageFilter, backgroundLayerType,
				   abackgroundLayerImageManager, imageResolutions, currentResolution, useImageCompression, useOptimalRasterMode,
				   EnumBackgoundLayerDefinitionDataType.File, 0, 0, 0, 0) {
		}

		/// <summary>
		/// Constructor.  Fills all values.
		/// </summary>
		/// <param name="id">Element's ID.</param>
		/// <param name="label">Label</param>
		/// <param name="filename">Path of background lyaer file.</param>
		/// <param name="relativePath">RelativePath of the background layer file.</param>
		public BackgroundLayerFileDefinitionData(
			int id, string label, string filename, string relativePath,
			bool visible, int linecolor, Unit lengthunit, double transparency, double symbolSize, double lineWidth, int fillcolor,
			DrawingSymbol symbol, bool defaultColor, bool fillFigure, int parentID, int index, bool active, string notes, ImageFilter imageFilter, BackgroundLayerType backgroundLayerType, BackgroundLayerImageManager abackgroundLayerImageManager, ImageSize[] imageResolutions, int currentResolution, bool useImageCompression, EnumBackgoundLayerDefinitionDataType backgoundLayerDefinitionDataType, double xVal, double yVal, double latVal, double longVal)
			: this(id, label, filename, relativePath, visible, linecolor, lengthunit, transparency, symbolSize, lineWidth, fillcolor, symbol, defaultColor, fillFigure, parentID, index, active, notes, imageFilter, backgroundLayerType, abackgroundLayerImageManager, imageResolutions, currentResolution, useImageCompression, true, backgoundLayerDefinitionDataType, 0, 0, 0, 0) {
		}

		/// <summary>
		/// Constructor.  Fills all values.
		/// </summary>
		/// <param name="id">Element's ID.</param>
		/// <param name="label">Label</param>
		/// <param name="filename">Path of background lyaer file.</param>
		/// <param name="relativePath">RelativePath of the background layer file.</param>
		public BackgroundLayerFileDefinitionData(
			int id, string label, string filename, string relativePath,
			bool visible, int linecolor, Unit lengthunit, double transparency, double symbolSize, double lineWidth, int fillcolor,
			DrawingSymbol symbol, bool defaultColor, bool fillFigure, int parentID, int index, bool active, string notes, ImageFilter imageFilter, BackgroundLayerType backgroundLayerType, BackgroundLayerImageManager abackgroundLayerImageManager, ImageSize[] imageResolutions, int currentResolution, bool useImageCompression, bool useOptimalRasterMode, EnumBackgoundLayerDefinitionDataType backgoundLayerDefinitionDataType, double xVal, double yVal, double latVal, double longVal)
			: base("BackgroundLayerDefinitionData", id, backgoundLayerDefinitionDataType) {
			// The order of these assignments matters. DefaultColor is set before
			// BackgroundLayerType, so for any non-DXF type the BackgroundLayerType setter
			// overwrites the caller's defaultColor with false. Moving BackgroundLayerType above
			// DefaultColor would let a non-DXF layer keep DefaultColor true.
			Label = label;
			Filename = filename;
			RelativePath = relativePath;
			// The Visible override declares only a getter, so this assignment reaches the base
			// class setter. Reads still combine that value with the file-path flag.
			Visible = visible;
			LineColor = linecolor;
			LengthUnit = lengthunit;
			Transparency = transparency;
			SymbolSize = symbolSize;
			LineWidth = lineWidth;
			DisplayListIDs = null;
			IsVisibleStateModified = true;
			FillFigure = fillFigure;
			DataSets = null;
			DefaultColor = defaultColor;
			FillColor = fillcolor;
			Symbol = symbol;
			// This ignores every constructor argument, so each new layer starts with index -1.
			PointLayerIndex = -1;
			ParentID = parentID;
			Index = index;
			Active = active;
			Notes = notes;
			ImageFilter = imageFilter;
			BackgroundLayerType = backgroundLayerType;
			// With no image and no data sets, BackgroundLoaded stays false until one of them is
			// assigned.
			ImageID = 0;
			Image = null;
			BackgroundLayerImageManager = abackgroundLayerImageManager;
			ImageResolutions = imageResolutions;
			CurrentResolution = currentResolution;
			UseImageCompression = useImageCompression;
			UseOptimalRasterMode = useOptimalRasterMode;
			// Starting as valid lets Visible and Active follow the base values until something
			// sets the flag to false.
			m_filePathValid = true;
			// Every layer starts in the OpenGL reference frame with zoom-dependent buddy drawing
			// turned off. Callers must change these after construction if they need other values.
			ReferenceFrame = CoordinateReferenceFrame.OpenGL;
			HasZoomDependentBuddyDrawing = false;
		}

		#endregion
		#region Properties
		public override bool Visible {
			// For example, if the base Visible is true but the path has been marked invalid, this
			// returns false.
			get { return base.Visible && m_filePathValid; }
		}

		/// <summary>
		/// Gets or sets the absolute path of the background layer file.
		/// </summary>
		public string Filename {
			get { return m_filename; }
			set { m_filename = value; }
		}

		public string RelativePath {
			get { return m_relativePath; }
			set { m_relativePath = value; }
		}

		public double Transparency {
			get { return m_transparency; }
			set { m_transparency = value; }
		}

		public GeometryRectangle Extents {
			get { return m_extents; }
			set { m_extents = value; }
		}

		public int LineColor {
			get { return m_lineColor; }
			set { m_lineColor = value; }
		}

		public int FillColor {
			get { return m_fillColor; }
			set { m_fillColor = value; }
		}

		public bool FillFigure {
			get { return m_fillFigure; }
			set { m_fillFigure = value; }
		}

		public double SymbolSize {
			get { return m_symbolSize; }
			set { m_symbolSize = value; }
		}

		public double LineWidth {
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}

		public uint[] DisplayListIDs {
			get { return m_displayListIDs; }
			set { m_displayListIDs = value; }
		}

		public bool IsVisibleStateModified {
			get { return m_isVisibleStateModified; }
			set { m_isVisibleStateModified = value; }
		}

		public Unit LengthUnit {
			get { return m_lengthunit; }
			set { m_lengthunit = value; }
		}

		public BackgroundLayerType BackgroundLayerType {
			get { return m_backgroundLayerType; }
			set {
				m_backgroundLayerType = value;
				// Any type other than DXF clears DefaultColor. Setting the type back to DXF later
				// does not restore it, so DefaultColor must be set again after the type change.
				if (m_backgroundLayerType != BackgroundLayerType.DXF) {
					DefaultColor = false;
				}
			}
		}

		public IVectorFileDataSet[] DataSets {
			get { return m_dataSets; }
			set { m_dataSets = value; }
		}

		public bool DefaultColor {
			get { return m_defaultColor; }
			set { m_defaultColor = value; }
		}

		public DrawingSymbol Symbol {
			get { return m_symbol; }
			set { m_symbol = value; }
		}

		public int PointLayerIndex {
			get { return m_pointLayerIndex; }
			set { m_pointLayerIndex = value; }
		}

		public override bool Active {
			get {
				// Uses the same gating as Visible: an invalid path makes the layer inactive even
				// when the base Active is true.
				return base.Active && m_filePathValid;
			}
		}

		/// <summary>
		/// While the flag is true this returns the cached value without touching the disk. Only
		/// after the setter stores false does a read probe the file again.
		/// </summary>
		public bool IsFilePathValid {
			get {
				if (!m_filePathValid) {
					// File.Exists resolves RelativePath against the process's current directory
					// and returns false for null or empty input, in which case the flag stays
					// false. Assigning through the property stores the result in m_filePathValid.
					IsFilePathValid = File.Exists(RelativePath);
					if (m_filePathValid) {
						// On success, Filename is replaced with the absolute form of RelativePath,
						// so later loads use the path that was just found.
						Filename = Path.GetFullPath(RelativePath);
					}
				}
				return m_filePathValid;
			}
			set { m_filePathValid = value; }
		}

		public ImageFilter ImageFilter {
			get { return m_imageFilter; }
			set { m_imageFilter = value; }
		}

		/// <summary>
		/// Gets the ThreeD OpenGL Texture ID.
		/// </summary>
		public uint ImageID {
			get { return m_imageId; }
			set { m_imageId = value; }
		}

		public Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap Image {
			get { return m_image; }
			set { m_image = value; }
		}

		/// <summary>
		/// Checks to see if the background has already been loaded.
		/// </summary>
		public bool BackgroundLoaded {
			// True as soon as either field is non-null, even when DataSets is an empty array.
			get { return m_dataSets != null || m_image != null; }
		}

		public BackgroundLayerImageManager BackgroundLayerImageManager {
			get { return m_backgroundLayerImageManager; }
			set { m_backgroundLayerImageManager = value; }
		}

		public ImageSize[] ImageResolutions {
			get { return m_imageResolutions; }
			set { m_imageResolutions = value; }
		}

		public int CurrentResolution {
			get { return m_currentResolution; }
			set { m_currentResolution = value; }
		}

		/// <summary>
		/// Gets or sets whether file should use image compression when opened
		/// </summary>
		public bool UseImageCompression {
			get { return m_useImageCompression; }
			set { m_useImageCompression = value; }
		}

		public bool UseOptimalRasterMode {
			get { return m_useOptimalRasterMode; }
			set { m_useOptimalRasterMode = value; }
		}

		public CoordinateReferenceFrame ReferenceFrame { get; set; }

		public GeometryPoint OpenGLOffsetAdjustment { get; set; }

		/// <summary>
		/// Set to true for web based map types 
		/// that have specific requirements based on zoom-level.
		/// </summary>
		public bool HasZoomDependentBuddyDrawing { get; set; }

		/// <summary>
		/// Current zoom-level for HasZoomDependentBuddyDrawing layers.  
		/// Used to ensure that buddy drawing is added at the current level when the background is associated with this one.
		/// </summary>
		public double ZoomLevel { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Gets all of the filenames needed for the background layer file definition if it is a shapefile.
		/// </summary>
		/// <returns></returns>
		public string[] GetAllFilenamesNeeded() {
			// Only the three shapefile types return companion names. Every other type, raster and
			// DXF included, takes the single-file branch below.
			if (IsShapeFile()) {
				string[] filenames = new string[NUMBER_OF_FILES_PER_SHAPEFILE];
				filenames[0] = this.Filename;
				// Path.ChangeExtension swaps only the final extension, so "roads.shp" gives
				// "roads.shx" and, on the next line, "roads.dbf". A null Filename yields null
				// entries.
				filenames[1] = Path.ChangeExtension(this.Filename, ".shx");
				filenames[2] = Path.ChangeExtension(this.Filename, ".dbf");
				return filenames;
			}
			// The single-element array is returned even when Filename is null or empty.
			return new string[] { this.Filename };
		}

		/// <summary>
		/// True only for ShpPoint, ShpLine and ShpPolygon.
		/// </summary>
		private bool IsShapeFile() {
			bool isShapefile = false;
			if (this.BackgroundLayerType == BackgroundLayerType.ShpPoint
				|| this.BackgroundLayerType == BackgroundLayerType.ShpLine
				|| this.BackgroundLayerType == BackgroundLayerType.ShpPolygon) {
				isShapefile = true;
			}
			return isShapefile;
		}

		public void DeleteBitmap() {
			if (m_image != null) {
				// Unload is called, but the reference is kept, so BackgroundLoaded stays true
				// after this call. Dispose clears the reference afterwards.
				m_image.Unload();
			}
		}

		/// <summary>
		/// The DataSets array itself stays in place, so BackgroundLoaded stays true after this
		/// call.
		/// </summary>
		public void DeleteVectorDataSets() {
			int length = DataSets != null ? DataSets.Length : 0;
			for (int i = 0; i < length; i++) {
				// Null elements fail the is test and are skipped, as are elements that do not
				// implement IDisposable.
				if (DataSets[i] is IDisposable) {
					((IDisposable)DataSets[i]).Dispose();
				}
			}
		}

		/// <summary>
		/// Capturing is left to the memento's SetState, which receives this layer.
		/// </summary>
		public ShapefileDefinitionDataMemento CreateShapefileMemento() {
			ShapefileDefinitionDataMemento memento = new ShapefileDefinitionDataMemento();
			memento.SetState(this);
			return memento;
		}

		public void SetShapefileMemento(ShapefileDefinitionDataMemento memento) {
			// The properties are assigned through the shapefile interface, so the class's own
			// setters run. This includes the BackgroundLayerType setter and its DefaultColor side
			// effect.
			IBackgroundLayerShapefileDefinitionData shapefile = this;
			// The type is restored before DefaultColor, so the memento's DefaultColor overwrites
			// any false the type setter just forced.
			shapefile.BackgroundLayerType = memento.BackgroundLayerType;
			shapefile.DataSets = memento.DataSets;
			shapefile.DefaultColor = memento.DefaultColor;
			shapefile.DisplayListIDs = memento.DisplayListIDs;
			shapefile.Extents = memento.Extents;
			shapefile.Filename = memento.Filename;
			shapefile.FillColor = memento.FillColor;
			shapefile.FillFigure = memento.FillFigure;
			shapefile.IsVisibleStateModified = memento.IsVisibleStateModified;
			shapefile.LengthUnit = memento.ShapefileLengthUnit;
			shapefile.LineColor = memento.LineColor;
			shapefile.LineWidth = memento.LineWidth;
			shapefile.PointLayerIndex = memento.PointLayerIndex;
			shapefile.RelativePath = memento.RelativePath;
			shapefile.Symbol = memento.Symbol;
			shapefile.SymbolSize = memento.SymbolSize;
			shapefile.Transparency = memento.Transparency;
			// The restored value goes to the base setter, but reads still return false while the
			// file-path flag is false.
			shapefile.Visible = memento.Visible;
		}
		#endregion

		#region IDisposable Members

		public override void Dispose() {
			// Vector data sets are disposed first, then the bitmap is unloaded. Finally the image
			// reference is dropped, so a later DeleteBitmap call does nothing.
			DeleteVectorDataSets();
			DeleteBitmap();
			m_image = null;
		}

		#endregion
	}
}
