#region Imports
using System.Collections;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// When converting from EPANet network automatically generate nodes at the beginning 
	/// and end of new directed pipes and connect them to the pipe with coordinates.
	/// </summary>
	public class EpanetExCheckValveTrigger : EpanetExDirectedNodeToLinkTrigger
	{
		private IField  m_landaVioionFld;
		private IField  m_atWyeFld;

		private IDictionary m_pipeLengthAttributes;
		private IDictionary m_pipeDiameterAttributes;
		private IDictionary m_pipeRoughnessAttribute;
		#region Constructors

		/// <summary>
		/// Split a pipe into three pipes with new junction nodes at each connection.  Used 
		/// when a fitting (reducer, turbine, orifice plate) needs to be inserted between 
		/// two pipes.  
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="importer"></param>
		/// <param name="managerAttributes"></param>
		public EpanetExCheckValveTrigger(IDomainDataSet ds, 
			DataExchangeBase importer, IDictionary managerAttributes)
			:base(ds, importer, managerAttributes)
		{
			// Check valves sit on pipes, so the valve type and conversion field set by the base
			// constructor are cleared.
			m_inpConversionField = null;
			m_valveType = null;
			//Get the fields that hold the direction values.
			m_atWyeFld  = m_domainDataSet.FieldManager.DomainElementField(
				"Physical_CheckValveAtWye", 
				(int) AlternativeType.PhysicalAlternative, 
				(int)DomainElementType.CheckValve);

			m_landaVioionFld   = m_domainDataSet.FieldManager.DomainElementField(
				"CheckValveLandaVioion", 
				(int) AlternativeType.PhysicalAlternative, 
				(int)DomainElementType.CheckValve);      

			//Map in check valves the start and stoppoints.
			((Hashtable)m_linkStartNodeAttributes)["sourcesection"] = "Pipes";
			((Hashtable)m_linkEndNodeAttributes)["sourcesection"] = "Pipes";
			((Hashtable)m_linkEndNodeAttributes)["sourcefield"] = "EndNodeID";
		
			// These maps send length, diameter and roughness to the Pipes section columns of the
			// same names.
			m_pipeLengthAttributes = new Hashtable();
			((Hashtable)m_pipeLengthAttributes)["sourcesection"] = "Pipes";
			((Hashtable)m_pipeLengthAttributes)["sourcefield"] = "Length"; 

			m_pipeDiameterAttributes = new Hashtable();
			((Hashtable)m_pipeDiameterAttributes)["sourcesection"] = "Pipes";
			((Hashtable)m_pipeDiameterAttributes)["sourcefield"] = "Diameter"; 

			m_pipeRoughnessAttribute = new Hashtable();
			((Hashtable)m_pipeRoughnessAttribute)["sourcesection"] = "Pipes";
			((Hashtable)m_pipeRoughnessAttribute)["sourcefield"] = "RoughnessCoefficient"; 
		}

		#endregion
	}
}
