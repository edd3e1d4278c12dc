/*
 * Holds the list of ICanvasLayerElement entries and answers queries per layer type. The
 * one-argument overload of IsActive, IsVisible and DrawingColor reads the setting, and the
 * two-argument overload of the same name writes it. Label only reads.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface ICanvasLayerManager : IStorageAtom, INamable, ICloneable
    {
        bool IsActive(CanvasLayerType layerType);
        void IsActive(CanvasLayerType layerType, bool isActive);
        bool IsVisible(CanvasLayerType layerType);
        void IsVisible(CanvasLayerType layerType, bool isVisible);
        DrawingColor DrawingColor(CanvasLayerType layerType);
        void DrawingColor(CanvasLayerType layerType, DrawingColor color);
        string Label(CanvasLayerType layerType);
        IList<ICanvasLayerElement> Layers { get; }
        int LayerCount { get; }

        void CopyFrom(object canvasLayerManager);
    }




}
