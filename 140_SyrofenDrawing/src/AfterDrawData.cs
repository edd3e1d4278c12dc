/*
 * Holds the geometry, colors and sizing for five kinds of extra shapes (points, polylines,
 * polygons, stippled lines and custom shapes) under an integer id. Four constructors chain from
 * fewest to most arguments. Each one fills in defaults before the fullest one assigns the fields:
 * empty arrays, a size of 1.0, per-element coloring, and the default stipple factor and pattern.
 * Stippled-line geometry, lengths, colors, width and style, and every custom-shape field, are
 * never set by a constructor and keep their default values until set through properties. All
 * members are plain field accessors, so arrays are held by reference and nothing checks that they
 * agree with one another.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing
{
	/// <summary>AfterDrawData</summary>
	public class AfterDrawData
	{
		/// <summary>
		/// Set only by the constructors; no property writes it afterwards.
		/// </summary>
		private int m_id;

		/// <summary>
		/// Points are kept as one flat array, with a matching color array and a single size shared
		/// by all of them.
		/// </summary>
		private GeometryPoint[] m_pointGeometry;
		private DrawingColor[] m_pointColors;
		private float m_pointSize;

		/// <summary>
		/// Polylines share one flat point array, with the lengths array held alongside it. The
		/// class never reads either array, so how the points split into lines is left to the code
		/// that draws them.
		/// </summary>
		private GeometryPoint[] m_polylineGeometry;
		private int[] m_polylineLengths;
		private DrawingColor[] m_polylineColors;
		private float m_polylineWidth;
		private AfterDrawColorDataStyle m_polylineColorDataStyle;

		/// <summary>
		/// The polygon fields mirror the polyline group one for one.
		/// </summary>
		private GeometryPoint[] m_polygonGeometry;
		private int[] m_polygonLengths;
		private DrawingColor[] m_polygonColors;
		private float m_polygonWidth;
		private AfterDrawColorDataStyle m_polygonColorDataStyle;

		/// <summary>
		/// This group adds a pattern and a repeat factor to the polyline-style fields. No
		/// constructor sets its geometry, lengths, colors, width or color style.
		/// </summary>
		private GeometryPoint[] m_stippledLineGeometry;
		private int[] m_stippledLineLengths;
		private DrawingColor[] m_stippledLineColors;
		private float m_stippledLineWidth;
		private AfterDrawColorDataStyle m_stippledLineColorDataStyle;
		private ushort m_stippledLinePattern;
		private int m_stippledLineFactor;

		/// <summary>
		/// Custom shapes keep per-shape arrays for type, length, X and Y scale and thickness, next
		/// to a flat geometry array and a color array. All of them stay null until assigned.
		/// </summary>
		private AfterDrawCustomShapeType[] m_customShapeType;
		private GeometryPoint[] m_customShapeGeometry;
		private DrawingColor[] m_customShapeColors;
		private int[] m_customShapeLength;
		private double[] m_customShapeScaleX;
		private double[] m_customShapeScaleY;
		private float[] m_customShapeThickness;
		private AfterDrawColorDataStyle m_customShapeColorDataStyle;

		/// <summary>
		/// These are the stipple defaults the shorter constructors pass on when the caller gives no
		/// stipple values.
		/// </summary>
		private const ushort LINE_STIPPLE_PATTERN_DEFAULT = 0xC3C3;
		private const int LINE_STIPPLE_FACTOR_DEFAULT = 1;

		/// <summary>
		/// Starts with empty, non-null point, polyline and polygon arrays, so their Length can be
		/// read without a null check, then passes through the chain below.
		/// </summary>
		public AfterDrawData(int id)
			: this(
			id,
			new GeometryPoint[] { },
			new DrawingColor[] { },
			new GeometryPoint[] { },
			new int[] { },
			new DrawingColor[] { },
			new GeometryPoint[] { },
			new int[] { },
			new DrawingColor[] { }
		)
		{ }

		/// <summary>
		/// Adds a size of 1.0 and ColorPerElement for polylines and polygons, and a point size of
		/// 1.0, before delegating.
		/// </summary>
		public AfterDrawData(
			int id,
			GeometryPoint[] pointGeometry,
			DrawingColor[] pointColors,
			GeometryPoint[] polylineGeometry,
			int[] polylineLengths,
			DrawingColor[] polylineColors,
			GeometryPoint[] polygonGeometry,
			int[] polygonLengths,
			DrawingColor[] polygonColors
		)
			: this(
					id,
					pointGeometry,
					pointColors,
					1.0f,
					polylineGeometry,
					polylineLengths,
					polylineColors,
					1.0f,
					AfterDrawColorDataStyle.ColorPerElement,
					polygonGeometry,
					polygonLengths,
					polygonColors,
					1.0f,
					AfterDrawColorDataStyle.ColorPerElement
			)
		{ }

		/// <summary>
		/// Supplies the stipple defaults in the factor-then-pattern order that the fullest
		/// constructor's parameters expect.
		/// </summary>
		public AfterDrawData(
			int id,
			GeometryPoint[] pointGeometry,
			DrawingColor[] pointColors,
			float pointSize,
			GeometryPoint[] polylineGeometry,
			int[] polylineLengths,
			DrawingColor[] polylineColors,
			float polylineWidth,
			AfterDrawColorDataStyle polylineColorDataStyle,
			GeometryPoint[] polygonGeometry,
			int[] polygonLengths,
			DrawingColor[] polygonColors,
			float polygonWidth,
			AfterDrawColorDataStyle polygonColorDataStyle
		)
			: this(id, pointGeometry, pointColors, pointSize, polylineGeometry, polylineLengths,
			polylineColors, polylineWidth, polylineColorDataStyle, LINE_STIPPLE_FACTOR_DEFAULT,
			LINE_STIPPLE_PATTERN_DEFAULT, polygonGeometry, polygonLengths, polygonColors, polygonWidth,
			polygonColorDataStyle)
		{ }

		/// <summary>
		/// Every other constructor ends here. It stores the caller's arrays themselves rather than
		/// copies, so later changes the caller makes to them show through.
		/// </summary>
		public AfterDrawData(
			int id,
			GeometryPoint[] pointGeometry,
			DrawingColor[] pointColors,
			float pointSize,
			GeometryPoint[] polylineGeometry,
			int[] polylineLengths,
			DrawingColor[] polylineColors,
			float polylineWidth,
			AfterDrawColorDataStyle polylineColorDataStyle,
			int stippledLineFactor,
			ushort stippledLinePattern,
			GeometryPoint[] polygonGeometry,
			int[] polygonLengths,
			DrawingColor[] polygonColors,
			float polygonWidth,
			AfterDrawColorDataStyle polygonColorDataStyle
		)
		{
			m_id = id;

			m_pointGeometry = pointGeometry;
			m_pointColors = pointColors;
			m_pointSize = pointSize;

			m_polylineGeometry = polylineGeometry;
			m_polylineLengths = polylineLengths;
			m_polylineColors = polylineColors;
			m_polylineWidth = polylineWidth;
			m_polylineColorDataStyle = polylineColorDataStyle;

			// Only the stipple factor and pattern are set; the other stippled-line fields keep
			// their default values.
			m_stippledLineFactor = stippledLineFactor;
			m_stippledLinePattern = stippledLinePattern;

			m_polygonGeometry = polygonGeometry;
			m_polygonLengths = polygonLengths;
			m_polygonColors = polygonColors;
			m_polygonWidth = polygonWidth;
			m_polygonColorDataStyle = polygonColorDataStyle;
		}

		#region Properties

		///<summary>AfterDrawData ID</summary>
		public int ID
		{
			// ID has no setter, so the id fixed at construction stays for the object's whole life.
			get
			{
				return m_id;
			}
		}

		///<summary>AfterDrawData Point Geometry</summary>
		public GeometryPoint[] PointGeometry
		{
			set
			{
				// Like every setter here, this replaces the stored reference without checking it
				// against the matching colors array or any other array.
				m_pointGeometry = value;
			}
			get
			{
				return m_pointGeometry;
			}
		}

		///<summary>AfterDrawData Point Colors</summary>
		public DrawingColor[] PointColors
		{
			set
			{
				m_pointColors = value;
			}
			get
			{
				return m_pointColors;
			}
		}

		///<summary>AfterDrawData Point Size</summary>
		public float PointSize
		{
			set
			{
				m_pointSize = value;
			}
			get
			{
				return m_pointSize;
			}
		}

		///<summary>AfterDrawData Polyline Geometry</summary>
		public GeometryPoint[] PolylineGeometry
		{
			set
			{
				m_polylineGeometry = value;
			}
			get
			{
				return m_polylineGeometry;
			}
		}

		///<summary>AfterDrawData Polyline Lengths</summary>
		public int[] PolylineLengths
		{
			set
			{
				m_polylineLengths = value;
			}
			get
			{
				return m_polylineLengths;
			}
		}

		///<summary>AfterDrawData Polyline Colors</summary>
		public DrawingColor[] PolylineColors
		{
			set
			{
				m_polylineColors = value;
			}
			get
			{
				return m_polylineColors;
			}
		}

		///<summary>AfterDrawData Polyline Width</summary>
		public float PolylineWidth
		{
			set
			{
				m_polylineWidth = value;
			}
			get
			{
				return m_polylineWidth;
			}
		}

		///<summary>AfterDrawData Polyline Color Data Style</summary>
		public AfterDrawColorDataStyle PolylineColorDataStyle
		{
			set
			{
				m_polylineColorDataStyle = value;
			}
			get
			{
				return m_polylineColorDataStyle;
			}
		}

		///<summary>AfterDrawData Line Stipple Geometry</summary>
		public GeometryPoint[] LineStippleGeometry
		{
			// Returns null until set, because no constructor assigns it.
			set
			{
				m_stippledLineGeometry = value;
			}
			get
			{
				return m_stippledLineGeometry;
			}
		}

		///<summary>AfterDrawData Stippled Line Lengths</summary>
		public int[] LineStippleLengths
		{
			set
			{
				m_stippledLineLengths = value;
			}
			get
			{
				return m_stippledLineLengths;
			}
		}

		///<summary>AfterDrawData Line Stipple Colors</summary>
		public DrawingColor[] LineStippleColors
		{
			set
			{
				m_stippledLineColors = value;
			}
			get
			{
				return m_stippledLineColors;
			}
		}

		///<summary>AfterDrawData Line Stipple Width</summary>
		public float LineStippleWidth
		{
			set
			{
				m_stippledLineWidth = value;
			}
			// Reads 0 until set, because no constructor assigns the stippled-line width.
			get
			{
				return m_stippledLineWidth;
			}
		}

		///<summary>AfterDrawData Stippled Line Color Data Style</summary>
		public AfterDrawColorDataStyle StippledLineColorDataStyle
		{
			set
			{
				m_stippledLineColorDataStyle = value;
			}
			get
			{
				return m_stippledLineColorDataStyle;
			}
		}

		///<summary>AfterDrawData Stippled Line Factor</summary>
		public int StippledLineFactor
		{
			// Holds 1 when the object was built by any constructor other than the fullest one.
			set
			{
				m_stippledLineFactor = value;
			}
			get
			{
				return m_stippledLineFactor;
			}
		}

		///<summary>AfterDrawData Stippled Line Pattern</summary>
		public ushort StippledLinePattern
		{
			// Holds LINE_STIPPLE_PATTERN_DEFAULT unless the fullest constructor or this setter
			// supplied another value.
			set
			{
				m_stippledLinePattern = value;
			}
			get
			{
				return m_stippledLinePattern;
			}
		}

		///<summary>AfterDrawData Polygon Geometry</summary>
		public GeometryPoint[] PolygonGeometry
		{
			set
			{
				m_polygonGeometry = value;
			}
			get
			{
				return m_polygonGeometry;
			}
		}

		///<summary>AfterDrawData Polygon Lengths</summary>
		public int[] PolygonLengths
		{
			set
			{
				m_polygonLengths = value;
			}
			get
			{
				return m_polygonLengths;
			}
		}

		///<summary>AfterDrawData Polygon Colors</summary>
		public DrawingColor[] PolygonColors
		{
			set
			{
				m_polygonColors = value;
			}
			get
			{
				return m_polygonColors;
			}
		}

		///<summary>AfterDrawData Polygon Width</summary>
		public float PolygonWidth
		{
			set
			{
				m_polygonWidth = value;
			}
			get
			{
				return m_polygonWidth;
			}
		}

		///<summary>AfterDrawData Polygon Color Data Style</summary>
		public AfterDrawColorDataStyle PolygonColorDataStyle
		{
			set
			{
				m_polygonColorDataStyle = value;
			}
			get
			{
				return m_polygonColorDataStyle;
			}
		}

		///<summary>AfterDrawData Custom Shape Type</summary>
		public AfterDrawCustomShapeType[] CustomShapeType
		{
			// Null until assigned. Each custom-shape array is set on its own, and nothing here
			// keeps their lengths equal.
			set
			{
				m_customShapeType = value;
			}
			get
			{
				return m_customShapeType;
			}
		}

		///<summary>AfterDrawData CustomShape Geometry</summary>
		public GeometryPoint[] CustomShapeGeometry
		{
			set
			{
				m_customShapeGeometry = value;
			}
			get
			{
				return m_customShapeGeometry;
			}
		}

		///<summary>AfterDrawData CustomShape Colors</summary>
		public DrawingColor[] CustomShapeColor
		{
			set
			{
				m_customShapeColors = value;
			}
			get
			{
				return m_customShapeColors;
			}
		}

		///<summary>AfterDrawData CustomShape Length</summary>
		public int[] CustomShapeLength
		{
			set
			{
				m_customShapeLength = value;
			}
			get
			{
				return m_customShapeLength;
			}
		}

		///<summary>AfterDrawData CustomShape ScaleX</summary>
		public double[] CustomShapeScaleX
		{
			set
			{
				m_customShapeScaleX = value;
			}
			get
			{
				return m_customShapeScaleX;
			}
		}

		///<summary>AfterDrawData CustomShape ScaleY</summary>
		public double[] CustomShapeScaleY
		{
			set
			{
				m_customShapeScaleY = value;
			}
			get
			{
				return m_customShapeScaleY;
			}
		}

		///<summary>AfterDrawData CustomShape Thickness</summary>
		public float[] CustomShapeThinkness
		{
			set
			{
				m_customShapeThickness = value;
			}
			get
			{
				return m_customShapeThickness;
			}
		}

		///<summary>AfterDrawData CustomShape Color Data Style</summary>
		public AfterDrawColorDataStyle CustomShapeColorDataStyle
		{
			// No constructor sets this style, so it holds the enum's zero value until it is
			// assigned.
			set
			{
				m_customShapeColorDataStyle = value;
			}
			get
			{
				return m_customShapeColorDataStyle;
			}
		}

		#endregion
	}
}
