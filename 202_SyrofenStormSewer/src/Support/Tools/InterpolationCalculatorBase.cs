/*
 * Abstract base for storm sewer interpolation calculators. It reads the ground and invert
 * elevations of the element's upstream and downstream nodes, plus a link height, all in feet, and
 * checks that the top of the conduit stays at or below ground at both ends. It also offers helpers
 * that place interpolated points along a polyline or a straight chord. Subclasses implement
 * Interpolate and ComputeTotalLength. GetElementData fills the elevation fields, the link height
 * and the label field, so those values stay zero or null until it runs. Both GetGeometryPoint
 * overloads share one node-to-point cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.Tools
{
	public abstract class InterpolationCalculatorBase
	{
		#region Constants

		/// <summary>
		/// GetElementData compares the domain element type ID of each end node with this value. A
		/// match means the link height comes from the downstream pipe rather than from the upstream
		/// node's cross section.
		/// </summary>
		private const int EndElementTypeID = 1;

		#endregion

		#region Protected node/geometry point map

		/// <summary>
		/// Keyed by node ID and filled by both GetGeometryPoint overloads; nothing in this class
		/// clears it. A cached point is returned whatever field or alternative the later call
		/// passes.
		/// </summary>
		protected HmIDToObjectHashtable m_NodeIDToGeometryPoint = new HmIDToObjectHashtable( );

		#endregion

		#region Fields

		private int m_intScenarioID;
		private int m_intAlternativeID;

		private InterpolationToolElementBase m_element;
		private double m_doubleUpstreamGround;
		private double m_doubleDownstreamGround;
		private double m_doubleUpstreamInvert;
		private double m_doubleDownstreamInvert;
		/// <summary>
		/// Set in feet by GetChannelHeightFromUpstreamCrossSection or GetDownstreamPipeDiameter.
		/// Some shapes and data types leave it at its previous value.
		/// </summary>
		private double m_doubleLinkHeight;
		/// <summary>
		/// Null until GetElementData assigns the scenario Label field; GetLinkAttributeIDs
		/// dereferences it.
		/// </summary>
		private IEditField m_fieldLabel;
		private double m_doubleTotalLength;
		private IFeatureManager m_featureManager;
		private IDomainManager m_domainManager;
		private IDomainProject m_domainProject;
		#endregion

		#region Abstract Methods and Properties

		public abstract IStatusManager Interpolate(IProgressIndicator progressIndicator, CompositeUndoableAction compositeUndoAction);
		protected abstract void ComputeTotalLength();
		#endregion

		#region Constructors

		/// <summary>
		/// Only stores references. No elevations or heights are read until GetElementData is
		/// called.
		/// </summary>
		public InterpolationCalculatorBase(IDomainProject domainProject, int scenarioID, int alternativeID
			, InterpolationToolElementBase interpolationElement, IFeatureManager featureManager
			, IDomainManager domainManager)
		{
            m_domainProject = domainProject;
			m_intScenarioID = scenarioID;
			m_intAlternativeID = alternativeID;
			m_element = interpolationElement;
			m_featureManager = featureManager;
            m_domainManager = domainManager;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Validate the interpolation tool calculator arguments.
		/// </summary>
		/// <returns>Messages</returns>
		public virtual StringCollection Validate()
		{
			StringCollection Messages = new StringCollection( );

			// All values are in feet, and equality passes. For example, an upstream invert of
			// 100.0, a link height of 2.5 and a ground of 102.0 give 102.5 > 102.0, so a message
			// is added. If any value is NaN, the comparison is false and no message is added. An
			// empty collection means both checks passed.
			if((UpstreamInvertElevation + LinkHeight) > UpstreamGroundElevation)
			{
				Messages.Add( TextManager.Current["InterpolationTool_TopConduitExceedsUpstreamGround"] );
			}

			if((DownstreamInvertElevation + LinkHeight) > DownstreamGroundElevation)
			{
				Messages.Add( TextManager.Current["InterpolationTool_TopConduitExceedsDownstreamGround"] );
			}

			return Messages;
		}

		#endregion

		#region Properties

		public double UpstreamGroundElevation
		{
			get
			{
				return m_doubleUpstreamGround;
			}
		}

		public double DownstreamGroundElevation
		{
			get
			{
				return m_doubleDownstreamGround;
			}
		}

		public double UpstreamInvertElevation
		{
			get
			{
				return m_doubleUpstreamInvert;
			}
		}

		public double DownstreamInvertElevation
		{
			get
			{
				return m_doubleDownstreamInvert;
			}
		}

		protected IFeatureManager FeatureManager
		{
			get
			{
				return m_featureManager;
			}
		}
		protected IDomainProject DomainProject
		{
			get
			{
				return m_domainProject;
			}
		}

		protected IDomainManager DomainManager
		{
			get
			{
				return m_domainManager;
			}
		}

		protected IDomainDataSet DomainDataSet
		{
			get
			{
				return this.DomainProject.DomainDataSet;
			}
		}
		
		protected int ScenarioID
		{
			get
			{
				return m_intScenarioID;
			}
		}

		protected int AlternativeID
		{
			get
			{
				return m_intAlternativeID;
			}
		}

		protected InterpolationToolElementBase Element
		{
			get
			{
				return m_element;
			}
		}

		protected IEditField LabelField
		{
			get
			{
				return m_fieldLabel;
			}
		}

		/// <summary>
		/// The delta-based coordinate helpers divide by this value. A zero value makes them return
		/// infinity or NaN.
		/// </summary>
		protected double TotalLength
		{
			get
			{
				return m_doubleTotalLength;
			}
			set
			{
				m_doubleTotalLength = value;
			}
		}

		protected double LinkHeight
		{
			get
			{
				return m_doubleLinkHeight;
			}
		}

		#endregion

		#region Protected Methods

		protected FieldCollection CreateLinkFieldList(int linkElementType)
		{
			#region Create Read Only Attribute Names

			// Used only as a name set for membership tests. Adding the same key twice would throw
			// ArgumentException.
			IDictionary<string, string> ReadOnlyFieldNames = new Dictionary<string, string>();

			ReadOnlyFieldNames.Add("ElementID", "ElementID");
			ReadOnlyFieldNames.Add("Label", "Label");
			ReadOnlyFieldNames.Add("HMIGeometry", "HMIGeometry");
			ReadOnlyFieldNames.Add("HMITopologyStartNodeID", "HMITopologyStartNodeID");
			ReadOnlyFieldNames.Add("HMITopologyStopNodeID", "HMITopologyStopNodeID");
			ReadOnlyFieldNames.Add("Physical_UserDefinedLength", "Physical_UserDefinedLength");

			//The following fields are removed because they can not be set in the grid
			ReadOnlyFieldNames.Add("Physical_SetInvertToUpstream", "Physical_SetInvertToUpstream");
			ReadOnlyFieldNames.Add("Physical_SetInvertToDownstream", "Physical_SetInvertToDownstream");

			#endregion

			IDomainElementManager LinkManager = DomainDataSet.DomainElementManager(linkElementType);
			FieldCollection AttributeFields = LinkManager.SupportedFields();

			// Collects indices rather than removing during the scan, because removing inside the
			// loop would shift later items under the running index.
			IList<int> FieldsToRemove = new List<int>(AttributeFields.Count);

			//Find fields to remove
			for(int i = 0; i < (AttributeFields.Count); i++)
			{
				IField CurrentField = AttributeFields[i];

				if(ReadOnlyFieldNames.ContainsKey(CurrentField.Name))
				{
					FieldsToRemove.Add(i);
				}
			}

			((List<int>)FieldsToRemove).Sort();

			//Don't mess with the ordering of these...
			//Remove fields from the bottom up.
			for(int i = (FieldsToRemove.Count - 1); i > -1; i--)
			{
				// Removing from the highest index first keeps the lower stored indices valid. With
				// indices 2 and 5, removing 2 first would move the item at 5 to 4, and the wrong
				// field would then be removed.
				AttributeFields.RemoveAt(FieldsToRemove[i]);
			}

			// Uses the active scenario, not the ScenarioID given to the constructor.
			IScenario Scenario = (IScenario)(DomainDataSet.ScenarioManager).Element( DomainDataSet.ScenarioManager.ActiveScenarioID );

			FieldCollection RetOrderedAttributeFields = new FieldCollection(AttributeFields.Count);

			for(int i = 0; i < (AttributeFields.Count); i++)
			{
				// Fields that are not domain element fields, or that belong to a non-physical
				// alternative, are dropped. Each kept field is re-fetched for the active
				// scenario's alternative of that type.
				if(AttributeFields[i] is IDomainElementField)
				{
					IDomainElementField AttributeField = (IDomainElementField)AttributeFields[i];

					AlternativeType AlternativeTypeID = (AlternativeType)AttributeField.AlternativeType.Id;

					if(AlternativeTypeID == AlternativeType.PhysicalAlternative)
					{
						IField OrderedAttributeField = DomainDataSet.FieldManager.AlternativeField(AttributeField.Name, AttributeField.AlternativeType.Id, AttributeField.DomainElementType.Id, Scenario.AlternativeID(AttributeField.AlternativeType.Id));
						
						RetOrderedAttributeFields.Add(OrderedAttributeField);
					}
				}
			}

			return RetOrderedAttributeFields;
		}

		protected HmIDCollection GetLinkAttributeIDs( int linkElementType )
		{
			FieldCollection linkFieldList = CreateLinkFieldList(linkElementType);
			HmIDCollection attributeFieldIDs = new HmIDCollection(linkFieldList.Count);

			// The label field ID always comes first, followed by the filtered link fields in
			// order. LabelField must already be set by GetElementData, or this line throws.
			attributeFieldIDs.Add(LabelField.Id);

			for(int i = 0; i < (linkFieldList.Count); i++)
			{
				attributeFieldIDs.Add(linkFieldList[i].Id);
			}

			return attributeFieldIDs;
		}

		protected double GetLinkLengthInFeetImpl(int linkID)
		{
			// Chooses the length source in three steps. If the user-defined length flag is set,
			// the user length in feet is returned. Otherwise, a geometry with more than two points
			// uses the derived unified length result. A straight geometry uses the planar distance
			// between the element's nodes.
			int ElementTypeID = DomainDataSet.DomainElementTypeID(linkID);

			// Unlike most methods here, this one resolves alternatives through the constructor's
			// ScenarioID rather than the active scenario.
			IScenario Scenario = (DomainDataSet.ScenarioManager).Element( ScenarioID ) as IScenario;
			int IDataSetGeometryID	= Scenario.AlternativeID("HmiDataSetGeometry");
			int IPhysicalID = Scenario.AlternativeID("Physical");

			IField UserDefinedLengthUsedField	= DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength", (int)AlternativeType.PhysicalAlternative, ElementTypeID, IPhysicalID);

			if((bool)UserDefinedLengthUsedField.GetValue(linkID))
			{
				IUnitizedField LinkLengthField	= DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength", (int)AlternativeType.PhysicalAlternative, ElementTypeID, IPhysicalID) as IUnitizedField;
				LinkLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				return LinkLengthField.GetDoubleValue(linkID);
			}
			else
			{
				IGeometryPolylineField LinkGeometryField	= DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, ElementTypeID, IDataSetGeometryID) as IGeometryPolylineField;
				LinkGeometryField.WorkingUnitIndex	= UnitConversionManager.UnitIndex.Feet;

				GeometryPoint[] LinkGeometries = LinkGeometryField.GetPoints(linkID);

				// More than two points means the link bends, so the straight-line distance between
				// its end nodes would be too short.
				if(LinkGeometries.Length > 2)
				{
					IUnitizedField LinkLengthField	= (IUnitizedField)DomainDataSet.DomainElementManager(ElementTypeID).ResultField("DerivedLinkResults_UnifiedLength", "DerivedLinkResults");
					return LinkLengthField.GetDoubleValue(linkID);
				}
				else
				{
					IGeometryPointField NodeGeometryField	= DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)StormSewerElementType.Node, IDataSetGeometryID) as IGeometryPointField;
					NodeGeometryField.WorkingUnitIndex	= UnitConversionManager.UnitIndex.Feet;

					// Uses the interpolation element's end nodes, not the link's own start and
					// stop nodes.
					GeometryPoint UpstreamNodeGeometry	= NodeGeometryField.GetPoint(Element.UpstreamNodeID);
					GeometryPoint DownstreamNodeGeometry	= NodeGeometryField.GetPoint(Element.DownstreamNodeID);

					double DeltaX = (UpstreamNodeGeometry.x - DownstreamNodeGeometry.x);
					double DeltaY = (UpstreamNodeGeometry.y - DownstreamNodeGeometry.y);

					// Euclidean distance in feet. For example, nodes at (0,0) and (30,40) give
					// sqrt(900+1600) = 50.
					return Math.Sqrt(Math.Pow(DeltaX, 2) + Math.Pow(DeltaY, 2));
				}
			}
		}

		/// <summary>
		/// Converts a point from physical to world coordinates when the project has a drawing.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		protected GeometryPoint ConvertPhysicalToWorld(GeometryPoint point)
		{
			// Without a graphical project that has a drawing, the input point is returned
			// unchanged.
			if((DomainProject is IGraphicalProject) && (((IGraphicalProject)DomainProject).Drawing != null))
			{
				return ((IGraphicalProject)DomainProject).Drawing.ConvertPhysicalToWorldCoordinate(point);
			}
			else
			{
				return point;
			}
		}
			
		/// <summary>
		/// Converts points from physical to world coordinates when the project has a drawing.
		/// </summary>
		/// <param name="points"></param>
		/// <returns></returns>
		protected GeometryPoint[] ConvertPhysicalToWorld(GeometryPoint[] points)
		{
			// Same rule as the single-point overload; the array is returned unchanged when there
			// is no drawing.
			if((DomainProject is IGraphicalProject) && (((IGraphicalProject)DomainProject).Drawing != null))
			{
				return ((IGraphicalProject)DomainProject).Drawing.ConvertPhysicalToWorldCoordinates(points);
			}
			else
			{
				return points;
			}
		}
	
		protected FieldCollection CreateNodeFieldList(int upstreamNodeType)
		{
			// Uses the constructor's AlternativeID directly, not an alternative looked up from a
			// scenario.
			return DomainDataSet.FieldManager.AlternativeFields((int)AlternativeType.PhysicalAlternative, upstreamNodeType, AlternativeID);
		}

		protected GeometryPoint ComputePtGivenDelta(int i, GeometryPoint[] refPolyline, double deltaLength, out GeometryPoint[] polylineBeforeSplit, out GeometryPoint[] polylineAfterSplit)
		{
			//This function uses the delta distance, the algorithm could fail if  it cannot compute point at specified delta.
			double DELTA = deltaLength;
			GeometryPoint ptNdx;
			polylineBeforeSplit = new GeometryPoint[0];
			polylineAfterSplit = new GeometryPoint[0];

			// First tries to split the polyline at deltaLength from its start. On success, the
			// split point and the two pieces come from the library call. On failure, the out
			// arrays hold whatever that call assigned.
			if ( GeometryLibraryEx.SplitPolyLineAtDistance(DELTA, refPolyline, out ptNdx, out polylineBeforeSplit, out polylineAfterSplit) )
			{
				return ptNdx;
			}
			else
			{
				// The fallback interpolates on the straight chord from the first to the last
				// polyline point using step i+1. For example, with i=0, a delta of 50, a
				// TotalLength of 200 and a chord from (0,0) to (100,0), X = 0 + (1*50/200)*100 =
				// 25.
				ptNdx.X = ComputeXCoordinateGivenDelta(i+1, refPolyline[0], refPolyline[refPolyline.Length -1], deltaLength) ;
				ptNdx.Y= ComputeYCoordinateGivenDelta(i+1, refPolyline[0], refPolyline[refPolyline.Length -1], deltaLength);
				return ptNdx;
			}

		}

		/// <summary>
		/// Computes the X coordinate of a point created by going from the upstreamPoint toward the downstreamPoint along the refPolyline by deltaLength
		/// </summary>
		/// <param name="i"></param>
		/// <param name="upstreamPoint">Starting Point</param>
		/// <param name="downstreamPoint">Terminal point used to determine the x direction</param>
		/// <param name="deltaLength"></param>
		/// <returns></returns>
		protected double ComputeXCoordinateGivenDelta(int i, GeometryPoint upstreamPoint, GeometryPoint downstreamPoint, double deltaLength)
		{
			//Uses Linear Interpolation between Upstream and Downstream Points 
			return upstreamPoint.x + (Convert.ToDouble(i) * deltaLength / this.TotalLength) * (downstreamPoint.x - upstreamPoint.x );
		}

		/// <summary>
		/// Computes the Y coordinate of a point created by going from the upstreamPoint toward the downstreamPoint along the refPolyline by deltaLength
		/// </summary>
		/// <param name="i"></param>
		/// <param name="upstreamPoint">Starting Point</param>
		/// <param name="downstreamPoint">Terminal point used to determine the y direction</param>
		/// <param name="deltaLength"></param>
		/// <returns></returns>
		protected double ComputeYCoordinateGivenDelta(int i, GeometryPoint upstreamPoint, GeometryPoint downstreamPoint, double deltaLength)
		{
			//Uses Linear Interpolation between Upstream and Downstream Points 
			return upstreamPoint.y + (Convert.ToDouble(i) * deltaLength / this.TotalLength) * (downstreamPoint.y - upstreamPoint.y );
		}

		/// <summary>
		/// Compute the X position of an interpolated node.
		/// </summary>
		/// <param name="numberOfNodesToCreate">The total number of nodes to create between two points.</param>
		/// <param name="i">The number of the node being created.</param>
		/// <param name="upstreamPoint">The upstream point.</param>
		/// <param name="downstreamPoint">The downstream point.</param>
		/// <returns>The X position of the node.</returns>
		protected double ComputeXCoordinateGivenNumberOfNodes(int i, GeometryPoint upstreamPoint, GeometryPoint downstreamPoint, int numberOfNodesToCreate)
		{
			// Uses Linear Interpolation between Upstream and Downstream Points
			return upstreamPoint.x + ((Convert.ToDouble(i) / Convert.ToDouble(numberOfNodesToCreate + 1)) * (downstreamPoint.x - upstreamPoint.x));
		}

		/// <summary>
		/// Compute the Y position of an interpolated node.
		/// </summary>
		/// <param name="numberOfNodesToCreate">The total number of nodes to create between two points.</param>
		/// <param name="i">The number of the node being created.</param>
		/// <param name="upstreamPoint">The upstream point.</param>
		/// <param name="downstreamPoint">The downstream point.</param>
		/// <returns>The Y position of the node.</returns>
		protected double ComputeYCoordinateGivenNumberOfNodes(int i, GeometryPoint upstreamPoint, GeometryPoint downstreamPoint, int numberOfNodesToCreate)
		{
			// Uses Linear Interpolation between Upstream and Downstream Points
			return upstreamPoint.y + ((Convert.ToDouble(i) / Convert.ToDouble(numberOfNodesToCreate + 1)) * (downstreamPoint.y - upstreamPoint.y));
		}

        protected void GetElementData()
        {
			// Elevations come from the active scenario's physical alternative. Both branches read
			// the same four elevations; only the source of the link height differs.
			IScenario Scenario = (DomainDataSet.ScenarioManager).Element( DomainDataSet.ScenarioManager.ActiveScenarioID ) as IScenario;
			int PhysicalAltID = Scenario.AlternativeID("Physical");

			// Caches the scenario Label field for GetLinkAttributeIDs.
			m_fieldLabel = (IEditField)DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Scenario, 0);

			// If either end node's type matches EndElementTypeID, the height is taken from the
			// downstream pipe. Otherwise it is taken from the upstream node's channel cross
			// section.
			if( ( DomainDataSet.DomainElementTypeID( Element.UpstreamNodeID ) == EndElementTypeID) ||
				( DomainDataSet.DomainElementTypeID( Element.DownstreamNodeID ) == EndElementTypeID) )
			{
				GetConduitAndEndNodeData();
			}
			else
			{
				
				m_doubleUpstreamGround = GetGroundElevation(Element.UpstreamNodeID, PhysicalAltID);
				m_doubleUpstreamInvert = GetInvertElevation(Element.UpstreamNodeID, PhysicalAltID);
				
				m_doubleDownstreamGround = GetGroundElevation(Element.DownstreamNodeID, PhysicalAltID);
				m_doubleDownstreamInvert = GetInvertElevation(Element.DownstreamNodeID, PhysicalAltID);

				// Passes the field by reference, so cases that assign nothing keep the previous
				// link height.
				GetChannelHeightFromUpstreamCrossSection(Element.UpstreamNodeID, PhysicalAltID, ref m_doubleLinkHeight);
			}
        }

		protected GeometryPoint GetGeometryPoint(IGeometryPointField geometryField, int nodeID)
		{
			// A cache hit skips geometryField entirely. This overload reads in whatever working
			// unit the caller set on the field, while the other overload reads in feet, and both
			// share the cache.
			if(m_NodeIDToGeometryPoint.Contains(nodeID))
			{
				return( GeometryPoint ) m_NodeIDToGeometryPoint[ nodeID ];
			}

			GeometryPoint RetPoint = geometryField.GetPoint( nodeID );
			
			m_NodeIDToGeometryPoint[ nodeID ] = RetPoint;
			
			return RetPoint;
		}
	
		protected GeometryPoint GetGeometryPoint( int nodeID, int geometryAlternativeID )
		{
			if( m_NodeIDToGeometryPoint.Contains( nodeID ) )
			{
				return( GeometryPoint ) m_NodeIDToGeometryPoint[ nodeID ];
			}

			// The field is looked up per node type, so nodes of different types resolve to
			// different geometry fields.
			int ElementTypeID = DomainDataSet.DomainElementTypeID( nodeID );

			IGeometryPointField NodeField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, ElementTypeID, geometryAlternativeID) as IGeometryPointField;
			NodeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			GeometryPoint RetPoint = NodeField.GetPoint( nodeID );

			m_NodeIDToGeometryPoint[ nodeID ] = RetPoint;

			return RetPoint;
		}
	
		protected double GetGroundElevation(int nodeID, int physicalAlternativeID)
		{
			int ElementTypeID = DomainDataSet.DomainElementTypeID( nodeID );

			// The working unit is set to feet before reading, so the return value is always in
			// feet.
			IUnitizedField GroundField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, ElementTypeID, physicalAlternativeID) as IUnitizedField;
			GroundField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			return GroundField.GetDoubleValue(nodeID);
		}

		protected void SetGroundElevation(int nodeID, int physicalAlternativeID, double groundElevFt)
		{
			int ElementTypeID = DomainDataSet.DomainElementTypeID( nodeID );

			// Setting the working unit first means groundElevFt is stored as a value in feet.
			IUnitizedField GroundField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", (int)AlternativeType.PhysicalAlternative, ElementTypeID, physicalAlternativeID) as IUnitizedField;
			GroundField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			((IEditField)GroundField).SetValue(nodeID, groundElevFt);
		}

		private double GetInvertElevation(int nodeID, int physicalAlternativeID)
		{
			int ElementTypeID = DomainDataSet.DomainElementTypeID( nodeID );

			// Read in feet, to match the ground elevation in Validate.
			IUnitizedField InvertField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, ElementTypeID, physicalAlternativeID) as IUnitizedField;
			InvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			return InvertField.GetDoubleValue(nodeID);
		}

		protected void SetInvertElevation(int nodeID, int physicalAlternativeID, double invertElevFt)
		{
			int ElementTypeID = DomainDataSet.DomainElementTypeID(nodeID);

			// As with SetGroundElevation, invertElevFt is interpreted in feet.
			IUnitizedField InvertField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, ElementTypeID, physicalAlternativeID) as IUnitizedField;
			InvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			((IEditField)InvertField).SetValue(nodeID, invertElevFt);
		}

		private void GetChannelHeightFromUpstreamCrossSection(int nodeID, int physicalAlternativeID, ref double channelHeight)
		{
			int ElementTypeID = DomainDataSet.DomainElementTypeID(nodeID);

			// Non-channel nodes get a height of 0, so Validate then compares only invert against
			// ground.
			if(ElementTypeID != (int)StormSewerElementType.Channel)
			{
				channelHeight = 0;
				return;
			}

			IDomainElementManager DomainElementManager = DomainDataSet.DomainElementManager(ElementTypeID);

			IField CxDataTypeField = DomainElementManager.DomainElementField("CxDataType", "Physical");
			// This is the node's own data type. A valid catalog section can replace it below.
			CxDataTypeEnum CxDataType = (CxDataTypeEnum)CxDataTypeField.GetValue(nodeID);

			IField CrossSectionTypeField = DomainElementManager.DomainElementField("CrossSectionType", "Physical") as IEditField;
			bool IsCatalogCxType = (((int)CrossSectionTypeField.GetValue(nodeID)) == (int)ConduitTypeEnum.CatalogConduit);

			bool IsCatalogCxSectionValid = false;

			ISupportElementManager CatalogConduitManager = DomainDataSet.SupportElementManager((int)StormSewerElementType.CatalogConduit);

			int CatalogConduitID = 0;

			IField ClassSizeCollectionField = CatalogConduitManager.SupportElementField("ClassSizeCollection");

			IField CatalogConduitSizeField = DomainElementManager.DomainElementField("CatalogCrossSectionType_CatalogConduitSIze", "Physical");
			// Read for every channel, but used only as the Guid filter value for catalog sections.
			string CatalogCxClassSize = (string)CatalogConduitSizeField.GetValue(nodeID);

			int ClassSizeID = -1;
			ICollectionFieldListManager ClassSizeCollectionManager = null;

			if(IsCatalogCxType)
			{
				IField ConduitIDField = DomainElementManager.DomainElementField("CatalogCrossSectionType_CatalogConduitID", "Physical");
				object CatalogConduitRawID = ConduitIDField.GetValue(nodeID);

				// A null catalog ID becomes 0, which then goes through the Exists check.
				CatalogConduitID = CatalogConduitRawID != null ? (int)CatalogConduitRawID : 0;

				CatalogConduitManager = DomainDataSet.SupportElementManager((int)StormSewerElementType.CatalogConduit);

				IsCatalogCxSectionValid = CatalogConduitManager.Exists(CatalogConduitID);

				ClassSizeCollectionManager = (ICollectionFieldListManager)ClassSizeCollectionField.GetValue(CatalogConduitID);

				if(IsCatalogCxSectionValid)
				{
					IField ConduitShapeField = CatalogConduitManager.SupportElementField("CatalogConduitShape");

					int ConduitShape = (int)ConduitShapeField.GetValue(CatalogConduitID);

					// The catalog shape overrides the node's data type. Trapezoidal maps to the
					// trapezoidal type and irregular maps to the generic type; any other shape
					// keeps the node's own value.
					if(ConduitShape == (int)CatalogConduitShapeEnum.TrapezoidalChannel)
					{
						CxDataType = CxDataTypeEnum.TrapizoidalCxType;
					}
					else if(ConduitShape == (int)CatalogConduitShapeEnum.IrregularChannel)
					{
						CxDataType = CxDataTypeEnum.GenericCxType;
					}

					FilterContextCollection CxFilterContext = new FilterContextCollection();
					HmIDCollection TemporaryFinalSizes;

					IField GuidField = ClassSizeCollectionManager.Field("ClassSizeCollection_Guid");

					// Keeps only class-size rows whose Guid equals the node's stored class size.
					// The first match is used, and ClassSizeID stays -1 when none match.
					CxFilterContext.Add(GuidField, ComparisonOperator.EqualTo, CatalogCxClassSize);

					TemporaryFinalSizes = (HmIDCollection)((ISelectableManager)ClassSizeCollectionManager).SelectElementIDs(new SortContextCollection(), CxFilterContext);

					if(TemporaryFinalSizes.Count > 0)
					{
						ClassSizeID = TemporaryFinalSizes[0];
					}
				}
			}

			// Data types other than trapezoidal and generic assign nothing, so channelHeight keeps
			// the caller's value.
			switch(CxDataType)
			{
				// A non-catalog section reads the channel depth. A valid catalog section reads the
				// rise of the matched class size. An invalid catalog section leaves the height
				// unchanged.
				case CxDataTypeEnum.TrapizoidalCxType:
					//We have a trapezoidal channel.
					if(IsCatalogCxType == false)
					{
						//...and this channel is not catalog, so we just get the channel height.
						IUnitizedField TrapCxHeightField = (IUnitizedField)DomainElementManager.DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical");
						TrapCxHeightField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
						channelHeight = TrapCxHeightField.GetDoubleValue(nodeID);
					}
					else if(IsCatalogCxSectionValid) //and this channel is a valid catalog channel.
					{
						IUnitizedField RiseField = ClassSizeCollectionManager.Field("ClassSizeCollection_Rise") as IUnitizedField;
						RiseField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
						channelHeight = RiseField.GetDoubleValue(ClassSizeID);
					}
					break;
				case CxDataTypeEnum.GenericCxType:
					//We have an irregular channel.
					ICollectionFieldListManager XYCollectionManager = null;

					if(IsCatalogCxType == false)
					{
						//And this channel is not a catalog channel
						IField IrregularCollectionField = DomainElementManager.DomainElementField("IrregularChannelCollection", "Physical") as IEditField;
						XYCollectionManager = (ICollectionFieldListManager)IrregularCollectionField.GetValue(nodeID);
					}
					else if(IsCatalogCxSectionValid) //and this is a catalog channel
					{
						IField IrregularCollectionField = CatalogConduitManager.SupportElementField("IrregularChannelCollection") as IEditField;
						XYCollectionManager = (ICollectionFieldListManager)IrregularCollectionField.GetValue(CatalogConduitID);
					}

					// The collection manager is null for an invalid catalog section, and then the
					// height is left unchanged.
					if(XYCollectionManager != null)
					{
						//...we need to compute the height of the channel from the collection values
						IUnitizedField SectionElevField = (IUnitizedField)XYCollectionManager.Field("IrregularChannelCollection_Elevation");
						IUnitizedField SectionStationField = (IUnitizedField)XYCollectionManager.Field("IrregularChannelCollection_Station");

						SectionElevField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
						SectionStationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

						IDictionary SectionElevationValues = SectionElevField.GetValues();

						if(SectionElevationValues.Count > 0 )
						{
							double[] SectionElevations = DictionaryToDoublesArray(SectionElevationValues);

							// The height is the vertical range of the section points. For example,
							// elevations 10, 7.5 and 12 give 12 - 7.5 = 4.5. An empty collection
							// leaves the height unchanged.
							channelHeight = (MathLibrary.Max(SectionElevations) - MathLibrary.Min(SectionElevations));
						}
					}
					break;

			}
		}

		private void GetConduitAndEndNodeData()
		{
			// Fetches the active scenario again rather than reusing the one in GetElementData. The
			// elevations come from the same physical alternative.
			IScenario Scenario = (DomainDataSet.ScenarioManager).Element( DomainDataSet.ScenarioManager.ActiveScenarioID ) as IScenario;
			int PhysicalAltID = Scenario.AlternativeID("Physical");

			m_doubleUpstreamGround = GetGroundElevation(Element.UpstreamNodeID, PhysicalAltID);
			m_doubleDownstreamGround = GetGroundElevation(Element.DownstreamNodeID, PhysicalAltID);
			
			m_doubleUpstreamInvert = GetInvertElevation(Element.UpstreamNodeID, PhysicalAltID);
			m_doubleDownstreamInvert = GetInvertElevation(Element.DownstreamNodeID, PhysicalAltID);

			// Must follow the elevation reads only for Validate's sake. It sets m_doubleLinkHeight
			// rather than returning a value.
			GetDownstreamPipeDiameter();
		}

		private void GetDownstreamPipeDiameter()
		{
			IScenario Scenario = (DomainDataSet.ScenarioManager).Element( DomainDataSet.ScenarioManager.ActiveScenarioID ) as IScenario;
			int PhysicalAltID = Scenario.AlternativeID("Physical");

			// Both fields belong to the conduit element type and are read for
			// Element.DownstreamPipeID.
			IField PipeTypeField = DomainDataSet.FieldManager.AlternativeField("ConduitType", (int)AlternativeType.PhysicalAlternative, (int)StormSewerElementType.Conduit, PhysicalAltID);
			IField PipeShapeField =DomainDataSet.FieldManager.AlternativeField("ConduitShape", (int)AlternativeType.PhysicalAlternative, (int)StormSewerElementType.Conduit, PhysicalAltID);

			// Catalog pipes take their height from the catalog entry, which may be NaN when no
			// matching field is found.
			if((int)PipeTypeField.GetValue(Element.DownstreamPipeID) == (int)ConduitTypeEnum.CatalogConduit)
			{
				m_doubleLinkHeight = GetConduitCatalogDiameter();
				return;
			}

			IUnitizedField PipeHeightField = null;

			// Round pipes use the diameter and irregular pipes assign nothing, keeping the prior
			// link height. Every other shape uses the rise.
			switch((Syrofen.Domain.ConduitShapeType)PipeShapeField.GetValue(Element.DownstreamPipeID) )
			{
				case Syrofen.Domain.ConduitShapeType.RegularRound:
					PipeHeightField = DomainDataSet.FieldManager.AlternativeField("ConduitDiameter", (int)AlternativeType.PhysicalAlternative, (int)StormSewerElementType.Conduit, PhysicalAltID) as IUnitizedField;
					break;
				case Syrofen.Domain.ConduitShapeType.Irregular:
					break;
				default:
					PipeHeightField = DomainDataSet.FieldManager.AlternativeField("ConduitRise", (int)AlternativeType.PhysicalAlternative, (int)StormSewerElementType.Conduit, PhysicalAltID) as IUnitizedField;
					break;
			}

			if(PipeHeightField != null)
			{
				PipeHeightField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				m_doubleLinkHeight = PipeHeightField.GetDoubleValue(Element.DownstreamPipeID);
			}
		}

		private double[] DictionaryToDoublesArray( IDictionary adictionary)
		{
			// Copies the values in enumeration order. Order does not matter here, because only the
			// maximum and minimum are taken. Each value must be a boxed double, or the cast throws
			// InvalidCastException.
			System.Collections.IEnumerator TheDictEnum = adictionary.Values.GetEnumerator();

			double[] RetVals  = new double[adictionary.Count ];

			int i = 0;

			while(TheDictEnum.MoveNext())
			{
				RetVals[i] = (double)TheDictEnum.Current;
				i++;
			}

			return RetVals;
		}

		private double GetConduitCatalogDiameter()
		{
			// Resolved with the constructor's AlternativeID, while the caller resolves its conduit
			// fields through the active scenario's physical alternative.
			IField PipeConduitTypeField = DomainDataSet.FieldManager.AlternativeField("CatalogPipeType_CatalogPipeID", (int)AlternativeType.PhysicalAlternative, (int)StormSewerElementType.Conduit, AlternativeID);

			int CatalogConduitTypeID = (int)PipeConduitTypeField.GetValue(Element.DownstreamPipeID);

			ISupportElementManager CatalogConduitManager = DomainDataSet.SupportElementManager((int)StormSewerElementType.CatalogConduit);

			IField CatalogShapeField = CatalogConduitManager.SupportElementField("CatalogConduitShape");

			IUnitizedField PipeDiameterOrRiseField = null;

			// Circular catalog shapes use the diameter; every other shape uses the rise.
			if((CatalogConduitShapeEnum)CatalogShapeField.GetValue(CatalogConduitTypeID) == CatalogConduitShapeEnum.Circular)
			{
				PipeDiameterOrRiseField = CatalogConduitManager.SupportElementField("CatalogConduitDiameter") as IUnitizedField;
			}
			else
			{
				PipeDiameterOrRiseField = CatalogConduitManager.SupportElementField("CatalogConduitRise") as IUnitizedField;
			}

			if(PipeDiameterOrRiseField != null)
			{
				PipeDiameterOrRiseField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				return PipeDiameterOrRiseField.GetDoubleValue(CatalogConduitTypeID);
			}

			// NaN is reached only when the chosen support field is not a unitized field.
			// Validate's comparisons are then false, so no messages are added.
			return Double.NaN;
		}

		#endregion

	}
}
