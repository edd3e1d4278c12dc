/*
 * Draws the centre variant of the control structure symbol and reports its structure type and DXF
 * block name. Every coordinate comes from the symbol's height, so its width does not change the
 * drawing.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing.Support
{
	public class CenterControlStructureDrawingSymbol : ControlStructureSymbolBase
	{
        public CenterControlStructureDrawingSymbol()
        {}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// These are two filled blocks, each 2 * EighthHeight wide and centred on x = 0. One
			// spans QuarterHeight to HalfHeight and the other spans -HalfHeight to -QuarterHeight.
			// Corners are given in order around each rectangle.
			recorder.DrawSolidRectangle(-EighthHeight, HalfHeight, -EighthHeight,  QuarterHeight, EighthHeight, QuarterHeight, EighthHeight, HalfHeight);
			recorder.DrawSolidRectangle(-EighthHeight, -QuarterHeight, -EighthHeight, -HalfHeight, EighthHeight, -HalfHeight, EighthHeight, -QuarterHeight);
			// The centre line stops EighthHeight short of each end, so its tips lie inside the two
			// blocks.
			recorder.DrawLine(0, -HalfHeight+EighthHeight, 0,  HalfHeight-EighthHeight);
		}

        protected override LinkControlStructureType ControlStructureType
        {
            get { return LinkControlStructureType.Center; }
        }

        protected override string DXFBlockName
        {
            get { return "CONTROL_STRUCTURE_CENTER"; }
        }
	}
}
