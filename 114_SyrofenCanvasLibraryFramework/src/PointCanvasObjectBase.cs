/*
 * Holds the location, scale and rotation of an object placed at a single point, plus a center
 * point that is cached on demand and one selection handle that sits at the location. Changes to
 * location, scale or rotation clear the cached bounding box and center point, so the next
 * GetCenterPoint recomputes it through CalculateCenterPoint. Only UpdateGeometry also moves the
 * handle and reports a geometry change. Write and Read share one field order: location, a flag for
 * the cached center, the center when present, scale, then rotation.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework
{
    public abstract class PointCanvasObjectBase : CanvasObjectBase, IPointCanvasObject
    {
        #region Constructors

        public PointCanvasObjectBase(CanvasObjectType type, Int32 id, ICanvasLayer canvasLayer)
            : base(type, id, canvasLayer)
        {
            // Handles must exist before Read or UpdateGeometry runs, because UpdateHandleGeometry
            // indexes Handles[0].
            CreateHandles();
        }

        #endregion

        #region Properties

        public virtual GeometryPoint Location
        {
            get { return m_location; }
        }
        private GeometryPoint m_location = GeometryPoint.Empty;

        public virtual GeometryPoint Scale
        {
            get { return m_scale; }
        }
        private GeometryPoint m_scale = new GeometryPoint(1.0, 1.0);

        public virtual Double Rotation
        {
            get { return m_rotation; }
        }
        private Double m_rotation;

        private GeometryPoint? CenterPoint
        {
            get { return m_centerPoint; }
            set { m_centerPoint = value; }
        }
        /// <summary>
        /// Null means not yet computed or cleared by InvalidateCenterPoint.
        /// </summary>
        private GeometryPoint? m_centerPoint;

        protected ICanvasObjectHandle[] Handles
        {
            get { return m_handles; }
            set { m_handles = value; }
        }
        private ICanvasObjectHandle[] m_handles;

        #endregion

        #region Methods

        public override void Write(IStorageWriteStream stream)
        {
            base.Write(stream);
            IStorageBinaryWriteStream binaryStream = (IStorageBinaryWriteStream)stream;

            //v0
            binaryStream.Write(m_location);
            // The flag tells Read whether a center point follows, so both methods must keep the
            // same order.
            binaryStream.Write(m_centerPoint.HasValue);
            if (m_centerPoint.HasValue)
            {
                binaryStream.Write(m_centerPoint.Value);
            }
            binaryStream.Write(m_scale);
            binaryStream.Write(m_rotation);
        }

        public override void Read(IStorageReadStream stream, Int32 version)
        {
            base.Read(stream, version);
            IStorageBinaryReadStream binaryStream = (IStorageBinaryReadStream)stream;

            //v0
            this.m_location = binaryStream.ReadGeometryPoint();
            Boolean hasCenterPoint = binaryStream.ReadBoolean();
            if (hasCenterPoint)
            {
                this.m_centerPoint = binaryStream.ReadGeometryPoint();
            }
            else
            {
                this.m_centerPoint = null;
            }
            this.m_scale = binaryStream.ReadGeometryPoint();
            this.m_rotation = binaryStream.ReadDouble();

            // Read sets the fields directly rather than through UpdateGeometry, so the handle is
            // moved here. The center point comes back from the stream instead of being
            // recalculated.
            UpdateHandleGeometry();
        }

        public GeometryPoint GetCenterPoint(ICanvasDriver canvasDriver)
        {
            if (!CenterPoint.HasValue)
            {
                // The result stays cached until a location, scale or rotation update clears it.
                CenterPoint = CalculateCenterPoint(canvasDriver);
            }
            return CenterPoint.Value;
        }

        public virtual GeometryPoint GetTotalScale()
        {
            return Scale;
        }

        public virtual void UpdateGeometry(GeometryPoint location)
        {
            m_location = location;
            InvalidateBoundingBox();
            InvalidateCenterPoint();
            UpdateHandleGeometry();
            ReportGeometryChange();
        }

        public virtual void UpdateScale(GeometryPoint scale)
        {
            // Unlike UpdateGeometry, this does not move the handle or report a geometry change.
            m_scale = scale;
            InvalidateBoundingBox();
            InvalidateCenterPoint();
        }

        public virtual void UpdateRotation(Double rotation)
        {
            m_rotation = rotation;
            InvalidateBoundingBox();
            InvalidateCenterPoint();
        }

        public override void MoveBy(GeometryPoint offset)
        {
            GeometryPoint newPoint = this.Location;
            newPoint.MoveBy(offset.X, offset.Y);
            // Going through UpdateGeometry gives a move the same invalidation, handle update and
            // change report as a direct location update.
            UpdateGeometry(newPoint);
        }

        public override void MoveBy(GeometryPoint offset, Int32 handleIndex)
        {
            // The handle index is ignored: the single handle drags the whole object.
            MoveBy(offset);
        }

        #endregion

        #region Framework Methods

        protected virtual GeometryPoint CalculateCenterPoint(ICanvasDriver canvasDriver)
        {
            // By default the center is the location itself.
            return Location;
        }

        protected void InvalidateCenterPoint()
        {
            CenterPoint = null;
        }

        protected void CreateHandles()
        {
            Handles = new ICanvasObjectHandle[1];
            Handles[0] = new CanvasObjectHandle(this.CanvasLayer, this, 0, this.Canvas.SelectionHandleSizeInPixelsDelegate);
        }

        protected virtual void UpdateHandleGeometry()
        {
            // Relies on the single handle made in CreateHandles.
            Handles[0].UpdateGeometry(Location);
        }

        protected override ICanvasObjectHandle[] GetHandles()
        {
            return Handles;
        }

        #endregion
    }
}
