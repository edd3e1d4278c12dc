/*
 * Answers per-element questions that the dynamic engine input builder asks about a network:
 * display labels, fixed-width engine labels, activity, invert elevations, downstream boundary
 * codes, link direction, gutter direction and tractive stress settings. Most queries first resolve
 * the element's domain type through GetDomainElementType or elementIdTypeTable. They then read the
 * matching field from NetworkInput or its DomainDataSet. Label dictionaries, ID collections and
 * several per-field maps are loaded lazily on first use with one bulk GetValues or ElementIDs call
 * and then reused, so they reflect the data as it was at that first call. Dispose drops the shared
 * references, including the network input that the lazy loaders read from.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public partial class InputData : IDisposable
	{
		/// <summary>
		/// Resolves the element's type, then looks up its label in a dictionary kept for that type.
		/// The first request for a type loads every label of that type in one GetValues call and
		/// stores it in a field, so later requests are plain dictionary reads. Types with no case
		/// here, such as tap-in structures or storm sewer junctions, get an empty string rather
		/// than an exception.
		/// </summary>
		public virtual string GetNodeOrLinkLabel(int elementId)
		{
			switch (this.GetDomainElementType(elementId))
			{
				case DomainElementType.ManholeElementManager:
					if (this.manholeLabels == null)
					{
						IField manholeLabelField = this.NetworkInput.DomainDataSet.ManholeElementManager.ModelingElementField("Label");
						this.manholeLabels = (IHmIDToObjectDictionary)manholeLabelField.GetValues();
					}
					return (string)this.manholeLabels[elementId];
				case DomainElementType.CatchBasinElementManager:
					if (this.catchBasinLabels == null)
					{
						IField catchBasinLabelField = this.NetworkInput.DomainDataSet.CatchBasinElementManager.ModelingElementField("Label");
						this.catchBasinLabels = (IHmIDToObjectDictionary)catchBasinLabelField.GetValues();
					}
					return (string)this.catchBasinLabels[elementId];
				case DomainElementType.PondElementManager:
					if (this.pondLabels == null)
					{
						IField pondLabelField = this.NetworkInput.DomainDataSet.PondElementManager.ModelingElementField("Label");
						this.pondLabels = (IHmIDToObjectDictionary)pondLabelField.GetValues();
					}
					return (string)this.pondLabels[elementId];
				case DomainElementType.CrossSectionNodeElementManager:
					if (this.crossSectionNodeLabels == null)
					{
						IField crossSectionNodeLabelField = this.NetworkInput.DomainDataSet.CrossSectionNodeElementManager.ModelingElementField("Label");
						this.crossSectionNodeLabels = (IHmIDToObjectDictionary)crossSectionNodeLabelField.GetValues();
					}
					return (string)this.crossSectionNodeLabels[elementId];
				case DomainElementType.Headwall:
					if (this.headwallNodeLabels == null)
					{
						// Unlike the other types, headwall labels are loaded for an explicit ID
						// list taken from the same element manager instead of through the
						// parameterless GetValues.
						HmIDCollection listOfIDs = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ElementIDs();
						IField headwallNodeLabelField = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ModelingElementField("Label");
						this.headwallNodeLabels = (IHmIDToObjectDictionary)headwallNodeLabelField.GetValues(listOfIDs);
						listOfIDs = null;
					}
					return (string)this.headwallNodeLabels[elementId];
				case DomainElementType.OutfallElementManager:
					if (this.outfallLabels == null)
					{
						IField outfallLabelField = this.NetworkInput.DomainDataSet.OutfallElementManager.ModelingElementField("Label");
						this.outfallLabels = (IHmIDToObjectDictionary)outfallLabelField.GetValues();
					}
					return (string)this.outfallLabels[elementId];
				case DomainElementType.ConduitElementManager:
					if (this.conduitLabels == null)
					{
						IField conduitLabelField = this.NetworkInput.DomainDataSet.ConduitElementManager.ModelingElementField("Label");
						this.conduitLabels = (IHmIDToObjectDictionary)conduitLabelField.GetValues();
					}
					return (string)this.conduitLabels[elementId];
				case DomainElementType.ChannelElementManager:
					if (this.channelLabels == null)
					{
						IField channelLabelField = this.NetworkInput.DomainDataSet.ChannelElementManager.ModelingElementField("Label");
						this.channelLabels = (IHmIDToObjectDictionary)channelLabelField.GetValues();
					}
					return (string)this.channelLabels[elementId];
				case DomainElementType.CompositeOutletStructure:
					if (this.outletStructureLabels == null)
					{
						IField outletStructureLabelField = this.NetworkInput.DomainDataSet.PondOutletStructureElementManager.ModelingElementField("Label");
						this.outletStructureLabels = (IHmIDToObjectDictionary)outletStructureLabelField.GetValues();
					}
					return (string)this.outletStructureLabels[elementId];
				case DomainElementType.GutterLinkElementManager:
					if (this.gutterLabels == null)
					{
						IField gutterLabelField = this.NetworkInput.DomainDataSet.GutterLinkElementManager.ModelingElementField("Label");
						this.gutterLabels = (IHmIDToObjectDictionary)gutterLabelField.GetValues();
					}
					return (string)this.gutterLabels[elementId];
				case DomainElementType.WetWellElementManager:
					if (this.wetwellLabels == null)
					{
						IField wetwellLabelField = this.NetworkInput.DomainDataSet.WetWellElementManager.ModelingElementField("Label");
						this.wetwellLabels = (IHmIDToObjectDictionary)wetwellLabelField.GetValues();
					}
					return (string)this.wetwellLabels[elementId];
				case DomainElementType.PumpElementManager:
					if (this.pumpLabels == null)
					{
						IField pumpLabelField = this.NetworkInput.DomainDataSet.StandardPumpElementManager.ModelingElementField("Label");
						this.pumpLabels = (IHmIDToObjectDictionary)pumpLabelField.GetValues();
					}
					return (string)this.pumpLabels[elementId];
				// Pressure pipes, junctions and air valves are reached through the generic
				// DomainElementManager lookup by type value rather than through a named manager
				// property.
				case DomainElementType.PressurePipeElementManager:
				{
					if (this.pressurePipeLabels == null)
					{
						IDomainElementManager pressurePipeManager = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager);
						IField pressurePipeLabelField = pressurePipeManager.ModelingElementField("Label");
						this.pressurePipeLabels = (IHmIDToObjectDictionary)pressurePipeLabelField.GetValues();
					}
					return (string)this.pressurePipeLabels[elementId];
				}
				case DomainElementType.IdahoJunctionElementManager:
				{
					if (this.pressureJunctionLabels == null)
					{
						IDomainElementManager junctionManager = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager);
						IField junctionLabelField = junctionManager.ModelingElementField("Label");
						this.pressureJunctionLabels = (IHmIDToObjectDictionary)junctionLabelField.GetValues();
					}
					return (string)this.pressureJunctionLabels[elementId];
				}
				case DomainElementType.AirValveElementManager:
				{
					if (this.airValveLabels == null)
					{
						IDomainElementManager airValveManager = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.AirValveElementManager);
						IField airValveLabelField = airValveManager.ModelingElementField("Label");
						this.airValveLabels = (IHmIDToObjectDictionary)airValveLabelField.GetValues();
					}
					return (string)this.airValveLabels[elementId];
				}
				default:
					return string.Empty;
			}
		}
		/// <summary>
		/// Uses the same lazy pattern as GetNodeOrLinkLabel, but it is keyed by catalog pipe ID and
		/// has no type switch. The first call loads all catalog conduit labels, and later calls
		/// reuse them. It reads through the networkinput field, which is the same reference the
		/// NetworkInput property returns.
		/// </summary>
		public string GetCatalogPipeLabel(int catalogPipeId)
		{
			if (this.catalogPipeLabels != null)
			{
				return (string)this.catalogPipeLabels[catalogPipeId];
			}
			IField field = this.networkinput.DomainDataSet.CatalogConduitElementManager.ModelingElementField("Label");
			this.catalogPipeLabels = (IHmIDToObjectDictionary)field.GetValues();
			return (string)this.catalogPipeLabels[catalogPipeId];
		}
		/// <summary>
		/// Sends the activity check to the input object that holds the element's active-topology
		/// flag. Most node types use the shared node input, ponds use the pond input, conduits,
		/// channels and junction links use the shared link input, and pumps use the pump input.
		/// Gutters are always reported inactive and tap-in structures read a lazily loaded map. Any
		/// other type throws, so callers must pass only the types listed here.
		/// </summary>
		public virtual bool IsNodeLinkActive(int elementId)
		{
			switch (this.GetDomainElementType(elementId))
			{
				case DomainElementType.ManholeElementManager:
				case DomainElementType.CatchBasinElementManager:
				case DomainElementType.OutfallElementManager:
				case DomainElementType.CompositeOutletStructure:
				case DomainElementType.CrossSectionNodeElementManager:
				case DomainElementType.WetWellElementManager:
				case DomainElementType.Headwall:
				case DomainElementType.StormSewerJunction:
					return this.NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive(elementId);
				case DomainElementType.PondElementManager:
					return this.NetworkInput.PondElementInput().HMIActiveTopologyIsActive(elementId);
				case DomainElementType.ConduitElementManager:
				case DomainElementType.ChannelElementManager:
				case DomainElementType.StormSewerJunctionLink:
					return this.NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive(elementId);
				case DomainElementType.PumpElementManager:
					return this.NetworkInput.StandardPumpElementInput().HMIActiveTopologyIsActive(elementId);
				case DomainElementType.GutterLinkElementManager:
					return false;
				case DomainElementType.TapInStructure:
					return (bool)this.TapIdIsActiveMap[elementId];
				default:
					throw new Exception("InputData : IsNodeLinkActive() : The element type is not supported by function IsNodeLinkActive()");
			}
		}
		/// <summary>
		/// An ID counts as present only when it is 1 or greater and is a key of elementIdTypeTable;
		/// zero and negative IDs return false without a lookup. Only membership is tested, so the
		/// answer is the same for any element type, not just outfall boundary elements.
		/// </summary>
		public bool CheckBoundaryElementOfOutfallExist(int boundaryElementId)
		{
			if (boundaryElementId < 1)
			{
				return false;
			}
			if (this.elementIdTypeTable.Contains(boundaryElementId))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Builds a quoted label that is exactly 8 characters inside the quotes, made from the ID,
		/// a colon and the label. For ID 12 and label 'MH-1', the 7-character '12:MH-1' is padded
		/// with one space. For ID 1234 and label 'Manhole', the 12-character '1234:Manhole' is cut
		/// to '1234:Man'.
		/// </summary>
		public string GetEngineInputLabel(int elementId)
		{
			string label = elementId.ToString() + ":" + this.GetNodeOrLinkLabel(elementId);
			if (label.Length > 8)
			{
				label = label.Substring(0, 8);
			}
			else
			{
				label = label.PadRight(8, ' ');
			}
			// When the cut text contains a double quote, the fixed string HasQuote is returned
			// without quotes in place of the label. Quotes beyond the eighth character were
			// already removed by the cut and do not trigger this.
			if (label.IndexOf("\"", 0, 8) > -1)
			{
				return "HasQuote";
			}
			return "\"" + label + "\"";
		}
		/// <summary>
		/// Maps a node's boundary condition to a numeric code. Nodes that are neither outfalls nor
		/// of type value 800 return 0 without reading any field. For the rest, level pool, stage
		/// headwater and unlisted values give 0, and free outfall and critical depth give 1. Normal
		/// depth gives 3, level pool with loss factor gives 14, and a HEC tailwater boundary
		/// throws.
		/// </summary>
		public int GetDownStreamBoundaryType(int nodeId)
		{
			if (this.GetDomainElementType(nodeId) != DomainElementType.OutfallElementManager && (int)this.GetDomainElementType(nodeId) != 800)
			{
				return 0;
			}
			BoundaryConditionTypeEnum boundaryConditionTypeEnum = BoundaryConditionTypeEnum.LevelPoolOutfall;
			// The boundary field is read from the element manager of the node's own type, so
			// outfalls and nodes of type value 800 each use their own manager.
			boundaryConditionTypeEnum = (BoundaryConditionTypeEnum)this.NetworkInput.DomainDataSet.DomainElementManager((int)this.GetDomainElementType(nodeId)).DomainElementField("BoundaryConditionType", "BoundaryCondition").GetValue(nodeId);
			switch (boundaryConditionTypeEnum)
			{
				case BoundaryConditionTypeEnum.LevelPoolOutfall:
					return 0;
				case BoundaryConditionTypeEnum.FreeOutfallType:
					return 1;
				case BoundaryConditionTypeEnum.NormalDepthOutfall:
					return 3;
				case BoundaryConditionTypeEnum.CriticalDepth:
					return 1;
				case BoundaryConditionTypeEnum.HecTailwaterOutfall:
					throw new Exception("InputData::GetDownStreamBoundaryType() : In branch outfall boundary type : BoundaryPondType");
				case BoundaryConditionTypeEnum.StageHeadwaterOutfall:
					return 0;
				case BoundaryConditionTypeEnum.LevelPoolWithLossFactor:
					return 14;
				default:
					return 0;
			}
		}
		/// <summary>
		/// Reads the node's type directly from elementIdTypeTable, so nodeId is expected to be a
		/// key there. Each type takes its invert from a different source, and types with no case
		/// here return 0.
		/// </summary>
		public virtual double GetNodeInvert(int nodeId)
		{
			double result = 0.0;
			switch ((DomainElementType)this.elementIdTypeTable[nodeId])
			{
				case DomainElementType.ManholeElementManager:
				case DomainElementType.CatchBasinElementManager:
					result = this.networkinput.GravityNodeInput().Physical_InvertElevation(nodeId);
					break;
				case DomainElementType.OutfallElementManager:
					result = this.NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
					break;
				case DomainElementType.CrossSectionNodeElementManager:
					result = this.GetInvertOfChannelCrossSectionNode(nodeId);
					break;
				case DomainElementType.PondElementManager:
				{
					double topElevation;
					double bottomElevation;
					// A pond's invert is its bottom elevation; when GetPondTopAndBottomElevation
					// reports failure, the invert falls back to 0.
					if (this.GetPondTopAndBottomElevation(nodeId, out topElevation, out bottomElevation))
					{
						result = bottomElevation;
					}
					else
					{
						result = 0.0;
					}
					break;
				}
				case DomainElementType.CompositeOutletStructure:
				{
					// An outlet structure takes the invert of its upstream pond through a
					// recursive call. When that ID is a pond, the call lands in the pond case
					// above and returns the pond's bottom elevation.
					int upstreamPondId = this.networkinput.PondOutletStructureElementInput().Physical_UpstreamPondID(nodeId);
					result = this.GetNodeInvert(upstreamPondId);
					break;
				}
				case DomainElementType.WetWellElementManager:
					result = this.GetWetWellInvert(nodeId);
					break;
				case DomainElementType.PumpElementManager:
					// Pumps read their invert from the directed-node input, not from the
					// gravity-node input used for manholes, catch basins and outfalls.
					result = this.networkinput.BaseDirectedNodeInput().Physical_InvertElevation(nodeId);
					break;
				// Headwalls share the channel cross-section invert lookup used for cross-section
				// nodes.
				case DomainElementType.Headwall:
					result = this.GetInvertOfChannelCrossSectionNode(nodeId);
					break;
			}
			return result;
		}
		/// <summary>
		/// Chooses the wet well's invert from its tank section and its operating range type. For
		/// the first five listed section types, a Levels range uses the tank base elevation and an
		/// Elevations range uses the tank minimum elevation. A truncated cone always uses the base
		/// elevation, and any other section or range gives 0.
		/// </summary>
		private double GetWetWellInvert(int nodeID)
		{
			try
			{
				switch (this.networkinput.WetWellElementInput().TankSection(nodeID))
				{
					case TankSectionType.RectBoxSection:
					case TankSectionType.CylindricalSection:
					case TankSectionType.InvertedTruncatedConeSection:
					case TankSectionType.CustomSection:
					case TankSectionType.DefinedShapeSection:
					{
						switch (this.networkinput.WetWellElementInput().OperatingRangeType(nodeID))
						{
							case OperatingRangeTypeEnum.Levels:
							{
								double tankBaseElevation = this.networkinput.WetWellElementInput().Physical_TankBaseElevation(nodeID);
								return tankBaseElevation;
							}
							case OperatingRangeTypeEnum.Elevations:
								return this.networkinput.WetWellElementInput().Physical_TankMinimumElevation(nodeID);
							default:
								return 0.0;
						}
					}
					case TankSectionType.TruncatedConeSection:
						return this.networkinput.WetWellElementInput().Physical_TankBaseElevation(nodeID);
					default:
						return 0.0;
				}
			}
			catch
			{
				// If any read in the try block throws, the operating range is checked again
				// without the section type. Here a Levels range returns base elevation plus
				// minimum level, so a base of 100.0 and a minimum level of 2.5 give 102.5. The try
				// path, by contrast, returns the base elevation alone. An exception thrown in this
				// block propagates to the caller.
				switch (this.networkinput.WetWellElementInput().OperatingRangeType(nodeID))
				{
					case OperatingRangeTypeEnum.Levels:
					{
						double baseElevation = this.networkinput.WetWellElementInput().Physical_TankBaseElevation(nodeID);
						double minimumLevel = this.networkinput.WetWellElementInput().Physical_TankMinimumLevel(nodeID);
						return baseElevation + minimumLevel;
					}
					case OperatingRangeTypeEnum.Elevations:
						return this.networkinput.WetWellElementInput().Physical_TankMinimumElevation(nodeID);
					default:
						return 0.0;
				}
			}
		}
		/// <summary>
		/// Uses the same test as CheckBoundaryElementOfOutfallExist. IDs below 1 are rejected
		/// before the lookup, and any other ID is reported present only when it is a key of
		/// elementIdTypeTable.
		/// </summary>
		public bool CheckIfElementExists(int elementId)
		{
			if (elementId < 1)
			{
				return false;
			}
			if (this.elementIdTypeTable.Contains(elementId))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Decides whether a gutter's stored direction is acceptable, judged by the types of its
		/// two end nodes. Between two catch basins, the upstream rim may be at most 0.01 below the
		/// downstream rim. Rims of 100.00 and 100.005 give -0.005 and pass, while 99.98 and 100.00
		/// give -0.02 and fail. A catch basin draining to a cross-section node, pond, outfall or
		/// type value 800 passes, and the reverse direction fails; neither of these failures adds a
		/// notification. Every other pairing adds a not-connected notification to
		/// theUserNotificationList before returning false.
		/// </summary>
		public bool CheckIfGutterUpstreamAndDownstreamAreCorrect(int gutterId, int upStreamNodeId, int downStreamNodeId, IList theUserNotificationList, bool inCalculation)
		{
			DomainElementType upstreamType = this.GetDomainElementType(upStreamNodeId);
			DomainElementType downstreamType = this.GetDomainElementType(downStreamNodeId);
			bool result;
			if (upstreamType == DomainElementType.CatchBasinElementManager && downstreamType == DomainElementType.CatchBasinElementManager)
			{
				double upstreamRimElevation = this.GetManholeOrCatchbasinRimElevation(upStreamNodeId);
				double downstreamRimElevation = this.GetManholeOrCatchbasinRimElevation(downStreamNodeId);
				if (upstreamRimElevation - downstreamRimElevation > -0.01)
				{
					result = true;
					return result;
				}
				result = false;
				return result;
			}
			else if (upstreamType == DomainElementType.CatchBasinElementManager && (downstreamType == DomainElementType.CrossSectionNodeElementManager || downstreamType == DomainElementType.PondElementManager || downstreamType == DomainElementType.OutfallElementManager || (int)downstreamType == 800))
			{
				result = true;
				return result;
			}
			else if (downstreamType == DomainElementType.CatchBasinElementManager && (upstreamType == DomainElementType.CrossSectionNodeElementManager || upstreamType == DomainElementType.PondElementManager || upstreamType == DomainElementType.OutfallElementManager || (int)upstreamType == 800))
			{
				result = false;
				return result;
			}
			GutterLinkValidation.CreateGutterNotConnectedToCatchbasinNotification(this.scenarioId, gutterId, theUserNotificationList, this.numericFormatterMap, inCalculation);
			result = false;
			return result;
		}
		/// <summary>
		/// Tells whether nodeId sits at the start end of a link whose endpoints are startNodeId and
		/// stopNodeId. Direct matches on either endpoint are checked first. Otherwise the node may
		/// be attached indirectly, as the upstream pond of a composite outlet structure endpoint or
		/// as the boundary element of an outfall endpoint with a HEC tailwater boundary. A hit
		/// through the start endpoint returns true and a hit through the stop endpoint returns
		/// false. The start endpoint is tested first, so a node attached through both endpoints
		/// reports true.
		/// </summary>
		public bool CheckIfNodeIsLinkStartNode(int nodeId, int startNodeId, int stopNodeId)
		{
			bool result;
			if (nodeId == startNodeId)
			{
				result = true;
			}
			else if (nodeId == stopNodeId)
			{
				result = false;
			}
			else if (this.GetDomainElementType(startNodeId) == DomainElementType.CompositeOutletStructure && this.NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(startNodeId) == nodeId)
			{
				result = true;
			}
			else if (this.GetDomainElementType(startNodeId) == DomainElementType.OutfallElementManager && this.NetworkInput.OutfallElementInput().BoundaryConditionType(startNodeId) == BoundaryConditionTypeEnum.HecTailwaterOutfall && this.NetworkInput.OutfallElementInput().BoundaryElementType_ElementID(startNodeId) == nodeId)
			{
				result = true;
			}
			else if (this.GetDomainElementType(stopNodeId) == DomainElementType.CompositeOutletStructure && this.NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(stopNodeId) == nodeId)
			{
				result = false;
			}
			else if (this.GetDomainElementType(stopNodeId) == DomainElementType.OutfallElementManager && this.NetworkInput.OutfallElementInput().BoundaryConditionType(stopNodeId) == BoundaryConditionTypeEnum.HecTailwaterOutfall && this.NetworkInput.OutfallElementInput().BoundaryElementType_ElementID(stopNodeId) == nodeId)
			{
				result = false;
			}
			else
			{
				// When the start endpoint has type value 800, two fields are read from the
				// Headwall element manager: its upstream pond and, when its boundary condition
				// value is 4, its boundary element. A match on either returns true, and no match
				// falls through to false.
				if ((int)this.GetDomainElementType(startNodeId) == 800)
				{
					IField upstreamPondField = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("Physical_UpstreamPondID", "Physical");
					object upstreamPondId = upstreamPondField.GetValue(startNodeId);
					if (upstreamPondId != null && upstreamPondId is int && (int)upstreamPondId == nodeId)
					{
						result = true;
						return result;
					}
					IField boundaryTypeField = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryConditionType", "BoundaryCondition");
					if ((int)boundaryTypeField.GetValue(startNodeId) == 4)
					{
						IField boundaryElementField = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
						object boundaryElementId = boundaryElementField.GetValue(startNodeId);
						if (boundaryElementId != null && boundaryElementId is int && (int)boundaryElementId == nodeId)
						{
							result = true;
							return result;
						}
					}
				}
				else
				{
					// If neither endpoint has type value 800, none of the remaining rules applies,
					// so this throws. When the stop endpoint has that type, the same two fields
					// are read, and the result is false whether or not they match.
					if ((int)this.GetDomainElementType(stopNodeId) != 800)
					{
						throw new Exception("InputData::CheckIfNodeIsLinkStartNode() : node is not connected to the link");
					}
					IField upstreamPondField = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("Physical_UpstreamPondID", "Physical");
					object upstreamPondId = upstreamPondField.GetValue(stopNodeId);
					if (upstreamPondId != null && upstreamPondId is int && (int)upstreamPondId == nodeId)
					{
						result = false;
						return result;
					}
					IField boundaryTypeField = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryConditionType", "BoundaryCondition");
					if ((int)boundaryTypeField.GetValue(stopNodeId) == 4)
					{
						IField boundaryElementField = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
						object boundaryElementId = boundaryElementField.GetValue(stopNodeId);
						if (boundaryElementId != null && boundaryElementId is int && (int)boundaryElementId == nodeId)
						{
							result = false;
							return result;
						}
					}
				}
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Returns 1 when the link's output option is ResultsType and 2 otherwise. Only conduits
		/// and channels read the option from their input; every other link type keeps the
		/// ResultsType default and so gets 1.
		/// </summary>
		public int GetResultTypeOfLink(int linkId)
		{
			DomainElementType domainElementType = this.GetDomainElementType(linkId);
			OutputOptionsTypeEnum outputOptionsTypeEnum = OutputOptionsTypeEnum.ResultsType;
			if (domainElementType == DomainElementType.ConduitElementManager)
			{
				outputOptionsTypeEnum = this.networkinput.ConduitElementInput().OutputOptionsType(linkId);
			}
			else if (domainElementType == DomainElementType.ChannelElementManager)
			{
				outputOptionsTypeEnum = this.networkinput.ChannelElementInput().OutputOptionsType(linkId);
			}
			int result;
			if (outputOptionsTypeEnum == OutputOptionsTypeEnum.ResultsType)
			{
				result = 1;
			}
			else
			{
				result = 2;
			}
			return result;
		}
		/// <summary>
		/// Reads the global minimum tractive stress from the calculation options that the active
		/// scenario holds for the named engine. The field's working unit is set to Feet before
		/// GetValue, so the value is returned in the same unit as the local per-conduit values in
		/// ConduitLocalTractiveStressMap.
		/// </summary>
		public double GetGlobalMinimumTractiveStress()
		{
			IScenario scenario = this.DomainDataSet.ScenarioManager.Element(this.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
			int calculationOptionsId = scenario.CalculationOptionsID("IxsalioProductEngine");
			ICalculationOptionsManager calculationOptionsManager = this.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
			IUnitizedField unitizedField = (IUnitizedField)calculationOptionsManager.CalculationOptionsField("GVFPressureEngine_GlobalMinimumTractiveStress");
			unitizedField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			return (double)unitizedField.GetValue(calculationOptionsId);
		}
		/// <summary>
		/// The flag and the value come from separate per-conduit maps, each loaded with one
		/// GetValues call on first use, and both results are unboxed from the stored objects.
		/// </summary>
		public bool GetConduitHasLocalTractiveStress(int conduitId)
		{
			return (bool)this.HasConduitLocalTractiveStressMap[conduitId];
		}
		public double GetConduitTractiveStress(int conduitId)
		{
			return (double)this.ConduitLocalTractiveStressMap[conduitId];
		}
		public IList UserNotificationsList
		{
			get
			{
				return this.userNotificationList;
			}
		}
		/// <summary>
		/// On first access, loads the active-topology flag of every tap-in structure;
		/// IsNodeLinkActive reads this map for tap-ins.
		/// </summary>
		private IDictionary TapIdIsActiveMap
		{
			get
			{
				if (this.tapIdIsActiveDic == null)
				{
					IField @field = this.DomainDataSet.DomainElementManager((int)DomainElementType.TapInStructure).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
					this.tapIdIsActiveDic = @field.GetValues();
				}
				return this.tapIdIsActiveDic;
			}
		}
		public Hashtable ConduitChannelIdCompositeOutletStructureIdTable
		{
			get
			{
				return this.conduitChannelIdCompositeOutletStructureIdTable;
			}
		}
		public ConduitControlStructureData ConduitControlStructureData
		{
			get
			{
				return this.conduitControlStructureData;
			}
		}
		public LinkControlStructureData LinkControlStructureData
		{
			get
			{
				return this.linkControlStructureData;
			}
		}
		public ChannelControlStructureData ChannelControlStructureData
		{
			get
			{
				return this.channelControlStructureData;
			}
		}
		public PumpData PumpData
		{
			get
			{
				return this.pumpData;
			}
		}
		/// <summary>
		/// Each ID collection property fetches its IDs from the element manager on first access and
		/// returns that same cached collection on later calls.
		/// </summary>
		public HmIDCollection ManholeIDs
		{
			get
			{
				if (this.manholeIDs == null)
				{
					this.manholeIDs = this.NetworkInput.DomainDataSet.ManholeElementManager.ElementIDs();
				}
				return this.manholeIDs;
			}
		}
		public HmIDCollection CatchbasinIDs
		{
			get
			{
				if (this.catchbasinIDs == null)
				{
					this.catchbasinIDs = this.NetworkInput.DomainDataSet.CatchBasinElementManager.ElementIDs();
				}
				return this.catchbasinIDs;
			}
		}
		public HmIDCollection WetwellIDs
		{
			get
			{
				if (this.wetwellIDs == null)
				{
					this.wetwellIDs = this.NetworkInput.DomainDataSet.WetWellElementManager.ElementIDs();
				}
				return this.wetwellIDs;
			}
		}
		public HmIDCollection PondIDs
		{
			get
			{
				if (this.pondIDs == null)
				{
					this.pondIDs = this.NetworkInput.DomainDataSet.PondElementManager.ElementIDs();
				}
				return this.pondIDs;
			}
		}
		/// <summary>
		/// Reads through NetworkInput on each access, so it always follows whatever network input
		/// is currently set.
		/// </summary>
		public IDomainDataSet DomainDataSet
		{
			get
			{
				return this.NetworkInput.DomainDataSet;
			}
		}
		public bool IsRunningCalculation
		{
			get
			{
				return this.m_isRunningCalculation;
			}
			set
			{
				this.m_isRunningCalculation = value;
			}
		}
		/// <summary>
		/// A per-conduit flag map that is loaded in one call on first access and reused;
		/// GetConduitHasLocalTractiveStress unboxes its entries as bool.
		/// </summary>
		private IDictionary HasConduitLocalTractiveStressMap
		{
			get
			{
				if (this.m_hasConduitLocalTractiveStressMap == null)
				{
					IField @field = this.DomainDataSet.FieldManager.DomainElementField("Physical_UseLocalMinimumTractiveStress", 4, 3);
					this.m_hasConduitLocalTractiveStressMap = @field.GetValues();
				}
				return this.m_hasConduitLocalTractiveStressMap;
			}
		}
		/// <summary>
		/// Sets the working unit to Feet before GetValues, so the cached values are in the unit
		/// used by GetGlobalMinimumTractiveStress. The unit is fixed when the map loads, and later
		/// reads reuse the cached map.
		/// </summary>
		private IDictionary ConduitLocalTractiveStressMap
		{
			get
			{
				if (this.m_conduitLocalTractiveStressMap == null)
				{
					IField @field = this.DomainDataSet.FieldManager.DomainElementField("Physical_LocalMinimumTractiveStress", 4, 3);
					((IUnitizedField)@field).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					this.m_conduitLocalTractiveStressMap = @field.GetValues();
				}
				return this.m_conduitLocalTractiveStressMap;
			}
		}
		/// <summary>
		/// Source of the element data read by the queries in this class; some methods read the
		/// networkinput field directly, which is the same reference.
		/// </summary>
		protected Syrofen.Domain.ModelingObjects.Dynamic.DomainNetworkElementInput NetworkInput
		{
			get
			{
				return this.networkinput;
			}
			set
			{
				this.networkinput = value;
			}
		}
		protected Syrofen.Domain.ModelingObjects.Dynamic.SupportElementElementInput SupportInput
		{
			get
			{
				return this.supportinput;
			}
			set
			{
				this.supportinput = value;
			}
		}
		private Syrofen.Domain.ModelingObjects.Dynamic.ManholeElementManager ManholeElementManager
		{
			get
			{
				return this.manholeMan;
			}
		}
		private Syrofen.Domain.ModelingObjects.Dynamic.CatchBasinElementManager CatchBasinElementManager
		{
			get
			{
				return this.catchBasinMan;
			}
		}
		private Syrofen.Domain.ModelingObjects.Dynamic.ConduitElementManager ConduitElementManager
		{
			get
			{
				return this.conduitMan;
			}
		}
		private Syrofen.Domain.ModelingObjects.Dynamic.CrossSectionNodeElementManager CrossSectionNodeElementManager
		{
			get
			{
				return this.crossNodeMan;
			}
		}
		/// <summary>
		/// Clears the references this instance holds so their data can be released. A cache cleared
		/// here would reload lazily on next use, but networkinput is cleared too, so that reload
		/// has no network input to read from.
		/// </summary>
		public void Dispose()
		{
			this.networkinput = null;
			this.supportinput = null;
			this.elementIdTypeTable = null;
			this.crossSectionNodeIdCrossSectionTypeTable = null;
			this.crossSectionNodeIdCrossSectionDataTable = null;
			this.conduitChannelIdCompositeOutletStructureIdTable = null;
			this.manholeLabels = null;
			this.catchBasinLabels = null;
			this.pondLabels = null;
			this.crossSectionNodeLabels = null;
			this.outfallLabels = null;
			this.conduitLabels = null;
			this.channelLabels = null;
			this.outletStructureLabels = null;
			this.gutterLabels = null;
			this.catalogPipeLabels = null;
			this.userNotificationList = null;
			this.numericFormatterMap = null;
		}
	}
}
