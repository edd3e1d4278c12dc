/*
 * Writes imported drainage node data into the domain's node fields. The public SetData overloads
 * choose which nodes to write: either the nodes named in one network, looked up on the importer
 * project, or every node in NodeMap. Each node is passed to the protected SetData(node), which
 * writes fields keyed by the node's HMId. SUE nodes get a short fixed set of fields. Other nodes
 * get common fields, then a type-specific setter chosen by element type code, then library, pay
 * item, station and inlet spread fields.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Zalveria.MicroStation.Telremex.Data;
using Syrofen.Support.Units;

namespace Zalveria.MicroStation.Telremex.Import
{
	public partial class DrainageNodeImporter: DrainageNodeProcessor
	{
		public DrainageNodeImporter(DrainageImporterProject pProj)
			: base(pProj)
		{
		}

		/// <summary>
		/// Does nothing for a null node. The SUE branch also writes the top elevation and never
		/// calls the type-specific setters.
		/// </summary>
		protected void SetData(DrainageNetworkNode pNode)
		{
			if (!Initialized)
				InitializeFields(true);

			if (pNode != null)
			{
				int CurrentId = pNode.HMId;
				if (pNode.IsSUE)
				{
					SetValue(PointField, CurrentId, pNode.Point);
					SetValue(ElevationField, CurrentId, pNode.Invert);
					SetValue(LabelField, CurrentId, pNode.Name);
					SetValue(NotesField, CurrentId, Syrofen.Support.Support.TextManager.Current["TelremexImportedNode"]);

					SetValue(TopElevationField, CurrentId, pNode.Elevation);
					SetValue(RotationAngleField, CurrentId, pNode.RotationAngle);
					SetValue(FeatureDefinitionField, CurrentId, pNode.LibraryItem);
					SetValue(ActiveTopologyField, CurrentId, true);

					// Module1.uv is cleared once the first node with a message adds its
					// notification, so later nodes add none until the flag is set again.
					if ( Module1.uv && pNode.HasMessage )
					{
						ProjectData.AddNotification(pNode.DomainElementType(), pNode.HMId, NotificationLevel.UserActionRequired, pNode.MessageKey, pNode.JobNumber);
						Module1.uv = false;
					}
				}
				else
				{
					SetValue(NetworkField, CurrentId, pNode.NetworkName);
					SetValue(PointField, CurrentId, pNode.Point);
					SetValue(LabelField, CurrentId, pNode.Name);
					SetValue(NotesField, CurrentId, Syrofen.Support.Support.TextManager.Current["TelremexImportedNode"]);
					SetValue(ActiveTopologyField, CurrentId, true);
					SetValue(FeatureDefinitionField, CurrentId, pNode.LibraryItem);
					// Codes 1, 2, 5 and 800 get manhole, catch basin, outfall and headwall data.
					// Any other code gets only the common fields written around this switch.
					switch (pNode.DomainElementType())
					{
						case 1:
							SetManholeData(pNode, CurrentId);
							break;
						case 2:
							SetCatchBasinData(pNode, CurrentId);
							break;
						case 5:
							SetOutfallData(pNode, CurrentId);
							break;
						case 800:
							SetHeadwallData(pNode, CurrentId);
							break;
						default:
							break;
					}
					// These fields are written after the type-specific data for every non-SUE
					// node.
					SetValue(LibraryField, CurrentId, pNode.LibraryItem);
					SetValue(LibraryDescriptionField, CurrentId, pNode.LibraryItemDescription);
					SetValue(OverridePayItemBooleanField, CurrentId, pNode.IsOverridePayItem);
					SetValue(OverridePayItemField, CurrentId, pNode.OverridePayItem);
					SetValue(IsMSElementField, CurrentId, pNode.HasMSElement);
					SetValue(MSElementField, CurrentId, pNode.ElementRef);
					SetValue(UseBottomNodeField, CurrentId, pNode.UseBottomNode);
					SetValue(BottomLibraryField, CurrentId, pNode.BottomLibraryPayItem);
					SetValue(BottomLibraryDescriptionField, CurrentId, pNode.BottomLibraryDescription);
					SetValue(ChainField, CurrentId, pNode.Chain);
					SetValue(ReferenceSurfaceField, CurrentId, pNode.ReferenceSurface);
					SetValue(StationField, CurrentId, pNode.Station);
					SetValue(MaxBypassField, CurrentId, pNode.MaximumAllowableBypass);
					SetValue(InletSpreadSlope3Field, CurrentId, pNode.InletSpreadSlope3);
					SetValue(InletSpreadWidth2Field, CurrentId, pNode.InletSpreadWidth2);
					SetValue(InletSpreadWidth3Field, CurrentId, pNode.InletSpreadWidth3);
					SetValue(RotationAngleField, CurrentId, pNode.RotationAngle);
					if ( Module1.uv && pNode.HasMessage )
					{
						ProjectData.AddNotification(pNode.DomainElementType(), pNode.HMId, NotificationLevel.UserActionRequired, pNode.MessageKey, pNode.JobNumber);
						Module1.uv = false;
					}

				}
			}
		}

		/// <summary>
		/// Network nodes are stored as names, and entries that are not strings are skipped. Each
		/// name is resolved on the importer project before writing, so ProjectData is expected to
		/// be a DrainageImporterProject.
		/// </summary>
		public virtual void SetData(DrainageNetwork pNetwork)
		{
			if (pNetwork != null)
			{
				if (!Initialized)
					InitializeFields(true);

				// Set the nodes
				for (int i = 0; i < pNetwork.Nodes.Count; i++)
				{
					string nodeName = pNetwork.Nodes[i] as string;
					if (nodeName != null)
					{
						DrainageNetworkNode pNode = (ProjectData as DrainageImporterProject).Node(nodeName);
						SetData(pNode);
					}
				}
			}
		}

		/// <summary>
		/// Writes every node in NodeMap, in the map's enumeration order.
		/// </summary>
		public virtual void SetData()
		{
			bool bTrue = true;
			if ( ! Initialized )
				InitializeFields(true);
			System.Collections.IDictionaryEnumerator enumerator = ProjectData.NodeMap.GetEnumerator();
			if (enumerator != null && enumerator.MoveNext() == bTrue)
			{
				do
				{
					DrainageNetworkNode pNode = enumerator.Value as DrainageNetworkNode;
					SetData(pNode);
				}
				while (enumerator.MoveNext() == bTrue);
			}
		}

		/// <summary>
		/// Crown matching and drop data are written only when the node has them set; otherwise
		/// those fields keep their current values.
		/// </summary>
		protected void SetManholeData(DrainageNetworkNode pNode, int CurrentId)
		{
			bool bTrue = true;
			if (pNode.MatchCrowns == bTrue)
			{
				SetValue(LocalPipeMatchingField, CurrentId, 1);
			}
			if (pNode.HasDrop == bTrue)
			{
				SetValue(DesignStructureElevationField, CurrentId, true);
				SetValue(SumpDepthField, CurrentId, pNode.Drop);
			}
			SetValue(GroundField, CurrentId, pNode.Elevation);
			// The rim is set explicitly instead of following the ground. For example,
			// ElevationEntryCode 2 with Elevation 100.0 and offset 0.5 gives a rim of 100.5; any
			// other code uses the elevation alone.
			SetValue(SetRimToGroundField, CurrentId, false);
			if (pNode.ElevationEntryCode == 2)
			{
				SetValue(RimField, CurrentId, (pNode.Elevation + pNode.ElevationOffset));
			}
			else
			{
				SetValue(RimField, CurrentId, pNode.Elevation);
			}
			SetValue(InvertField, CurrentId, pNode.Invert);
			// The junction loss type selects the headloss method. Type 1 writes an absolute loss,
			// 2 writes a single coefficient, and 3 writes an upstream coefficient with the
			// downstream one set to 0.0. Types 0, 4 and 5 only add a notification under element
			// type 1, and any other value writes nothing.
			switch (pNode.JunctionLossType)
			{
				case 0:
				case 4:
				case 5:
				{
					ProjectData.AddNotification(1, CurrentId, NotificationLevel.UserActionRequired, "TelreMexInvalidHeadloss");
					break;
				}
				case 1:
				{
					SetValue(HeadlossType, CurrentId, (HeadlossMethodType) 0);
					SetValue(AbsoluteHeadloss, CurrentId, pNode.JunctionLossValue);
					break;
				}
				case 2:
				{
					SetValue(HeadlossType, CurrentId, (HeadlossMethodType) 3);
					SetValue(HeadlossCoefficient, CurrentId, pNode.JunctionLossValue);
					break;
				}
				case 3:
				{
					SetValue(HeadlossType, CurrentId, (HeadlossMethodType) 2);
					SetValue(HeadlossDownstreamCoefficient, CurrentId, 0.0);
					SetValue(HeadlossUpstreamCoefficient, CurrentId, pNode.JunctionLossValue);
					break;
				}
			}

		}

		protected void SetJunctionChamberData(DrainageNetworkNode pNode, int CurrentId)
		{
		}

		/// <summary>
		/// Writes inlet, gutter, spread, opening length and structure data for a catch basin. It
		/// then applies the same elevation and headloss handling as manholes, with notifications
		/// filed under element type 2.
		/// </summary>
		protected void SetCatchBasinData(DrainageNetworkNode pNode, int CurrentId)
		{
			bool bTrue = true;
			int LibraryIndex;
			DrainageImporterProject iProj = ProjectData as DrainageImporterProject;
			// A library item found in the inlet map with an index above -1 sets the inlet type. If
			// inlet calculation is disabled, the type is cast from 0 and a maximum capacity is
			// written; otherwise the type is cast from 3 and the library index is written. An item
			// missing from the map adds a notification, and an index of -1 or less writes neither
			// value.
			if (iProj.Library.InletLibraryMap.Contains(pNode.LibraryItem))
			{
				LibraryIndex = (int) iProj.Library.InletLibraryMap[pNode.LibraryItem];
				if (LibraryIndex > -1)
				{
					if (pNode.DisableInletCalculation == bTrue)
					{
						SetValue(InletTypeField, CurrentId, (DomainInletTypeEnum) 0);
						SetValue(MaximumCapacityField, CurrentId, pNode.Capacity);
					}
					else
					{
						SetValue(InletTypeField, CurrentId, (DomainInletTypeEnum) 3);
						SetValue(InletLibraryField, CurrentId, LibraryIndex);
					}
				}
			}
			else
			{
				ProjectData.AddNotification(pNode.DomainElementType(), pNode.HMId, NotificationLevel.UserActionRequired, "MissingNodeLibraryReference");
			}
			// The depressed gutter flag follows whether the node has multiple spread slopes.
			if (pNode.HasMultipleSpreadSlope)
			{
				SetValue(DepressedGutterField, CurrentId,true);
			}
			else
			{
				SetValue(DepressedGutterField, CurrentId, false);
			}
			SetValue(ProfileTypeField, CurrentId, pNode.InletLocationType);
			SetValue(OnGradeManningsN, CurrentId, pNode.OnGradeManningsN);
			SetValue(GutterCrossSlopeField, CurrentId, pNode.GutterCrossSlope);
			SetValue(GutterWidthField, CurrentId, pNode.GutterWidth);
			SetValue(DitchBottomWidthField, CurrentId, pNode.DitchBottomWidth);
			SetValue(GutterMaxDepthField, CurrentId, pNode.PondedDepth);
			SetValue(GutterShapeField, CurrentId, pNode.GutterShape);
            SetValue(GutterShapeTypeRightSideSlopeField, CurrentId, pNode.GutterShapeTypeRightSideSlope);
            SetValue(GutterShapeTypeLeftSideSlopeField, CurrentId, pNode.GutterShapeTypeLeftSideSlope);
			// Longitudinal slope is written only when InletLocationType is 0, and in that case
			// BuildGutter also runs when a bypass target exists.
			if (pNode.InletLocationType == 0)
			{
				SetValue(LongitudinalSlopeField, CurrentId, pNode.LongitudinalSlope);
		        if (pNode.HasByPassTarget)
				{
					BuildGutter(pNode, CurrentId);
				}
			}
			// A road cross slope of zero leaves the field unchanged.
			if (pNode.RoadCrossSlope != 0)
			{
                SetValue(RoadCrossSlopeField, CurrentId, pNode.RoadCrossSlope);
			}
			// When either ponded depth or ponded width is positive, local sag constraints are
			// turned on and both values are written together.
			if (pNode.PondedDepth > 0 || pNode.PondedWidth > 0)
			{
				SetValue(SpreadInSagField, CurrentId, pNode.PondedWidth);
				SetValue(DepthInSagField, CurrentId, pNode.PondedDepth);
				SetValue(SpecifyLocalInletConstraintsField, CurrentId, true);
			}
			// The Telremex inlet type decides which opening lengths are written: 0 curb, 1 grate,
			// 3 slot, 9 curb and grate, 10 slot and grate, 11 curb and slot. Any other value
			// writes none.
			switch (pNode.TelreMexType)
			{
				case 0:
				{
					SetValue(CurbLengthField, CurrentId, pNode.CurbLength);
					break;
				}
				case 1:
				{
					SetValue(GrateLengthField, CurrentId, pNode.GrateLength);
					break;
				}
				case 3:
				{
					SetValue(SlotLengthField, CurrentId, pNode.SlotLength);
					break;
				}
				case 9:
				{
					SetValue(CurbLengthField, CurrentId, pNode.CurbLength);
					SetValue(GrateLengthField, CurrentId, pNode.GrateLength);
					break;
				}
				case 10:
				{
					SetValue(SlotLengthField, CurrentId, pNode.SlotLength);
					SetValue(GrateLengthField, CurrentId, pNode.GrateLength);
					break;
				}
				case 11:
				{
					SetValue(CurbLengthField, CurrentId, pNode.CurbLength);
					SetValue(SlotLengthField, CurrentId, pNode.SlotLength);
					break;
				}
			}
			// Multiple spread widths and multiple spread slopes each add their own user-action
			// notification.
			if (pNode.HasMultipleSpreadWidth == bTrue)
			{
				ProjectData.AddNotification(pNode.DomainElementType(), pNode.HMId, NotificationLevel.UserActionRequired, "MultipleSpreadWidth");
			}
			if (pNode.HasMultipleSpreadSlope == bTrue)
			{
				ProjectData.AddNotification(pNode.DomainElementType(), pNode.HMId, NotificationLevel.UserActionRequired, "MultipleSpreadSlope");
			}

			if (pNode.MatchCrowns == bTrue)
			{
				SetValue(LocalPipeMatchingField, CurrentId, 1);
			}
			if (pNode.HasDrop == bTrue)
			{
				SetValue(DesignStructureElevationField, CurrentId, true);
				SetValue(SumpDepthField, CurrentId, pNode.Drop);
			}
			SetValue(GroundField, CurrentId, pNode.Elevation);
			SetValue(SetRimToGroundField, CurrentId, false);
			if (pNode.ElevationEntryCode == 2)
			{
				SetValue(RimField, CurrentId, (pNode.Elevation + pNode.ElevationOffset));
			}
			else
			{
				SetValue(RimField, CurrentId, pNode.Elevation);
			}
			SetValue(InvertField, CurrentId, pNode.Invert);
			switch (pNode.JunctionLossType)
			{
				case 0:
				case 4:
				case 5:
				{
					ProjectData.AddNotification(2, CurrentId, NotificationLevel.UserActionRequired, "TelreMexInvalidHeadloss");
					break;
				}
				case 1:
				{
					SetValue(HeadlossType, CurrentId, (HeadlossMethodType) 0);
					SetValue(AbsoluteHeadloss, CurrentId, pNode.JunctionLossValue);
					break;
				}
				case 2:
				{
					SetValue(HeadlossType, CurrentId, (HeadlossMethodType) 3);
					SetValue(HeadlossCoefficient, CurrentId, pNode.JunctionLossValue);
					break;
				}
				case 3:
				{
					SetValue(HeadlossType, CurrentId, (HeadlossMethodType) 2);
					SetValue(HeadlossDownstreamCoefficient, CurrentId, 0.0);
					SetValue(HeadlossUpstreamCoefficient, CurrentId, pNode.JunctionLossValue);
					break;
				}
			}

		}

		/// <summary>
		/// Headwalls store point, invert and ground elevation in their own headwall fields.
		/// </summary>
		protected void SetHeadwallData(DrainageNetworkNode pNode, int CurrentId)
		{
			SetValue(HeadwallPointField, CurrentId, pNode.Point);
			SetValue(InvertHeadwallField, CurrentId, pNode.Invert);
			SetValue(GroundElevationHeadwallField, CurrentId, pNode.Elevation);
		}

		/// <summary>
		/// A user-defined tailwater sets the boundary condition cast from 1 along with the
		/// tailwater value. Otherwise, a BoundaryType of 2 sets the condition cast from 10, and any
		/// other case leaves the boundary condition unchanged.
		/// </summary>
		protected void SetOutfallData(DrainageNetworkNode pNode, int CurrentIdf)
		{
			bool bTrue = true;
			if (pNode.HasUserDefinedTailwater == bTrue)
			{
				SetValue(BoundaryConditionField, CurrentIdf, (OutfallBoundaryConditionTypeEnum) 1);
				SetValue(TailwaterField, CurrentIdf, pNode.Tailwater);
			}
			else if (pNode.BoundaryType == 2)
			{
				SetValue(BoundaryConditionField, CurrentIdf, (OutfallBoundaryConditionTypeEnum) 10);
			}

			// As with manholes, the outfall rim is set by value rather than following the ground.
			SetValue(SetOutfallRimToGroundField, CurrentIdf, false);
			// ElevationEntryCode 2 adds the elevation offset to the rim, the same way
			// SetManholeData does.
			if (pNode.ElevationEntryCode == 2)
			{
				SetValue(OutFallRimField, CurrentIdf, (pNode.Elevation + pNode.ElevationOffset));
			}
			else
			{
				SetValue(OutFallRimField, CurrentIdf, pNode.Elevation);
			}
			SetValue(InvertField, CurrentIdf, pNode.Invert);
			SetValue(GroundField, CurrentIdf, pNode.Elevation);
		}
	}
}
