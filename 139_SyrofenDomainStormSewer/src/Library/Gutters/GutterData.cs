using System;
using System.Linq;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods.Interpolation;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
	/// <summary>
	/// Container containing all of the data associated with a gutter
	/// </summary>
	public class GutterData : IGutter, IElementData
	{
		/// <summary>
		/// Inlet id (system unit) where flow enters the gutter
		/// </summary>
		/// <remarks>
		/// Can be a sag inlet which indicates the gutter exists 
		/// to ensure no flow spread outside the gutter
		/// </remarks>
		public int StartID { get; set; }

		/// <summary>
		/// Inlet Id (sys unit) where flow exits the gutter
		/// </summary>
		public int StopID { get; set; }

		/// <summary>
		/// Roughness for the gutter surface
		/// </summary>
		public double Roughness { get; set; }

		/// <summary>
		/// Length of the gutter
		/// </summary>
		public double Length { get; set; }

		/// <summary>
		/// Define the max spread of the gutter for hydraulic grade limit computations
		/// </summary>
		/// <remarks>
		/// This is a design alternative setting
		/// </remarks>
		public double DesignSpread { get; set; }

		/// <summary>
		/// Define maximum depth for hydraulic grade limit computations
		/// </summary>
		/// <remarks>
		/// This is a design alternative setting
		/// </remarks>
		public double DesignDepth { get; set; }

		/// <summary>
		/// Defines the variable sections collection that occurs along the length of the gutter
		/// </summary>
		/// <remarks>
		/// Note: most gutters will consist of one section data collection
		/// </remarks>
		public IList<IGutterSectionData> Sections
		{
			get
			{
				return this._Sections;
			}
			set
			{
				this._Sections = value;
			}
		}

		/// <summary>
		/// Adds to the existing list and never clears it. Calling it twice duplicates the sections.
		/// </summary>
		public void AppendSections(params IGutterSectionData[] sections)
		{
			foreach (var item in sections)
				this._Sections.Add(item);
		}

		public int ID { get; set; }
		public string Label { get; set; }
		private IList<IGutterSectionData> _Sections = new List<IGutterSectionData>();

		public abstract class GutterSection : IGutterSectionData
		{
			public GutterSection()
			{
			}

			public GutterSection(
				double invert,
				double station,
				double sectionAngle,
				GeometryPoint point)
			{
				this.Invert = invert;
				this.Station = station;
				this.SectionAngle = sectionAngle;
				this.Point = point;
			}

			public abstract GutterShapeTypeEnum GutterShape { get; }

			/// <summary>
			/// Shapes that do not override this throw NotSupportedException. Only IrregularGutter
			/// implements it.
			/// </summary>
			public virtual IList<GeometryPoint> CalculateBoundingSpreadPoints(double spread) { throw new NotSupportedException(); }
			public double Invert { get; set; }
			public double Station { get; set; }
			public double SectionAngle { get; set; }
			public double Roughness { get; set; }
			public GeometryPoint Point { get; set; }
			public double LongitudinalSlope { get; set; }
			/// <summary>
			/// Virtual so that the parabolic shape can map the depth to Height and the irregular
			/// shape can compute it from its points.
			/// </summary>
			public virtual double GutterDepth { get; set; }
		}

		public class ConventionalGutter : GutterSection, IConventionalGutterSection
		{
			public ConventionalGutter() { }

			public ConventionalGutter(
				double invert,
				double station,
				double sectionAngle,
				GeometryPoint point,
				double roadCrossSlope,
				bool isDepressed = false,
				double gutterCrossSlope = 0,
				double gutterWidth = 0
				)
				: base(invert, station, sectionAngle, point)
			{
				this.RoadCrossSlope = roadCrossSlope;
				this.IsDepressed = isDepressed;
				this.GutterCrossSlope = gutterCrossSlope;
				this.GutterWidth = gutterWidth;
			}
			public override GutterShapeTypeEnum GutterShape { get { return GutterShapeTypeEnum.ConventionalGutter; } }
			public double RoadCrossSlope { get; set; }
			public bool IsDepressed { get; set; }
			public double GutterCrossSlope { get; set; }
			public double GutterWidth { get; set; }

		}

		public class VShapedGutter : ConventionalGutter, IVShapedGutterSection
		{
			public VShapedGutter() { }

			public VShapedGutter(
				double invert,
				double station,
				double sectionAngle,
				GeometryPoint point,
				double curbSlope,
				double roadCrossSlope,
				bool isDepressed = false,
				double gutterCrossSlope = 0,
				double gutterWidth = 0
				)
				: base(invert, station, sectionAngle, point, roadCrossSlope, isDepressed, gutterCrossSlope, gutterWidth)
			{
				this.CurbCrossSlope = curbSlope;
			}

			public override GutterShapeTypeEnum GutterShape { get { return GutterShapeTypeEnum.VShapedGutter; } }
			public double CurbCrossSlope { get; set; }
		}

		public class ParabolicGutter : GutterSection, IParabolicGutterSection
		{
			public ParabolicGutter() { }

			public ParabolicGutter(
				double invert,
				double station,
				double sectionAngle,
				GeometryPoint point,
				double height,
				double width)
				: base(invert, station, sectionAngle, point)
			{
				this.Height = height;
				this.Width = width;
			}

			public override GutterShapeTypeEnum GutterShape { get { return GutterShapeTypeEnum.ParabolicGutter; } }
			public double Height { get; set; }
			public double Width { get; set; }

			/// <summary>
			/// The depth and Height are the same value, so setting either one changes both.
			/// </summary>
			public override double GutterDepth { get { return Height; } set { Height = value; } }
		}

		public class TrapezoidalGutter : GutterSection, ITrapezoidalGutterSection
		{
			public double BottomWidth { get; set; }
			
			public double LeftSideSlope { get; set; }
			
			public double RightSideSlope { get; set; }
			
			public override GutterShapeTypeEnum GutterShape { get { return GutterShapeTypeEnum.TrapezoidalGutter; } }
			
			public TrapezoidalGutter() { }
		}

		public class IrregularGutter : GutterSection, IIrregularGutterSection
		{
			public override GutterShapeTypeEnum GutterShape { get { return GutterShapeTypeEnum.IrregularGutter; } }
			public IList<GeometryPoint> Points { get; set; }

			public IrregularGutter() { }

			public IrregularGutter(
				double invert,
				double station,
				GeometryPoint point,
				double sectionAngle,
				GeometryPoint[] points)
				: base(invert, station, sectionAngle, point)
			{
				this.Points = points.ToList<GeometryPoint>();
			}

			/// <summary>
			/// Computes the vertical difference between the 
			/// top elevation data and the lowest (invert) point
			/// in CrossSectionData
			/// </summary>
			public override double GutterDepth
			{
				get { return ComputeGutterDepth(); }
				// The setter is ignored because the depth is always derived from Points.
				set { } //do nothing, 
			}

			/// <summary>
			/// Returns the highest point elevation minus the lowest. For example, points at
			/// elevations 10.2, 10.0 and 10.5 give a depth of 0.5.
			/// </summary>
			private double ComputeGutterDepth()
			{
				double minElevation = double.MaxValue;
				double maxElevation = double.MinValue;
				foreach (GeometryPoint pnt in this.Points)
				{
					minElevation = Math.Min(pnt.Y, minElevation);
					maxElevation = Math.Max(pnt.Y, maxElevation);
				}
				return maxElevation - minElevation;
			}

			/// <summary>
			/// The root of this function is the depth at which the segment's top width equals the
			/// target spread.
			/// </summary>
			private class SpreadForDepthFunction : IOneDimensionalFunction
			{
				private double _TargetSpread;
				private Segment _SourceSegment;

				public SpreadForDepthFunction(Segment sourceSegment, double targetSpread)
				{
					this._TargetSpread = targetSpread;
					this._SourceSegment = sourceSegment;
				}

				public double FGivenX(double x)
				{
					return this._TargetSpread - this._SourceSegment.CalculateSegmentTopWidth(x);
				}
			}

			/// <summary>
			/// Will compute the width of the top of the gutter
			/// </summary>
			public override IList<GeometryPoint> CalculateBoundingSpreadPoints(double spread)
			{
				// With fewer than three points the section returns no spread points.
				if (this.Points.Count < 3)
					return new List<GeometryPoint>(0);

				DoubleCollection stations = new DoubleCollection(this.Points.Count);
				DoubleCollection depths = new DoubleCollection(this.Points.Count);

				// Depths are measured from the lowest point, so the search bracket can run from 0
				// to maxDepth.
				double minElevation = this.Points.Min( (pnt) => pnt.Y);
				double maxDepth = double.MinValue;

				for (int i = 0; i < this.Points.Count; i++)
				{
					stations.Add(this.Points[i].X);
					depths.Add(this.Points[i].Y - minElevation);
					maxDepth = Math.Max(maxDepth, (this.Points[i].Y - minElevation));
				}

				Segment segment = new Segment(stations, depths, 0);

				try
				{
					// Brent's method solves between zero depth and full depth to a tolerance of
					// 0.001. Any exception from the setup or the solve gives an empty result.
					ZeroBracket zeroBracket = new ZeroBracket(new SpreadForDepthFunction(segment, spread));
					zeroBracket.AssignMinMax(0, maxDepth);

					double depth = RootFindBrent.Instance.Solve(zeroBracket, 0.001);

					return GetDepthIntersectionPoints(depth, stations, depths);
				}
				catch
				{
					return new List<GeometryPoint>(0);
				}

			}

			/// <summary>
			/// Returns every point where the profile meets targetDepth, from left to right. Both X
			/// and Y are in station/depth terms, not elevation.
			/// </summary>
			private IList<GeometryPoint> GetDepthIntersectionPoints(
				double targetDepth,
				DoubleCollection stations,
				DoubleCollection depths)
			{
				List<GeometryPoint> intersectionPoints = new List<GeometryPoint>();
				// Setting priorDepth to depths[0] makes both strict comparisons false at i = 0.
				// Because of that, stations[i - 1] is only read from i = 1 onward.
				double priorDepth = depths[0];
				for (int i = 0; i < depths.Count; i++)
				{
					// An exact match at a vertex adds that vertex. The strict comparisons below
					// stop the same crossing from also being added by interpolation.
					if (depths[i] == targetDepth)
					{
						intersectionPoints.Add(new GeometryPoint(stations[i], depths[i]));
					}
					else if ((targetDepth > priorDepth && targetDepth < depths[i]) ||
						     (targetDepth < priorDepth && targetDepth > depths[i]))
					{
						// The crossing station is interpolated between the two vertices. For
						// example, depth 2 at station 0 and depth 0 at station 4, with a target of
						// 1, gives station 2.
						intersectionPoints.Add(
							new GeometryPoint()
							{
								X = ComputeIntermediateStation(new GeometryPoint(stations[i - 1], priorDepth), new GeometryPoint(stations[i], depths[i]), targetDepth),
								Y = targetDepth
							});
					}
					priorDepth = depths[i];
				}
				return intersectionPoints;
			}

			/// <summary>
			/// Linearly interpolate the station
			/// </summary>
			private double ComputeIntermediateStation(GeometryPoint pnt1, GeometryPoint pnt2, double targetDepth)
			{
				return Interpolator.Linear(targetDepth, pnt1.Y, pnt2.Y, pnt1.X, pnt2.X);
			}
		}
	}
}
