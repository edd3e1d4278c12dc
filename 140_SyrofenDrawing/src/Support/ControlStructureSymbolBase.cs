/*
 * Mirrors DrawingSymbolBase for link control structures. Sizes come from the control-structure
 * type rather than a DrawingSymbol value, every subclass reports the same
 * ControlStructureDecoration symbol, and no texture is loaded, so TextureID stays 0. Subclasses
 * supply only geometry, a type and a block name. The shared RecordSymbol is replayed into a new
 * DXF recorder or into one opened by the symbology manager.
 */
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public abstract class ControlStructureSymbolBase : IDrawingSymbol
    {
        #region Constructors

        public ControlStructureSymbolBase() { }

        #endregion // Constructors

        #region Abstract Methods

        protected abstract void RecordSymbol(IDrawingRecorder recorder);

        #endregion // Abstract Methods

        #region Abstract Properties

        protected abstract LinkControlStructureType ControlStructureType { get; }

        protected abstract string DXFBlockName { get; }

        #endregion // Abstract Properties

        #region IDrawingSymbol Members

        public DrawingSymbol DrawingSymbol => DrawingSymbol.ControlStructureDecoration;

        public uint TextureID => 0;

        public DXFBlock CreateDXFBlock()
        {
            DXFDrawingRecorder recorder = new DXFDrawingRecorder(DXFBlockName);
            this.RecordSymbol(recorder);
            return recorder.GeneratedDXFBlock;
        }

        public void RecordGLSymbol(ISymbologyManager symbologyManager)
        {
            // The recording slot is keyed by the control-structure type cast to int, since
            // DrawingSymbol is the same for every subclass.
            IDrawingRecorder recorder = symbologyManager.BeginRecordingElementSymbol((int)ControlStructureType);

            this.RecordSymbol(recorder);

            // End receives the same recorder that Begin returned, after RecordSymbol has filled
            // it.
            symbologyManager.EndRecordingElementSymbol(recorder);
        }

        public void LoadSymbolBitmapLevels(ITexturedElementHelper texturedElementHelper)
        {
            /* No texture... nothing to do here... */
        }

        /// <summary>
        /// The size is queried again on every access, and each fraction helper below goes through
        /// it. For example, a width of 8 gives a half of 4, a quarter of 2 and an eighth of 1.
        /// </summary>
        protected GeometryPoint Size => ControlStructureTypeInfo.GetWorldSymbolSize(ControlStructureType);

        protected double HalfWidth => Size.X * 0.5;

        protected double HalfHeight => Size.Y * 0.5;

        protected double QuarterWidth => Size.X * 0.25;

        protected double QuarterHeight => Size.Y * 0.25;

        protected double EighthWidth => Size.X * 0.125;

        protected double EighthHeight => Size.Y * 0.125;

        #endregion // IDrawingSymbol Members
    }
}
