/*
 * Gives a catchment polygon the elevation of the element it drains to. GetElevation reads the
 * catchment's outflow node id, asks the data set for that element's type and picks a source: a
 * pond uses a temporary GeometryPolygon3DPond, an outlet structure uses zero, and an outfall or
 * any other node uses its ground elevation. The constructor looks up both fields once and puts the
 * ground elevation field in the exported field's working unit.
 */
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Domain;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	///<summary>
	///<see cref="IModelPlugIn.GeometryPolygon3DCatchment"/>
	///</summary>
	///<param name="field">The OpenFlows field</param>
	///<param name="fieldAttributes">XML node attributes</param>
	///<param name="dataExchange"><see cref="Syrofen.Domain.DataExchange.DataExchangeBase"/></param>
	public class GeometryPolygon3DCatchment : GeometryPolygon3DDataTransformation
	{
		IField m_outflowNodeIdField;
		IUnitizedField m_groundElevationField;

		///<summary>
		///<see cref="IModelPlugIn.GeometryPolygon3DCatchment"/>
		///</summary>
		///<param name="field">The OpenFlows field</param>
		///<param name="fieldAttributes">XML node attributes</param>
		///<param name="dataExchange"><see cref="Syrofen.Domain.DataExchange.DataExchangeBase"/></param>
		public GeometryPolygon3DCatchment(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
			m_outflowNodeIdField = m_importer.DomainDataSet.FieldManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic", "Catchment");
			m_groundElevationField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "BaseNode");
			// m_field must be an IUnitizedField or the cast throws. Matching its working unit
			// index makes ground elevations come back in the same units as the field being
			// exported.
			m_groundElevationField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
		}

		#region Utilities
		///<summary>
		///<see cref="IModelPlugIn.GeometryPolygon3DCatchment"/>
		///</summary>
		///<param name="context"><see cref="Syrofen.Domain.DataExchange.IModelPlugIn.DataTransformationContext"/></param>
		///<returns>Elevation in OpenFlows storage units</returns>
		protected override double GetElevation(DataTransformationContext context)
		{
			object objResult = m_outflowNodeIdField.GetValue(context.OldElementID);
			// A catchment with no outflow node set gets zero elevation.
			if(null == objResult)
				return (0.0);
			else
			{
				int nodeId;
				switch ((DomainElementTypeEnum)m_importer.DomainDataSet.DomainElementTypeID((int)objResult))
				{
					case DomainElementTypeEnum.Pond:
						// A new pond transformation, with all its field lookups, is built on every
						// call that reaches this case. It is used only for its pond elevation
						// rule.
						GeometryPolygon3DPond gp3dPond = new GeometryPolygon3DPond(m_field, m_fieldAttributes, m_importer);
						return gp3dPond.GetPondElevation((int)objResult);
					case DomainElementTypeEnum.OutletStructure:
						return(0.0);
                    case DomainElementTypeEnum.Outfall:
						// For an outfall, the id is wrapped in an OutletElevationPair. If it names
						// a pipe sub-element, the pipe id is used, otherwise its reference id, and
						// that id's ground elevation is returned.
						OutletElevationPair otlt = new OutletElevationPair((int)objResult);
						if (otlt.IsPipeSubElement)
							nodeId = otlt.PipeId;
						else
							nodeId = otlt.ReferenceID;
						return (m_groundElevationField.GetDoubleValue(nodeId));
					default:
						// Every other element type reads the ground elevation directly at the
						// outflow id.
						return(m_groundElevationField.GetDoubleValue((int)objResult));
				}
			}
		}
		#endregion
	}
}
