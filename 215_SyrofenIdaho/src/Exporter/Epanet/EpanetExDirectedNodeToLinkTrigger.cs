#region Imports
using System;
using System.Collections;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;


using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// When converting from EPANet network automatically generate nodes at the beginning 
	/// and end of new directed pipes and connect them to the pipe with coordinates.
	/// </summary>
	public class EpanetExDirectedNodeToLinkTrigger : OnAddTriggerBase
	{	
		private EpanetExporterDataSource            m_dataSource; 
		protected EpanetExporterDataTarget          m_dataTarget;
		protected IDictionary                       m_linkStartNodeAttributes;
		protected IDictionary                       m_linkEndNodeAttributes;

		private IDictionary                         m_junctionFieldAttributes;
		private IDictionary                         m_junctionCoordAttributes;
		private IDictionary                         m_junctionCoordIDAttributes;
		private IDictionary                         m_junctionElevAttributes;
		private IDictionary                         m_valveTypeAttributes;
		protected IField                            m_inpConversionField;
		protected string                            m_valveType;

		private IField                              m_geometryFld;
		private IField                              m_elevationFld;
		private IField                              m_startNodeIDFld;
		private IField                              m_stopNodeIDFld;
		private IField                              m_pipeGeometryFld;

		private IDataTransformation                 m_elevationTrans;

		private Unit                                m_toUnit;
		private Unit                                m_fromUnit;
		#region Constructors

		/// <summary>
		/// Split a pipe into three pipes with new junction nodes at each connection.  Used 
		/// when a fitting (reducer, turbine, orifice plate) needs to be inserted between 
		/// two pipes.  
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="importer"></param>
		/// <param name="managerAttributes"></param>
		public EpanetExDirectedNodeToLinkTrigger(IDomainDataSet ds, 
			DataExchangeBase importer, IDictionary managerAttributes)
			:base(ds, importer, managerAttributes)
		{
			// The casts assume the importer is an Exporter whose source and target are the EPANET
			// types; any other pairing throws InvalidCastException here during construction.
			m_dataSource = (EpanetExporterDataSource)m_importer.ImporterDataSource;
			m_dataTarget = (EpanetExporterDataTarget)((Domain.DataExchange.Exporter)m_importer).ExporterDataTarget;
			
			// The geometry field's working unit is read below as the source unit for coordinate
			// conversion, so it must be fetched before the unit lookup.
			m_geometryFld = m_domainDataSet.FieldManager.DomainElementField(
				"HMIGeometry", 
				(int) AlternativeType.HmiDataSetGeometryAlternative, 
				(int)DomainElementType.IdahoJunctionElementManager);

			m_elevationFld = m_domainDataSet.FieldManager.DomainElementField(
				"Physical_NodeElevation", 
				(int)AlternativeType.PhysicalAlternative, 
				(int)DomainElementType.IdahoJunctionElementManager);
			
			IUnitizedField unitField = (IUnitizedField)m_geometryFld;
			m_fromUnit = UnitConversionManager.Current.UnitAt(unitField.WorkingUnitIndex);
			// The target unit keeps the dimension of the source geometry unit, so node coordinates
			// convert length to length in the target system.
			m_toUnit = ((EpanetExporterDataTarget)((Domain.DataExchange.Exporter)m_importer).ExporterDataTarget).GetTargetUnit(m_fromUnit.Dimension);

			// The pipe fields are fetched only when the data set defines AddedForINPConversion;
			// otherwise m_inpConversionField and the topology and geometry fields stay null and
			// callers must check for that.
			if( m_domainDataSet.DomainDataSetType().DomainElementType((int)
					DomainElementType.IdahoPipeElementManager).FieldTypeExists("AddedForINPConversion"))
			{
				m_inpConversionField = m_domainDataSet.FieldManager.DomainElementField(
					"AddedForINPConversion", 
					(int)DomainElementType.IdahoPipeElementManager);

				m_startNodeIDFld = m_domainDataSet.FieldManager.DomainElementField(
					"HMITopologyStartNodeID", 
					(int)AlternativeType.HMIDataSetTopologyAlternative, 
					(int)DomainElementType.IdahoPipeElementManager);

				m_stopNodeIDFld = m_domainDataSet.FieldManager.DomainElementField(
					"HMITopologyStopNodeID", 
					(int)AlternativeType.HMIDataSetTopologyAlternative, 
					(int)DomainElementType.IdahoPipeElementManager);

				m_pipeGeometryFld = m_domainDataSet.FieldManager.DomainElementField(
					"HMIGeometry", 
					(int)AlternativeType.HmiDataSetGeometryAlternative, 
					(int)DomainElementType.IdahoPipeElementManager);

                ((IUnitizedField)m_pipeGeometryFld).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(m_toUnit);
			
			}

			m_elevationTrans = 
				new EpanetExUnitizedDataTransformation(m_elevationFld, 
				null, m_importer);

			// Each attribute map names a section and field of the output file; the local and the
			// member refer to the same Hashtable, so adds through either one land in the same map.
			IDictionary junctionFieldAttributes = new Hashtable();
			m_junctionFieldAttributes = junctionFieldAttributes;
			junctionFieldAttributes.Add("sourcesection", "Junctions");
			m_junctionFieldAttributes.Add("sourcefield", "NodeID");

			IDictionary junctionNodeIDAttributes = new Hashtable();
			m_junctionElevAttributes = junctionNodeIDAttributes;
			junctionNodeIDAttributes.Add("sourcesection", "Junctions");
			m_junctionElevAttributes.Add("sourcefield", "Elevation");

			IDictionary coordinateNodeIDAttributes = new Hashtable();
			m_junctionCoordIDAttributes = coordinateNodeIDAttributes;
			coordinateNodeIDAttributes.Add("sourcesection", "Coordinates");
			m_junctionCoordIDAttributes.Add("sourcefield", "NodeID");
			// sourceadditem marks this write as creating a new Coordinates row rather than
			// updating an existing one.
			m_junctionCoordIDAttributes.Add("sourceadditem", "true");

			IDictionary coordinateAttributes = new Hashtable();
			m_junctionCoordAttributes = coordinateAttributes;
			coordinateAttributes.Add("sourcesection", "Coordinates");
			m_junctionCoordAttributes.Add("sourcefield", "Coordinates");

			// managerAttributes must contain a string "type"; a missing key gives null and IndexOf
			// then throws NullReferenceException.
			string valveName = (string)managerAttributes["type"];
            string valveSection;
			// Any type name containing "Pump" goes to the Pumps section; every other name is
			// treated as a valve.
			if(valveName.IndexOf("Pump") > -1)
			{
				valveSection = "Pumps";
			}
			else
			{
				valveSection = "Valves";
				//type is set in <CreateNewElement> method instead of here because it is guaranteed to 
				//be called after a level (waterlevelexportsettings) has already been created.  Checking 
				//for valve related levels in the OnAdd method is not guaranteed; it could be firing first.

				//VALVE TYPE 
				if(!valveName.Equals("ValveWithLinearAreaChange") && 
					   !valveName.Equals("Turbine") &&
					   !valveName.Equals("OrificeBetweenTwoPipes"))
				{				
					//All valves we can make orifices of
					m_valveType = valveName.Substring(0, 3);
				}
				else
				{
					//That is, GPV, the general catch all.  We could add
					//many more methods, but there doesn't seem to be a compelling need
					//at this time.
					m_valveType = "GPV";
				}
				// m_valveTypeAttributes is created only for valves and stays null for pumps.
				m_valveTypeAttributes = new Hashtable();
				m_valveTypeAttributes.Add("sourcesection", valveSection);
				m_valveTypeAttributes.Add("sourcefield", "ValveType");
			}
			

			//Now things that are done to refine structures build by GenerateSetNodes.
			IDictionary linkStartNodeAttributes = new Hashtable();
			// Start and stop node mappings point at the same section chosen above, Pumps or
			// Valves.
			linkStartNodeAttributes.Add("sourcesection", valveSection);
			linkStartNodeAttributes.Add("sourcefield", "StartNodeID");
			m_linkStartNodeAttributes = linkStartNodeAttributes;

			IDictionary linkEndNodeAttributes = new Hashtable();
			linkEndNodeAttributes.Add("sourcesection", valveSection);
			linkEndNodeAttributes.Add("sourcefield", "StopNodeID");
			m_linkEndNodeAttributes = linkEndNodeAttributes;

			//When exporting pumps reset to export one demand charge we're going to export
			EpanetExPumpEnergyPricingPatternDataTransformation.OnlyOneDemandChargeExportedWarningShown = false;
			// These static flags are shared across all instances, so each new trigger resets them;
			// the demand charge and its warning are then handled afresh for this export.
			EpanetExPumpEnergyPricingPatternDataTransformation.DemandChargeExported				    = false;
        
		}

		#endregion

		#region OnAddTriggerBase

		/// <summary>
		/// A pump or valve (a node of the model) becomes a link of the file. When an EPANET import
		/// joined it to its nodes with two added pipes, the link runs from the upstream added pipe's
		/// start node to the downstream added pipe's stop node, as in the file it came from. Else
		/// two junctions of its own at its place and elevation, label-A upstream and label-B
		/// downstream, carry it, and the pipes at it end at those (see
		/// EpanetExStartStopDirectedNodeDataTransformation). A valve also gets its valve type.
		/// </summary>
		public override void OnAdd(DataTransformationContext context)
		{
			int nodeID = context.OldElementID;
			string startLabel = null;
			string stopLabel = null;
			if (m_inpConversionField != null)
			{
				int upstreamPipeID = FindAddedPipe(m_stopNodeIDFld, nodeID);
				int downstreamPipeID = FindAddedPipe(m_startNodeIDFld, nodeID);
				if (upstreamPipeID != 0 && downstreamPipeID != 0)
				{
					startLabel = m_dataSource.GetElementLabel((int)m_startNodeIDFld.GetValue(upstreamPipeID));
					stopLabel = m_dataSource.GetElementLabel((int)m_stopNodeIDFld.GetValue(downstreamPipeID));
				}
			}

			if (startLabel == null || stopLabel == null)
			{
				int nodeTypeID = m_domainDataSet.DomainElementTypeID(nodeID);
				IUnitizedField nodeElevationFld = (IUnitizedField)EpanetExLibrary.OnActiveAlternative(m_importer,
					m_domainDataSet.FieldManager.DomainElementField("Physical_NodeElevation", (int)AlternativeType.PhysicalAlternative, nodeTypeID));
				nodeElevationFld.WorkingUnitIndex = ((IUnitizedField)m_elevationFld).WorkingUnitIndex;
				object elevation = m_elevationTrans.TransformValue(context, nodeElevationFld.GetDoubleValue(nodeID));

				IGeometryPointField nodeGeometryFld = (IGeometryPointField)EpanetExLibrary.OnActiveAlternative(m_importer,
					m_domainDataSet.FieldManager.DomainElementField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, nodeTypeID));
				nodeGeometryFld.WorkingUnitIndex = ((IUnitizedField)m_geometryFld).WorkingUnitIndex;
				GeometryPoint point = nodeGeometryFld.GetPoint(nodeID);
				double[] coordinates = new double[] { m_toUnit.ConvertFrom(point.X, m_fromUnit), m_toUnit.ConvertFrom(point.Y, m_fromUnit) };

				string label = m_dataSource.GetElementLabel(nodeID);
				startLabel = GetVirtualStartNodeLabel(label);
				stopLabel = GetVirtualEndNodeLabel(label);
				AddStandardNode(startLabel, elevation, coordinates);
				AddStandardNode(stopLabel, elevation, coordinates);
			}

			m_dataTarget.SetModelingElementFieldValue(nodeID, startLabel, m_linkStartNodeAttributes);
			m_dataTarget.SetModelingElementFieldValue(nodeID, stopLabel, m_linkEndNodeAttributes);
			if (m_valveType != null && m_valveTypeAttributes != null)
			{
				m_dataTarget.SetModelingElementFieldValue(nodeID, m_valveType, m_valveTypeAttributes);
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The pipe added by an EPANET import whose given end is at the node, or 0.
		/// </summary>
		private int FindAddedPipe(IField endFld, int nodeID)
		{
			FilterContextCollection filters = new FilterContextCollection();
			filters.Add(EpanetExLibrary.OnActiveAlternative(m_importer, endFld), ComparisonOperator.EqualTo, nodeID);
			filters.Add(m_inpConversionField, ComparisonOperator.EqualTo, true);
			using (IHmIDDelayedCollection ids = m_domainDataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager)
				.SelectElementIDs(new SortContextCollection(), filters))
			{
				return ids.Count > 0 ? ids[0] : 0;
			}
		}

		/// <summary>
		/// Calculate the label of the artificial start node added to the directed link.
		/// </summary>
		/// <param name="nodeLabel"></param>
		/// <returns></returns>
		internal static string GetVirtualStartNodeLabel(string nodeLabel)
		{
			// For a node labelled J1 the start helper node is J1-A.
			return nodeLabel + "-A";
		}

		/// <summary>
		/// Calculate the label of the artificial end node added to the directed link.
		/// </summary>
		/// <param name="nodeLabel"></param>
		/// <returns></returns>
		internal static string GetVirtualEndNodeLabel(string nodeLabel)
		{
			// For a node labelled J1 the end helper node is J1-B.
			return nodeLabel + "-B";
		}



		/// <summary>
		/// This is done if node exists, but not a pump or val, because we have no 
		/// knowledge of the pump orientation until the link is being added.
		/// </summary>
		/// <param name="label"></param>
		/// <param name="elevation"></param>
		/// <param name="coordinates"></param>
		/// <returns></returns>
		private int AddStandardNode(string label, object elevation, object coordinates)
		{
			// Adds a junction with no source element (-1) and writes its label and elevation, then
			// a coordinate row under the same label and its coordinates; the label must be written
			// before the coordinates so the new row has its ID.
			int virtualStartNodeElementID = m_dataTarget.Add(null, 
				m_junctionFieldAttributes, -1);
			//we could save the state the target had before this rather drastic change
			//to the target, but don't.
			m_dataTarget.SetModelingElementFieldValue(virtualStartNodeElementID, label, 
				m_junctionFieldAttributes);
			m_dataTarget.SetAlternativeFieldValue(virtualStartNodeElementID, elevation, 0, 
				m_junctionElevAttributes);
			m_dataTarget.SetModelingElementFieldValue(virtualStartNodeElementID, label, 
				m_junctionCoordIDAttributes);
			m_dataTarget.SetAlternativeFieldValue(virtualStartNodeElementID, coordinates, 0, 
				m_junctionCoordAttributes);
			return virtualStartNodeElementID;
		}
		#endregion

	}

}
