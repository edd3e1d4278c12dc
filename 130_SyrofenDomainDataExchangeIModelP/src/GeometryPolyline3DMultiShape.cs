/*
 * Chooses how a 3D link is drawn from its cross-section shape. The abstract GetShapeType reports
 * the shape and may set the equivalent-dimension fields for the current element.
 * Rectangular-family and trapezoid-family shapes go to NewShapeWithThicknessPolyline3D with the
 * matching factory, and any other shape falls back to the plain link built by the base class. The
 * nullable fields pass per-element equivalent dimensions from GetShapeType to GetRiseSpan,
 * GetTrapezoidParams and GetLinkDiameter.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.IModel.RemoteSupport.Diagram;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    public abstract partial class GeometryPolyline3DMultiShape : GeometryPolyline3DDataTransformation
    {
        protected double? m_equivalentDiameter;
        protected double? m_equivalentRise;
        protected double? m_equivalentSpan;
        protected double? m_leftSlope;
        protected double? m_rightSlope;
        /// <summary>
        /// Factory signature for a section shape placed at origin and elevation z. It returns an
        /// IntPtr.
        /// </summary>
        public delegate IntPtr CreateShapeDelegate(DataTransformationContext context,GeometryPoint origin,double z);

        #region Constructors

        public GeometryPolyline3DMultiShape(IField field, System.Collections.IDictionary fieldAttributes, DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {
        }

        #endregion
        #region Overrides
        protected override double GetLinkDiameter(int linkId)
        {
            // An equivalent diameter set by GetShapeType for this element takes precedence over
            // the link diameter field.
            return m_equivalentDiameter ?? base.GetLinkDiameter(linkId);
        }

        protected abstract int GetShapeType(DataTransformationContext context);
       
        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            // The reset must come before GetShapeType, which may fill these values for the current
            // element; otherwise values from the previous element would leak in. m_equivalentSpan
            // is cleared along with the others.
            m_equivalentDiameter = null;
            m_equivalentRise = null;
            m_equivalentSpan = null;
            m_leftSlope = null;
            m_rightSlope = null;
            int shapeType = GetShapeType(context);
            switch ((ChannelShapeType)(shapeType))
            {
                // Shapes not listed below, including Undefined, are exported as a plain 3D link by
                // the base class. That path still calls the New3DLink override here.
                default :
                    return base.TransformValueImpl(context, sourceValue);
                case ChannelShapeType.Rectangular :
                case ChannelShapeType.RectangularClosed :
                case ChannelShapeType.Circular :
                case ChannelShapeType.Arch :
                case ChannelShapeType.U:
                case ChannelShapeType.InvertedArch :
                case ChannelShapeType.Catenary :
                case ChannelShapeType.GOST :
                case ChannelShapeType.HorseShoe:
                case ChannelShapeType.PowerLine:
                case ChannelShapeType.Chilindro:
                    // Every rectangular-family shape, including circular and arch, is built
                    // through the NewRectangularShape factory.
                    return NewShapeWithThicknessPolyline3D(context, (GeometryPoint[])sourceValue,
                        new CreateShapeDelegate(NewRectangularShape));
                case ChannelShapeType.TriangularRightAngle :
                case ChannelShapeType.TriangularSymmetric :
                case ChannelShapeType.Parabolic:
                case ChannelShapeType.Egg:
                case ChannelShapeType.HorseShoe2:                
                    // These shapes are built through the NewTrapezoidShape factory.
                    return NewShapeWithThicknessPolyline3D(context, (GeometryPoint[])sourceValue,
                        new CreateShapeDelegate(NewTrapezoidShape));
            }
        }

        protected virtual void GetRiseSpan(DataTransformationContext context, ref double rise, ref double span)
        {
            // Nullable .Value throws InvalidOperationException when the value is unset, so callers
            // of this version need GetShapeType to have set both values.
            rise = m_equivalentRise.Value;
            span = m_equivalentSpan.Value;
        }

        protected virtual void GetTrapezoidParams(DataTransformationContext context, ref double rise, ref double bottomWidth, ref double leftSlope, ref double rightSlope)
        {
            // The equivalent span doubles as the bottom width. All four values must have been set
            // by GetShapeType.
            rise = m_equivalentRise.Value;
            bottomWidth = m_equivalentSpan.Value;
            leftSlope = m_leftSlope.Value;
            rightSlope = m_rightSlope.Value;
        }
        protected override IntPtr New3DLink(GeometryPoint[] pnts, double[] zValues, double diameter)
        {
            // Null or empty elevation arrays pass through unchanged.
            if (zValues != null)
            {
                int count = zValues.Length;
                if (count > 0)
                {
                    // Every elevation is raised by half the diameter, in place. For example, an
                    // elevation of 100 with a diameter of 2 becomes 101.
                    double offsetAmount = diameter * 0.5;
                   
                    for (int i = 0; i < zValues.Length; ++i)
                    {
                        zValues[i] = zValues[i] + offsetAmount;
                    }
                }
            }

            return base.New3DLink(pnts, zValues, diameter);
        }
     
        #endregion

     
    }
}
