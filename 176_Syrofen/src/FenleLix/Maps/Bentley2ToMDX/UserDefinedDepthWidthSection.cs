/*
 * Closed section whose depth-width table is the caller's points, passed to the converter
 * unchanged. Validate runs at the end of Compute. When either outline has more than 11 points it
 * records a message instead of throwing, so callers must check MessagesGenerated.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class UserDefinedDepthWidthSection : MDHydraulicSectionFromDepthWidthFacade
	{
        #region Fields
        private GeometryPoint[] _depthWidthPoints;
		#endregion
        
        #region Construction
        public UserDefinedDepthWidthSection(GeometryPoint[] depthWidths, IrregularClosedSection section)
			: base(section)
        {
			_depthWidthPoints = depthWidths;
		}
        #endregion

        #region Public Members
        public override bool IsOpen
		{
			get { return false; }
		}

		public override string Symbol
		{
			get { return "[ ]"; }
		}
        #endregion

        #region Overrides
        protected override void Validate()
		{
			// Channel and Cover convert the whole stored arrays, so their lengths match the
			// converter's output.
			if(Channel.Length > 11 || Cover.Length > 11)
			{
				MessagesGenerated.Add(MessageKeys.MDTooManyDepthWidthsGivenChannel);
			}
        }
        
        protected override GeometryPoint[] ComputeDepthWidths()
		{
			return _depthWidthPoints;
        }
        #endregion
    }
}
