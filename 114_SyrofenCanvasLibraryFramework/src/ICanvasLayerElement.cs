/*
 * Describes one layer entry kept by ICanvasLayerManager. Its type, label and visible and active
 * flags are read-only here, while Color can be set.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using System.Drawing;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ICanvasLayerElement
    public interface ICanvasLayerElement : IStorageAtom, INamable, ICloneable
    {
        CanvasLayerType LayerType { get; }
        string Label { get; }
        bool IsVisible { get; }
        bool IsActive { get;  }
        DrawingColor Color { get; set; }

        void CopyFrom(object canvasLayerElement);
    }
    #endregion
}
