/*
 * Wraps the ICanvasLayerManager for the canvas options; the manager is read-only here, and
 * CopyFrom takes an untyped object.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region CanvasLayerOptions
    public interface ICanvasLayerOptions : IStorageAtom, INamable, ICloneable
    {
        ICanvasLayerManager LayerManager { get; }

        void CopyFrom(object canvasLayerOptions);
    }
    #endregion
}
