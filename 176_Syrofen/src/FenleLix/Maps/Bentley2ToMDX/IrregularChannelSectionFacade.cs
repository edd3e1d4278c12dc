/*
 * Converts an irregular section's station-elevation points into the channel outline. It measures
 * the points' bounding box to set the rise and span in millimetres, then shifts the points so the
 * lowest and leftmost lie at zero. It then pads the list with origin points up to 11 entries. The
 * cover outline is the base class's flat all-zero array. The rise and span fields are set only
 * when the base Compute calls ComputeHydraulicData, so RiseInMM and SpanInMM read zero before
 * that.
 */
using System;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class IrregularChannelSectionFacade : MDHydraulicSectionFacade
	{
        #region Fields
        private double _RiseInMM;
		private double _SpanInMM;
		private GeometryPoint[] _Points;
        #endregion
        
        #region Construction
        public IrregularChannelSectionFacade(IrregularSection section, GeometryPoint[] statElevs)
			: base(section)
		{
			_Points = statElevs;
		}
        #endregion

        #region Overrides
        protected override void ComputeHydraulicData(out GeometryPoint[] channel, out GeometryPoint[] cover)
		{
			// Each extreme starts at the opposite limit, so the first point replaces all four.
			double maxHeight = double.MinValue;
			double minHeight = double.MaxValue;
			double maxWidth = double.MinValue;
			double minWidth = double.MaxValue;
			
			foreach(var point in _Points)
			{
				maxHeight = Math.Max(point.Y, maxHeight);
				minHeight = Math.Min(point.Y, minHeight);
				maxWidth = Math.Max(point.X, maxWidth);
				minWidth = Math.Min(point.X, minWidth);
			}
			
			// Both extents are measured in working feet, so shifting the points afterwards leaves
			// them unchanged.
			_RiseInMM = ConvertFromWorkingLengthUnit(maxHeight-minHeight, Unit.Millimeters);
			_SpanInMM = ConvertFromWorkingLengthUnit(maxWidth-minWidth, Unit.Millimeters);
			
			// Shifting moves the bounding box to the origin; for example (2,5),(4,3),(6,5) become
			// (0,2),(2,0),(4,2), giving span 4 and rise 2.
			if(minHeight != 0 ||  minWidth != 0)
			{
				_Points = (from point in _Points
						   select new GeometryPoint(point.X-minWidth, point.Y-minHeight)).ToArray();
			}
			
			// Pads with (0,0) so the channel has 11 entries, the same count as the flat cover
			// array.
			int padCount = 11 - _Points.Length;
				
			channel = _Points.Concat(Enumerable.Repeat(new GeometryPoint(0,0),padCount)).ToArray();
			cover = GetFlatGeometryPointArray();
		}

		#endregion Overrides
        
        #region Member Properties
        private IrregularSection IrregSection
		{
			get { return Section as IrregularSection; }
		}
        #endregion
        
        #region Subclass Contract Overrides
        public override bool IsOpen
		{
			get { return true; }
		}

		public override double RiseInMM
		{
			get { return _RiseInMM; }
		}

		public override double SpanInMM
		{
			get { return _SpanInMM; }
		}

		public override string Symbol
		{
			get { return @"\_/"; }
		}
        #endregion
    }
}
