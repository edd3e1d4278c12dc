/*
 * Creates links, attaches isolation valves and taps to links, removes selections, and builds the
 * undoable reconnect and reverse actions for the water drawing model. Edits are grouped into
 * composite undoable actions. Most of the methods here register their composite with the project's
 * undo manager, so one undo reverts the whole edit. Laterals are handled separately: their
 * customer end is put first, and the customer's associated element follows the node at the other
 * end, or the pipe that a tap there references. When a link is split, derived classes supply the
 * pipe manager. Attached valves, taps and customers are then moved onto the new halves.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Water.DataExchange.Controls;
using Syrofen.Water.Forms.Support.Drawing;

namespace Syrofen.Water.Forms.Drawing
{
	/// <summary>
	/// Abstract water layer over DomainManagerBase. Derived classes supply only the pipe manager,
	/// and everything else here works through GetManager and the project's data set.
	/// </summary>
	public abstract class WaterDomainManagerBase : DomainManagerBase
	{ 
		#region Constructors
		public WaterDomainManagerBase(IDomainApplicationModel applicationModel) : base(applicationModel)
		{
		}
		#endregion

		/// <summary>
		/// Used only when a link is split. It reads the scaled length of each new half to decide
		/// which half an isolation valve should reference.
		/// </summary>
		protected abstract IDomainElementManager GetPipeManager(ILabeledElementDomainProject project); 

		#region Public Method

		/// <summary>
		/// Returns the ID of the new link. The link add and any follow-up valve or customer update
		/// are recorded in one container action, so a single undo removes all of them.
		/// </summary>
		public int CreateLink(int linkElementTypeID, GeometryPoint[] points, ElementIdentifier startIdentifier, ElementIdentifier stopIdentifier, HmIDCollection addedIsolationValveIds, ILabeledElementDomainProject project)
		{
			//Make sure start and stop agree with points.
			bool isLateral = linkElementTypeID == (int) HydraulicDomainElementType.Lateral;
			// For a lateral whose start is not a customer, the ends are swapped and the points
			// reversed so the customer comes first. For example, points drawn junction-to-customer
			// become customer-to-junction. Array.Reverse works in place, so the caller's array is
			// changed too.
			if (isLateral && startIdentifier.ElementTypeID != (int) HydraulicDomainElementType.Customer)
			{
				MathLibrary.Swap<ElementIdentifier>(ref startIdentifier, ref stopIdentifier);
				Array.Reverse(points);
			}
			// The connection check runs after the swap, so it sees the lateral in customer-first
			// order. A refused connection throws with a localized message.
			if (!AllowLinkCreation(linkElementTypeID, startIdentifier, stopIdentifier, false, project))
			{
				throw new Exception(TextManager.Current["hdd.error.ExceptionItIsNotPossibleToConnectTheseTwoNodesWithThisLink"]);
			}

			// Points are converted before the add action, so the stored geometry is in physical
			// coordinates.
			points = ConvertWorldToPhysicalCoordinates(points);
			IDomainElementManager linkManager = GetManager(linkElementTypeID, project);
			IDomainElementManager startNodeManager = GetManager(startIdentifier.ElementTypeID, project);
			IDomainElementManager stopNodeManager = GetManager(stopIdentifier.ElementTypeID, project);

			// Counts every link already touching the stop node, incoming plus outgoing, with a
			// null result counted as zero. For example, 2 incoming and 1 outgoing give 3. The
			// total is passed to the add action.
			HmIDCollection fromLinkId = ((IDomainDataSetSearch)project.DomainDataSet).GetIncomingLinkIDsToNode(stopIdentifier.ID);
			int fromLinkIdCount = (fromLinkId != null) ? fromLinkId.Count : 0;
			fromLinkId = ((IDomainDataSetSearch)project.DomainDataSet).GetOutcomingLinkIDsFromNode(stopIdentifier.ID);
			fromLinkIdCount += (fromLinkId != null) ? fromLinkId.Count : 0;

			// The inner composite holds only the link add. It is then wrapped in a container named
			// after the add action's label.
			CompositeUndoableAction cmpAction = project.UndoManager.NewCompositeUndoableAction(string.Empty);

			// add new link and set start and stop node ids
			UndoableDomainElementAddLinkAction action = new UndoableDomainElementAddLinkAction(linkElementTypeID, linkManager, ApplicationModel.DomainElementEventChannel, project, NextElementLabel(linkElementTypeID, project), points, startIdentifier.ID, stopIdentifier.ID, startNodeManager, stopNodeManager, fromLinkIdCount);
			// Performs the add and records it in cmpAction. The new ID is read from
			// action.ElementId afterwards.
			action.DoAction(cmpAction);

			CompositeUndoableAction containerAction = project.UndoManager.NewCompositeUndoableAction(action.Label);
			containerAction.AddAction(cmpAction);

			// if we have associated isolation valves, assign the LinkID property to the new link
			if(addedIsolationValveIds!= null && addedIsolationValveIds.Count > 0)
			{
				// Valves placed along with the link are pointed at the new link's ID, inside the
				// same container.
				UndoableIsolationValveSetReferencedPipeAction isoReferencedPipeAction =  new UndoableIsolationValveSetReferencedPipeAction(addedIsolationValveIds, action.ElementId, ApplicationModel.DomainElementEventChannel, project);
				isoReferencedPipeAction.DoAction(containerAction);
			}
			else if(isLateral)// set the associated element of the customer meter
			{
				// Runs only for laterals that have no supplied valves. A null result means the
				// customer's associated element already matches, so nothing is recorded.
				IUndoableAction associatedElementAction = NewUndoableCustomerMeterSetAssociatedElementAction(action.ElementId, ApplicationModel.DomainElementEventChannel, project);
				if (associatedElementAction != null)
					{
						associatedElementAction.DoAction(containerAction);
					}
			}

			//Finished with container action.
			project.UndoManager.AddAction(containerAction);
			return action.ElementId;
		}

		//Observe coordinate issues.
		public int CreateIsolationValveAttach(GeometryPoint point, ElementIdentifier linkIdentifier, IStoredResponseMessageQuestionHandler messageHandler, ILabeledElementDomainProject project)
		{
			// Convenience overload that discards whether the valve was actually attached.
			bool DoesNotMatter;
			return CreateIsolationValveAttach(point, linkIdentifier, messageHandler, project, out DoesNotMatter);
		}

		//Observe coordinate issues.
		public int CreateIsolationValveAttach(GeometryPoint point, ElementIdentifier linkIdentifier, IStoredResponseMessageQuestionHandler messageHandler, ILabeledElementDomainProject project, out bool didAttach)
		{
			// The world point is converted first. An ID of 0 tells AttachToLinkCore that a new
			// valve must be created, which may prompt the user.
			GeometryPoint physicalPoint = ConvertWorldToPhysicalCoordinate(point);

			return AttachToLinkCore(new ElementIdentifier((int)TopoDomainElementTypeEx.IsolationValve, 0), physicalPoint, linkIdentifier, messageHandler, project, out didAttach);

			
		}

		//Observe coordinate issues.
		public int CreateTapAttach(GeometryPoint point, ElementIdentifier linkIdentifier, IStoredResponseMessageQuestionHandler messageHandler, ILabeledElementDomainProject project, out bool didAttach)
		{
			// Same flow as the valve overload, but the node created is a tap, and AttachToLinkCore
			// gives it a tap reference to the link.
			GeometryPoint physicalPoint = ConvertWorldToPhysicalCoordinate(point);

            return AttachToLinkCore(new ElementIdentifier((int)HydraulicDomainElementType.Tap, 0), physicalPoint, linkIdentifier, messageHandler, project, out didAttach);

        }

		//This finds the existing location and uses it to connect.
		//Observe coordinate issues.
		public int AttachToLink(ElementIdentifier isolationValveIdentifier, ElementIdentifier linkIdentifier, IStoredResponseMessageQuestionHandler messageHandler, ILabeledElementDomainProject project)
		{
			//Get manager.
			IDomainElementManager manager = GetManager(isolationValveIdentifier.ElementTypeID, project);
			// An existing valve is attached at its stored point, read in feet as the attach works on
			// the link's geometry in feet. Since its ID is nonzero, no prompt is shown and no new node
			// is created.
			IGeometryPointField field = (IGeometryPointField) manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
			field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			GeometryPoint point = field.GetPoint(isolationValveIdentifier.ID);

			bool DoesNotMatter;
			// The attach result flag is not needed by callers of this overload.
			return AttachToLinkCore(isolationValveIdentifier, point, linkIdentifier, messageHandler, project, out DoesNotMatter);
		}

		//RemoveElements with support for excluding existing attachables.
		public override void RemoveElements(SelectionSetItemCollection ssetItems, CompositeUndoableAction acompositeAction, ILabeledElementDomainProject project)
		{
			//Count them.
			int count = 0;
			//Keep an IsolationValve id collection.
			HmIDCollection isolationValveIDs = null;
			// Totals the IDs over all items and keeps the IDs of the isolation-valve item. If
			// several valve items exist, the last one is the one kept.
			for(int i = 0; i < ssetItems.Count; i++)
			{
				count += ssetItems[i].Ids.Count;
				//Keep isos.
				if(ssetItems[i].ElementTypeId == (int) TopoDomainElementTypeEx.IsolationValve)
				{
					isolationValveIDs = ssetItems[i].Ids;
				}
			}

			//An empty collection can come through.
			if (count == 0)
			{
				// With nothing selected, no undo action is created or registered.
				return;
			}

			HmIDCollection collection = null;
			//Now for each of type Pipe or Aux Pipe, add any associated.
			for(int i = 0; i < ssetItems.Count; i++)
			{
				// Every Pipe or AuxiliaryPipe item is expanded to its attached valves.
				if(ssetItems[i].ElementTypeId ==  (int) HydraulicDomainElementType.Pipe
					|| ssetItems[i].ElementTypeId == (int) HydraulicDomainElementType.AuxiliaryPipe)
				{
					HmIDCollection pipeIDs = ssetItems[i].Ids;

					// Collects the valves that reference any selected pipe or auxiliary pipe. The
					// first result becomes the collection and later results are appended to it.
					HmIDCollection attachedIDs = GetAttachedReferenceNodeIDs(project, (DomainElementType) TopoDomainElementTypeEx.IsolationValve, pipeIDs);
					if (collection == null)
					{
						collection = attachedIDs;
					}
					else
					{
						collection.AddRange(attachedIDs);
					}
				}
			}

			//Leave out those already in the selection set.
			if(collection != null && isolationValveIDs != null)
			{
				// Removes each selected valve's first occurrence from the attached list, so it is
				// not deleted a second time in the extra remove action.
				for(int j = 0; j < isolationValveIDs.Count; j++)
				{
					int pos = collection.IndexOf(isolationValveIDs[j]);
					if(pos >= 0)
					{
						collection.RemoveAt(pos);
					}
				}
			}
			//Final count.
			count += (collection != null)? collection.Count : 0;

			// The count is formatted with the invariant culture for the localized label.
			string label = TextManager.Current["deleteXXElements", count.ToString(CultureInfo.InvariantCulture)];

			// only create new undo action if one isn't passed
			if(acompositeAction == null)
			{
				// Whether the composite is created here or passed in, it is added to the undo
				// manager at the end of this method.
				acompositeAction = project.UndoManager.NewCompositeUndoableAction(label);
			}

			for(int i = 0; i < ssetItems.Count; i++)
			{
				int elementTypeID = ssetItems[i].ElementTypeId;
				// Items with a negative type ID are skipped.
				if(elementTypeID >= 0)	// -1 is for unknown element type.
				{
					IDomainElementManager manager = GetManager(elementTypeID, project);
					IUndoableAction action = new UndoableDomainElementRemoveAction(elementTypeID, manager, ApplicationModel.DomainElementEventChannel, project, ssetItems[i].Ids);
					action.DoAction(acompositeAction);
				}
			}

			// remove referenced isolation valves
			if(collection != null && collection.Count > 0)
			{
				// Valves attached to the removed pipes are removed after the selected items,
				// inside the same composite.
				IDomainElementManager isolationValveManager = GetManager((int)TopoDomainElementTypeEx.IsolationValve, project);
				IUndoableAction removeAction = new UndoableDomainElementRemoveAction((int)TopoDomainElementTypeEx.IsolationValve, isolationValveManager, ApplicationModel.DomainElementEventChannel, project, collection);
				removeAction.DoAction(acompositeAction);
			}

			project.UndoManager.AddAction(acompositeAction);
		}

		/// <summary>
		/// split pipe specfic actions for connect elements
		/// </summary>
		protected override void PerformAppSpecificSplitLink(int newNodeID, 
				int oldLinkID, int newLink1ID, int newLink2ID, 
				CompositeUndoableAction acompositeAction, 
				ILabeledElementDomainProject project)
		{

			// Valves are reassigned first, then taps through the base ReassignReferenceNodes, then
			// customers. All of them go into the caller's composite, which is not registered here.
			ReassignIsolationValves(oldLinkID, newLink1ID, newLink2ID, 
				acompositeAction, project);

			// The type of the old link chooses the manager passed on for tap reassignment.
			int linkTypeId = CurrentProject.DomainDataSet.DomainElementTypeID(oldLinkID);
			IDomainElementManager linkManager = CurrentProject.DomainDataSet.DomainElementManager(linkTypeId);
			ReassignReferenceNodes(newNodeID, oldLinkID, newLink1ID, newLink2ID, 
						acompositeAction, project, linkManager, (DomainElementType) HydraulicDomainElementType.Tap);

			//Each customer references a connection.
			ReassignAssociatedElements(oldLinkID, newLink1ID, newLink2ID, 
				acompositeAction, project);
		}

		#endregion

		#region undoable actions
		/// <summary>
		/// water specific UndoableDomainElementReconnectStartAction that reattaches pipe-type elements to valves from the selection set
		/// </summary>
		protected override UndoableDomainElementReconnectStartAction NewUndoableReconnectStartAction(
			ElementIdentifier linkIdentifier, 
			ElementIdentifier oldStartIdentifier, 
			ElementIdentifier newStartIdentifier, 
			ILabeledElementDomainProject project)
		{
			// Delegates to the full overload with no points.
			return NewUndoableReconnectStartAction(linkIdentifier, oldStartIdentifier, newStartIdentifier, project, null, null);
		}

		protected override UndoableDomainElementReconnectStartAction NewUndoableReconnectStartAction(
		ElementIdentifier linkIdentifier,
		ElementIdentifier oldStartIdentifier,
		ElementIdentifier newStartIdentifier,
		ILabeledElementDomainProject project,
		GeometryPoint? newPoint,
		GeometryPoint? oldPoint)
		{

			// For a lateral, the action carries the customer meter and the element it should be
			// associated with after the start node changes.
			if (linkIdentifier.ElementTypeID == (int)HydraulicDomainElementType.Lateral)
			{
				object newAssociatedElementId;
				int customerMeterId;
				// Passing true makes the helper read the lateral's stop node as the unchanged end.
				GetCustomerMeterAndAssociatedElement(project, linkIdentifier.ID, newStartIdentifier, true, out customerMeterId, out newAssociatedElementId);

				return new UndoableLateralReconnectStartAction(linkIdentifier.ID, GetManager(linkIdentifier.ElementTypeID, project),
																	"HMITopologyStartNodeID", newStartIdentifier.ID, GetManager(newStartIdentifier.ElementTypeID, project),
																	oldStartIdentifier.ID, GetManager(oldStartIdentifier.ElementTypeID, project),
																	ApplicationModel.DomainElementEventChannel, project,
																	customerMeterId, newAssociatedElementId);
			}
			else
			{
				// Other links carry their attached valves and taps, so those can be reattached as
				// part of the reconnect action.
				HmIDCollection isolationValvesAttached = GetIsolationValvesAttachedToPipe(project, linkIdentifier.ID);
				HmIDCollection tapsAttached = GetTapsAttachedToPipe(project, linkIdentifier.ID);
				return new UndoableWaterDomainElementReconnectStartAction(linkIdentifier.ID, GetManager(linkIdentifier.ElementTypeID, project),
																		"HMITopologyStartNodeID", newStartIdentifier.ID, GetManager(newStartIdentifier.ElementTypeID, project),
																		oldStartIdentifier.ID, GetManager(oldStartIdentifier.ElementTypeID, project),
																		ApplicationModel.DomainElementEventChannel, project,
																		isolationValvesAttached, tapsAttached);
			}
		}

		

		/// <summary>
		/// water specific UndoableDomainElementReconnectStopAction that reattaches pipe-type elements to valves from the selection set
		/// </summary>
		protected override UndoableDomainElementReconnectStopAction NewUndoableReconnectStopAction(
			ElementIdentifier linkIdentifier, 
			ElementIdentifier oldStopIdentifier, 
			ElementIdentifier newStopIdentifier, 
			ILabeledElementDomainProject project)
		{
			// Delegates to the full overload with no points.
			return NewUndoableReconnectStopAction(linkIdentifier, oldStopIdentifier, newStopIdentifier, project, null, null);
		}

		protected override UndoableDomainElementReconnectStopAction NewUndoableReconnectStopAction(
			ElementIdentifier linkIdentifier,
			ElementIdentifier oldStopIdentifier,
			ElementIdentifier newStopIdentifier,
			ILabeledElementDomainProject project,
			GeometryPoint? newPoint,
			GeometryPoint? oldPoint)
		{


			if (linkIdentifier.ElementTypeID == (int)HydraulicDomainElementType.Lateral)
			{
				object newAssociatedElementId;
				int customerMeterId;
				// Passing false makes the helper read the lateral's start node as the unchanged
				// end.
				GetCustomerMeterAndAssociatedElement(project, linkIdentifier.ID, newStopIdentifier, false, out customerMeterId, out newAssociatedElementId);

				return new UndoableLateralReconnectStopAction(linkIdentifier.ID, GetManager(linkIdentifier.ElementTypeID, project),
																	"HMITopologyStopNodeID", newStopIdentifier.ID, GetManager(newStopIdentifier.ElementTypeID, project),
																	oldStopIdentifier.ID, GetManager(oldStopIdentifier.ElementTypeID, project),
																	ApplicationModel.DomainElementEventChannel, project,
																	customerMeterId, newAssociatedElementId);
			}
			else
			{

				// As for the start reconnect, the valves and taps on the link travel with the
				// action.
				HmIDCollection isolationValvesAttached = GetIsolationValvesAttachedToPipe(project, linkIdentifier.ID);
				HmIDCollection tapsAttached = GetTapsAttachedToPipe(project,linkIdentifier.ID);
				return new UndoableWaterDomainElementReconnectStopAction(linkIdentifier.ID, GetManager(linkIdentifier.ElementTypeID, project),
					"HMITopologyStopNodeID", newStopIdentifier.ID, GetManager(newStopIdentifier.ElementTypeID, project),
					oldStopIdentifier.ID, GetManager(oldStopIdentifier.ElementTypeID, project),
					ApplicationModel.DomainElementEventChannel,
					project,
					isolationValvesAttached, tapsAttached);
			}
		}
		
		/// <summary>
		/// water specific UndoableDomainElementReverseAction that reattaches pipe-type elements to valves from the selection set
		/// </summary>
		protected override UndoableDomainElementReverseAction NewUndoableReverseAction(
			ElementIdentifier linkIdentifier, 
			ElementIdentifier startIdentifier, 
			ElementIdentifier stopIdentifier, 
			ILabeledElementDomainProject project)
		{
			// The reverse action is given the link's attached valves and taps alongside its end
			// nodes.
			HmIDCollection attachedIVIds = GetIsolationValvesAttachedToPipe(project, linkIdentifier.ID);
			HmIDCollection attachedTapIds = GetTapsAttachedToPipe(project,linkIdentifier.ID);
			return new UndoableWaterDomainElementReverseAction(linkIdentifier.ID, GetManager(linkIdentifier.ElementTypeID, project),
																	"HMITopologyStopNodeID", stopIdentifier.ID, GetManager(stopIdentifier.ElementTypeID, project),
																	startIdentifier.ID, GetManager(startIdentifier.ElementTypeID, project),
																	ApplicationModel.DomainElementEventChannel, project,
																	attachedIVIds, attachedTapIds);
		}

		/// <summary>
		/// Returns null in three cases: the lateral no longer exists, neither of its ends is a
		/// customer, or the customer's associated element already has the wanted value. Callers
		/// must check for null.
		/// </summary>
		protected IUndoableAction NewUndoableCustomerMeterSetAssociatedElementAction(int lateralId, DomainElementEventChannel domainElementEventChannel, IDomainProject project)
		{
			IDomainDataSet ds = project.DomainDataSet;
			if (!ds.Exists(lateralId))
			{
				return null;
			}

			IDomainElementManager lateralManager = ds.DomainElementManager((int) HydraulicDomainElementType.Lateral);
			IField startField = lateralManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
			IField stopField = lateralManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

			int startNodeId = (int)startField.GetValue(lateralId);
			int stopNodeId =(int) stopField.GetValue(lateralId);
			int startNodeType = ds.DomainElementTypeID(startNodeId);
			int stopNodeType = ds.DomainElementTypeID(stopNodeId);
			// Normalizes the ends so that startNodeId is the customer. If the start already is a
			// customer, it is kept as the customer even if the stop is one too.
			if (startNodeType != (int) HydraulicDomainElementType.Customer)
			{
				if (stopNodeType == (int) HydraulicDomainElementType.Customer)
				{
					MathLibrary.Swap(ref startNodeId, ref stopNodeId);
					MathLibrary.Swap(ref startNodeType, ref stopNodeType);
				}
				else
				{
					return null;
				}
			}

			//One has to be customer.
			object newAssocElementId;
			// A tap end associates the customer with the pipe the tap references. Any other end
			// associates the customer with that node itself.
			if (stopNodeType == (int)TopoDomainElementTypeEx.Tap)
			{
				IDomainElementManager tapManager = ds.DomainElementManager((int)TopoDomainElementTypeEx.Tap);
				IField refNodeField = tapManager.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
				//Get Pipe id.
				newAssocElementId = refNodeField.GetValue(stopNodeId);//Pipe element.
			}
			else
			{
				newAssocElementId = stopNodeId;
			}

			//Set Customer Associated element
			IDomainElementManager customerManager = ds.DomainElementManager((int) HydraulicDomainElementType.Customer);
			IEditField fieldAssociatedElement = (IEditField) customerManager.DomainElementField("Demand_AssociatedElement", "Demand");
			object oldAssocElementValue = fieldAssociatedElement.GetValue(startNodeId);

			//Check that we don't do anything except on needed action.
			if (Object.Equals(oldAssocElementValue, newAssocElementId))
			{
				return null;
			}

			//Make them the same.
			return new UndoableCustomerMeterSetAssociatedElementAction(startNodeId, 
																		oldAssocElementValue, newAssocElementId, 
																		fieldAssociatedElement, domainElementEventChannel, project);
		}

		#endregion

		#region very specific

		/// <summary>
		/// Returns false only for spot elevations, isolation valves and plain nodes. Every other
		/// type may morph.
		/// </summary>
		protected bool IsElementTypeAllowedToMorph(int elementType)
		{
			if (elementType == (int)HydraulicDomainElementType.SpotElevation ||
				elementType == (int)TopoDomainElementTypeEx.IsolationValve ||
				elementType == (int)HydraulicDomainElementType.Node
				)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Every customer whose associated element is the old link is set to the first new link.
		/// </summary>
		void ReassignAssociatedElements(int oldLinkID, int newLinkID, int newLInk2ID, 
			CompositeUndoableAction compositeAction, 
			ILabeledElementDomainProject project)
		{
			IDomainElementManager manager = GetManager((int) HydraulicDomainElementType.Customer, project);

			// Skips the query entirely when the project has no customers.
			if (manager.Count > 0)
			{	
				HmIDCollection linkIds = new HmIDCollection();
				linkIds.Add(oldLinkID);
				HmIDCollection customerIDs = GetAttachedCustomerIDs(project, linkIds);
				for(int i=0; i < customerIDs.Count; i++)
				{
					IField field = project.DomainDataSet.FieldManager.DomainElementField("Demand_AssociatedElement", "Demand", "CustomerNode");
					UndoableActionBase action = new UndoableDomainFieldModifiedAction((int)HydraulicDomainElementType.Customer, 
															customerIDs[i], field as IEditField, 
															newLinkID,  
															ApplicationModel.DomainElementEventChannel, 
															project, 
															false);
					action.DoAction(compositeAction);
				}
			}
		}
		
		/// <summary>
		/// Finds customers whose Demand_AssociatedElement matches any of the given link IDs. A null
		/// result from BuildInClauses yields an empty collection.
		/// </summary>
		private HmIDCollection GetAttachedCustomerIDs(ILabeledElementDomainProject project, HmIDCollection linkIds)
		{
			HmIDCollection result = new HmIDCollection();

			string[] inClauses = BuildInClauses("Demand_AssociatedElement", linkIds);
			if (inClauses == null)
				return result;

			ISelectableManager manager = GetManager((int) HydraulicDomainElementType.Customer, project);
			IField field = project.DomainDataSet.FieldManager.DomainElementField("Demand_AssociatedElement", "Demand", "CustomerNode");
		
			// The map ties the field name used in the filter SQL to the actual customer field.
			IDictionary additionalFilterStringToFieldsMap = new Hashtable();
			additionalFilterStringToFieldsMap.Add("Demand_AssociatedElement", field);
			FilterContextCollection filter = new FilterContextCollection();
			filter.AdditionalFilterStringToFieldsMap = additionalFilterStringToFieldsMap;
			// Each clause is run as its own query, and the results are concatenated into one
			// collection.
			for (int i = 0; i < inClauses.Length; i++)
			{
				filter.AdditionalFilterSQL = inClauses[i];
				// The delayed collection is disposed after its IDs are copied into the result.
				using (IHmIDDelayedCollection tempCus = manager.SelectElementIDs(new SortContextCollection(), filter))
				{
					result.AddRange((HmIDCollection)tempCus);
				}
			}
			return result;
		}

		/// <summary>
		/// Moves each valve from the old link to whichever half it lies on. Its stored distance is
		/// measured from the end named by the start-point flag. For example, an old pipe of 100 ft
		/// split at 40 gives halves of 40 and 60. A valve 30 ft from the start goes to the first
		/// half and one 50 ft from the start to the second. A valve 20 ft from the stop end goes to
		/// the second half and one 70 ft from the stop end to the first.
		/// </summary>
		private void ReassignIsolationValves(int oldLinkID, int newLink1ID, int newLink2ID, 
			CompositeUndoableAction acompositeAction, 
			ILabeledElementDomainProject project)
		{
			IDomainElementManager manager = GetManager((int) TopoDomainElementTypeEx.IsolationValve, project);

			if (manager.Count > 0)
			{	
				HmIDCollection linkIds = new HmIDCollection();
				linkIds.Add(oldLinkID);
				HmIDCollection isolationIDs = GetAttachedReferenceNodeIDs(project, (DomainElementType) TopoDomainElementTypeEx.IsolationValve, linkIds);
				
				IDomainElementManager pipeManager = GetPipeManager(project);

				//Now get fields.
				IField distField = manager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", "HmiDataSetGeometry");
				IField startPointField = manager.DomainElementField("HMIGeometryReferenceNodeIsRefStartPoint", "HmiDataSetGeometry");
				IField lenField = pipeManager.DomainElementField("HMIGeometryScaledLength", "HmiDataSetGeometry");

				//Pipe1 only has to have lenField.
				double lenPipe1 = (double) lenField.GetValue(newLink1ID);

				//Now go through all and fix the relevant linkID property.
				for(int i = 0; i < isolationIDs.Count; i++)
				{
					int isolationID = isolationIDs[i];
					
					HmIDCollection IVIDs = new HmIDCollection();
					IVIDs.Add(isolationID);
					//First get old ones.
					double dist = (double) distField.GetValue(isolationID);
					bool isStartPoint = (bool) startPointField.GetValue(isolationID);
					int newRefID = newLink1ID;
					double lenRef = isStartPoint ? lenPipe1 : (double) lenField.GetValue(newLink2ID);
					// A start-referenced valve is compared with the first half's length, and a
					// stop-referenced valve with the second half's length.
					if(dist < lenRef)
					{
						if (isStartPoint)
						{
							newRefID = newLink1ID;
						}
						else
						{
							newRefID = newLink2ID;
						}
					}
					else
					{
						if (isStartPoint)
						{
							newRefID = newLink2ID;
						}
						else
						{
							newRefID = newLink1ID;
						}
					}

					// Each valve gets its own action with a one-element ID collection.
					UndoableActionBase action = new UndoableIsolationValveSetReferencedPipeAction(IVIDs, newRefID, ApplicationModel.DomainElementEventChannel, project);
					action.DoAction(acompositeAction);
				}
			}
		}

		/// <summary>
		/// Wraps the single pipe ID in a collection for the shared reference-node query.
		/// </summary>
		private HmIDCollection GetIsolationValvesAttachedToPipe(ILabeledElementDomainProject project, int pipeID)
		{
			HmIDCollection linkIds = new HmIDCollection();
			linkIds.Add(pipeID);
			return GetAttachedReferenceNodeIDs(project, (DomainElementType) TopoDomainElementTypeEx.IsolationValve, linkIds);
		}

		private HmIDCollection GetTapsAttachedToPipe(ILabeledElementDomainProject project, int pipeID)
		{
			HmIDCollection linkIds = new HmIDCollection();
			linkIds.Add(pipeID);
			return GetAttachedReferenceNodeIDs(project, (DomainElementType) TopoDomainElementTypeEx.Tap, linkIds);
		}


		/// <summary>
		/// Checks the lateral's unchanged end first, then the new node. Either end can supply the
		/// customer meter ID or the associated element, and the new node's value wins when both do.
		/// For example, customer C at the start and junction J at the stop, with the start
		/// reconnected to customer C2, give meter C2 and associated element J.
		/// </summary>
		private void GetCustomerMeterAndAssociatedElement(ILabeledElementDomainProject project, int lateralId, ElementIdentifier changedNodeIdentifier, bool isStartNode, out int customerMeterId, out object newAssociatedElementId)
		{
			bool found = false;
			customerMeterId = 0;
			newAssociatedElementId = null;

			//First get info about the lateral in question.
			IDomainElementManager lateralMgr = GetManager((int) HydraulicDomainElementType.Lateral, project);
			// When the start node is the one changing, the opposite end is the stop node, and the
			// reverse when the stop node changes.
			string nodeFieldName = (isStartNode)? "HMITopologyStopNodeID" : "HMITopologyStartNodeID";
			IField field = lateralMgr.DomainElementField(nodeFieldName, "HMIDataSetTopology");
			int oppositeNodeId = (int) field.GetValue(lateralId);
			int oppositeNodeType = lateralMgr.DomainDataSet.DomainElementTypeID(oppositeNodeId);
			switch (oppositeNodeType)
			{
				case (int) TopoDomainElementTypeEx.Tap:
					{
						IDomainElementManager manager = GetManager((int) TopoDomainElementTypeEx.Tap, project);
						IField refNodeField = manager.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
						//Get Pipe id.
						newAssociatedElementId = refNodeField.GetValue(oppositeNodeId);//Pipe element.
						found = true;
						break;
					}
				case (int) HydraulicDomainElementType.Customer:
					customerMeterId = oppositeNodeId;
					break;
				case (int) HydraulicDomainElementType.Hydrant:
				case (int) HydraulicDomainElementType.Junction:
					newAssociatedElementId = oppositeNodeId;
					found = true;
					break;
				default:
					break;
			}

			//Other end is the node attached.
			switch (changedNodeIdentifier.ElementTypeID)
			{
				case (int) TopoDomainElementTypeEx.Tap:
					{
						IDomainElementManager manager = GetManager((int) TopoDomainElementTypeEx.Tap, project);
						IField refNodeField = manager.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
						//Get Pipe id.
						newAssociatedElementId = refNodeField.GetValue(changedNodeIdentifier.ID);//Pipe element.
						found = true;
						break;
					}
				case (int) HydraulicDomainElementType.Customer:
					customerMeterId = changedNodeIdentifier.ID;
					break;
				case (int) HydraulicDomainElementType.Hydrant:
				case (int) HydraulicDomainElementType.Junction:
					newAssociatedElementId = changedNodeIdentifier.ID;
					found = true;
					break;
				default:
					break;
			}

			//Nothing in non-connectable case.
			if (!found)
			{
				// If no tap, hydrant or junction was found at either end, the meter ID is cleared
				// to 0. The associated element may then remain null.
				customerMeterId = 0;
			}
		}

		#endregion

		#region Attach
		/// <summary>
		/// Returns the node's ID, or 0 when the user cancels. didAttach is true only when the node
		/// is actually inserted into the link. A prompt is shown only for a new node (ID 0) when a
		/// handler is given. Otherwise the attach goes ahead directly.
		/// </summary>
		private int AttachToLinkCore(ElementIdentifier nodeIdentifier, GeometryPoint worldPoint, ElementIdentifier linkIdentifier, IStoredResponseMessageQuestionHandler messageHandler, ILabeledElementDomainProject project, out bool didAttach)
		{
			didAttach = false;
			//Get link label.
			IDomainElementManager manager = GetManager(linkIdentifier.ElementTypeID, project);
			string label = manager.Element(linkIdentifier.ID).Label;

			//If we have no elementId, we should ask if we want to create a node here. This will also supply a node if possibly needed.
			if (nodeIdentifier.ID == 0 && messageHandler != null)
			{
				string message = TextManager.Current["promptAttachLink", manager.DomainElementType().Label, linkIdentifier.ID.ToString(CultureInfo.InvariantCulture), label];
				string messageBoxTitle = TextManager.Current["attachLink"];
				
				// For a lateral, a stored-response box is shown. No returns 0, and any other
				// answer creates a free node that is not attached to the lateral.
				if (linkIdentifier.ElementTypeID == (int) HydraulicDomainElementType.Lateral)
				{
					if (MessageBoxLibrary.ShowStoredResponseMessageBox(PromptKey.LayoutTapsWithoutAttachingToInvalidLinks, DialogResult.Yes, null, TextManager.Current["LayoutTapsWithoutAttachingToInvalidLinks_Prompt"],
						messageBoxTitle) == DialogResult.No)
					{
						return 0;
					}
					return CreateNodeCore(nodeIdentifier.ElementTypeID, worldPoint, project, project.UndoManager, ApplicationModel.DomainElementEventChannel);
				}

				//Query user.
				MessageHandlerResult result = messageHandler.ShowQuestion(PromptKey.AttachLink, MessageHandlerResult.Yes, 
					  message, messageBoxTitle, false);
				// Cancel aborts and No creates a free node. Any other answer falls through to the
				// attach.
				if (result == MessageHandlerResult.Cancel)
				{
					return 0;
				}
				if (result == MessageHandlerResult.No)
				{
					return CreateNodeCore(nodeIdentifier.ElementTypeID, worldPoint, project);						
				}
			}
			didAttach = true;
			IDomainElementManager nodeManager = GetManager(nodeIdentifier.ElementTypeID, project);
			string labelM = TextManager.Current["actionAttachLink", manager.DomainElementType().Label,
				linkIdentifier.ID.ToString(CultureInfo.InvariantCulture), label];
			CompositeUndoableAction cmpAction = project.UndoManager.NewCompositeUndoableAction(labelM);

			// An existing node keeps its ID. Only ID 0 creates a new node at the given point,
			// inside the same composite.
			int nodeID = nodeIdentifier.ID;
			//ONly create a node if the nodeId is 0.
			if (nodeID == 0)
			{
				UndoableActionBase actionTable = new UndoableDomainElementAddNodeAction(nodeIdentifier.ElementTypeID, nodeManager, ApplicationModel.DomainElementEventChannel, project, NextElementLabel(nodeIdentifier.ElementTypeID, project), worldPoint);
				actionTable.DoAction(cmpAction);
				//Get id of element we just created.
				nodeID = ((UndoableDomainElementAddNodeAction) actionTable).ElementId;
			}

			//Update the geometry.
			IGeometryPolylineField geomField = (IGeometryPolylineField) manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
			// The polyline is read in feet, the same unit AttachToLink uses when it reads a
			// valve's stored point.
			geomField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			GeometryPoint[] pipeUnscaledPoints = geomField.GetPoints(linkIdentifier.ID);
			int index;
			// index is the first vertex of the segment nearest the point, and the new point is
			// inserted right after it. For example, with P0, P1, P2 and the nearest segment P1–P2,
			// index is 1 and the result is P0, P1, new, P2. The first copy takes 2 points, and the
			// second copies the remaining 4 - 3 = 1 point.
			MathLibrary.CalculatePolylineClosestSegment(pipeUnscaledPoints, worldPoint, out index);

			//Now insert into the geometry at the right index.

			//Assumes geomField.GetPoints returns a new object.
			GeometryPoint[] points = new GeometryPoint[pipeUnscaledPoints.Length + 1];
			//Copy the part before a new one.
			Array.Copy(pipeUnscaledPoints, 0, points, 0, index + 1);
			//Put the new one in place.
			points[index + 1] = worldPoint;
			//Copy the remaining.
			Array.Copy(pipeUnscaledPoints, index + 1, points, index + 2, points.Length - (index + 2));
			
			//Create an action - using undoable update link geometry action so that we can have various callback occurences.
			UndoableActionBase actionGeometry = new UndoableDomainElementUpdateLinkGeometryAction(linkIdentifier.ElementTypeID, linkIdentifier.ID, manager, ApplicationModel.DomainElementEventChannel, project, points);
			actionGeometry.DoAction(cmpAction);

			//Now we set the linkId of the node to have a reference to the pipe.
			if (nodeIdentifier.ElementTypeID == (int)TopoDomainElementTypeEx.IsolationValve)
			{
				HmIDCollection ids = new HmIDCollection(1);
				ids.Add(nodeID);
				actionGeometry = new UndoableIsolationValveSetReferencedPipeAction(ids, linkIdentifier.ID, ApplicationModel.DomainElementEventChannel, project);
			}
			else
			{
				HmIDCollection ids = new HmIDCollection(1);
				ids.Add(nodeID);
				actionGeometry = new UndoableTapSetReferencedPipeAction(ids, linkIdentifier.ID, ApplicationModel.DomainElementEventChannel, project);
			}
			actionGeometry.DoAction(cmpAction);
			// Node creation, geometry update and reference are registered as one undoable step.
			project.UndoManager.AddAction(cmpAction);
			return nodeID;
		}

		#endregion
	}

}
