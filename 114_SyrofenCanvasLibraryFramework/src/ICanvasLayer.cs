/*
 * Declares the contract for a layer of a canvas. A layer owns canvas objects addressed by integer
 * id, draws them through an ICanvasDriver, measures their extents and finds which of them contain
 * a point. AddCanvasObject takes the id from the caller. Because the layer inherits IIDManager, it
 * also offers GetNextAvailableID and DoesIDExist for choosing that id. Removal has a matching
 * pair, IsCanvasObjectRestorable and RestoreCanvasObject, which report by bool whether an id can
 * come back. Layer-wide drawing settings are properties, and several of them have change events.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using System.Drawing;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ICanvasLayer
    public interface ICanvasLayer : IIDManager, IStorageAtom, INamable
    {
        /// <summary>
        /// Of the settable properties, only LineWidth, AntiAliasingEnabled, Font,
        /// TextHeightMultiplier, IsVisible and IsAnnotationVisible have a change event. Color,
        /// SelectionColor, Label and the selectable and removeable flags have none, so listeners
        /// cannot observe changes to them through this interface.
        /// </summary>
        event LayerLineWidthChangedEventHandler LineWidthChanged;
        event LayerAntiAliasingEnabledChangedEventHandler AntiAliasingEnabledChanged;
        event LayerFontChangedEventHandler FontChanged;
        event GenericOneParameterEventHandler<ICanvasLayer> TextHeightMultiplierChanged;
        event CanvasScalesChangedEventHandler CanvasScalesChanged;
        event GenericOneParameterEventHandler<ICanvasLayer> IsVisibleChanged;
        event GenericOneParameterEventHandler<ICanvasLayer> IsAnnotationVisibleChanged;

        int ID { get; }
        ICanvas Canvas { get; }
        int CanvasObjectCount { get; }
        string Label { get; set; }
        bool IsVisible { get; set; }
        bool IsAnnotationVisible { get; set; }
        DrawingColor Color { get; set; }
        DrawingColor SelectionColor { get; set; }
        double LineWidth { get; set; }
        bool AntiAliasingEnabled { get; set; }
        Font Font { get; set; }
        bool AreCanvasObjectsSelectable { get; set; }
        bool AreCanvasObjectsRemoveable { get; set; }
        double TextHeightMultiplier { get; set; }
        /// <summary>
        /// HorizontalScale and VerticalScale are read-only here, and CanvasScalesChanged is the
        /// event declared for them.
        /// </summary>
        double HorizontalScale { get; }
        double VerticalScale { get; }

        ICanvasObject AddCanvasObject(CanvasObjectType canvasObjectType, int id);
        /// <summary>
        /// The class constraint makes the typed result a reference type, so a caller must allow for
        /// a null result.
        /// </summary>
        TCanvasObject AddCanvasObjectAs<TCanvasObject>(CanvasObjectType canvasObjectType, int id) where TCanvasObject : class, ICanvasObject;
        void RemoveCanvasObject(int id);
        void RemoveAllCanvasObjects();
        bool RestoreCanvasObject(int id);
        bool IsCanvasObjectRestorable(int id);
        ICanvasObject GetCanvasObject(int id);
        TCanvasObject GetCanvasObjectAs<TCanvasObject>(int id) where TCanvasObject : class, ICanvasObject;

        void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset);
        GeometryRectangle GetExtents(ICanvasDriver canvasDriver);
        GeometryRectangle GetVisibleExtents(ICanvasDriver canvasDriver);
        GeometryPoint GetSelectionOffset(CanvasObjectType canvasObjectType, ICanvasDriver canvasDriver);
        /// <summary>
        /// Hit-testing needs an ICanvasDriver, as ICanvasObject.ContainsPoint does. The handles
        /// found come back through the out array beside the returned objects.
        /// </summary>
        ICanvasObject[] GetCanvasObjectsThatContainPoint(GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle[] canvasObjectHandles);
        TCanvasObject[] GetCanvasObjectsOfTypeThatContainPoint<TCanvasObject>(CanvasObjectType canvasObjectType, GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle[] canvasObjectHandles) where TCanvasObject : class, ICanvasObject;
        ICanvasObject GetFirstCanvasObjectThatContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle canvasObjectHandle);
        TCanvasObject GetFirstCanvasObjectOfTypeThatContainsPoint<TCanvasObject>(CanvasObjectType canvasObjectType, GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle canvasObjectHandle) where TCanvasObject : class, ICanvasObject;

        void ForEachCanvasObject(Action<ICanvasObject> action);
        double GetTotalTextHeightMultiplier();
        ICanvasObject[] GetAllCanvasObjects();
        TCanvasObject[] GetAllCanvasObjectsOfType<TCanvasObject>(CanvasObjectType canvasObjectType) where TCanvasObject : class, ICanvasObject;
    }
    #endregion
}
