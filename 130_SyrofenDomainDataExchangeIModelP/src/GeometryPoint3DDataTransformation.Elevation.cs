using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	// GeometryPoint3DDataTransformation's elevation: the field the map names for the geometry's
	// element type ("elevationfieldname" and "elevationalternativetype", Physical by default), read
	// in the geometry's working unit. Without one, points sit at zero.
	partial class GeometryPoint3DDataTransformation
	{
		protected virtual void CacheElevationField(IDictionary fieldAttributes)
		{
			string fieldName = (string)fieldAttributes["elevationfieldname"];
			if (String.IsNullOrEmpty(fieldName))
			{
				return;
			}
			m_elevationField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField(fieldName,
				(string)fieldAttributes["elevationalternativetype"] ?? "Physical", ((IDomainElementField)m_field).DomainElementType.Name);
			m_elevationField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
		}
	}
}
