/*
 * Base for adapters that turn a free-surface section into channel, cover and area-perimeter
 * tables, all working in feet. Compute must run first. It asks the subclass for channel and cover
 * points, samples flow area and wetted perimeter at six fractions of the rise, and then runs
 * Validate. Cover, Channel and AreaPerimeter convert the stored arrays to metres, and areas to
 * square metres, on every read. The helpers set the shared section's FlowDepth before each query,
 * so the section is left at the last depth sampled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public abstract class MDHydraulicSectionFacade
	{
		private List<MessageKeys> _MessagesGenerated;
		private FreeSurfaceSection _Section;
		private GeometryPoint[] _AreaPerimeter;
		private GeometryPoint[] _ChannelPoints;
		private GeometryPoint[] _CoverPoints;

        #region Subclass Contract
        abstract protected void ComputeHydraulicData(out GeometryPoint[] channel, out GeometryPoint[] cover);

		abstract public bool IsOpen { get; }
		abstract public double RiseInMM { get; }
		abstract public double SpanInMM { get; }
		abstract public string Symbol { get; }
        #endregion

        #region Data
		private Unit _WorkingLengthUnit = Unit.Feet;
		private Unit _WorkingAreaUnit = Unit.SquareFeet;

		/// <summary>
		/// Depth fractions for the area-perimeter table; a 10 ft rise samples depths 1, 3, 5, 7, 9
		/// and 10.
		/// </summary>
		protected readonly double[] FRACTIONS = new double[] { 0.1, 0.3, 0.5, 0.7, 0.9, 1.0 };		
        #endregion

        #region Construction
		public MDHydraulicSectionFacade(FreeSurfaceSection section)
		{
			_Section = section;
        }
        #endregion

        #region Public Members
        public virtual void Compute()
		{
			ComputeHydraulicData(out _ChannelPoints, out _CoverPoints);
			_AreaPerimeter = ComputeAreaPerimeterData();
			// Validate runs last so overrides can read Channel and Cover, which convert the arrays
			// filled just above.
			Validate();
		}

		public GeometryPoint[] Cover
		{
			// Each read builds a new converted array, and the stored points stay in feet.
			get { return ConvertPointsFromFeetToMeters(_CoverPoints); }
		}

		public GeometryPoint[] Channel
		{
			get { return ConvertPointsFromFeetToMeters(_ChannelPoints); }
		}

		public GeometryPoint[] AreaPerimeter
		{
			get { return ConvertAreaPerimeterPoints(); }
		}
        
		protected virtual void Validate()
		{
		}

		private GeometryPoint[] ConvertPointsFromFeetToMeters(GeometryPoint[] sourcePoints)
		{
			return sourcePoints
				.Select(point => new GeometryPoint(Unit.Meters.ConvertFrom(point.X, Unit.Feet), Unit.Meters.ConvertFrom(point.Y, Unit.Feet)))
				.ToArray();
		}

		private GeometryPoint[] ConvertAreaPerimeterPoints()
		{
			return _AreaPerimeter
				.Select(point => new GeometryPoint(Unit.SquareMeters.ConvertFrom(point.X, Unit.SquareFeet), Unit.Meters.ConvertFrom(point.Y, Unit.Feet)))
				.ToArray();
		}
        #endregion

        #region
        /// <summary>
        /// Yields 11 points: (0,0), four depths below the widest depth, the widest point itself,
        /// four depths above it, and zero width at the rise. A 10 ft rise widest at 4 ft gives
        /// depths 0, 0.8, 1.6, 2.4, 3.2, 4, 5.2, 6.4, 7.6, 8.8 and 10.
        /// </summary>
        protected GeometryPoint[] CreateDepthWidthCurve(double maxSpan, double depthAtMaxSpan)
		{
			List<GeometryPoint> points = new List<GeometryPoint>{new GeometryPoint(0,0)};
			points.AddRange(GetWidthsForRangeOfDepths(0, depthAtMaxSpan, 5));
			points.Add(new GeometryPoint(depthAtMaxSpan, maxSpan));
			points.AddRange(GetWidthsForRangeOfDepths(depthAtMaxSpan, RiseInWorking, 5));
			points.Add(new GeometryPoint(RiseInWorking, 0));
			
			return points.ToArray();
		}

		virtual protected double RiseInWorking 
        {
			get { return _Section.Rise; }
		}
		
		virtual protected double SpanInWorking 
        {
			get
			{
				return _Section.Span;
			}
			
		}

		/// <summary>
		/// The range is split into count intervals but only count-1 points are yielded: indices
		/// 1..count-1, or 0..count-2 with includesStart. The stop depth is never produced. The
		/// query is lazy, so FlowDepth changes only when the sequence is enumerated.
		/// </summary>
		protected IEnumerable<GeometryPoint> GetWidthsForRangeOfDepths(double startDepth, double stopDepth, int count, bool includesStart = false)
		{
			double interval = (stopDepth-startDepth)/count;

			var points = Enumerable.Range(includesStart ? 0 : 1, count-1).Select(
				index => 
				{
					var depth = startDepth + index*interval;
					return new GeometryPoint(depth, ComputeTopWidthForDepth(depth));
				});
			return points;
		}

		protected double ComputeTopWidthForDepth(double depth)
		{
			// Sets the depth on the shared section object that every other helper also uses.
			_Section.FlowDepth = depth;
			return _Section.ComputeTopWidthGivenDepth();
		}

		protected GeometryPoint[] GetFlatGeometryPointArray()
		{
			return Enumerable.Repeat(new GeometryPoint(0.0, 0.0), 11).ToArray();
		}

		virtual protected GeometryPoint[] ComputeAreaPerimeterData()
		{			
			return FRACTIONS.Select(fraction => ComputeAreaPerimeterForDepth(RiseInWorking*fraction)).ToArray();
		}

		virtual protected GeometryPoint ComputeAreaPerimeterForDepth(double depth)
		{
			_Section.FlowDepth = depth;
			var flowArea = _Section.ComputeFlowAreaGivenDepth();
			var wettedPerimeter = _Section.ComputeWettedPerimeterGivenDepth();
			
			return new GeometryPoint(flowArea, wettedPerimeter);
		}

		public IList<MessageKeys> MessagesGenerated
		{
			get
			{
				// The list is created on first access, so it is never null for callers.
				if(_MessagesGenerated == null)
				{
					_MessagesGenerated = new List<MessageKeys>();
				}
				return _MessagesGenerated;
			}
		}

		protected FreeSurfaceSection Section
		{
			get { return _Section; }
		}

		protected double ConvertFromWorkingLengthUnit(double val, Unit targetUnit)
		{
			// ConvertFrom takes the value and its source unit, and returns it in the unit it is
			// called on.
			return targetUnit.ConvertFrom(val, _WorkingLengthUnit);
		}

		protected double ConvertToWorkingLengthUnit(double val, Unit sourceUnit)
		{
			return _WorkingLengthUnit.ConvertFrom(val, sourceUnit);
		}

		protected double ConvertFromWorkingAreaUnit(double val, Unit targetUnit)
		{
			return targetUnit.ConvertFrom(val, _WorkingAreaUnit);
		}
        #endregion
    }
}
