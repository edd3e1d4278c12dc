/*
 * Represents a point decoration drawn as a flow arrow whose integer direction decides which way it
 * faces, with zero hiding it. When the sign of the direction changes, the setter and UpdateAngle
 * turn the stored Angle by 180 degrees. GetCenterAndRotateOnPolylineData applies the same turn
 * when the arrow is placed on a polyline. Two flags feed activity: m_parentIsActive holds what
 * callers set through IsActive, and the base IsActive gets that flag combined with a nonzero
 * direction. Read and Write store both fields after the base data, and older stream versions fill
 * them from defaults or the base state.
 */
namespace Syrofen.Drawing
{
    using Syrofen.Support.Library;
    using Syrofen.Support.Storage;
    using Syrofen.Support.Support;

    public class FlowArrowDrawingObject : PointDecorationDrawingObject, IFlowArrowDrawingObject, IPointDecorationDrawingObject, IDecorationDrawingObject, ICompositeSubDrawingObject, ICompositeDrawingObject, IDrawingObject, IPointDrawingObject
    {
        /// <summary>
        /// Signed direction of the arrow; zero means no arrow is active or visible, and moving
        /// between values MathLibrary.IsPositive accepts and ones it rejects turns the arrow
        /// around.
        /// </summary>
        private int m_direction = 0;
        /// <summary>
        /// Activity as set by callers, kept apart from the base flag so a zero direction can switch
        /// the arrow off without losing this setting.
        /// </summary>
        private bool m_parentIsActive = true;

        public FlowArrowDrawingObject(int id, LayerDefinition layerDefinition)
            : base(DrawingSymbol.FlowArrow, id, layerDefinition)
        {
        }

        internal FlowArrowDrawingObject(LayerDefinition layerDefinition)
            : base(DrawingSymbol.FlowArrow, layerDefinition)
        {
            m_direction = 0;
            m_parentIsActive = true;
        }

        public int LandaVioion
        {
            get
            {
                return m_direction;
            }
            set
            {
                // The old value lets UpdateAngle see whether the sign changed; going from 2 to -1
                // turns an angle of 30 into 210, while going from 2 to 5 leaves it at 30.
                int oldDirection = m_direction;
                m_direction = value;
                UpdateAngle(oldDirection, m_direction);
                // Refreshes the combined base flag, because a direction of zero makes the arrow
                // inactive even when the parent flag is true.
                base.IsActive = m_parentIsActive && m_direction != 0;
            }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is FlowArrowDrawingObject))
            {
                return false;
            }
            // Hands over to the == operator below, so equality is decided by the point-level
            // comparison.
            return (this == (FlowArrowDrawingObject)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
        public override object Clone()
        {
            // The copy keeps the same ID and layer, and its fields are assigned directly after the
            // data copy so no angle flip is triggered.
            FlowArrowDrawingObject flowArrow = new FlowArrowDrawingObject(ID, m_layerDefinition);
            flowArrow.CopyDataFromDrawingObject(this);
            flowArrow.m_direction = m_direction;
            flowArrow.m_parentIsActive = m_parentIsActive;
            return flowArrow;
        }

        public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
        {
            base.CopyDataFromDrawingObject(drawingObject);
            FlowArrowDrawingObject flowArrow = drawingObject as FlowArrowDrawingObject;
            if (flowArrow != null)
            {
                // Fields are copied without the LandaVioion setter, which would turn the angle
                // that the base copy already brought over.
                m_direction = flowArrow.m_direction;
                m_parentIsActive = flowArrow.m_parentIsActive;
            }
        }

        public override void CenterAndRotateOnPolyline(GeometryPoint[] points)
        {
            base.CenterAndRotateOnPolyline(points);
        }

        public override DrawingSymbol Symbol
        {
            get
            {
                return DrawingSymbol.FlowArrow;
            }
        }

        public override bool IsActive
        {
            get
            {
                // Returns the caller's flag rather than the combined base value, so a zero
                // direction does not show up here.
                return m_parentIsActive;
            }
            set
            {
                m_parentIsActive = value;
                base.IsActive = m_parentIsActive && LandaVioion != 0;
            }
        }

        public override bool IsVisible
        {
            get
            {
                // Visible only when the parent flag is set, the direction is nonzero and the layer
                // is visible.
                return (m_parentIsActive
                    && (LandaVioion != 0)
                    && m_layerDefinition.IsVisible);
            }
        }

        public override DrawingObjectType StorageType
        {
            get
            {
                return DrawingObjectType.FlowArrowDrawingObject;
            }
        }
        public static bool operator ==(FlowArrowDrawingObject lhs, FlowArrowDrawingObject rhs)
        {
            // The casts to object keep the null checks from calling this operator again; two nulls
            // are equal, while exactly one null is not.
            if (((object)lhs == null) || ((object)rhs == null))
            {
                if (((object)lhs == null) && ((object)rhs == null))
                {
                    return true;
                }
                return false;
            }
            // Casting rhs to PointDrawingObject stops this operator from matching again, so the
            // base type's comparison decides, leaving direction and the parent flag out of it.
            return lhs == (PointDrawingObject)rhs;
        }

        public static bool operator !=(FlowArrowDrawingObject lhs, FlowArrowDrawingObject rhs)
        {
            return !(lhs == rhs);
        }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            base.Read(astream, aiVersion);
            IStorageBinaryReadStream reader = astream as IStorageBinaryReadStream;
            // Direction exists only in streams of version 5 and later; older streams keep the
            // current value, which is 0 for a newly constructed object.
            if (aiVersion >= 5)
            {
                m_direction = reader.ReadInt();
            }
            if (aiVersion >= 7)
            {
                m_parentIsActive = reader.ReadBoolean();
            }
            else
            {
                // Before version 7 the parent flag was not stored, so it is taken from the active
                // state that the base read has just restored.
                m_parentIsActive = base.IsActive;
            }
        }

        public override void Write(IStorageWriteStream astream)
        {
            base.Write(astream);
            IStorageBinaryWriteStream writer = astream as IStorageBinaryWriteStream;
            // Written after the base data in the order Read expects for version 7 and later
            // streams.
            writer.Write(m_direction);
            writer.Write(m_parentIsActive);
        }

        protected override bool GetCenterAndRotateOnPolylineData(GeometryPoint[] points, out GeometryPoint location, out double angle)
        {
            bool retval = base.GetCenterAndRotateOnPolylineData(points, out location, out angle);
            // The base places the arrow along the polyline, and a direction that is not positive
            // turns it to face back, so 100 becomes 280 and 300 becomes 120.
            if (!MathLibrary.IsPositive(LandaVioion))
            {
                if (angle < 180)
                {
                    angle += 180;
                }
                else
                {
                    angle -= 180;
                }
            }
            return retval;
        }

        private void UpdateAngle(int oldDirection, int newDirection)
        {
            double angle = Angle;
            // Only a change of sign flips the arrow; adding 180 below 180 and subtracting it
            // otherwise keeps an angle that starts between 0 and 360 inside that range.
            if (MathLibrary.IsPositive(oldDirection) != MathLibrary.IsPositive(newDirection))
            {
                //Flipping
                if (angle < 180)
                {
                    angle += 180;
                }
                else
                {
                    angle -= 180;
                }

                Angle = angle;
            }
        }
    }
}
