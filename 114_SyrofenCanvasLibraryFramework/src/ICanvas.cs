/*
 * Declares a stored canvas made of layers addressed by integer id, whose canvas objects are looked
 * up by CanvasObjectIdentifier. Drawing, extents, hit testing and font registration all take an
 * ICanvasDriver, so their results depend on the driver passed in. The scales and the text height
 * multiplier are read-only here and are changed through SetScales and SetTextHeightMultiplier,
 * with an event declared for each kind of change. The selection color and handle size come from
 * delegates supplied by the caller.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface ICanvas : IStorageElement
    {
        event CanvasScalesChangedEventHandler CanvasScalesChanged;
        event GenericOneParameterEventHandler<ICanvas> CanvasTextHeightMultiplierChanged;

        /// <summary>
        /// This delegate will be called whenever the geometry of any canvas
        /// object is changed. 
        /// </summary>
        event CanvasObjectChangedEventHandler CanvasObjectGeometryChanged;

        int ID { get; }
        ICanvasStorageUserData UserData { get; }
        NumericPresentationManager NumericPresentationManager { get; }

        int LayerCount { get; }

        double HorizontalScale { get; }
        double VerticalScale { get; }
        double TextHeightMultiplier { get; }
        ICanvasSelectionManager CanvasSelectionManager { get; }
        ICanvasObjectGroupManager CanvasObjectGroupManager { get; set; }
        GeometryPoint SelectionOffset { get; set; }

        /// <summary>
        /// These getters match SetSelectionColorDelegate and
        /// SetSelectionHandleSizeInPixelsDelegate, declared further down.
        /// </summary>
        GenericGetOneObjectEventHandler<DrawingColor> SelectionColorDelegate { get; }
        GenericGetOneObjectEventHandler<int> SelectionHandleSizeInPixelsDelegate { get; }

        ICanvasLayer AddLayer(int id);
        void RemoveLayer(int id);
        ICanvasLayer GetLayer(int id);

        ICanvasLayer[] GetAllLayers();

        void Draw(ICanvasDriver canvasDriver);
        /// <summary>
        /// Padding is a point, so it carries separate x and y components.
        /// </summary>
        GeometryRectangle GetExtents(ICanvasDriver canvasDriver, GeometryPoint padding);
        GeometryRectangle GetVisibleExtents(ICanvasDriver canvasDriver, GeometryPoint padding);

        ICanvasObject GetCanvasObject(CanvasObjectIdentifier canvasObjectIdentifier);
        TCanvasObject GetCanvasObjectAs<TCanvasObject>(CanvasObjectIdentifier canvasObjectIdentifier) where TCanvasObject : class, ICanvasObject;

        /// <summary>
        /// In the hit-test queries, the array forms return every match together with an array of
        /// handles, and the single forms return one object and one handle through the out
        /// parameter.
        /// </summary>
        ICanvasObject[] GetCanvasObjectsThatContainPoint(GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle[] canvasObjectHandles);
        /// <summary>
        /// The typed forms add a CanvasObjectType filter, and constrain the result type to a class
        /// that implements ICanvasObject.
        /// </summary>
        TCanvasObject[] GetCanvasObjectsOfTypeThatContainPoint<TCanvasObject>(CanvasObjectType canvasObjectType, GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle[] canvasObjectHandles) where TCanvasObject : class, ICanvasObject;
        ICanvasObject GetFirstCanvasObjectThatContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle canvasObjectHandle);
        TCanvasObject GetFirstCanvasObjectOfTypeThatContainsPoint<TCanvasObject>(CanvasObjectType canvasObjectType, GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle canvasObjectHandle) where TCanvasObject : class, ICanvasObject;
        
        void SetScales(double horizontalScale, double verticalScale);
        void SetTextHeightMultiplier(double textHeightMultiplier);
        void EnsureAllFontsAreRegistered(ICanvasDriver canvasDriver);

        /// <summary>
        /// Takes the same identifier type that CanvasObjectGeometryChanged handlers receive.
        /// </summary>
        void ReportCanvasObjectGeometryChanged(CanvasObjectIdentifier canvasObjectIdentifier);

        void SetSelectionColorDelegate(GenericGetOneObjectEventHandler<DrawingColor> selectionColorDelegate);
        void SetSelectionHandleSizeInPixelsDelegate(GenericGetOneObjectEventHandler<int> selectionHandleSizeInPixelsDelegate);
    }
}
