/*
 * Shared base for the drawing symbols. A subclass records its geometry once into an
 * IDrawingRecorder, and this class replays that method either into a new DXF recorder for export
 * or into a recorder opened by the symbology manager for display. It also turns the subclass's
 * image keys into a texture and keeps its ID. Sizes come from DrawingSymbolInfo for each symbol
 * and are read again on every access.
 */
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public abstract class DrawingSymbolBase : IDrawingSymbol
    {
        #region Static & Member Variables

        /// <summary>
        /// The texture ID is zero until LoadSymbolBitmapLevels runs, and each later call overwrites
        /// it.
        /// </summary>
        private uint m_textureId;

        #endregion // Static & Member Variables

        #region Constructors

        public DrawingSymbolBase()
        {
            m_textureId = 0;
        }

        #endregion // Constructors

        #region Abstract Methods

        protected abstract void RecordSymbol(IDrawingRecorder recorder);

        #endregion // Abstract Methods

        #region Abstract Properties

        public abstract DrawingSymbol DrawingSymbol { get; }

        protected abstract string DXFBlockName { get; }

        /// <summary>
        /// The name of the block that CreateDXFBlock makes, for the inserts that use it.
        /// </summary>
        internal string BlockName => DXFBlockName;

        protected abstract string[] ImageKeys { get; }

        #endregion // Abstract Properties

        #region IDrawingSymbol Members

        public uint TextureID => m_textureId;

        public DXFBlock CreateDXFBlock()
        {
            // A new recorder is created on each call, so every export builds a separate block
            // under the same name.
            DXFDrawingRecorder recorder = new DXFDrawingRecorder(DXFBlockName);
            this.RecordSymbol(recorder);
            return recorder.GeneratedDXFBlock;
        }

        public void RecordGLSymbol(ISymbologyManager symbologyManager)
        {
            // The slot is keyed by the enum value. End receives the same recorder after
            // RecordSymbol has filled it.
            IDrawingRecorder recorder = symbologyManager.BeginRecordingElementSymbol((int)DrawingSymbol);

            this.RecordSymbol(recorder);

            symbologyManager.EndRecordingElementSymbol(recorder);
        }

        public void LoadSymbolBitmapLevels(ITexturedElementHelper texturedElementHelper)
        {
            // The property may build a new array on every read, so it is read once.
            var imageKeys = this.ImageKeys;

            var imageMipMaps = new System.Drawing.Bitmap[imageKeys.Length];

            for (var i = 0; i < imageMipMaps.Length; i++)
            {
                // Keys are looked up in list order, which the subclasses give largest first. A
                // resource that is not a Bitmap becomes null through the as cast. An empty key
                // list still produces an empty array, which is passed to CreateTexture.
                imageMipMaps[i] = GraphicResourceManager.Current[imageKeys[i]] as System.Drawing.Bitmap;
            }

            m_textureId = texturedElementHelper.CreateTexture(imageMipMaps, true);
        }

        /// <summary>
        /// Virtual so that a subclass can supply its own size. HalfWidth and HalfHeight follow it;
        /// for example, a 10 by 6 size gives 5 and 3.
        /// </summary>
        protected virtual GeometryPoint Size => DrawingSymbolInfo.GetWorldSymbolSize(this.DrawingSymbol);

        protected double HalfWidth => this.Size.X * 0.5;

        protected double HalfHeight => this.Size.Y * 0.5;

        #endregion // IDrawingSymbol Members
    }
}
