using System;
using System.Collections;
using Syrofen.Support.Support;
using System.Collections.Generic;

namespace Syrofen.Support.Cad
{
	/// <summary>
	/// Use the AutoCADFile class to access GIS data that is supplied as an AutoCAD dwg/dxf file.
	/// Simple dwg/dxf file support is built into the .Net framework.  It supports simple polylines, points 
	/// and certain block references.  To get the complex attributes of blocks in dwg/dxf files you need the 
	/// AutoCAD ActiveX component (Autodesk.AutoCAD.Interop) which is part of the standard AutoCAD 2007 installation 
	/// or can be downloaded for earlier versions.  See http://www.autodesk.com/activexdownload to get the AutoCAD for 
	/// ActiveX component.
	/// </summary>
	public interface IAutoCADFile : IDisposable
	{
		/// <summary>
		/// Returns the current position in the file.
		/// </summary>
		/// <returns>The position of the current record.</returns>
		int GetPosition();

		/// <summary>
		/// Moves to the first record satisfying the setting in SetEntityType.
		/// </summary>
		void MoveFirst();

		/// <summary>
		/// Moves to the next record satisfying the setting in SetEntityType.
		/// </summary>
		void MoveNext();

		/// <summary>
		/// Moves to the previous record satisfying the setting in SetEntityType.
		/// </summary>
		void MovePrevious();

		/// <summary>
		/// All CAD.IsEOF calls should be preceded by a check for close to CAD. None of the CAD get statements return anything if CAD is closed.
		/// </summary>
		/// <returns>Returns true if an exception is encountered when checking the current position in the file.</returns>
		bool IsEOF();

		/// <summary>
		/// Opens the file for drawing only.
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <returns>
		/// True if everything works as expected.
		/// </returns>
		bool OpenFileForDrawing(string filename);

		/// <summary>
		/// Opens the file for use.
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <returns>True if everything works as expected.</returns>
		bool OpenFile(string filename);

		/// <summary>
		/// Closes the file.
		/// </summary>
		void CloseFile();

		/// <summary>
		/// Determines whether the file is open.
		/// </summary>
		/// <returns>
		///  True if the file is open.
		/// </returns>
		bool IsOpen();

		/// <summary>
		/// Use this method to set the entity type you are interested in.  The class will then operate on records
		/// only of that type.
		/// </summary>
		/// <param name="val">The entity type.</param>
		void SetEntityType(CADEntityType val);

		/// <summary>
		/// Returns the point's location.  This overrites the base class' method to access the specific CAD data.
		/// </summary>
		/// <returns>
		///  The point's location.
		/// </returns>
		GeometryPoint GetPointLocation();

		/// <summary>
		/// Gets the point's elevation.
		/// </summary>
		/// <returns>The point's ground elevation.</returns>
		double GetPointZ();

		/// <summary>
		/// Returns true if the current point represents a block reference and it is NOT explodable by AutoCAD.
		/// </summary>
		/// <returns>True if the current point represents a block reference and it is NOT explodable by AutoCAD.</returns>
		bool GetIsBlockReference();

		/// <summary>
		/// Gets the name of the layer on which the current record appears.
		/// </summary>
		/// <returns>The layer name on which the current record appears.</returns>
		string GetLayerName();

		/// <summary>
		/// Gets the color of the entity.
		/// </summary>
		/// <returns>The color for the current entity as an integer.</returns>
		int GetColorIndex();

		/// <summary>
		/// Gets the name of the line type of the current record.
		/// </summary>
		/// <returns>The name of the linetype of the current entity.</returns>
		string GetLinetypeName();

		/// <summary>
		/// Gets the thickness of the current record.
		/// </summary>
		/// <returns>The thickness of the current entity.</returns>
		double GetThickness();

		/// <summary>
		/// Not implemented for point records.
		/// </summary>
		/// <returns>The elevation of the current entity.</returns>
		double GetElevation();

		/// <summary>
		/// Gets the text of the current record or "" if the record represents text
		/// that is not visible in the drawing.
		/// </summary>
		/// <returns>The text of the current entity.</returns>
		string GetText();

		/// <summary>
		/// Gets the geometry bounds of the object pointed to by the file's virtual file pointer.  This method is useful
		/// when reading blocks.  The bounds may not represent the block's graphical size however if any of the block's
		/// block reference attributes are turn off.  These could include any attribute, not just those that represent text,
		/// as might be expected.
		/// </summary>
		/// <returns>The boundaries of the current entity.</returns>
		GeometryRectangle GetBounds();

		/// <summary>
		/// Gets the number of separate line parts for polyline records.
		/// </summary>
		/// <returns>The number of lines parts for polyline records.</returns>
		int GetPartCount();

		/// <summary>
		/// Gets the part data (ArrayList of point array lists of the 
		/// parts of the polyline.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>Data for the part corresponding to the index passed.</returns>
		ArrayList GetPartData(int index);

		/// <summary>
		/// Gets the height of the current entities text.
		/// </summary>
		/// <returns>Return the height of the text for the current record if applicable.  Returns 4 if not applicable.</returns>
		double GetTextHeight();

		/// <summary>
		/// Gets the text rotation.
		/// </summary>
		/// <returns>An angle in degrees counterclockwise from east.</returns>
		double GetRotation();

		/// <summary>
		/// Gets whether the text is mirrored in the X direction.
		/// </summary>
		/// <returns>True if the text is mirrored in the X direction.</returns>
		bool GetTextIsMirroredInX();

		/// <summary>
		/// Gets whether the text is mirrored in the Y direction.
		/// </summary>
		/// <returns>True if the text is mirrored in the Y direction.</returns>
		bool GetTextIsMirroredInY();

		/// <summary>
		/// Gets the names of all available fields.
		/// </summary>
		List<string> GetFieldNames();

		/// <summary>
		/// Returns the variant type of the field.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns>
		/// the variant type of the field.
		/// </returns>
		Type GetFieldType(string fieldName);

		/// <summary>
		/// Gets the value of the field for the current record.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		object GetFieldValue(string fieldName);


		/* GETTERS */

		/// <summary>
		/// Gets the count of the point entity records in the file.
		/// </summary>
		/// <value>The count of the point entity records in the file.</value>
		int PointCount { get; }

		/// <summary>
		/// Gets the count of the polyline entity records in the file.
		/// </summary>
		/// <value>The count of the polyline entity records in the file.</value>
		int LineCount { get; }

		/// <summary>
		/// Gets the count of the hatch/polygon entity records in the file.
		/// </summary>
		/// <value>The count of the hatch/polygon entity records in the file.</value>
		int PolygonCount { get; }

		/// <summary>
		/// Gets the count of the text entity records in the file.
		/// </summary>
		/// <value>The count of the text entity records in the file.</value>
		int AnnotationCount { get; }

		/// <summary>
		/// Gets or sets a value indicating whether [treat closed polylines as polygons].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [treat closed polylines as polygons]; otherwise, <c>false</c>.
		/// </value>
		bool TreatClosedPolylinesAsPolygons { get; set; }

		/// <summary>
		/// Gets the data rectangle of all data in file.
		/// </summary>
		/// <value>The data rectangle of all data in file.</value>
		GeometryRectangle Extent { get; }

		/// <summary>
		/// Gets the point data.
		/// </summary>
		/// <returns>New AutoCAD point.</returns>
		CadPointData GetPointData();

		/// <summary>
		/// Gets the polyline data.
		/// </summary>
		/// <returns>New AutoCAD polyline.</returns>
		CadPolylineData GetPolylineData();

		/// <summary>
		/// Gets the polygon data.
		/// </summary>
		/// <returns>New AutoCAD polygon.</returns>
		CadPolygonData GetPolygonData();

		/// <summary>
		/// Gets the text data.
		/// </summary>
		/// <returns>New AutoCAD text element.</returns>
		CadTextData GetTextData();
	}

	/// <summary>
	/// A class to store all the provide data for a CAD Point.
	/// </summary>
	public class CadPointData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CadPointData"/> class.
		/// </summary>
		public CadPointData()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CadPointData"/> class.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="z">The z.</param>
		/// <param name="isblockreference">if set to <c>true</c> [isblockreference].</param>
		/// <param name="layername">The layername.</param>
		/// <param name="colorindex">Index of the color.</param>
		/// <param name="linetypename">The linetypename.</param>
		/// <param name="thickness">The thickness.</param>
		/// <param name="text">The text.</param>
		public CadPointData(double x, double y, double z, bool isblockreference, string layername, int colorindex, string linetypename,
			double thickness, string text)
		{
			X = x;
			Y = y;
			Z = z;
			IsBlockReference = isblockreference;
			LayerName = layername;
			ColorIndex = colorindex;
			LineTypeName = linetypename;
			Thickness = thickness;
			Text = text;
		}

		/// <summary>
		/// Gets the point location.
		/// </summary>
		/// <returns>Gets the AutoCAD point location.</returns>
		public GeometryPoint GetPointLocation()
		{
			return new GeometryPoint(X, Y);
		}

		/// <summary>
		/// Gets or sets the x.
		/// </summary>
		/// <value>The x.</value>
		public double X { get; set; }

		/// <summary>
		/// Gets or sets the y.
		/// </summary>
		/// <value>The y.</value>
		public double Y { get; set; }

		/// <summary>
		/// Gets or sets the z.
		/// </summary>
		/// <value>The z.</value>
		public double Z { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is block reference.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is block reference; otherwise, <c>false</c>.
		/// </value>
		public bool IsBlockReference { get; set; }

		/// <summary>
		/// Gets or sets the name of the layer.
		/// </summary>
		/// <value>The name of the layer.</value>
		public string LayerName { get; set; }

		/// <summary>
		/// Gets or sets the index of the color.
		/// </summary>
		/// <value>The index of the color.</value>
		public int ColorIndex { get; set; }

		/// <summary>
		/// Gets or sets the name of the line type.
		/// </summary>
		/// <value>The name of the line type.</value>
		public string LineTypeName { get; set; }

		/// <summary>
		/// Gets or sets the thickness.
		/// </summary>
		/// <value>The thickness.</value>
		public double Thickness { get; set; }

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text { get; set; }
	}

	/// <summary>
	/// Class representing the Polygon Entities in an AutoCAD file.
	/// </summary>
	public class CadPolygonData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CadPolygonData"/> class.
		/// </summary>
		public CadPolygonData()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CadPolygonData"/> class.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The board y.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="layername">The layername.</param>
		/// <param name="colorindex">Index of the color.</param>
		/// <param name="linetypename">The linetypename.</param>
		/// <param name="elevation">The elevation.</param>
		/// <param name="thickness">The thickness.</param>
		/// <param name="text">The text.</param>
		/// <param name="partdata">The partdata.</param>
		public CadPolygonData(double x, double y, double width, double height, string layername, int colorindex, string linetypename,
			double elevation, double thickness, string text, ArrayList partdata)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
			LayerName = layername;
			ColorIndex = colorindex;
			LineTypeName = linetypename;
			Elevation = elevation;
			Thickness = thickness;
			Text = text;
			PartData = partdata;
		}

		/// <summary>
		/// Gets the rectangle.
		/// </summary>
		/// <returns>The rectangle.</returns>
		public GeometryRectangle GetRectangle()
		{
			return new GeometryRectangle(X, Y, Width, Height);
		}

		/// <summary>
		/// Gets or sets the x.
		/// </summary>
		/// <value>The x.</value>
		public double X { get; set; }

		/// <summary>
		/// Gets or sets the y.
		/// </summary>
		/// <value>The y.</value>
		public double Y { get; set; }

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>The width.</value>
		public double Width { get; set; }

		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		/// <value>The height.</value>
		public double Height { get; set; }

		/// <summary>
		/// Gets or sets the name of the layer.
		/// </summary>
		/// <value>The name of the layer.</value>
		public string LayerName { get; set; }

		/// <summary>
		/// Gets or sets the index of the color.
		/// </summary>
		/// <value>The index of the color.</value>
		public int ColorIndex { get; set; }

		/// <summary>
		/// Gets or sets the name of the line type.
		/// </summary>
		/// <value>The name of the line type.</value>
		public string LineTypeName { get; set; }

		/// <summary>
		/// Gets or sets the elevation.
		/// </summary>
		/// <value>The elevation.</value>
		public double Elevation { get; set; }

		/// <summary>
		/// Gets or sets the thickness.
		/// </summary>
		/// <value>The thickness.</value>
		public double Thickness { get; set; }

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text { get; set; }

		/// <summary>
		/// Gets or sets the part data.
		/// </summary>
		/// <value>The part data.</value>
		public ArrayList PartData { get; set; }
	}

	/// <summary>
	/// Class to store various Polyline files from AutoCAD files.
	/// </summary>
	public class CadPolylineData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CadPolylineData"/> class.
		/// </summary>
		public CadPolylineData()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CadPolylineData"/> class.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="layername">The layername.</param>
		/// <param name="colorindex">Index of the color.</param>
		/// <param name="linetypename">The linetypename.</param>
		/// <param name="elevation">The elevation.</param>
		/// <param name="thickness">The thickness.</param>
		/// <param name="text">The text.</param>
		/// <param name="partdata">The partdata.</param>
		public CadPolylineData(double x, double y, double width, double height, string layername, int colorindex, string linetypename,
			double elevation, double thickness, string text, ArrayList partdata)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
			LayerName = layername;
			ColorIndex = colorindex;
			LineTypeName = linetypename;
			Elevation = elevation;
			Thickness = thickness;
			Text = text;
			PartData = partdata;
		}

		/// <summary>
		/// Gets the rectangle.
		/// </summary>
		/// <returns>The Geometric Rectangle from this AutoCAD Polyline.</returns>
		public GeometryRectangle GetRectangle()
		{
			return new GeometryRectangle(X, Y, Width, Height);
		}

		/// <summary>
		/// Gets or sets the x.
		/// </summary>
		/// <value>The x.</value>
		public double X { get; set; }

		/// <summary>
		/// Gets or sets the y.
		/// </summary>
		/// <value>The y.</value>
		public double Y { get; set; }

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>The width.</value>
		public double Width { get; set; }

		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		/// <value>The height.</value>
		public double Height { get; set; }

		/// <summary>
		/// Gets or sets the name of the layer.
		/// </summary>
		/// <value>The name of the layer.</value>
		public string LayerName { get; set; }

		/// <summary>
		/// Gets or sets the index of the color.
		/// </summary>
		/// <value>The index of the color.</value>
		public int ColorIndex { get; set; }

		/// <summary>
		/// Gets or sets the name of the line type.
		/// </summary>
		/// <value>The name of the line type.</value>
		public string LineTypeName { get; set; }

		/// <summary>
		/// Gets or sets the elevation.
		/// </summary>
		/// <value>The elevation.</value>
		public double Elevation { get; set; }

		/// <summary>
		/// Gets or sets the thickness.
		/// </summary>
		/// <value>The thickness.</value>
		public double Thickness { get; set; }

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text { get; set; }

		/// <summary>
		/// Gets or sets the part data.
		/// </summary>
		/// <value>The part data.</value>
		public ArrayList PartData { get; set; }
	}

	/// <summary>
	/// A class to store all the provide data for a CAD Text.
	/// </summary>
	public class CadTextData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CadTextData"/> class.
		/// </summary>
		public CadTextData()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CadTextData"/> class.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The board y.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="layername">The layername.</param>
		/// <param name="colorindex">Index of the color.</param>
		/// <param name="linetypename">The linetypename.</param>
		/// <param name="elevation">The elevation.</param>
		/// <param name="thickness">The thickness.</param>
		/// <param name="text">The text.</param>
		/// <param name="partdata">The partdata.</param>
		public CadTextData(double x, double y, double width, double height, string layername, int colorindex, string linetypename,
			double elevation, double thickness, string text, double textheight, double rotation, bool textismirroredinx, bool textismirrorediny, ArrayList partdata)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
			LayerName = layername;
			ColorIndex = colorindex;
			LineTypeName = linetypename;
			Elevation = elevation;
			Thickness = thickness;
			Text = text;
			TextHeight = textheight;
			Rotation = rotation;
			TextIsMirroredInX = textismirroredinx;
			TextIsMirroredInY = textismirrorediny;
			PartData = partdata;
		}

		/// <summary>
		/// Gets the rectangle.
		/// </summary>
		/// <returns>The rectangle.</returns>
		public GeometryRectangle GetRectangle()
		{
			return new GeometryRectangle(X, Y, Width, Height);
		}

		/// <summary>
		/// Gets or sets the x.
		/// </summary>
		/// <value>The x.</value>
		public double X { get; set; }

		/// <summary>
		/// Gets or sets the y.
		/// </summary>
		/// <value>The y.</value>
		public double Y { get; set; }

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>The width.</value>
		public double Width { get; set; }

		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		/// <value>The height.</value>
		public double Height { get; set; }

		/// <summary>
		/// Gets or sets the name of the layer.
		/// </summary>
		/// <value>The name of the layer.</value>
		public string LayerName { get; set; }

		/// <summary>
		/// Gets or sets the index of the color.
		/// </summary>
		/// <value>The index of the color.</value>
		public int ColorIndex { get; set; }

		/// <summary>
		/// Gets or sets the name of the line type.
		/// </summary>
		/// <value>The name of the line type.</value>
		public string LineTypeName { get; set; }

		/// <summary>
		/// Gets or sets the elevation.
		/// </summary>
		/// <value>The elevation.</value>
		public double Elevation { get; set; }

		/// <summary>
		/// Gets or sets the thickness.
		/// </summary>
		/// <value>The thickness.</value>
		public double Thickness { get; set; }

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text { get; set; }

		/// <summary>
		/// Gets or sets the heigh tof the text.
		/// </summary>
		/// <value>The text height.</value>
		public double TextHeight { get; set; }

		/// <summary>
		/// Gets or sets the text rotation.
		/// </summary>
		/// <value>The rotation.</value>
		public double Rotation { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [text is mirrored in X].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [text is mirrored in X]; otherwise, <c>false</c>.
		/// </value>
		public bool TextIsMirroredInX { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [text is mirrored in Y].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [text is mirrored in Y]; otherwise, <c>false</c>.
		/// </value>
		public bool TextIsMirroredInY { get; set; }

		/// <summary>
		/// Gets or sets the part data.
		/// </summary>
		/// <value>The part data.</value>
		public ArrayList PartData { get; set; }
	}
}
