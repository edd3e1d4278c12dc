/*
 * Writes the Manning roughness section of a dynamic-model input file. There is one "Manning n
 * Data" block per branch of the parsed network, then one per loop, and each holds rows of
 * roughness values for the links and for node sections between links. Most writers run in two
 * modes selected by onlyWriteType. Type mode returns an integer code per link (0, 1000, a curve
 * length, sometimes negated, or an elevation count) and writes no rows. Data mode writes the
 * numbers to SW. Every per-link write goes through the abstract WriteLinkManningTypeOrData, and
 * the conduit and channel helpers here are protected for that purpose.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.LicensingFacade;


namespace Syrofen.Calculations.Dynamic.InputCreator {
	/// <summary>
	/// Derived classes supply WriteLinkManningTypeOrData. The public ...TypeInBranch and
	/// ...TypeInLoop methods return the type-mode codes by the same per-link walk that
	/// InputManningNumbers uses to write data, so both modes branch on the same section counts and
	/// roughness types.
	/// </summary>
	public abstract class ManningNumberInputCreatorBase : InputCreatorBase {
		/// <summary>
		/// Fixed roughness value, not read from the model. It is written for a node section, a
		/// single-storage-node branch, a storage-basin outlet and a Chte-shaped conduit.
		/// </summary>
		private const double NodeManningNumber = 0.01;
		/// <summary>
		/// Element-type id compared with DomainElementTypeID results in
		/// WriteChannelManningTypeOrData. A node of this type counts as having a cross section
		/// without any field lookup.
		/// </summary>
		private const int GenericNodeElementTypeId = 9;
		/// <summary>
		/// Element-type id compared with DomainElementTypeID results. A node of this type has a
		/// cross section only when its Physical_HeadwallHasCrossSection flag is true.
		/// </summary>
		private const int CrossSectionNodeElementTypeId = 800;
		/// <summary>
		/// Key for the support element manager that holds catalog conduits. It is used to read
		/// catalog roughness type, shape, curves and bank fields by catalog id.
		/// </summary>
		private const int CatalogConduitElementTypeId = 106;

		/// <summary>
		/// Writes one link from upStreamNodeId to downStreamNodeId, or with onlyWriteType true
		/// returns its code. Every link row in this class ends here, and its int result is what the
		/// type-mode wrappers hand back to callers.
		/// </summary>
		protected abstract int WriteLinkManningTypeOrData( int upStreamNodeId, int linkId, int downStreamNodeId, bool onlyWriteType );

		public ManningNumberInputCreatorBase( FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId, StreamWriter sw, IHFLDNetworkParser networkParser, License license )
			: base( fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license ) {
		}

		/// <summary>
		/// The whole section is written in one pass by InputManningNumbers; nothing else is
		/// emitted.
		/// </summary>
		public override void CreateInput() {
			InputManningNumbers();
		}

		private void InputManningNumbers() {
			// The branch count is read once. It sizes the progress task and is also the offset
			// that keeps loop block numbers after the branch blocks.
			int totalNumberOfBranches = NetworkParser.NumberOfBranches;

			// Opens a progress task with one step per branch. Loops below are written under the
			// same task but do not advance it, and EndTask closes it after both passes.
			FileCreator.AddTask( TextManager.Current[ "hcdi.ManningNumberInputCreatorBaseInputManningNumbers" ], totalNumberOfBranches );

			for( int i = 0; i < totalNumberOfBranches; i++ ) {
				FileCreator.IncrementTaskStep();
				// Block numbers are 1-based: branch i = 0 writes "j = 1".
				SW.WriteLine( "Manning n Data            j = {0}", i + 1 );
				IHBranch branchObject = NetworkParser.GetBranch( i );
				// A branch that is a single storage node has no links, so its block holds only the
				// fixed node value on one line.
				if(branchObject.IsSingleStorageNodeBranch)
					WriteDoubleLine( " {0, 7:G}", NodeManningNumber );
				else {
					// Each pass writes the link that leaves node j, so every edge is written once.
					// For nodes N0..N3 and edges E0..E2: j = 0 writes E0 from N0 to N1, j = 1
					// writes E1 from N1 to N2, and j = 2 writes E2 from N2 to N3. A branch with
					// fewer than 2 nodes runs no passes.
					for( int j = 0; j < branchObject.NumberOfNodes - 1; j++ ) {
						if( j == 0 )
							WriteFirstNodeAndLinkAfterManningDataInBranch( branchObject );
						else
							WriteMiddleNodeAndLinkAfterManningDataInBranch( branchObject, j );
					}

					// The last node is never the start of a link in the loop above, so a
					// storage-basin end has to be checked separately here.
					int lastNodeId = branchObject.GetNodeID( branchObject.NumberOfNodes - 1 );

					// Only a storage outlet branch whose last node is one of the two storm water
					// quality storage basin types gets a trailing fixed-value row after its links.
					// Other end nodes add nothing.
					if( (InputData.GetDomainElementType( lastNodeId ) == DomainElementType.StormWaterQualityStorageBasin || InputData.GetDomainElementType(lastNodeId) == DomainElementType.StormWaterQualityUnitHydrologicStorageBasin) && branchObject.IsStorageOutletBranch )
						WriteDoubleLine( " {0, 7:G}", NodeManningNumber );
				}
			}

			// Loop blocks continue the numbering after the branches: with 4 branches, loop i = 0
			// writes "j = 5".
			int loopCount = NetworkParser.NumberOfLoops;

			for( int i = 0; i < loopCount; i++ ) {
				SW.WriteLine( "Manning n Data            j = {0}", i + 1 + NetworkParser.NumberOfBranches );
				IHBranch branchObject = NetworkParser.GetLoop( i );
				// Loops have no single-storage-node case and no trailing basin row. The first link
				// is written without the node-section check that branches use, while later links
				// share the branch middle-node logic.
				for( int j = 0; j < branchObject.NumberOfNodes - 1; j++ ) {
					if( j == 0 )
						WriteFirstLinkManningDataInLoop( branchObject );
					else
						WriteMiddleNodeAndLinkAfterManningDataInBranch( branchObject, j );
				}
			}

			FileCreator.EndTask();
		}

		/// <summary>
		/// Type-mode result for a branch's first link. It is {linkCode, 0} when the first node has
		/// no extra section, or {0, linkCode} when it does, where the leading 0 is the code for the
		/// node's own fixed-value row.
		/// </summary>
		public int[] WriteFirstNodeAndLinkAfterManningTypeInBranch( IHBranch br ) {
			return WriteFristNodeAndLinkAfterManningTypeOrDataInBranch( br, true );
		}

		private void WriteFirstNodeAndLinkAfterManningDataInBranch( IHBranch br ) {
			WriteFristNodeAndLinkAfterManningTypeOrDataInBranch( br, false );
		}

		/// <summary>
		/// Shared worker for both modes, so the codes and the written rows follow the same
		/// branching on the first node's section count.
		/// </summary>
		private int[] WriteFristNodeAndLinkAfterManningTypeOrDataInBranch( IHBranch br, bool onlyWriteType ) {
			int[] returnValue = new int[ 2 ];

			int upStreamNodeId = br.GetNodeID( 0 );
			int linkId = br.GetEdgeID( 0 );
			int downStreamNodeId = br.GetNodeID( 1 );

			// A first node reported with exactly 2 sections gets its own fixed-value row before
			// the link. Any other count goes straight to the link.
			if( InputData.GetNumberOfSectionsOfFirstNode( upStreamNodeId, linkId ) == 2 ) {
				if( onlyWriteType )
					returnValue = WriteNodeAndLinkAfterNodeManningType( upStreamNodeId, linkId, downStreamNodeId );
				else
					WriteNodeAndLinkAfterNodeManningData( upStreamNodeId, linkId, downStreamNodeId );
			}
			else {
				// Only element 0 is filled, so element 1 keeps the 0 from the new array.
				if( onlyWriteType )
					returnValue[ 0 ] = WriteLinkManningTypeOrData( upStreamNodeId, linkId, downStreamNodeId, true );
				else
					WriteLinkManningTypeOrData( upStreamNodeId, linkId, downStreamNodeId, false );
			}

			return returnValue;
		}

		/// <summary>
		/// Type-mode result for the link after an inner node. It has the same pair layout as the
		/// first-link method: {linkCode, 0} without a node row, {0, linkCode} with one.
		/// </summary>
		public int[] WriteMiddleNodeAndLinkAfterManningTypeInBranch( IHBranch br, int nodeIndex ) {
			return WriteMiddleNodeAndLinkAfterManningTypeOrDataInBranch( br, nodeIndex, true );
		}

		private void WriteMiddleNodeAndLinkAfterManningDataInBranch( IHBranch br, int nodeIndex ) {
			WriteMiddleNodeAndLinkAfterManningTypeOrDataInBranch( br, nodeIndex, false );
		}

		/// <summary>
		/// The node at nodeIndex lies between edge nodeIndex-1 (linkId1) and edge nodeIndex
		/// (linkId2). Only linkId2 is written, because linkId1 was written by the previous step.
		/// upLinkId and downLinkId hold node ids read with GetNodeID.
		/// </summary>
		private int[] WriteMiddleNodeAndLinkAfterManningTypeOrDataInBranch( IHBranch br, int nodeIndex, bool onlyWriteType ) {
			int[] returnValue = new int[ 2 ];

			int upLinkId = br.GetNodeID( nodeIndex );
			int linkId1 = br.GetEdgeID( nodeIndex - 1 );
			int linkId2 = br.GetEdgeID( nodeIndex );
			int downLinkId = br.GetNodeID( nodeIndex + 1 );

			// Exactly one section means the link follows with no node row. Any other count,
			// including 0, takes the node-row path.
			if( InputData.GetNumberOfSectionsOfNode( linkId1, upLinkId, linkId2 ) == 1 ) {
				if( onlyWriteType )
					returnValue[ 0 ] = WriteLinkManningTypeOrData( upLinkId, linkId2, downLinkId, true );
				else
					WriteLinkManningTypeOrData( upLinkId, linkId2, downLinkId, false );
			}
			else {
				if( onlyWriteType )
					returnValue = WriteNodeAndLinkAfterNodeManningType( upLinkId, linkId2, downLinkId );
				else
					WriteNodeAndLinkAfterNodeManningData( upLinkId, linkId2, downLinkId );
			}
			return returnValue;
		}

		/// <summary>
		/// The node row's code is always 0 in element 0, and the link's code goes in element 1.
		/// </summary>
		private int[] WriteNodeAndLinkAfterNodeManningType( int upStreamNodeId, int linkId, int downStreamNodeId ) {
			int[] returnValue = new int[ 2 ];

			returnValue[ 0 ] = 0;
			returnValue[ 1 ] = WriteLinkManningTypeOrData( upStreamNodeId, linkId, downStreamNodeId, true );

			return returnValue;
		}

		/// <summary>
		/// Data mode writes the node's fixed value on its own line before the link rows. The order
		/// matches the {0, linkCode} pair returned in type mode.
		/// </summary>
		private void WriteNodeAndLinkAfterNodeManningData( int upStreamNodeId, int linkId, int downStreamNodeId ) {
			WriteDoubleLine( " {0, 7:G}", NodeManningNumber );
			WriteLinkManningTypeOrData( upStreamNodeId, linkId, downStreamNodeId, false );
		}

		/// <summary>
		/// Conduit roughness for one link, in both modes; it is not called within this class.
		/// Codes: 0 for a plain constant, 1000 for a constant with loss coefficients, +count for a
		/// depth curve, -count for a flow curve, and the elevation count for segment or bank
		/// roughness. A roughness type outside the handled cases writes nothing and returns 0.
		/// </summary>
		protected int WriteConduitManningTypeOrData( int linkId, bool onlyWriteType ) {
			ConduitShapeEnum conduitShape = NetworkInput.ConduitElementInput().ConduitShape( linkId );
			// Chte-shaped conduits skip all roughness fields: code 0, and in data mode the fixed
			// value on one line.
			if( conduitShape == ConduitShapeEnum.ChteShape ) {
				if( onlyWriteType )
					return 0;
				else {
					WriteDoubleLine( " {0, 7:g}", NodeManningNumber );
					return 0;
				}
			}

			// if not a Catalog Pipe
			if( NetworkInput.ConduitElementInput().ConduitType( linkId ) != ConduitTypeEnum.CatalogConduit ) {
				double entranceLoss;
				double exitLoss;
				RoughnessTypeEnum roughnessType = NetworkInput.ConduitElementInput().RoughnessType( linkId );
				double manningsValue;
				switch( roughnessType ) {
					case RoughnessTypeEnum.GenericConduitHasConstantRoughness:
						entranceLoss = NetworkInput.ConduitElementInput().Headloss_EntranceLossCoefficient( linkId );
						exitLoss = NetworkInput.ConduitElementInput().Headloss_ExitLossCoefficient( linkId );

						// In type mode the loss coefficients are validated here and then turned
						// into the code. In data mode they are not validated again; only the
						// Manning value is.
						if( onlyWriteType ) {
							if( FileCreator.ValidateDetailedData ) {
								ConduitValidation.ValidateConduitEntranceLoss( ScenarioId, linkId, entranceLoss, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true );
								ConduitValidation.ValidateConduitExitLoss( ScenarioId, linkId, exitLoss, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true );
							}
							// Losses at or below 0.00001 count as none. Entrance 0.2 with exit 0
							// gives 1000, while both at 0.000005 give 0.
							if( entranceLoss > 0.00001 || exitLoss > 0.00001 )
								return 1000;
							return 0;
						}
						manningsValue = NetworkInput.GravityLinkInput().Physical_ManningsN( linkId );
						if( FileCreator.ValidateDetailedData )
							LinkValidation.ValidateManningN( ScenarioId, linkId, manningsValue, FileCreator.UserNotificationList, true );

						// Uses the same threshold as the type code, so a link coded 1000 gets n,
						// entrance and exit on one line, and a link coded 0 gets n alone.
						if( entranceLoss > 0.00001 || exitLoss > 0.00001 ) {
							WriteDouble( " {0, 7:G}", manningsValue );
							WriteDouble( " {0, 7:G}", entranceLoss );
							WriteDoubleLine( " {0, 7:G}", exitLoss );
						}
						else
							WriteDoubleLine( " {0, 7:g}", manningsValue );
						break;

					case RoughnessTypeEnum.GenericConduitHasDepthManningCurve:
						// The curve lives on the element's roughness type object, so the element
						// is fetched and the object cast. The cast throws if the object does not
						// match the roughness type read above.
						ConduitElement conduitElement = (ConduitElement)NetworkInput.DomainDataSet.ConduitElementManager.Element( linkId );
						RoughnessTypeObject_RoughnessDepthType roughnessTypeObject = (RoughnessTypeObject_RoughnessDepthType)conduitElement.RoughnessTypeObject();
						ICollectionFieldListManager roughnessDepthCurve = roughnessTypeObject.RoughnessDepthCurve;
						int roughnessDepthCurveCount = roughnessDepthCurve.Count;

						// A curve with fewer than 2 points only adds a notification. This check
						// runs in both modes, and the count, even 0 or 1, is still returned or
						// used for writing.
						if( roughnessDepthCurveCount < 2 )
							LinkValidation.CreateNoManningNDepthCurveNotification( ScenarioId, linkId, FileCreator.UserNotificationList, true );
						if( onlyWriteType )
							return roughnessDepthCurveCount;

						// Setting the working unit before GetValues makes the depths come back in
						// meters.
						IField depthField = roughnessDepthCurve.Field( "RoughnessDepthCurve_Depth" );
						( (IUnitizedField)depthField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
						IField manningNFieldConduit = roughnessDepthCurve.Field( "RoughnessDepthCurve_ManningsN" );

						IDictionary depthHashTable = depthField.GetValues();
						IDictionary manningHashTable = manningNFieldConduit.GetValues();

						// Both columns are turned into arrays. The write loops index them up to
						// the curve's Count, so each array must hold at least that many values.
						double[] depthArray = ValidationUtility.GetValuesFromHashtable( depthHashTable );
						double[] manningsArray = ValidationUtility.GetValuesFromHashtable( manningHashTable );

						if( FileCreator.ValidateDetailedData )
							LinkValidation.ValidateDepthManningType( ScenarioId, linkId, depthArray, manningsArray, DomainElementType.GenericConduit, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true );

						// The Manning row is written first, then the depth row, one value per
						// curve point. Each row ends with its own WriteLine, so a 0-point curve
						// leaves two empty lines.
						for( int i = 0; i < roughnessDepthCurveCount; i++ )
							WriteDouble( " {0, 7:G}", manningsArray[ i ] );
						SW.WriteLine();

						for( int i = 0; i < roughnessDepthCurveCount; i++ )
							WriteDouble( " {0, 7:G}", depthArray[ i ] );
						SW.WriteLine();

						break;

					case RoughnessTypeEnum.ConduitHasFlowManningCurve:
						conduitElement = (ConduitElement)NetworkInput.DomainDataSet.ConduitElementManager.Element( linkId );
						RoughnessTypeObject_RoughnessFlowType roughnessFlowTypeObject = (RoughnessTypeObject_RoughnessFlowType)conduitElement.RoughnessTypeObject();
						ICollectionFieldListManager roughnessFlowCurve = roughnessFlowTypeObject.RoughnessFlowCurve;
						int roughnessFlowCurveCount = roughnessFlowCurve.Count;

						if( roughnessFlowCurveCount < 2 )
							LinkValidation.CreateNoManningNFlowCurveNotification( ScenarioId, linkId, FileCreator.UserNotificationList, true );
						// The flow code is the negated point count: a 4-point flow curve gives -4
						// where a 4-point depth curve gives 4. A 0-point curve gives 0, the same
						// code as a plain constant.
						if( onlyWriteType )
							return -1 * roughnessFlowCurve.Count;

						// Flows are read in cubic meters per second by setting the working unit
						// before GetValues.
						IField flowField = roughnessFlowCurve.Field( "RoughnessFlowCurve_Flow" );
						((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;
						IField flowManningNFieldConduit = roughnessFlowCurve.Field( "RoughnessFlowCurve_ManningsN" );

						IDictionary flowHashTable = flowField.GetValues();
						IDictionary flowManningHashTable = flowManningNFieldConduit.GetValues();

						double[] flowArray = ValidationUtility.GetValuesFromHashtable( flowHashTable );
						double[] flowManningsArray = ValidationUtility.GetValuesFromHashtable( flowManningHashTable );

						if( FileCreator.ValidateDetailedData )
							LinkValidation.ValidateFlowManningType( ScenarioId, linkId, flowArray, flowManningsArray, DomainElementType.GenericConduit, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true );

						// The Manning row comes before the flow row, matching the order used for
						// depth curves.
						for( int i = 0; i < roughnessFlowCurveCount; i++ )
							WriteDouble( " {0, 7:G}", flowManningsArray[ i ] );
						SW.WriteLine();

						for( int i = 0; i < roughnessFlowCurveCount; i++ )
							WriteDouble( " {0, 7:G}", flowArray[ i ] );
						SW.WriteLine();

						break;

					// Both roughness kinds share the station/elevation collection and the
					// elevation-based converter. They differ only in where the per-station Manning
					// values come from.
					case RoughnessTypeEnum.GenericConduitHasHorizontalSegmentManning:
					case RoughnessTypeEnum.GenericConduitHasOverbankChannelManning:

						ConduitShapeEnum linkConduitShape = NetworkInput.ConduitElementInput().ConduitShape( linkId );
						// Segment or bank roughness on a shape other than ClosedConduitShape adds
						// a notification for that roughness kind, and writing carries on.
						if( linkConduitShape != ConduitShapeEnum.ClosedConduitShape ) {
							if( roughnessType == RoughnessTypeEnum.GenericConduitHasHorizontalSegmentManning )
								ConduitValidation.CreateNonGenericConduitHasHorizontalSegmentManningNotification( ScenarioId, linkId, FileCreator.UserNotificationList, true );
							else
								ConduitValidation.CreateNonGenericConduitHasOverbankChannelManningNotification( ScenarioId, linkId, FileCreator.UserNotificationList, true );
						}

						conduitElement = (ConduitElement)NetworkInput.DomainDataSet.ConduitElementManager.Element( linkId );
						// The shape object is cast to the irregular channel type, whose collection
						// supplies stations, elevations and, for segment roughness, per-point
						// Manning values.
						ConduitShapeObject_IrregularChannelType irregualrChannelObject = (ConduitShapeObject_IrregularChannelType)conduitElement.ConduitShapeObject();

						// Fewer than 3 points only raises a notification; the collection is still
						// used as it is.
						if( irregualrChannelObject.IrregularChannelCollectionCount < 3 )
							LinkValidation.CreateNoStationElevationCurveNotification( ScenarioId, linkId, FileCreator.UserNotificationList, true );

						ICollectionFieldListManager irregularChannelCollection = irregualrChannelObject.IrregularChannelCollection;
						int irregularChannelCollectionCount = irregularChannelCollection.Count;

						// Only elevations are needed for the type code. Stations and Manning
						// values are loaded only in data mode, so in type mode the converter gets
						// null for both.
						IField stationField = null;
						IField elevationField = irregularChannelCollection.Field( "IrregularChannelCollection_Elevation" );
						( (IUnitizedField)elevationField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
						IField manningNField = null;

						IDictionary elevationFieldValues = elevationField.GetValues();
						double[] stationArray = null;
						double[] elevations = ValidationUtility.GetValuesFromHashtable( elevationFieldValues );
						double[] manningArray = null;

						if( !onlyWriteType )
						{
							stationField = irregularChannelCollection.Field("IrregularChannelCollection_Station");
							((IUnitizedField)stationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
							IDictionary stationFieldValues = stationField.GetValues();
							stationArray = ValidationUtility.GetValuesFromHashtable(stationFieldValues);

							// Segment roughness brings its own Manning column. For bank roughness
							// manningArray stays null until SetMannings supplies one built from
							// the bank values.
							if (roughnessType == RoughnessTypeEnum.GenericConduitHasHorizontalSegmentManning)
							{
								manningNField = irregularChannelCollection.Field("IrregularChannelCollection_ManningsN");
								IDictionary manningNFieldValues = manningNField.GetValues();
								manningArray = ValidationUtility.GetValuesFromHashtable(manningNFieldValues);

								if (FileCreator.ValidateDetailedData)
									LinkValidation.ValidateHorizontalSegmentManningStationMannings(ScenarioId, linkId, manningArray, DomainElementType.GenericConduit, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
							}
						}

						HorizontalSegmentManningToElevManningConverter converter = new HorizontalSegmentManningToElevManningConverter(stationArray,elevations,manningArray);

						// The type code is the converter's elevation count, worked out before any
						// Manning values are set.
						if( onlyWriteType ) {
							int numOfElevations = converter.GetNumberOfElevations();
							return numOfElevations;
						}

						// Bank roughness is expanded into one value per station from the left,
						// channel and right n values before the converter builds its curve.
						if( roughnessType == RoughnessTypeEnum.GenericConduitHasOverbankChannelManning ) {
							manningArray = GetConduitOverbankChannelManningCurve( conduitElement, linkId, stationArray );
							converter.SetMannings( manningArray );
						}

						double[] elevationsHoriZontalConverted;
						double[] mannings;
						// The converter returns matching elevation and Manning arrays. Both loops
						// run to the elevation array's length, so the Manning array must be at
						// least that long.
						converter.GetElevationManningCurve( out elevationsHoriZontalConverted, out mannings );

						// Elevations are written relative to the first one returned, and index 0
						// is read without a check, so the curve needs at least one point. For
						// 101.2, 101.5 and 103.0 the second row is 0, 0.3 and 1.8.
						double min = elevationsHoriZontalConverted[ 0 ];
						for( int i = 0; i < elevationsHoriZontalConverted.Length; i++ )
							WriteDouble( " {0, 7:G}", mannings[ i ] );
						SW.WriteLine();

						for( int i = 0; i < elevationsHoriZontalConverted.Length; i++ ) {
							double adjustedSation = elevationsHoriZontalConverted[ i ] - min;
							WriteDouble( " {0, 7:G}", adjustedSation );
						}
						SW.WriteLine();
						break;
				}
			}
			else
				return WriteCatalogPipeManningTypeOrData( linkId, onlyWriteType );

			// Data-mode paths of the non-catalog cases, and any unmatched roughness type, end here
			// with 0.
			return 0;
		}

		/// <summary>
		/// Catalog conduit roughness for one link, using the same code scheme as
		/// WriteConduitManningTypeOrData, including the 1000 loss code and the negated flow count.
		/// </summary>
		private int WriteCatalogPipeManningTypeOrData( int linkId, bool onlyWriteType ) {
			ConduitElement conduitElement = (ConduitElement)NetworkInput.DomainDataSet.ConduitElementManager.Element( linkId );
			// The link's conduit type object gives the catalog pipe id. That id keys the catalog
			// element whose roughness type drives the switch.
			ConduitTypeObject_CatalogConduitType catalogConduitType = (ConduitTypeObject_CatalogConduitType)conduitElement.ConduitTypeObject();
			int pipeId = catalogConduitType.CatalogPipeType_CatalogPipeID;
			CatalogConduitElement conduitCatalog = (CatalogConduitElement)NetworkInput.DomainDataSet.CatalogConduitElementManager.Element( pipeId );

			switch( conduitCatalog.CatalogConduitRoughnessType ) {
				case CatalogConduitRoughnessTypeEnum.ConstantRoughness:
					double entranceLoss = NetworkInput.ConduitElementInput().Headloss_EntranceLossCoefficient( linkId );
					double exitLoss = NetworkInput.ConduitElementInput().Headloss_ExitLossCoefficient( linkId );

					// Same loss handling as generic conduits: validate under detailed validation,
					// then 1000 if either loss exceeds 0.00001, else 0.
					if( onlyWriteType ) {
						if( FileCreator.ValidateDetailedData ) {
							ConduitValidation.ValidateConduitEntranceLoss( ScenarioId, linkId, entranceLoss, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true );
							ConduitValidation.ValidateConduitExitLoss( ScenarioId, linkId, exitLoss, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true );
						}

						if( entranceLoss > 0.00001 || exitLoss > 0.00001 )
							return 1000;
						return 0;
					}

					// The catalog shape is read from the catalog's support field by pipe id. It
					// decides between a per-size Manning value and one constant.
					IField catalogShapeIField = NetworkInput.DomainDataSet.FieldManager.SupportElementField( "CatalogConduitShape", "CatalogConduit" );
					CatalogConduitShapeEnum catalogShape = (CatalogConduitShapeEnum)catalogShapeIField.GetValue( pipeId );
					double manningsValue = 0;
					// Non-custom shapes take n from the catalog's class-size row whose Guid equals
					// the size Guid stored on the link. Custom shapes take the catalog's single
					// constant value.
					if( catalogShape != CatalogConduitShapeEnum.CustomShape ) {
						IField catalogPipeSizeIField = NetworkInput.DomainDataSet.FieldManager.DomainElementField( "CatalogPipeType_CatalogPipeSize", "Physical", "Conduit" );
						string catalogPipeSizeGuid = (string)catalogPipeSizeIField.GetValue( linkId );

						IField classSizeCollectionIField = NetworkInput.DomainDataSet.FieldManager.SupportElementField( "ClassSizeCollection", "CatalogConduit" );
						ICollectionFieldListManager classSizeCollection = (ICollectionFieldListManager)classSizeCollectionIField.GetValue( pipeId );

						IField classSizeGuidIField = classSizeCollection.Field( "ClassSizeCollection_Guid" );

						FilterContextCollection filter = new FilterContextCollection();
						filter.Add( classSizeGuidIField, ComparisonOperator.EqualTo, catalogPipeSizeGuid );

						// Selects class-size rows with a matching Guid and uses the first id
						// returned. The code relies on at least one match.
						HmIDCollection elementIDs = (HmIDCollection)( (ISelectableManager)classSizeCollection ).SelectElementIDs( new SortContextCollection(), filter );

						int classSizeId = elementIDs[ 0 ];

						IUnitizedField unitizedNIField = classSizeCollection.Field( "ClassSizeCollection_ManningsN" ) as IUnitizedField;
						manningsValue = unitizedNIField.GetDoubleValue( classSizeId );
					}
					else {
						CatalogConduitRoughnessTypeObject_ConstantRoughnessType conduitCatalog_ConstantRoughness = (CatalogConduitRoughnessTypeObject_ConstantRoughnessType)conduitCatalog.CatalogConduitRoughnessTypeObject();
						manningsValue = conduitCatalog_ConstantRoughness.ConstantRoughnessType_ManningsN;
					}

					// Unlike the generic conduit path, this Manning check runs whether or not
					// ValidateDetailedData is set.
					LinkValidation.ValidateManningN( ScenarioId, linkId, manningsValue, FileCreator.UserNotificationList, true );

					// Same 0.00001 threshold as the type code, so the row holds three values
					// exactly when the code was 1000.
					if( entranceLoss > 0.00001 || exitLoss > 0.00001 ) {
						WriteDouble( " {0, 7:G}", manningsValue );
						WriteDouble( " {0, 7:G}", entranceLoss );
						WriteDoubleLine( " {0, 7:G}", exitLoss );
					}
					else
						WriteDoubleLine( " {0, 7:g}", manningsValue );
					break;

				case CatalogConduitRoughnessTypeEnum.NDepthCurve:
					// The point count comes from the catalog element rather than from the curve
					// collection, and it bounds both write loops below.
					int roughnessDepthCurveCount = conduitCatalog.RoughnessDepthCurveCount;

					if( roughnessDepthCurveCount < 2 )
						LinkValidation.CreateNoManningNDepthCurveNotification( ScenarioId, linkId, FileCreator.UserNotificationList, true );
					if( onlyWriteType )
						return roughnessDepthCurveCount;

					ICollectionFieldListManager roughnessDepthCurve = conduitCatalog.RoughnessDepthCurve;

					IField depthField = roughnessDepthCurve.Field( "RoughnessDepthCurve_Depth" );
					( (IUnitizedField)depthField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
					IField manningNFieldConduit = roughnessDepthCurve.Field( "RoughnessDepthCurve_ManningsN" );

					// Values are read by row index 0 to count-1 through GetValue and unboxed as
					// double, rather than gathered through GetValuesFromHashtable.
					for( int i = 0; i < roughnessDepthCurveCount; i++ )
						WriteDouble( " {0, 7:G}", (double)manningNFieldConduit.GetValue( i ) );
					SW.WriteLine();

					for( int i = 0; i < roughnessDepthCurveCount; i++ )
						WriteDouble( " {0, 7:G}", (double)depthField.GetValue( i ) );
					SW.WriteLine();

					break;

				case CatalogConduitRoughnessTypeEnum.FlowCurve:
					int roughnessFlowCurveCount = conduitCatalog.RoughnessFlowCurveCount;

					if( roughnessFlowCurveCount < 2 )
						LinkValidation.CreateNoManningNFlowCurveNotification( ScenarioId, linkId, FileCreator.UserNotificationList, true );
					// The catalog flow code is negated here, matching the generic conduit flow
					// case.
					if( onlyWriteType )
						return -1 * roughnessFlowCurveCount;

					ICollectionFieldListManager roughnessFlowCurve = conduitCatalog.RoughnessFlowCurve;

					IField flowField = roughnessFlowCurve.Field( "RoughnessFlowCurve_Flow" );
					( (IUnitizedField)flowField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;
					IField manningNFieldConduitFlow = roughnessFlowCurve.Field( "RoughnessFlowCurve_ManningsN" );

					for( int i = 0; i < roughnessFlowCurveCount; i++ )
						WriteDouble( " {0, 7:G}", (double)manningNFieldConduitFlow.GetValue( i ) );
					SW.WriteLine();

					for( int i = 0; i < roughnessFlowCurveCount; i++ )
						WriteDouble( " {0, 7:G}", (double)flowField.GetValue( i ) );
					SW.WriteLine();

					break;

				case CatalogConduitRoughnessTypeEnum.HorizontalSegmentManning:
				case CatalogConduitRoughnessTypeEnum.OverbankChannelManning:
					// Segment and bank roughness go to the shared catalog writer, keyed by pipe id
					// in the catalog conduit support manager. Its result, the elevation count in
					// type mode, is returned directly.
					return WriteCatalogConduitBankRoughness( onlyWriteType, pipeId, NetworkInput.DomainDataSet.SupportElementManager( CatalogConduitElementTypeId ) );
			}

			// Data mode for constant, depth and flow ends here with 0. An unmatched catalog
			// roughness type writes nothing.
			return 0;
		}

		/// <summary>
		/// Builds per-station Manning values for a conduit with bank roughness, from the link's
		/// bank stations and the three n values on its roughness object.
		/// </summary>
		private double[] GetConduitOverbankChannelManningCurve( Syrofen.Domain.ModelingObjects.Dynamic.ConduitElement conduitEle, int linkId, double[] stations ) {
			RoughnessTypeObject_BankChannelType roughnessTypeObject = (RoughnessTypeObject_BankChannelType)conduitEle.RoughnessTypeObject();

			double leftStation = NetworkInput.ConduitElementInput().IrregularChannelType_LeftBankStation( linkId );
			double rightStation = NetworkInput.ConduitElementInput().IrregularChannelType_RightBankStation( linkId );
			double leftManningN = roughnessTypeObject.BankChannelType_LeftManningsN;
			double rightManningN = roughnessTypeObject.BankChannelType_RightManningsN;
			double channelManning = roughnessTypeObject.BankChannelType_ChannelManningsN;

			int leftIndex, rightIndex;
			// Looks up each bank station among the channel's stations. The indexes found, with the
			// three n values and the station count, are what GetHorizontalMannings receives.
			bool foundLeft = ValidationUtility.CheckIfArrayContainsValue( stations, leftStation, out leftIndex );
			bool foundRight = ValidationUtility.CheckIfArrayContainsValue( stations, rightStation, out rightIndex );
			// A bank station not found among the stations is reported only under detailed
			// validation. The index from the lookup is passed on either way.
			if( FileCreator.ValidateDetailedData ) {
				if( !foundLeft )
					LinkValidation.CreateLeftBankStationNotExistNotification( ScenarioId, linkId, leftStation, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap );
				if( !foundRight )
					LinkValidation.CreateRightBankStationNotExistNotification( ScenarioId, linkId, rightStation, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap );
			}

			// The three bank n values are validated on every call, whatever ValidateDetailedData
			// is.
			LinkValidation.ValidateOverbankChannelMannings( ScenarioId, linkId, leftManningN, rightManningN, channelManning, FileCreator.UserNotificationList, true );

			// stations.Length is passed as the size, which ties the Manning values to the same
			// points the converter was built from.
			double[] allManning = OverbankManningToHorizontalSegmentManningConverter.GetHorizontalMannings( leftIndex, rightIndex, leftManningN, rightManningN, channelManning, stations.Length );
			return allManning;
		}

		/// <summary>
		/// Channel roughness for one link, read from a cross-section node at one of its ends rather
		/// than from the link itself. Non-catalog sections switch on the node's RoughnessType, and
		/// catalog sections switch on the referenced catalog's roughness type. Throws when no end
		/// node qualifies. Not called within this class.
		/// </summary>
		protected int WriteChannelManningTypeOrData( int upStreamNodeId, int linkId, int downStreamNodeId, bool onlyWriteType ) {
			int crossSectionElementId = 0;

			int upStreamElementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID( upStreamNodeId );
			int downStreamElementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID( downStreamNodeId );
			bool hasCrossSectionUpstream = false;
			bool hasCrossSectionDownstream = false;
			bool upstreamIsHeadwall = false;
			bool downstreamIsHeadwall = false;

			// Only the two listed element types count as headwall ends; any other type id leaves
			// the end unusable as a cross-section source.
			if( upStreamElementTypeId == GenericNodeElementTypeId || upStreamElementTypeId == CrossSectionNodeElementTypeId )
				upstreamIsHeadwall = true;
			if( downStreamElementTypeId == GenericNodeElementTypeId || downStreamElementTypeId == CrossSectionNodeElementTypeId )
				downstreamIsHeadwall = true;

			// A node of the first listed type always has a cross section. A node of the second
			// type has one only if its Physical_HeadwallHasCrossSection flag is set.
			if( upstreamIsHeadwall ) {
				if( upStreamElementTypeId == GenericNodeElementTypeId )
					hasCrossSectionUpstream = true;
				else {
					IField hasCrossSectionIField = NetworkInput.DomainDataSet.DomainElementManager( upStreamElementTypeId ).DomainElementField( "Physical_HeadwallHasCrossSection", "Physical" );
					hasCrossSectionUpstream = (bool)hasCrossSectionIField.GetValue( upStreamNodeId );
				}
			}

			if( downstreamIsHeadwall ) {
				if( downStreamElementTypeId == GenericNodeElementTypeId )
					hasCrossSectionDownstream = true;
				else {
					IField hasCrossSectionIField = NetworkInput.DomainDataSet.DomainElementManager( downStreamElementTypeId ).DomainElementField( "Physical_HeadwallHasCrossSection", "Physical" );
					hasCrossSectionDownstream = (bool)hasCrossSectionIField.GetValue( downStreamNodeId );
				}
			}

			// The upstream end wins when it has a cross section. Otherwise a headwall downstream
			// must have one or the method throws, and with no headwall downstream it throws as
			// well. For example, upstream flag false with a downstream node of the first type
			// picks the downstream node.
			if( hasCrossSectionUpstream )
				crossSectionElementId = upStreamNodeId;
			else if( downstreamIsHeadwall ) {
				if( hasCrossSectionDownstream )
					crossSectionElementId = downStreamNodeId;
				else
					throw new Exception( TextManager.Current["hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode"] );
			}
			else
				throw new Exception( TextManager.Current["hcdi.error.ManningNumberInputCreatorBaseChannelIsNotConnectedToACrossSectionNode"] );

			// Guards against a chosen node id of 0.
			if( crossSectionElementId == 0 )
				throw new Exception( TextManager.Current["hcdi.error.ManningNumberInputCreatorBaseChannelIsNotConnectedToACrossSectionNode"] );

			// All remaining fields are read through the chosen node's own element manager, found
			// by its type id.
			int crossSectionElementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID( crossSectionElementId );
			IDomainElementManager domainElementManager = NetworkInput.DomainDataSet.DomainElementManager( crossSectionElementTypeId );
			IField crossSectionTypeIField = domainElementManager.DomainElementField( "CrossSectionType", "Physical" );
			IField cxDataTypeIField = domainElementManager.DomainElementField( "CxDataType", "Physical" );

			CxDataTypeEnum cxDataType = (CxDataTypeEnum)cxDataTypeIField.GetValue( crossSectionElementId );

			// The CrossSectionType value decides between the node's own roughness fields and the
			// catalog the node refers to.
			if( (int)crossSectionTypeIField.GetValue( crossSectionElementId ) == (int)CrossSectionElementType.NonCatalog ) {
				IField roughnessTypeIField = domainElementManager.DomainElementField( "RoughnessType", "Physical" );
				RoughnessTypeEnum roughnessType = (RoughnessTypeEnum)roughnessTypeIField.GetValue( crossSectionElementId );

				switch( roughnessType ) {
					// Constant roughness always codes 0. In data mode the value is validated
					// unconditionally and written alone, with no loss coefficients.
					case RoughnessTypeEnum.NonCatalogCrossSectionHasConstantRoughness:
						if( onlyWriteType )
							return 0;

						IUnitizedField manningNIField = (IUnitizedField)domainElementManager.DomainElementField( "Physical_ManningsN", "Physical" );
						double manningsValue = manningNIField.GetDoubleValue( crossSectionElementId );
						LinkValidation.ValidateManningN( ScenarioId, crossSectionElementId, manningsValue, FileCreator.UserNotificationList, true );
						WriteDoubleLine( " {0, 7:G}", manningsValue );
						break;

					case RoughnessTypeEnum.NonCatalogCrossSectionHasDepthManningCurve:
						IField roughnessDepthCurveIField = domainElementManager.DomainElementField( "RoughnessDepthCurve", "Physical" );
						ICollectionFieldListManager roughnessDepthCurve = (ICollectionFieldListManager)roughnessDepthCurveIField.GetValue( crossSectionElementId );

						IUnitizedField depthField = (IUnitizedField)roughnessDepthCurve.Field( "RoughnessDepthCurve_Depth" );
						IUnitizedField manningNFieldConduit = (IUnitizedField)roughnessDepthCurve.Field( "RoughnessDepthCurve_ManningsN" );
						// On this path depth and flow curves both code as the plain row count with
						// no sign change, and there is no minimum-point notification.
						if( onlyWriteType )
							return roughnessDepthCurve.Count;

						// Depths are read in meters, then written as a Manning row followed by a
						// depth row.
						int rowCount = roughnessDepthCurve.Count;
						depthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
						WriteRoughnessCurve( rowCount, depthField, manningNFieldConduit );
						break;

					case RoughnessTypeEnum.NonCatalogCrossSectionHasFlowManningCurve:
						IField roughnessFlowCurveIField = domainElementManager.DomainElementField( "RoughnessFlowCurve", "Physical" );
						ICollectionFieldListManager roughnessFlowCurve = (ICollectionFieldListManager)roughnessFlowCurveIField.GetValue( crossSectionElementId );

						IUnitizedField flowField = (IUnitizedField)roughnessFlowCurve.Field( "RoughnessFlowCurve_Flow" );
						IUnitizedField flowManningNFieldConduit = (IUnitizedField)roughnessFlowCurve.Field( "RoughnessFlowCurve_ManningsN" );
						if( onlyWriteType )
							return roughnessFlowCurve.Count;

						int flowRowCount = roughnessFlowCurve.Count;
						// Flows are read in cubic meters per second. The Manning row is written
						// first, then the flow row, both read by row index.
						flowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;
						for( int i = 0; i < flowRowCount; i++ )
							WriteDouble( " {0, 7:G}", flowManningNFieldConduit.GetDoubleValue( i ) );
						SW.WriteLine();

						for( int i = 0; i < flowRowCount; i++ )
							WriteDouble( " {0, 7:G}", flowField.GetDoubleValue( i ) );
						SW.WriteLine();
						break;

					case RoughnessTypeEnum.NonCatalogCrossSectionHasHorizontalSegmentManning:
					case RoughnessTypeEnum.NonCatalogCrossSectionHasOverbankChannelManning:
						// Segment or bank roughness on a trapezoidal cross section adds a
						// notification for that roughness kind, and writing carries on.
						if( cxDataType == CxDataTypeEnum.Trapezoidal ) {
							if( roughnessType == RoughnessTypeEnum.NonCatalogCrossSectionHasHorizontalSegmentManning )
								CrossSectionNodeValidation.CreateTrapezoidalShapeHasHorizontalSegmentManningNotification( ScenarioId, crossSectionElementId, FileCreator.UserNotificationList, true );
							else
								CrossSectionNodeValidation.CreateTrapezoidalShapeHasOverBankManningNotification( ScenarioId, crossSectionElementId, FileCreator.UserNotificationList, true );
						}

						IField irregularChannelCollectionIField = domainElementManager.DomainElementField( "IrregularChannelCollection", "Physical" );
						ICollectionFieldListManager irregularChannelCollection = (ICollectionFieldListManager)irregularChannelCollectionIField.GetValue( crossSectionElementId );

						// Fewer than 3 station/elevation points only raises a notification.
						if( irregularChannelCollection.Count < 3 )
							LinkValidation.CreateNoStationElevationCurveNotification( ScenarioId, crossSectionElementId, FileCreator.UserNotificationList, true );

						int rowCountHorizontalMannings = irregularChannelCollection.Count;

						IField stationField = null;
						IField elevationField = irregularChannelCollection.Field( "IrregularChannelCollection_Elevation" );
						( (IUnitizedField)elevationField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
						IField manningNField = null;

						IDictionary elevationFieldValues = elevationField.GetValues();
						double[] stationArray = null;
						double[] elevations = ValidationUtility.GetValuesFromHashtable( elevationFieldValues );
						double[] manningArray = null;

						// As on the conduit path, stations and Manning values are loaded only in
						// data mode, so the type code depends on elevations alone.
						if( !onlyWriteType )
						{
							stationField = irregularChannelCollection.Field("IrregularChannelCollection_Station");
							((IUnitizedField)stationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
							IDictionary stationFieldValues = stationField.GetValues();
							stationArray = ValidationUtility.GetValuesFromHashtable(stationFieldValues);

							if (roughnessType == RoughnessTypeEnum.NonCatalogCrossSectionHasHorizontalSegmentManning)
							{
								manningNField = irregularChannelCollection.Field("IrregularChannelCollection_ManningsN");
								IDictionary manningNFieldValues = manningNField.GetValues();
								manningArray = ValidationUtility.GetValuesFromHashtable(manningNFieldValues);

								if (FileCreator.ValidateDetailedData)
								{
									// The validation is tagged with the node's own element-type id
									// cast to DomainElementType, not a fixed type as on the
									// conduit paths.
									int dataType = NetworkInput.DomainDataSet.DomainElementTypeID(crossSectionElementId);
									LinkValidation.ValidateHorizontalSegmentManningStationMannings(ScenarioId, crossSectionElementId, manningArray, (DomainElementType)dataType, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
								}
							}
						}

						HorizontalSegmentManningToElevManningConverter converter = new HorizontalSegmentManningToElevManningConverter( stationArray, elevations, manningArray );

						if( onlyWriteType ) {
							int numOfElevations = converter.GetNumberOfElevations();
							return numOfElevations;
						}

						if( roughnessType == RoughnessTypeEnum.NonCatalogCrossSectionHasOverbankChannelManning ) {
							// Bank n values come from the node's own fields and become one value
							// per station before the converter builds its curve.
							manningArray = GetCrossSectionNodeOverbankChannelManningCurve( crossSectionElementId, stationArray );
							converter.SetMannings( manningArray );
						}

						double[] elevationsHoriZontalConverted;
						double[] mannings;
						converter.GetElevationManningCurve( out elevationsHoriZontalConverted, out mannings );

						// Elevations are written relative to the first converted one, and index 0
						// is read unconditionally. The result must hold at least one point.
						double min = elevationsHoriZontalConverted[ 0 ];
						for( int i = 0; i < elevationsHoriZontalConverted.Length; i++ )
							WriteDouble( " {0, 7:G}", mannings[ i ] );
						SW.WriteLine();

						for( int i = 0; i < elevationsHoriZontalConverted.Length; i++ ) {
							double adjustedSation = elevationsHoriZontalConverted[ i ] - min;
							WriteDouble( " {0, 7:G}", adjustedSation );
						}
						SW.WriteLine();
						break;
				}
			}
			else {
				// Catalog cross sections read roughness from the catalog conduit whose id and size
				// Guid are stored on the node.
				IField linkedCatalogIdField = domainElementManager.DomainElementField( "CatalogCrossSectionType_CatalogConduitID", "Physical" );
				object linkedCatalogId = linkedCatalogIdField.GetValue( crossSectionElementId );

				IField linkedCatalogSizeField = domainElementManager.DomainElementField( "CatalogCrossSectionType_CatalogConduitSIze", "Physical" );
				string linkedCatalogSizeGuid = (string)linkedCatalogSizeField.GetValue( crossSectionElementId );


				// A null catalog id becomes 0 so the existence validation and Exists both receive
				// an int.
				int linkedCatalogIdInt = (linkedCatalogId == null) ? 0 : (int)linkedCatalogId;
				CrossSectionNodeValidation.ValidateIfCrossSectionNodeReferencedPipeCatalogExist( ScenarioId, NetworkInput.DomainDataSet, crossSectionElementId, linkedCatalogIdInt, linkedCatalogSizeGuid, FileCreator.UserNotificationList, true );
				// If the referenced catalog does not exist, nothing is written and the method
				// falls through to return 0.
				if( NetworkInput.DomainDataSet.Exists( linkedCatalogIdInt ) ) {
					ISupportElementManager catalogConduitManager = NetworkInput.DomainDataSet.SupportElementManager( CatalogConduitElementTypeId );
					IField catalogConduitRoughnessTypeIField = catalogConduitManager.SupportElementField( "CatalogConduitRoughnessType" );
					CatalogConduitRoughnessTypeEnum roughnessType = (CatalogConduitRoughnessTypeEnum)catalogConduitRoughnessTypeIField.GetValue( linkedCatalogIdInt );

					switch( roughnessType ) {
						case CatalogConduitRoughnessTypeEnum.ConstantRoughness:
							// The constant writer returns 0 in both modes, so its result is
							// dropped and the method returns 0 below.
							WriteCatalogConduitConstantRoughness( onlyWriteType, linkedCatalogIdInt, crossSectionElementId, catalogConduitManager );
							break;

						case CatalogConduitRoughnessTypeEnum.NDepthCurve:
							return WriteCatalogConduitNDepthCurve( onlyWriteType, linkedCatalogIdInt, catalogConduitManager );

						case CatalogConduitRoughnessTypeEnum.FlowCurve:
							return WriteCatalogConduitNFlowCurve( onlyWriteType, linkedCatalogIdInt, catalogConduitManager );

						case CatalogConduitRoughnessTypeEnum.HorizontalSegmentManning:
						case CatalogConduitRoughnessTypeEnum.OverbankChannelManning:
							return WriteCatalogConduitBankRoughness( onlyWriteType, linkedCatalogIdInt, catalogConduitManager );
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Writes segment or bank roughness for a catalog conduit id, in both modes. It reads
		/// shape, roughness type and the station/elevation collection from the catalog support
		/// manager. The type code is the converter's elevation count; data mode returns 0.
		/// </summary>
		private int WriteCatalogConduitBankRoughness( bool onlyWriteType, int id, ISupportElementManager catalogConduitManager ) {
			IField catalogShapeIField = catalogConduitManager.SupportElementField( "CatalogConduitShape" );
			CatalogConduitShapeEnum catalogShape = (CatalogConduitShapeEnum)catalogShapeIField.GetValue( id );

			IField roughnessTypeIField = catalogConduitManager.SupportElementField("CatalogConduitRoughnessType");
			CatalogConduitRoughnessTypeEnum roughnessType = (CatalogConduitRoughnessTypeEnum)roughnessTypeIField.GetValue(id);

			// A trapezoidal catalog shape with segment or bank roughness adds a notification for
			// that roughness kind, and the write carries on.
			if( catalogShape == CatalogConduitShapeEnum.TrapezoidalShape ) {
				if( roughnessType == CatalogConduitRoughnessTypeEnum.HorizontalSegmentManning )
					CrossSectionNodeValidation.CreateTrapezoidalShapeHasHorizontalSegmentManningNotification( ScenarioId, id, FileCreator.UserNotificationList, true );
				else
					CrossSectionNodeValidation.CreateTrapezoidalShapeHasOverBankManningNotification( ScenarioId, id, FileCreator.UserNotificationList, true );
			}

			IField irregularChannelCollectionIField = catalogConduitManager.SupportElementField( "IrregularChannelCollection" );
			ICollectionFieldListManager irregularChannelCollection = (ICollectionFieldListManager)irregularChannelCollectionIField.GetValue( id );

			// Fewer than 3 points only raises a notification; rowCount is not used afterwards.
			if( irregularChannelCollection.Count < 3 )
				LinkValidation.CreateNoStationElevationCurveNotification( ScenarioId, id, FileCreator.UserNotificationList, true );
			int rowCount = irregularChannelCollection.Count;

			IField stationField = null;
			IField elevationField = irregularChannelCollection.Field( "IrregularChannelCollection_Elevation" );
			( (IUnitizedField)elevationField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
			IField manningNField = null;

			IDictionary elevationFieldValues = elevationField.GetValues();
			double[] stationArray = null;
			double[] elevations = ValidationUtility.GetValuesFromHashtable( elevationFieldValues );
			double[] manningArray = null;

			// Stations and Manning values are loaded only in data mode, so the type code depends
			// on elevations alone.
			if( !onlyWriteType ) {
				stationField = irregularChannelCollection.Field( "IrregularChannelCollection_Station" );
				((IUnitizedField)stationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
				IDictionary stationFieldValues = stationField.GetValues();
				stationArray = ValidationUtility.GetValuesFromHashtable( stationFieldValues );

				if( roughnessType == CatalogConduitRoughnessTypeEnum.HorizontalSegmentManning ) {
					manningNField = irregularChannelCollection.Field( "IrregularChannelCollection_ManningsN" );
					IDictionary manningNFieldValues = manningNField.GetValues();
					manningArray = ValidationUtility.GetValuesFromHashtable( manningNFieldValues );

					if( FileCreator.ValidateDetailedData )
						LinkValidation.ValidateHorizontalSegmentManningStationMannings( ScenarioId, id, manningArray, DomainElementType.CatalogConduit, InputData, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true );
				}
			}

			HorizontalSegmentManningToElevManningConverter converter = new HorizontalSegmentManningToElevManningConverter( stationArray, elevations, manningArray );

			if( onlyWriteType ) {
				int numOfElevations = converter.GetNumberOfElevations();
				return numOfElevations;
			}

			// For bank roughness the Manning values are built from the catalog's bank fields, not
			// taken from the collection.
			if( roughnessType == CatalogConduitRoughnessTypeEnum.OverbankChannelManning ) {
				manningArray = GetCatalogCrossSectionNodeOverbankChannelManningCurve( id, stationArray );
				converter.SetMannings( manningArray );
			}

			double[] elevationsHoriZontalConverted;
			double[] mannings;
			converter.GetElevationManningCurve( out elevationsHoriZontalConverted, out mannings );

			// Writes a Manning row and then elevations relative to the first converted one. Index
			// 0 must exist.
			double min = elevationsHoriZontalConverted[ 0 ];
			for( int i = 0; i < elevationsHoriZontalConverted.Length; i++ )
				WriteDouble( " {0, 7:G}", mannings[ i ] );
			SW.WriteLine();

			for( int i = 0; i < elevationsHoriZontalConverted.Length; i++ ) {
				double adjustedSation = elevationsHoriZontalConverted[ i ] - min;
				WriteDouble( " {0, 7:G}", adjustedSation );
			}
			SW.WriteLine();

			return 0;
		}

		/// <summary>
		/// Catalog flow curve reached from a cross-section node. Its type code is the plain row
		/// count, without the negation used on the catalog pipe path.
		/// </summary>
		private int WriteCatalogConduitNFlowCurve( bool onlyWriteType, int id, ISupportElementManager catalogConduitManager ) {
			IField flowCurve = catalogConduitManager.SupportElementField( "RoughnessFlowCurve" );
			ICollectionFieldListManager roughnessFlowCurve = (ICollectionFieldListManager)flowCurve.GetValue( id );

			if( onlyWriteType )
				return roughnessFlowCurve.Count;

			// Flows are read in cubic meters per second and written after the Manning row, both by
			// row index.
			int flowCount = roughnessFlowCurve.Count;
			IField flowField = roughnessFlowCurve.Field( "RoughnessFlowCurve_Flow" );
			( (IUnitizedField)flowField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;
			IField manningNFieldFlow = roughnessFlowCurve.Field( "RoughnessFlowCurve_ManningsN" );
			for( int i = 0; i < flowCount; i++ )
				WriteDouble( " {0, 7:G}", (double)manningNFieldFlow.GetValue( i ) );
			SW.WriteLine();

			for( int i = 0; i < flowCount; i++ )
				WriteDouble( " {0, 7:G}", (double)flowField.GetValue( i ) );
			SW.WriteLine();
			return 0;
		}

		/// <summary>
		/// Constant catalog roughness for a cross-section node. The type code is 0, and data mode
		/// writes one value with no loss coefficients.
		/// </summary>
		private int WriteCatalogConduitConstantRoughness( bool onlyWriteType, int id, int crossSectionNodeId, ISupportElementManager catalogConduitManager ) {
			if( onlyWriteType )
				return 0;

			IField catalogShapeIField = NetworkInput.DomainDataSet.FieldManager.SupportElementField( "CatalogConduitShape", "CatalogConduit" );
			CatalogConduitShapeEnum catalogShape = (CatalogConduitShapeEnum)catalogShapeIField.GetValue( id );

			double manningsValue = 0;
			// For non-custom shapes the size Guid is read from the cross-section node, not the
			// catalog. Nodes that share a catalog can therefore get different n values.
			if( catalogShape != CatalogConduitShapeEnum.CustomShape ) {
				int crossSectionTypeId = NetworkInput.DomainDataSet.DomainElementTypeID( crossSectionNodeId );
				IDomainElementManager domainElementManager = NetworkInput.DomainDataSet.DomainElementManager( crossSectionTypeId );
				IField catalogPipeSizeIField = domainElementManager.DomainElementField( "CatalogCrossSectionType_CatalogConduitSIze", "Physical" );
				string catalogPipeSizeGuid = (string)catalogPipeSizeIField.GetValue( crossSectionNodeId );

				IField classSizeCollectionIField = NetworkInput.DomainDataSet.FieldManager.SupportElementField( "ClassSizeCollection", "CatalogConduit" );
				ICollectionFieldListManager classSizeCollection = (ICollectionFieldListManager)classSizeCollectionIField.GetValue( id );

				IField classSizeGuidIField = classSizeCollection.Field( "ClassSizeCollection_Guid" );

				FilterContextCollection filter = new FilterContextCollection();
				filter.Add( classSizeGuidIField, ComparisonOperator.EqualTo, catalogPipeSizeGuid );

				// Selects the class-size rows matching the node's size Guid and uses the first id
				// returned. The code relies on at least one match.
				HmIDCollection elementIDs = (HmIDCollection)( (ISelectableManager)classSizeCollection ).SelectElementIDs( new SortContextCollection(), filter );

				int classSizeId = elementIDs[ 0 ];

				IUnitizedField unitizedNIField = classSizeCollection.Field( "ClassSizeCollection_ManningsN" ) as IUnitizedField;
				manningsValue = unitizedNIField.GetDoubleValue( classSizeId );
			}
			else {
				// Custom shapes use the catalog's single constant n, read from the support field
				// by catalog id.
				IUnitizedField unitizedNIField = catalogConduitManager.SupportElementField( "ConstantRoughnessType_ManningsN" ) as IUnitizedField;
				manningsValue = unitizedNIField.GetDoubleValue( id );
			}

			// The Manning value is validated unconditionally before being written alone on its
			// line.
			LinkValidation.ValidateManningN( ScenarioId, id, manningsValue, FileCreator.UserNotificationList, true );
			WriteDoubleLine( " {0, 7:G}", manningsValue );

			return 0;
		}

		/// <summary>
		/// Catalog depth curve reached from a cross-section node. Its type code is the row count;
		/// data mode writes the curve in meters and returns 0.
		/// </summary>
		private int WriteCatalogConduitNDepthCurve( bool onlyWriteType, int id, ISupportElementManager catalogConduitManager ) {
			IField depthCurve = catalogConduitManager.SupportElementField( "RoughnessDepthCurve" );
			ICollectionFieldListManager roughnessDepthCurve = (ICollectionFieldListManager)depthCurve.GetValue( id );

			if( onlyWriteType )
				return roughnessDepthCurve.Count;

			IUnitizedField depthField = roughnessDepthCurve.Field( "RoughnessDepthCurve_Depth" ) as IUnitizedField;
			depthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
			IField manningNFieldConduit = roughnessDepthCurve.Field( "RoughnessDepthCurve_ManningsN" );
			WriteRoughnessCurve( roughnessDepthCurve.Count, depthField, manningNFieldConduit );

			return 0;
		}

		/// <summary>
		/// Writes two rows of numOfDepthManningPairs values: Manning values first, then field1,
		/// each read by row index 0 to n-1 and unboxed as double. With 0 pairs it writes two empty
		/// lines.
		/// </summary>
		private void WriteRoughnessCurve( int numOfDepthManningPairs, IField field1, IField manningField ) {
			for( int i = 0; i < numOfDepthManningPairs; i++ )
				WriteDouble( " {0, 7:G}", (double)manningField.GetValue( i ) );
			SW.WriteLine();

			for( int i = 0; i < numOfDepthManningPairs; i++ )
				WriteDouble( " {0, 7:G}", (double)field1.GetValue( i ) );
			SW.WriteLine();
		}

		/// <summary>
		/// Builds per-station Manning values for a catalog with bank roughness, reading the bank
		/// stations and the three n values from the catalog support fields by id.
		/// </summary>
		private double[] GetCatalogCrossSectionNodeOverbankChannelManningCurve( int id, double[] stations ) {
			ISupportElementManager catalogConduitManager = NetworkInput.DomainDataSet.SupportElementManager( CatalogConduitElementTypeId );
			IUnitizedField leftStationField = catalogConduitManager.SupportElementField( "IrregularChannelType_LeftBankStation" ) as IUnitizedField;
			IUnitizedField rightStationField = catalogConduitManager.SupportElementField( "IrregularChannelType_RightBankStation" ) as IUnitizedField;
			IUnitizedField leftManningField = catalogConduitManager.SupportElementField( "BankChannelType_LeftManningsN" ) as IUnitizedField;
			IUnitizedField rightManningField = catalogConduitManager.SupportElementField( "BankChannelType_RightManningsN" ) as IUnitizedField;
			IUnitizedField channelManningField = catalogConduitManager.SupportElementField( "BankChannelType_ChannelManningsN" ) as IUnitizedField;

			double leftStation = leftStationField.GetDoubleValue( id );
			double rightStation = rightStationField.GetDoubleValue( id );
			double leftManningN = leftManningField.GetDoubleValue( id );
			double rightManningN = rightManningField.GetDoubleValue( id );
			double channelManning = channelManningField.GetDoubleValue( id );

			int leftIndex, rightIndex;
			// Looks up each catalog bank station among the given stations. A missing one is
			// reported only under detailed validation, and the index is passed on either way.
			bool foundLeft = ValidationUtility.CheckIfArrayContainsValue( stations, leftStation, out leftIndex );
			bool foundRight = ValidationUtility.CheckIfArrayContainsValue( stations, rightStation, out rightIndex );
			if( FileCreator.ValidateDetailedData ) {
				if( !foundLeft )
					LinkValidation.CreateLeftBankStationNotExistNotification( ScenarioId, id, leftStation, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap );
				if( !foundRight )
					LinkValidation.CreateRightBankStationNotExistNotification( ScenarioId, id, rightStation, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap );
			}

			// The three bank n values are validated on every call.
			LinkValidation.ValidateOverbankChannelMannings( ScenarioId, id, leftManningN, rightManningN, channelManning, FileCreator.UserNotificationList, true );

			double[] allManning = OverbankManningToHorizontalSegmentManningConverter.GetHorizontalMannings( leftIndex, rightIndex, leftManningN, rightManningN, channelManning, stations.Length );
			return allManning;
		}

		/// <summary>
		/// Builds per-station Manning values for a non-catalog cross-section node, from that node's
		/// own bank fields. Each value is unboxed as double, so the stored values must be doubles.
		/// </summary>
		private double[] GetCrossSectionNodeOverbankChannelManningCurve( int crossSectionNodeId, double[] stations ) {
			int crossSectionTypeId = NetworkInput.DomainDataSet.DomainElementTypeID( crossSectionNodeId );
			IDomainElementManager domainElementManager = NetworkInput.DomainDataSet.DomainElementManager( crossSectionTypeId );
			double leftStation = (double)domainElementManager.DomainElementField( "IrregularChannelType_LeftBankStation", "Physical" ).GetValue( crossSectionNodeId );
			double rightStation = (double)domainElementManager.DomainElementField( "IrregularChannelType_RightBankStation", "Physical" ).GetValue( crossSectionNodeId );
			double leftManningN = (double)domainElementManager.DomainElementField( "BankChannelType_LeftManningsN", "Physical" ).GetValue( crossSectionNodeId );
			double rightManningN = (double)domainElementManager.DomainElementField( "BankChannelType_RightManningsN", "Physical" ).GetValue( crossSectionNodeId );
			double channelManning = (double)domainElementManager.DomainElementField( "BankChannelType_ChannelManningsN", "Physical" ).GetValue( crossSectionNodeId );

			int leftIndex, rightIndex;
			// Looks up each bank station among the given stations. A missing one is reported only
			// under detailed validation, and the index is passed on either way.
			bool foundLeft = ValidationUtility.CheckIfArrayContainsValue( stations, leftStation, out leftIndex );
			bool foundRight = ValidationUtility.CheckIfArrayContainsValue( stations, rightStation, out rightIndex );
			if( FileCreator.ValidateDetailedData ) {
				if( !foundLeft )
					LinkValidation.CreateLeftBankStationNotExistNotification( ScenarioId, crossSectionNodeId, leftStation, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap );
				if( !foundRight )
					LinkValidation.CreateRightBankStationNotExistNotification( ScenarioId, crossSectionNodeId, rightStation, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap );
			}

			// The three bank n values are validated on every call.
			LinkValidation.ValidateOverbankChannelMannings( ScenarioId, crossSectionNodeId, leftManningN, rightManningN, channelManning, FileCreator.UserNotificationList, true );

			double[] allManning = OverbankManningToHorizontalSegmentManningConverter.GetHorizontalMannings( leftIndex, rightIndex, leftManningN, rightManningN, channelManning, stations.Length );
			return allManning;
		}

		/// <summary>
		/// Type code for a loop's first link. Unlike the branch methods it is a single int, since
		/// loops never add a node row before their first link.
		/// </summary>
		public int WriteFirstLinkManningTypeInLoop( IHBranch br ) {
			return WriteFirstLinkManningTypeOrDataInLoop( br, true );
		}

		private void WriteFirstLinkManningDataInLoop( IHBranch br ) {
			WriteFirstLinkManningTypeOrDataInLoop( br, false );
		}

		/// <summary>
		/// Loops skip the node-section check, so the first link goes straight to the link writer in
		/// either mode.
		/// </summary>
		private int WriteFirstLinkManningTypeOrDataInLoop( IHBranch br, bool onlyWriteType ) {
			int upStreamNodeId = br.GetNodeID( 0 );
			int linkId = br.GetEdgeID( 0 );
			int downStreamNodeId = br.GetNodeID( 1 );

			return WriteLinkManningTypeOrData( upStreamNodeId, linkId, downStreamNodeId, onlyWriteType );
		}

		/// <summary>
		/// No resources of its own; disposal is passed to the base class.
		/// </summary>
		public override void Dispose() {
			base.Dispose();
		}
	}
}
