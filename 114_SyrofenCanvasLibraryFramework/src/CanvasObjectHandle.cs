/*
 * Represents a small square grab point at a world location, owned by a host canvas object and
 * identified by its index. Its box is recomputed from the pixel size on every call, so handles
 * keep the same on-screen size at any zoom; Draw fills that box in the layer's selection color and
 * ContainsPoint tests against it. MoveBy shifts the handle and can forward the same offset and
 * index to the host so it reshapes itself.
 */
using System;
using System.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public class CanvasObjectHandle : ICanvasObjectHandle
    {
        #region Fields

        /// <summary>
        /// Used when no size delegate was given: 6 by 6 pixels.
        /// </summary>
        private readonly Size DEFAULT_SIZE_IN_PIXELS = new Size(6, 6);

        private GeometryPoint m_location = GeometryPoint.Empty;
        private ICanvasLayer m_canvasLayer;
        private ICanvasObject m_hostCanvasObject;
        private int m_index;
        /// <summary>
        /// Optional callback giving the handle's side length in pixels; it is called each time
        /// SizeInPixels is read.
        /// </summary>
        private GenericGetOneObjectEventHandler<int>
                                                m_sizeInPixelsDelegate;

        #endregion Fields

        #region Constructors

        public CanvasObjectHandle(
                    ICanvasLayer canvasLayer,
                    ICanvasObject hostCanvasObject,
                    int index,
                    GenericGetOneObjectEventHandler<int>
                        sizeInPixelsDelegate)
        {
            m_canvasLayer = canvasLayer;
            m_hostCanvasObject = hostCanvasObject;
            m_index = index;
            m_sizeInPixelsDelegate = sizeInPixelsDelegate;
        }

        #endregion Constructors

        #region Properties

        public ICanvasObject HostCanvasObject
        {
            get { return m_hostCanvasObject; }
        }

        public GeometryPoint Location
        {
            get { return m_location; }
        }

        public Size SizeInPixels
        {
            get
            {
                if (SizeInPixelsDelegate != null)
                {
                    // A result of n gives an n by n square; 8 gives 8 by 8 pixels.
                    int sizeInPixels = SizeInPixelsDelegate();

                    return new Size(sizeInPixels, sizeInPixels);
                }
                else
                {
                    return DEFAULT_SIZE_IN_PIXELS;
                }
            }
        }

        public int Index
        {
            get { return m_index; }
        }

        protected ICanvasLayer CanvasLayer
        {
            get { return m_canvasLayer; }
        }

        protected GenericGetOneObjectEventHandler<int> SizeInPixelsDelegate
        {
            get { return m_sizeInPixelsDelegate; }
        }

        #endregion Properties

        #region Methods

        public void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
        {
            GeometryRectangle worldRectangle = GetBoundingBox(canvasDriver);
            DrawingColor selectionColor = GetSelectionColor();

            // The offset shifts only the drawn square; ContainsPoint tests the unshifted box.
            worldRectangle.X += selectionOffset.X;
            worldRectangle.Y += selectionOffset.Y;

            canvasDriver.DrawDriver.FillRectangle(worldRectangle, selectionColor);
        }

        public GeometryRectangle GetBoundingBox(ICanvasDriver canvasDriver)
        {
            return CalculateBoundingBox(canvasDriver);
        }

        public bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver)
        {
            return GetBoundingBox(canvasDriver).Contains(point.X, point.Y);
        }

        /// <summary>
        /// The handle moves first; when moveHostCanvasObject is true the host then receives the
        /// same offset together with this handle's index.
        /// </summary>
        public void MoveBy(GeometryPoint offset, bool moveHostCanvasObject)
        {
            GeometryPoint newLocation = Location;

            newLocation.MoveBy(offset.X, offset.Y);

            UpdateGeometry(newLocation);

            if (moveHostCanvasObject)
            {
                HostCanvasObject.MoveBy(offset, Index);
            }
        }

        /// <summary>
        /// Sets the location only; the host object is not told.
        /// </summary>
        public void UpdateGeometry(GeometryPoint location)
        {
            m_location = location;
        }

        /// <summary>
        /// Centers the square on Location with Y growing upward, so top lies above bottom. Example:
        /// location (10, 20) with a 3 by 3 world size gives left 8.5, top 21.5, right 11.5, bottom
        /// 18.5.
        /// </summary>
        protected virtual GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
        {
            GeometryPoint location = Location;
            Size sizeInPixels = SizeInPixels;
            GeometryPoint sizeInWorld = canvasDriver.TransformDriver.TransformWindowToWorldDistance(sizeInPixels);

            double halfWidth = 0.5 * sizeInWorld.X;
            double halfHeight = 0.5 * sizeInWorld.Y;

            double left = location.X - halfWidth;
            double top = location.Y + halfHeight;
            double right = location.X + halfWidth;
            double bottom = location.Y - halfHeight;

            return GeometryRectangle.FromLTRB(left, top, right, bottom);
        }

        protected DrawingColor GetSelectionColor()
        {
            return CanvasLayer.SelectionColor;
        }

        #endregion Methods
    }
}
