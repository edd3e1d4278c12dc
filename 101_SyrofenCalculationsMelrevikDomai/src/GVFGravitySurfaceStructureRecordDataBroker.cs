/*
 * Answers gravity surface structure results and decides overflow by comparing a node's hydraulic
 * grade with its top elevation. Before the field name is checked, a closed reader or invalid node
 * gives NaN, and a node with no gravity pipe connection gives false. The two overflow fields use a
 * flooding test. It reads the hydraulic grade from the GVFGravityNodeResults broker and the
 * convergence tolerance from this engine's calculation options. The top elevation comes from a
 * cached junction chamber or rim field, or from pond geometry. All other fields go to the base
 * broker.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.HandH.Library;
using System.Data;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class GVFGravitySurfaceStructureRecordDataBroker : GravitySurfaceStructureRecordDataBroker
	{
		/// <summary>
		/// Engine type name used to find the GVF calculation options that hold the convergence
		/// tolerance.
		/// </summary>
		private string m_engineTypeName;

		/// <summary>
		/// Cached top elevation field for junction chambers, read in the flooding test.
		/// </summary>
		private IUnitizedField m_TopElevation_JunctionChamberField = null;
		/// <summary>
		/// Cached rim elevation field, used as the top for gravity surface nodes that are neither
		/// ponds, junction chambers nor system head valves.
		/// </summary>
		private IUnitizedField m_RimElevation_GravitySurfaceField = null;


		/// <summary>
		/// Parameterized constructor.
		/// </summary>
		/// <param name="resultDataConnection">The <see cref="Syrofen.Domain.IResultDataConnection"/> that serves this object.</param>
		public GVFGravitySurfaceStructureRecordDataBroker( GravityResultDataConnectionBase resultDataConnection, string engineTypeName )
		:
		base( resultDataConnection )
		{
			m_engineTypeName = engineTypeName;
			m_RimElevation_GravitySurfaceField = (IUnitizedField)resultDataConnection.DomainDataSet.DomainElementManager( (int)DomainElementType.GravitySurfaceStructureElementManager ).DomainElementField( "Physical_RimElevation", "Physical" );
			m_TopElevation_JunctionChamberField = (IUnitizedField)resultDataConnection.DomainDataSet.DomainElementManager( (int)DomainElementType.JunctionChamberElementManager ).DomainElementField( "Physical_TopElevation", "Physical" );
		}

		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			IGravityOutputReaderWrapper gravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase outputReader = gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

			// NaN is returned before any other check, so a closed reader or invalid node never
			// reaches the base broker.
			if (!outputReader.IsOpen() || !outputReader.IsGravityNodeValid(elementID))
				return double.NaN;

			// Returns a bool false, not NaN, for every field of a node without a gravity pipe
			// connection.
			if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
				return false;

			switch (fieldTypeName)
			{
				case "BasicOverflowingResults_IsOverflowing":
				case "BasicOverflowingResults_EverOverflowing":
					// Both the current and the ever-overflowing fields give the same answer,
					// because the test reads a single time step.
					return IsNodeFlooded(elementID, scenarioID);

				default:
					return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
			}
		}

		/// <summary>
		/// A node counts as flooded when its hydraulic grade is at least its top elevation minus
		/// the convergence tolerance. For example, top 100.0 and tolerance 0.01 give 99.99, so a
		/// grade of 99.995 is flooded.
		/// </summary>
		private bool IsNodeFlooded(int elementID, int scenarioID)
		{
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID );
			IUnitizedField HydraulicGradeConvergenceTestField = (IUnitizedField)ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager( m_engineTypeName ).CalculationOptionsField( "GVFEngine_HydraulicGradeConvergenceTest" );
			double HydraulicGradeConvergenceTestValue = HydraulicGradeConvergenceTestField.GetDoubleValue( scenario.CalculationOptionsID( m_engineTypeName ) );
			// The grade is read through another result broker at time step 0.
			double HydraulicGradeLineResult = (double)ResultDataConnection.ResultRecordDataBroker("GVFGravityNodeResults").GetValue(elementID, scenarioID, "GVFGravityNodeResults_HydraulicGradeLineIn", 0);
			double topElevation;
			// Ponds take their top elevation from their volume definition rather than from a
			// field.
			if ( ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID ) == (int)DomainElementType.PondElementManager )
			{
				double bottomElevation;
				GetPondTopAndBottomElevation( ResultDataConnection.DomainDataSet, elementID, out topElevation, out bottomElevation );
				return HydraulicGradeLineResult >= ( topElevation - HydraulicGradeConvergenceTestValue );
			}
			else
			{
				if ( ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID ) == (int)DomainElementType.JunctionChamberElementManager )
				{
					topElevation = m_TopElevation_JunctionChamberField.GetDoubleValue( elementID );
				}
				else if ( ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID ) == (int)DomainElementType.SystemHeadValve )
				{
					// System head valves are never reported as flooded.
					return false;
				}
				else
				{
					topElevation = m_RimElevation_GravitySurfaceField.GetDoubleValue( elementID );
				}

				return HydraulicGradeLineResult >= ( topElevation - HydraulicGradeConvergenceTestValue );
			}
		}


		/// <summary>
		/// Finds a pond's top and bottom elevations in feet from its volume type. Returns true when
		/// both values were found, and false with both set to 0 otherwise.
		/// </summary>
		private bool GetPondTopAndBottomElevation( IDomainDataSet domainDataSet,
												   int pondNodeId,
												   out double topElevation,
												   out double bottomElevation )
		{
			IField volumeTypeField = domainDataSet.FieldManager.DomainElementField( "VolumeType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager );
			switch ( ( VolumeTypeEnum )volumeTypeField.GetValue( pondNodeId ) )
			{
				case VolumeTypeEnum.ElevationAreaType:
					{
						IField elevationAreaListItemField = domainDataSet.FieldManager.DomainElementField( "ElevationAreaListItem", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager );
						ICollectionFieldListManager elevationAreaListItemCollection = ( ICollectionFieldListManager )elevationAreaListItemField.GetValue( pondNodeId );
						int recordCount = elevationAreaListItemCollection.Count;
						// At least two rows are needed, because the first row gives the bottom and
						// the last row gives the top.
						if ( recordCount > 1 )
						{
							IField elevationField = elevationAreaListItemCollection.Field( "ElevationAreaListItem_PondElevation" );
							( ( IUnitizedField )elevationField ).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
							// The working unit is set to feet just before, so the elevations are
							// read in feet.
							topElevation = ( double )elevationField.GetValue( recordCount - 1 );
							bottomElevation = ( double )elevationField.GetValue( 0 );
							return true;
						}
						else
						{
							topElevation = 0;
							bottomElevation = 0;
							return false;
						}
					}
				case VolumeTypeEnum.ElevationVolumeType:
					{
						IField elevationVolumeListItemField = domainDataSet.FieldManager.DomainElementField( "ElevationVolumeListItem", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager );
						ICollectionFieldListManager elevationVolumeListItemCollection = ( ICollectionFieldListManager )elevationVolumeListItemField.GetValue( pondNodeId );
						int recordCount = elevationVolumeListItemCollection.Count;
						if ( recordCount > 1 )
						{
							IField elevationField = elevationVolumeListItemCollection.Field( "ElevationVolumeListItem_PondElevation" );
							( ( IUnitizedField )elevationField ).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
							topElevation = ( double )elevationField.GetValue( recordCount - 1 );
							bottomElevation = ( double )elevationField.GetValue( 0 );
							return true;
						}
						else
						{
							topElevation = 0;
							bottomElevation = 0;
							return false;
						}
					}
				// Conical and volume function ponds share one rule: bottom is the invert, and top
				// is the invert plus the maximum depth.
				case VolumeTypeEnum.ConicalFunction:
				case VolumeTypeEnum.VolumeFunctionType:
					{
						IField pondInvertElevationField = domainDataSet.FieldManager.DomainElementField( "VolumeFunctionType_PondInvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager );
						( ( IUnitizedField )pondInvertElevationField ).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
						double pondInvertElevation = ( double )pondInvertElevationField.GetValue( pondNodeId );

						IField pondMaxDepthField = domainDataSet.FieldManager.DomainElementField( "VolumeFunctionType_PondMaxDepth", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager );
						( ( IUnitizedField )pondMaxDepthField ).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
						double pondMaxDepth = ( double )pondMaxDepthField.GetValue( pondNodeId );

						bottomElevation = pondInvertElevation;
						// For example, an invert of 50.0 and a maximum depth of 8.0 give a top of
						// 58.0.
						topElevation = bottomElevation + pondMaxDepth;
						return true;
					};
				case VolumeTypeEnum.PipeVolumeType:
					{
						IField downstreamInvertField = domainDataSet.FieldManager.DomainElementField( "PipeVolumeType_DownstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager );
						( ( IUnitizedField )downstreamInvertField ).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
						bottomElevation = ( double )downstreamInvertField.GetValue( pondNodeId );
						
						IField upstreamInvertField = domainDataSet.FieldManager.DomainElementField( "PipeVolumeType_UpstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager );
						( ( IUnitizedField )upstreamInvertField ).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;

						IField pipeDiameterField = domainDataSet.FieldManager.DomainElementField( "PipeVolumeType_PipeDiameter", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager );
						( ( IUnitizedField )pipeDiameterField ).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;

						// For a pipe volume, the bottom is the downstream invert and the top is
						// the upstream invert plus the diameter. For example, 10.0 plus 1.5 gives
						// 11.5.
						topElevation = ( double )upstreamInvertField.GetValue( pondNodeId ) + ( double )pipeDiameterField.GetValue( pondNodeId );
						
						return true;
					};
				case VolumeTypeEnum.PPK:
					{
						// The library fills the bottom elevation first and the top elevation
						// second.
						PpkDynamicHeadwaterTailwaterRangeLibrary.GetHeadwaterRange( domainDataSet, pondNodeId, out bottomElevation, out topElevation );
						return true;
					};
				// Unknown volume types leave both elevations at 0 and return false.
				default:
					{
						topElevation = 0;
						bottomElevation = 0;
						return false;
					};
			}
		}
	}
}
