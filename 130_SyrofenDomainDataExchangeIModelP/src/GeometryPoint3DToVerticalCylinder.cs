/*
 * Turns a point geometry into an IModel cylinder. TransformValueImpl scales the source point to
 * uors and passes it, with the context, to New3DCylinder. The Get helpers read per-element
 * elevation, shape type, diameter, length and width values, each looked up by the context's
 * OldElementID through the matching cached field.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	partial class GeometryPoint3DToVerticalCylinder : GeometryPoint2DDataTransformation
	{
		IUnitizedField m_bottomElevationField;
		IUnitizedField m_topElevationField;
		IUnitizedField m_diameterField;
		IUnitizedField m_lengthField;
		IUnitizedField m_widthField;
		IField m_shapeTypeField;
		double m_diameter;

		#region Utilities
		protected double GetTopElevation(DataTransformationContext context)
		{
			return m_topElevationField.GetDoubleValue(context.OldElementID);
		}

		protected double GetBottomElevation(DataTransformationContext context)
		{
			return m_bottomElevationField.GetDoubleValue(context.OldElementID);
		}
		protected int GetNodeShapeType(DataTransformationContext context)
		{
			// GetValue returns an object, and the unboxing cast needs it to hold an int, so a null
			// or any other stored type throws.
			return (int)m_shapeTypeField.GetValue(context.OldElementID);
		}
		protected double GetNodeDiameter(DataTransformationContext context)
		{
			return m_diameterField.GetDoubleValue(context.OldElementID);
		}
		protected double GetNodeLength(DataTransformationContext context)
		{
			return m_lengthField.GetDoubleValue(context.OldElementID);
		}
		protected double GetNodeWidth(DataTransformationContext context)
		{
			return m_widthField.GetDoubleValue(context.OldElementID);
		}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			// sourceValue must be a GeometryPoint or the cast throws. ConvertToUors scales only X
			// and Y by the drawing conversion factor, so (10, 20) with a factor of 1000 becomes
			// (10000, 20000).
			GeometryPoint loc = (GeometryPoint)sourceValue;
			GeometryPoint topPoint = ConvertToUors(loc);
			return New3DCylinder(topPoint, context);
		}
		#endregion
	}
}
