/*
 * Groups the axis, drawing, layer and annotation table options of a canvas behind read-only
 * properties.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ICanvasOptions
    public interface ICanvasOptions : IStorageElement, IStorageAtom, INamable, ICloneable
    {
        ICanvasAxisOptions AxisOptions { get; }
        ICanvasDrawingOptions DrawingOptions { get; }
        ICanvasLayerOptions LayerOptions { get; }
		ICanvasAnnotationTableOptions AnnotationTableOptions { get; }

        /// <summary>
        /// Takes an IGridAttributes, whose GetAttributes returns the minimum, maximum and increment
        /// of both axes in one call.
        /// </summary>
        void SetGridAttributes( IGridAttributes gridAttributes );
        void UpdateAxisOptions( bool includeIncrements );
        void CopyFrom( object canvasOptions );       
    }
    #endregion
}
