/*
 * Resolves the node's size and elevation fields on the geometry's own element type and builds one
 * upright body per node from the values a transformation context gives for them. Every lookup
 * shares one alternative type, and each unitized field is put in the geometry field's working
 * unit. New3DCylinder converts each value with ConvertToUors and centres the body under the
 * point's X and Y. It spans the bottom elevation to the top elevation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	// The half of GeometryPoint3DToVerticalCylinder with the fields the map names for the
	// geometry's node type ("alternativetype", Physical by default, and the field names
	// "topelevationfieldname", "bottomelevationfieldname", "shapetypefieldname",
	// "diameterfieldname", "lengthfieldname", "widthfieldname") and the upright body between the
	// node's bottom and top: a cylinder (shape type 0) or a rectangular box.
	partial class GeometryPoint3DToVerticalCylinder
	{
		/// <summary>
		/// The lookups read m_importer and m_field after the base constructor has run.
		/// </summary>
		public GeometryPoint3DToVerticalCylinder(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange)
			: base(field, fieldAttributes, dataExchange)
		{
			m_topElevationField = UnitizedField(fieldAttributes, "topelevationfieldname");
			m_bottomElevationField = UnitizedField(fieldAttributes, "bottomelevationfieldname");
			m_diameterField = UnitizedField(fieldAttributes, "diameterfieldname");
			m_lengthField = UnitizedField(fieldAttributes, "lengthfieldname");
			m_widthField = UnitizedField(fieldAttributes, "widthfieldname");
			// The shape type is kept as a plain field: it is not cast to IUnitizedField and gets
			// no working unit.
			m_shapeTypeField = m_importer.DomainDataSet.FieldManager.DomainElementField((string)fieldAttributes["shapetypefieldname"],
				(string)fieldAttributes["alternativetype"] ?? "Physical", ((IDomainElementField)m_field).DomainElementType.Name);
		}

		/// <summary>
		/// The attribute gives the field name, while the alternative type and element type are
		/// shared by all five callers.
		/// </summary>
		private IUnitizedField UnitizedField(IDictionary fieldAttributes, string attribute)
		{
			IUnitizedField field = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField((string)fieldAttributes[attribute],
				(string)fieldAttributes["alternativetype"] ?? "Physical", ((IDomainElementField)m_field).DomainElementType.Name);
			field.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
			return field;
		}

		protected IntPtr New3DCylinder(GeometryPoint topPoint, DataTransformationContext context)
		{
			// Elevations and sizes are converted, but topPoint's X and Y are used as given.
			double top = ConvertToUors(GetTopElevation(context));
			double bottom = ConvertToUors(GetBottomElevation(context));
			// Only shape type 0 gives a cylinder; any other value gives the box.
			if (GetNodeShapeType(context) == 0)
			{
				double radius = ConvertToUors(GetNodeDiameter(context)) * 0.5;
				// A cone with equal base and top radii is a cylinder, from the bottom centre up to
				// the top centre.
				return OnLevel(Module1.mdlCone_create(radius, radius,
					new double[] { topPoint.X, topPoint.Y, bottom }, new double[] { topPoint.X, topPoint.Y, top }));
			}
			double halfLength = ConvertToUors(GetNodeLength(context)) * 0.5;
			double halfWidth = ConvertToUors(GetNodeWidth(context)) * 0.5;
			// Five points close the rectangle with the last one repeating the first. Length runs
			// along X and width along Y: length 2 and width 1 give X from x-1 to x+1 and Y from
			// y-0.5 to y+0.5.
			double[] xs = { topPoint.X - halfLength, topPoint.X + halfLength, topPoint.X + halfLength, topPoint.X - halfLength, topPoint.X - halfLength };
			double[] ys = { topPoint.Y - halfWidth, topPoint.Y - halfWidth, topPoint.Y + halfWidth, topPoint.Y + halfWidth, topPoint.Y - halfWidth };
			IntPtr footprint = Module1.mdlShape_create(xs, ys, new double[] { bottom, bottom, bottom, bottom, bottom });
			// Sweeping the flat footprint along this vertical two-point line gives a box whose
			// height is top minus bottom.
			IntPtr riser = Module1.mdlLineString_create(new double[] { topPoint.X, topPoint.X }, new double[] { topPoint.Y, topPoint.Y }, new double[] { bottom, top });
			return OnLevel(Module1.mdlSurface_extrudeAlongPath(footprint, riser));
		}
	}
}
