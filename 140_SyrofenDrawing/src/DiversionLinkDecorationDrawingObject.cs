/*
 * Draws a decoration on a diversion link, built on the point decoration base with a fixed symbol.
 * It keeps its own active flag, which drives IsActive and IsVisible, is copied by Clone and
 * CopyDataFromDrawingObject, and is stored after the base data by Write and Read.
 * GetOffsetFromCenter shifts the symbol away from the polyline's midpoint when the line is long
 * enough to allow it.
 */
using System;
using Syrofen.Framework;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;

namespace Syrofen.Drawing
{
    #region DiversionLinkDecorationDrawingObject Public Wrapper Class
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DiversionLinkDecorationDrawingObject : PointDecorationDrawingObject, IDiversionLinkDecorationDrawingObject
    {
        /// <summary>
        /// The initializer makes the flag true for both constructors.
        /// </summary>
        private bool m_parentIsActive = true;

        #region CTOR

        public DiversionLinkDecorationDrawingObject(int id, LayerDefinition layerDefinition)
            : base(DrawingSymbol.DiversionLinkDecoration, id, layerDefinition)
        { }

        internal DiversionLinkDecorationDrawingObject(LayerDefinition layerDefinition)
            : base(DrawingSymbol.DiversionLinkDecoration, layerDefinition)
        {
            m_parentIsActive = true;
        }

        #endregion

        #region Object Wrapper Implementations

        public override bool Equals(object obj)
        {
            if (!(obj is DiversionLinkDecorationDrawingObject))
            {
                return false;
            }
            return this == (DiversionLinkDecorationDrawingObject)obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override object Clone()
        {
            DiversionLinkDecorationDrawingObject drawingObject =
                new DiversionLinkDecorationDrawingObject(this.ID, this.m_layerDefinition);
            // Copies base data and the flag; the ID and layer come from the constructor.
            drawingObject.CopyDataFromDrawingObject(this);
            drawingObject.m_parentIsActive = this.m_parentIsActive;
            return drawingObject;
        }

        /// <summary>
        /// Copy data from another drawing object
        /// </summary>
        /// <param name="drawingObject"></param>
        public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
        {
            base.CopyDataFromDrawingObject(drawingObject);
            DiversionLinkDecorationDrawingObject obj = drawingObject as DiversionLinkDecorationDrawingObject;
            if(obj != null)
            {
                m_parentIsActive = obj.m_parentIsActive;
            }
        }

        public override void CenterAndRotateOnPolyline(GeometryPoint[] points)
        {
            base.CenterAndRotateOnPolyline(points);
        }

        #endregion

        #region ILayerObject Functions

        public override DrawingSymbol Symbol
        {
            get
            {
                return DrawingSymbol.DiversionLinkDecoration;
            }
        }

        /// <summary>
        /// The getter reads only the local flag. The setter updates it and passes the same value to
        /// the base so the two agree.
        /// </summary>
        public override bool IsActive
        {
            get
            {
                return this.m_parentIsActive;
            }
            set
            {
                m_parentIsActive = value;
                base.IsActive = m_parentIsActive;
            }
        }

        public override bool IsVisible
        {
            get
            {
                // Visible only when the local flag and the layer's visibility are both true.
                return this.m_parentIsActive && m_layerDefinition.IsVisible;
            }
        }

        #endregion

        #region public override virtual
        public override DrawingObjectType StorageType
        {
            get { return DrawingObjectType.DiversionLinkDecorationDrawingObject; }
        }
        #endregion

        #region operator ==/operator !=
        static public bool operator ==(DiversionLinkDecorationDrawingObject lhs, DiversionLinkDecorationDrawingObject rhs)
        {
            if ((object)lhs == null || (object)rhs == null)
            {
                if ((object)lhs == null && (object)rhs == null)  //Both null;
                    return true;
                return false;
            }
            // The cast sends the comparison to the PointDrawingObject level instead of back into
            // this operator.
            return (lhs == (PointDrawingObject)rhs);
        }
        static public bool operator !=(DiversionLinkDecorationDrawingObject lhs, DiversionLinkDecorationDrawingObject rhs)
        {
            bool areEqual = lhs == rhs;
            return !areEqual;
        }
        #endregion
        #region IDrawingObject Reading/Writing
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            base.Read(astream, aiVersion);
            IStorageBinaryReadStream sBinaryStream = astream as IStorageBinaryReadStream;

            // Mirrors Write: a single Boolean follows the base data.
            m_parentIsActive = sBinaryStream.ReadBoolean();
        }

        public override void Write(IStorageWriteStream astream)
        {
            base.Write(astream);
            IStorageBinaryWriteStream sBinaryStream = astream as IStorageBinaryWriteStream;

            sBinaryStream.Write(m_parentIsActive);
        }
        #endregion

        /// <summary>
        /// Takes half the polyline length minus twice the world width of the TwoConcentricCircles
        /// symbol. Length 100 with width 5 gives 50 - 10 = 40, returned as -40; length 12 gives 6 -
        /// 10, which is negative, so 0 is returned and the symbol stays at the center.
        /// </summary>
        protected override double GetOffsetFromCenter(GeometryPoint[] points)
        {
            double centerPoint = .5 * MathLibrary.CalculatePolylineLength(points);
            double size = centerPoint - 2 * DrawingSymbolInfo.GetWorldSymbolSize(DrawingSymbol.TwoConcentricCircles).X;
            if (size > 0)  //Only offset the symbol from the center if we can
                return -size;
            return 0;
        }
    }

    #endregion
    }
