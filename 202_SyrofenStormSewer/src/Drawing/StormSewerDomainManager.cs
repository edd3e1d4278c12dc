/*
 * Handles what happens after a link is split by a new node, plus some profile helpers.
 * PerformAppSpecificSplitLink first runs the base split. It then reads the old link's end nodes
 * and interpolates the new node's ground elevation, and its rim or top elevation, from the two new
 * link lengths. Next it flags invert inheritance on the new links for conduit and pressure pipe
 * types, copies control structures where a derived class allows it, and reassigns tap reference
 * nodes. Each field change is followed by a modified notification on the domain element event
 * channel so listeners such as profile drawings refresh.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Support.Actions;
using DomainElementType = Syrofen.Domain.DomainElementType;

namespace Syrofen.StormSewer.Drawing
{
	public abstract class StormSewerDomainManager : StormSewerDomainManagerBase
	{
		#region Public Members

		public StormSewerDomainManager(IDomainApplicationModel applicationModel)
			: base(applicationModel) { }

		#endregion

		#region ModelingDomainManagerBase Implementation

		/// <summary>
		/// Returns fixed values: the profile element type id, the support element event channel and
		/// the help topic id used when a profile is created.
		/// </summary>
		protected override void GetCreateDomainProfileData(out int profileElementTypeId,
			out DomainElementEventChannel eventChannel, out string helpTopicId)
		{
			profileElementTypeId = 3;
			eventChannel = ApplicationModel.SupportElementEventChannel;
			helpTopicId = "70011";
		}

		protected override void PerformAppSpecificSplitLink(int newNodeID, int oldLinkID, int newLink1ID, int newLink2ID, 
													CompositeUndoableAction acompositeAction, ILabeledElementDomainProject project)
		{
			// The base split runs first, so the new node and both new links exist before their
			// lengths and fields are read below.
			base.PerformAppSpecificSplitLink(newNodeID, oldLinkID, newLink1ID, newLink2ID, acompositeAction, project);

			// The topology fields are read with the old link id after the base split, so that id
			// must still resolve in the domain data set at this point.
			int lintDomainTypeID = CurrentProject.DomainDataSet.DomainElementTypeID(oldLinkID);
			IDomainElementManager linkManager = CurrentProject.DomainDataSet.DomainElementManager(lintDomainTypeID);
			IField startIDFieldObsolete = linkManager.DomainElementField("HMITopologyStartNodeID","HMIDataSetTopology");
			IField stopIDField = linkManager.DomainElementField( "HMITopologyStopNodeID","HMIDataSetTopology");
			int intFromNodeIDObsolete = (int)startIDFieldObsolete.GetValue(oldLinkID);
			int intToNodeID = (int)stopIDField.GetValue(oldLinkID);

			// Find the node types of the original link's end nodes.
			int nodeTypeID_FromNode = project.DomainDataSet.DomainElementTypeID(intFromNodeIDObsolete);
			int nodeTypeID_ToNode = project.DomainDataSet.DomainElementTypeID(intToNodeID);

			// Get the ground elevation field of the upstream and downstream nodes.
			IDomainElementManager fromNodeTypeDomainElementManager = CurrentProject.DomainDataSet.DomainElementManager(nodeTypeID_FromNode);
			IDomainElementManager toNodeTypeDomainElementManager = CurrentProject.DomainDataSet.DomainElementManager(nodeTypeID_ToNode);

			// The as-cast yields null when a node type has no unitized ground elevation field, and
			// the check below then skips all ground and rim work for the split node.
			IUnitizedField groundElevationFromNode = fromNodeTypeDomainElementManager.DomainElementField(
				"Physical_GroundElevation", 
				"Physical") as IUnitizedField;
			IUnitizedField groundElevationToNode = toNodeTypeDomainElementManager.DomainElementField(
				"Physical_GroundElevation", 
				"Physical") as IUnitizedField;

			if(groundElevationFromNode != null && groundElevationToNode != null)
			{
				try
				{
					// Setting feet as the working unit on both elevation fields and on the length
					// field keeps all inputs in one unit, so the interpolated values written back
					// are also in feet.
					groundElevationFromNode.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					groundElevationToNode.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					double lfromNodeValue = groundElevationFromNode.GetDoubleValue(intFromNodeIDObsolete);
					double ltoNodeValue	= groundElevationToNode.GetDoubleValue(intToNodeID);
					IUnitizedField linkLengthField = null;
					linkLengthField	= StandardFieldNameLibrary.GetUnifiedLengthField(project.DomainDataSet, oldLinkID);

					if(linkLengthField != null)
					{
						linkLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

						// Get length of new link1 and 2.
						double link1Length = linkLengthField.GetDoubleValue(newLink1ID);
						double link2Length = linkLengthField.GetDoubleValue(newLink2ID);
						// Both pieces must have a positive length before ground elevation is
						// interpolated; otherwise the split node's ground elevation is not written
						// here.
						if(link1Length > 0 && link2Length > 0)
						{
							SetGroundElevationOfNodeSplitNode(newNodeID, lfromNodeValue, ltoNodeValue, link1Length, link2Length);
						}
						IDomainElementManager splitNodeElementManager = 
							CurrentProject.DomainDataSet.DomainElementManager(
							CurrentProject.DomainDataSet.DomainElementTypeID(newNodeID));
						IUnitizedField splitNodeGroundElevation = 
							splitNodeElementManager.DomainElementField(
							"Physical_GroundElevation", "Physical") as IUnitizedField;
						// Notify.
						
						// Needed to update the profile drawings
						ApplicationModel.DomainElementEventChannel.NotifyElementsModified(
							CurrentProject.DomainDataSet.DomainElementTypeID(newNodeID), 
							new HmIDCollection(newNodeID), 
							new HmIDCollection(splitNodeGroundElevation.Id), 
							CurrentProject);
						// set rim and top.
						IField	setRimToField = GetSetRimToField(CurrentProject.DomainDataSet.DomainElementTypeID(newNodeID));

						// Rim or top is derived only when the node type has a set-to-ground flag
						// and that flag is false for the new node; when there is no flag field, or
						// the flag is true, nothing is written in this block.
						if(setRimToField != null && !(bool)setRimToField.GetValue(newNodeID))
						{
							IEditField rimField = (IEditField)GetRimField(CurrentProject.DomainDataSet.DomainElementTypeID(newNodeID));
							if(rimField != null)
							{

								if (!(bool) setRimToField.GetValue(newNodeID))
								{
									IUnitizedField fromNodeRimFieldObsolete = (IUnitizedField)GetRimField(CurrentProject.DomainDataSet.DomainElementTypeID(intFromNodeIDObsolete));
									IUnitizedField toRimField = (IUnitizedField)GetRimField(CurrentProject.DomainDataSet.DomainElementTypeID(intToNodeID));

									// Each end falls back to its ground elevation when its node
									// type has no rim or top field, because GetRimField returns
									// null for types other than catch basins, curb inlets, slotted
									// inlets and manholes.
									double lupstreamRimElevation = lfromNodeValue;
									double ldownstreamRimElevation = ltoNodeValue;

									if(fromNodeRimFieldObsolete != null)
										lupstreamRimElevation = fromNodeRimFieldObsolete.GetDoubleValue(intFromNodeIDObsolete);
									if(toRimField != null)
										ldownstreamRimElevation = toRimField.GetDoubleValue(intToNodeID);
										
									// This interpolates linearly from the upstream end by link 1's
									// share of the total length. For example, rims of 100 and 90
									// ft with link lengths 30 and 70 give 100 - 10 × 30/100 = 97
									// ft.
									double lrimOfSplitNode = lupstreamRimElevation - (lupstreamRimElevation - ldownstreamRimElevation )* 
										link1Length /(link1Length + link2Length);

									rimField.SetValue(newNodeID, lrimOfSplitNode);
								}
								else
								{
									rimField.SetValue(newNodeID, splitNodeGroundElevation.GetDoubleValue(newNodeID));
								}
								// This second notification names the rim or top field, separate
								// from the ground elevation notice sent above.
								ApplicationModel.DomainElementEventChannel.NotifyElementsModified(
									CurrentProject.DomainDataSet.DomainElementTypeID(newNodeID), 
									new HmIDCollection(newNodeID), 
									new HmIDCollection(rimField.Id), 
									CurrentProject);
							}
						}
					}
				}
				catch (Exception Ex)
				{
					// An exception anywhere in the elevation work is traced at error level and
					// swallowed. The method still goes on to inverts, control structures and
					// reference nodes, so the split itself stands even if elevations were not
					// updated.
					TraceLibrary.WriteLine(HmTraceLevel.Error,Ex.Message);
				}
			}

			// Set invert Elevation field of the new node.

			switch((DomainElementType)lintDomainTypeID)
			{
				case DomainElementType.ConduitElementManager:
				{
					UpdateConduitPipeInverts(newNodeID, oldLinkID, newLink1ID, newLink2ID, acompositeAction,project);
					break;
				}
				case DomainElementType.PressurePipeElementManager:
				{
					UpdatePressurePipeInverts(newNodeID, oldLinkID, newLink1ID, newLink2ID, acompositeAction, project);
					break;
				}


			}

			// DoesLinkTypeSupportControlStructure returns false in this class, so control
			// structures are copied only when a derived class overrides it for the link type.
			if(DoesLinkTypeSupportControlStructure(lintDomainTypeID))
				CopyControlStructures(linkManager, oldLinkID,newLink1ID,newLink2ID);
			// This runs for every link type, after the elevation and invert steps, and passes the
			// tap node element type to the base helper.
			ReassignReferenceNodes(newNodeID, oldLinkID, newLink1ID, newLink2ID, acompositeAction, 
									project, linkManager, DomainElementType.TapNodeElementManager);
		}

		/// <summary>
		/// Gives each new link its own structure at the split point. The original start structure
		/// stays on link 1 and a copy goes to link 2, while the original stop structure stays on
		/// link 2 and a copy goes to link 1. Copies are made by undoable copy actions on the
		/// project's undo manager and get new untitled labels.
		/// </summary>
		protected void CopyControlStructures(IDomainElementManager linkmanager, 
											 int oldLinkID,
											 int newLink1ID,
											 int newLink2ID)
		{
			ReferenceField startCSIDField = new DomainReferenceField(
				linkmanager.DomainElementField("Physical_StartControlStructureID", 
				"Physical") as IEditField);
			ReferenceField stopCSIDField = new DomainReferenceField(
				linkmanager.DomainElementField("Physical_StopControlStructure", 
				"Physical") as IEditField);

			IField hasStartCS = linkmanager.DomainElementField("Physical_HasStartControlStructure", 
															   "Physical");
			IField hasStopCS = linkmanager.DomainElementField("Physical_HasStopControlStructure", 
															   "Physical");
			ISupportElementManager csSupportManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ControlStructureElementElementManager);
			// When the has-flag is false, -1 stands for no structure; together with the > 0 and
			// Exists checks below, this means absent or missing ids are skipped rather than
			// copied.
			int lstartCSID = ((bool)hasStartCS.GetValue(oldLinkID))?(int)startCSIDField.GetValue(oldLinkID):-1;
			int lstopCSID = ((bool)hasStopCS.GetValue(oldLinkID))?(int)stopCSIDField.GetValue(oldLinkID):-1;

			IEditField labelField  = csSupportManager.ModelingElementField("Label") as IEditField;
			// The untitled label text is looked up once and shared by both copies; NewElementLabel
			// builds a label from it against the support manager on each call.
			string newUntitledLabel = TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(9)];

			if(lstartCSID > 0 && CurrentProject.DomainDataSet.Exists(lstartCSID))
			{
				UndoableDomainElementCopyAction copyCSAction = new UndoableDomainElementCopyAction(
					9, 
					csSupportManager,
					ApplicationModel.SupportElementEventChannel,
					CurrentProject,
					lstartCSID);
				// The copy runs through the undo manager here, so ElementId is read only after
				// DoAction has produced the new element.
				copyCSAction.DoAction(CurrentProject.UndoManager);
				int lnewCSID = copyCSAction.ElementId;
				startCSIDField.SetValue(newLink1ID, lstartCSID);
				startCSIDField.SetValue(newLink2ID, lnewCSID);
				string newLabel = UntitledNameLibrary.NewElementLabel(newUntitledLabel, csSupportManager);
				labelField.SetValue(lnewCSID,newLabel);
			}
			if(lstopCSID > 0 && CurrentProject.DomainDataSet.Exists(lstopCSID))
			{
				UndoableDomainElementCopyAction copyCSAction = new UndoableDomainElementCopyAction(
					9, 
					csSupportManager,
					ApplicationModel.SupportElementEventChannel,
					CurrentProject,
					lstopCSID);
				copyCSAction.DoAction(CurrentProject.UndoManager);
				int lnewCSID = copyCSAction.ElementId;
				stopCSIDField.SetValue(newLink1ID, lnewCSID);
				stopCSIDField.SetValue(newLink2ID, lstopCSID);
				string newLabel = UntitledNameLibrary.NewElementLabel(newUntitledLabel, csSupportManager);
				labelField.SetValue(lnewCSID, newLabel);
			}


		}

		/// <summary>
		/// Interpolates the split node's ground elevation between the two end values by link
		/// length, working in feet. The caller passes ground elevations here despite the parameter
		/// names. For example, 120 and 100 ft with lengths 50 and 150 give 120 - 20 × 50/200 = 115
		/// ft. Node types without a unitized ground field are left unchanged.
		/// </summary>
		protected void SetGroundElevationOfNodeSplitNode(int nodeId,
														 double upstreamInvertInFeet, 
 														 double downstreamInvertInFeet, 
 														 double upstreamLinkLength, 
 														 double downstreamLinkLength)
		{
			int	nodeTypeID = CurrentProject.DomainDataSet.DomainElementTypeID(nodeId);

			double lgroundElevInFeet = upstreamInvertInFeet - (upstreamInvertInFeet - 
				downstreamInvertInFeet) * upstreamLinkLength / 
				(upstreamLinkLength + downstreamLinkLength);

			IDomainElementManager nodeManager = CurrentProject.DomainDataSet.DomainElementManager(
				CurrentProject.DomainDataSet.DomainElementTypeID(nodeId));
			IUnitizedField groundElevationField = nodeManager.DomainElementField(
				"Physical_GroundElevation", 
				"Physical") as IUnitizedField;

			if(groundElevationField != null)
			{
				// Feet must be the working unit before SetValue, because the computed value is in
				// feet.
				groundElevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
				((IEditField)groundElevationField).SetValue(nodeId,lgroundElevInFeet);
			}
		}

		/// <summary>
		/// Tanks, air valves and pressure junctions use their own elevation fields, and every other
		/// node type uses Physical_InvertElevation. The direct cast throws InvalidCastException if
		/// the field found is not an IUnitizedField.
		/// </summary>
		protected override IUnitizedField GetInvertElevationFieldForElementType(int nodeDomainElementType)
		{
			IDomainElementManager storageNodeManager = 
				CurrentProject.DomainDataSet.DomainElementManager(nodeDomainElementType);
			switch(nodeDomainElementType)
			{
				case (int)(DomainElementType.Tank):
					return (IUnitizedField)storageNodeManager.DomainElementField(
						"Physical_TankBaseElevation", 
						"Physical");
				case (int)(DomainElementType.AirValveElementManager):
					return (IUnitizedField)storageNodeManager.DomainElementField(
						"Physical_AirValveElevation", 
						"Physical");
				case (int)(DomainElementType.PressureJunctionElementManager):
					return (IUnitizedField)storageNodeManager.DomainElementField(
						"Physical_PressureJunctionElevation", 
						"Physical");
				default:
					return (IUnitizedField)storageNodeManager.DomainElementField(
						"Physical_InvertElevation", 
						"Physical");
			}
		}

		/// <summary>
		/// Returns the flag field that ties rim elevation (catch basins, curb inlets, slotted
		/// inlets) or top elevation (manholes) to ground elevation. It returns null for any other
		/// type, which makes the split code skip rim work; the method is virtual, so derived
		/// managers can add types.
		/// </summary>
		protected virtual IField GetSetRimToField(int elementTypeID)
		{
			IDomainElementManager manager = CurrentProject.DomainDataSet.DomainElementManager(elementTypeID);
			DomainElementType domainElementType = (DomainElementType)elementTypeID;
			switch(domainElementType)
			{
				case DomainElementType.CatchBasinElementManager:
				case DomainElementType.CurbInlet:
				case DomainElementType.SlottedInlet:
					return manager.DomainElementField("Physical_SetRimToGroundElevation", 
													  "Physical");
				case DomainElementType.ManholeElementManager:
					return manager.DomainElementField("Physical_SetTopToGroundElevation", 
						"Physical");
			}
			return null;
		}

		/// <summary>
		/// Uses the same type list as GetSetRimToField: rim for catch basins and inlets, top for
		/// manholes, null otherwise. Split code falls back to ground elevation when this returns
		/// null.
		/// </summary>
		protected virtual IField GetRimField(int elementTypeID)
		{
			IDomainElementManager manager = CurrentProject.DomainDataSet.DomainElementManager(elementTypeID);
			DomainElementType domainElementType = (DomainElementType)elementTypeID;
			switch(domainElementType)
			{
				case DomainElementType.CatchBasinElementManager:
				case DomainElementType.CurbInlet:
				case DomainElementType.SlottedInlet:
					return manager.DomainElementField("Physical_RimElevation", "Physical");
				case DomainElementType.ManholeElementManager:
					return manager.DomainElementField("Physical_TopElevation", "Physical");
			}
			return null;
		}

		protected virtual bool DoesLinkTypeSupportControlStructure(int linkElementTypeId)
		{
			return false;
		}

		protected override void UpdateProfileStationData(IDomainDataSet domainDataSet,int id)
		{
			// Fetches the update action for the given id from the storm sewer action factory and
			// runs it at once.
			base.ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetUpdateProfileStationDataAction(id).Execute();
		}

		protected override void AssignProfileWaypoints(IDomainProject project, int profileElementId, 
														HmIDCollection elementIds)
		{
 			// Fewer than two ids cannot give a distinct first and last element, so the profile is
 			// left as it is.
 			if(elementIds.Count < 2)
				return;

			// The lead project file is cast directly to StormSewerSettingsFile, which throws
			// InvalidCastException for any other project file type.
			Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling.ProfileSettingsElementManager profileSettingsElementManager = 
				((StormSewerSettingsFile)((DomainProjectBase)project).LeadProjectFile).ProfileSettingsStorageElement;
			Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling.ProfileSettingsElement profileSettings = 
				profileSettingsElementManager.GetProfileSettings(profileElementId);
			if(profileSettings != null)
			{
				int startElementId = elementIds[0];
				int stopElementId = elementIds[elementIds.Count - 1];

				int domainElementType = project.DomainDataSet.DomainElementTypeID(startElementId);
				int	stopElementDomainType =project.DomainDataSet.DomainElementTypeID(stopElementId);

				if(IsLinkElementType(domainElementType) || IsLinkElementType(stopElementDomainType))
				{
					// Waypoints can only be reset between nodes.
					return;
				}

				// Waypoints are reset using only the first and last ids; the ids between them are
				// not passed on.
				profileSettings.ResetProfileWaypoints(new HmIDCollection(new int[]{startElementId, stopElementId}));
			}
		}
		#endregion

		/// <summary>
		/// Reads the element id collection stored for selection set id in the profile manager's
		/// SelectionSetElementIDs field of the current project.
		/// </summary>
		private HmIDCollection GetElementIds(int id)
		{
			IDomainProject	project = ApplicationModel.ProjectManager.CurrentProject as IDomainProject;

			ISelectionSetManager selectionSetManager = project.DomainDataSet.ProfileManager;
			IField selectionSetElementIDs = selectionSetManager.SelectionSetField("SelectionSetElementIDs");
			return (HmIDCollection)selectionSetElementIDs.GetValue(id);
		}


		#region Helper Methods

		/// <summary>
		/// For each new link, checks whether the split node is that link's start node. If it is,
		/// the upstream invert flag is set; otherwise the downstream flag is set. The same element
		/// type id is used for both links.
		/// </summary>
		private void UpdatePressurePipeInverts(int newNodeID, int oldLinkID, int newLink1ID, int newLink2ID, 
			CompositeUndoableAction acompositeAction, ILabeledElementDomainProject project)
		{
			if (IsStartNode(14,newLink1ID,newNodeID))
			{
				// Link 1 is downstream.
				SetUpstreamPipeInvert(14, newLink1ID, newNodeID);
			}
			else
			{
				// Link 1 is upstream.
				SetDownstreamPipeInvert(14, newLink1ID, newNodeID);
			}
			if (IsStartNode(14,newLink2ID,newNodeID))
			{
				// Link 2 is downstream.
				SetUpstreamPipeInvert(14, newLink2ID, newNodeID);
			}
			else
			{
				// Link 2 is upstream.
				SetDownstreamPipeInvert(14, newLink2ID, newNodeID);
			}

		}

		/// <summary>
		/// Same routine as the pressure pipe variant but with another type id. In the two
		/// Set*PipeInvert methods, a flag is written only when the id passed equals
		/// PressurePipeElementManager, while the notification is sent either way.
		/// </summary>
		private void UpdateConduitPipeInverts(int newNodeID, int oldLinkID,
											  int newLink1ID, int newLink2ID, 
											  CompositeUndoableAction acompositeAction,
											  ILabeledElementDomainProject project)
		{
			if (IsStartNode(3,newLink1ID,newNodeID))
			{
				// Link 1 is downstream.
				SetUpstreamPipeInvert(3, newLink1ID, newNodeID);
			}
			else
			{
				// Link 1 is upstream.
				SetDownstreamPipeInvert(3, newLink1ID, newNodeID);
			}
			if (IsStartNode(3,newLink2ID,newNodeID))
			{
				// Link 2 is downstream.
				SetUpstreamPipeInvert(3, newLink2ID, newNodeID);
			}
			else
			{
				// Link 2 is upstream.
				SetDownstreamPipeInvert(3, newLink2ID, newNodeID);
			}
		}

		/// <summary>
		/// Sets the contraints/flags for setting the upstream pipe invert bases on the link selected for endcap connection. 
		/// </summary>
		private void SetUpstreamPipeInvert(int elementTypeID, int newLink1ID, int newNodeID)
		{
			// Both fields are looked up by name through the field manager for the given link type.
			IEditField oSetInvertUpStreamFlag = CurrentProject.DomainDataSet.FieldManager.DomainElementField("Physical_SetInvertToUpstream", 4, elementTypeID) as IEditField;
			IEditField oInvertUpStreamField = CurrentProject.DomainDataSet.FieldManager.DomainElementField("Physical_UpstreamInvert", 4, elementTypeID) as IEditField;

			// The flag is set to true only for pressure pipes whose split node is a tank, pressure
			// junction, pump, hydrant or air valve. In every other case it keeps its current
			// value, but the modified notification below still goes out.
			if((DomainElementType)elementTypeID == DomainElementType.PressurePipeElementManager)
			{
				switch((DomainElementType)CurrentProject.DomainDataSet.DomainElementTypeID(newNodeID))
				{
					case DomainElementType.Tank:
					case DomainElementType.PressureJunctionElementManager:
					case DomainElementType.PumpElementManager:
					case DomainElementType.IdahoHydrantElementManager:
					case DomainElementType.AirValveElementManager:
						oSetInvertUpStreamFlag.SetValue(newLink1ID, true);
						break;
				}
			}

			ApplicationModel.DomainElementEventChannel.NotifyElementsModified(
				elementTypeID,
				new HmIDCollection(newLink1ID), 
				new HmIDCollection(oSetInvertUpStreamFlag.Id), 
				CurrentProject);
		}

		/// <summary>
		/// Sets the contraints/flags for setting the downstream pipe invert bases on the link selected for endcap connection. 
		/// </summary>
		private void SetDownstreamPipeInvert(int elementTypeID, int newLink1ID, int newNodeID)
		{
			IEditField oInvertToDownStreamField = CurrentProject.DomainDataSet.FieldManager.DomainElementField("Physical_SetInvertToDownstream", 4, elementTypeID) as IEditField;
			IEditField oDownStreamInvertField = CurrentProject.DomainDataSet.FieldManager.DomainElementField("Physical_DownstreamInvert", 4, elementTypeID) as IEditField;

			// Uses the same node type list as SetUpstreamPipeInvert, applied to the downstream
			// flag of the given link.
			if((DomainElementType)elementTypeID == DomainElementType.PressurePipeElementManager)
			{
				switch((DomainElementType)CurrentProject.DomainDataSet.DomainElementTypeID(newNodeID))
				{
					case DomainElementType.Tank:
					case DomainElementType.PressureJunctionElementManager:
					case DomainElementType.PumpElementManager:
					case DomainElementType.IdahoHydrantElementManager:
					case DomainElementType.AirValveElementManager:
						oInvertToDownStreamField.SetValue(newLink1ID, true);
						break;
				}
			}


			ApplicationModel.DomainElementEventChannel.NotifyElementsModified(
				elementTypeID,
				new HmIDCollection(newLink1ID), 
				new HmIDCollection(oInvertToDownStreamField.Id), 
				CurrentProject);
		}
		#endregion
	}
}
