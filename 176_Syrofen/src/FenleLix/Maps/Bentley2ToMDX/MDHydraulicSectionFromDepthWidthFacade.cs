/*
 * Base for sections described by a table of (depth, width) rows. The subclass supplies the table,
 * and a DepthWidthsToStatElevationsConverter turns it into channel and cover outlines. The
 * converter's maximum rise and width, in working feet, become RiseInMM and SpanInMM. Those values
 * are set only while Compute runs, so they read zero beforehand.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public abstract class MDHydraulicSectionFromDepthWidthFacade : MDHydraulicSectionFacade
    {
        #region Fields
        private GeometryPoint[] _ComputedDepthWidths;
		private double _RiseInMM;
		private double _SpanInMM;
        #endregion
        
        #region Subclass Contract
        abstract protected GeometryPoint[] ComputeDepthWidths(); 
		#endregion

        #region Construction
        public MDHydraulicSectionFromDepthWidthFacade(Hydraulics.UniformFlowSections.FreeSurfaceSection section)
			: base(section)
		{
		}
        #endregion

        #region Public Members
        public override double RiseInMM
		{
			get { return _RiseInMM; }
		}

		public override double SpanInMM
		{
			get { return _SpanInMM; }
		}

		protected override void ComputeHydraulicData(out GeometryPoint[] channel, out GeometryPoint[] cover)
		{
			// The table is kept in a field as well as passed to the converter.
			_ComputedDepthWidths = ComputeDepthWidths();
			
			var converter = new DepthWidthsToStatElevationsConverter();
			converter.Convert(_ComputedDepthWidths);
			
			channel = converter.Channel;
			cover = converter.Cover;
			
			_RiseInMM = ConvertFromWorkingLengthUnit(converter.MaxRise, Unit.Millimeters);
			_SpanInMM = ConvertFromWorkingLengthUnit(converter.MaxWidth, Unit.Millimeters);
		}
        #endregion
    }
}
