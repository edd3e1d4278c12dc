using System.Collections.Generic;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Domain;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	///<summary>
	///<see cref="IModelPlugIn.GeometryPolygon3DLID"/>
	///</summary>
	///<param name="field">The OpenFlows field</param>
	///<param name="fieldAttributes">XML node attributes</param>
	///<param name="dataExchange"><see cref="Syrofen.Domain.DataExchange.DataExchangeBase"/></param>
	public class GeometryPolygon3DLID : GeometryPolygon3DCatchment
	{
		private IField m_parentCatchmentFld;

		///<summary>
		///<see cref="IModelPlugIn.GeometryPolygon3DLID"/>
		///</summary>
		///<param name="field">The OpenFlows field</param>
		///<param name="fieldAttributes">XML node attributes</param>
		///<param name="dataExchange"><see cref="Syrofen.Domain.DataExchange.DataExchangeBase"/></param>
		public GeometryPolygon3DLID(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
			// The parent catchment field is looked up with two names, not the three used
			// elsewhere.
			m_parentCatchmentFld = m_importer.DomainDataSet.FieldManager.DomainElementField("LID_ParentCatchment", "LID");
		}
		///<summary>
		///<see cref="IModelPlugIn.GeometryPolygon3DLID"/>
		///</summary>
		///<param name="context"><see cref="Syrofen.Domain.DataExchange.IModelPlugIn.DataTransformationContext"/></param>
		///<returns>Elevation in OpenFlows storage units</returns>
		protected override double GetElevation(DataTransformationContext context)
		{
			// An element with no parent catchment is drawn at zero.
			object objResult = m_parentCatchmentFld.GetValue(context.OldElementID);
			if (null == objResult)
				return (0.0);
			else
			{
				int parentCatchmentId = (int)objResult;
				// The LID takes its parent catchment's elevation: the outflow node rules applied
				// with the catchment's id.
				return base.GetElevation(new DataTransformationContext(parentCatchmentId, parentCatchmentId));
			}
		}
	}
}
