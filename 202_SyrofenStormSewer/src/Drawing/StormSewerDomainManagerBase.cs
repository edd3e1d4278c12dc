/*
 * Extends the domain manager for storm sewer models with two behaviours: creating a node that
 * records a pond reference, and, before nodes are merged, repointing elements that still refer to
 * the nodes being merged away. CreateNodeAttachedToPond bundles node creation and the pond field
 * write into one composite undo step. BeforeMergeNodesBasic runs the base merge preparation and
 * then, for certain node types, calls the two private redirect methods. Both follow one pattern:
 * check that the data set supports the element type, alternative and field; for each merged node
 * and each alternative, filter the referring elements and keep those with a local value; then
 * rewrite their reference to the surviving node inside the caller's composite undo action.
 */
using System;
using System.Collections.Generic;

using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;

using DomainFieldNames = Syrofen.StormSewer.Support.Constants.DomainFieldNames;

namespace Syrofen.StormSewer.Drawing
{
	/// <summary>
	/// Abstract, so a concrete storm sewer domain manager must derive from it; it holds no state of
	/// its own and reads the project through CurrentProject from the base.
	/// </summary>
	public abstract class StormSewerDomainManagerBase : DomainManagerBase
	{
		public StormSewerDomainManagerBase(IDomainApplicationModel applicationModel)
			:
			base(applicationModel)
		{
		}

		/// <summary>
		/// Returns the ID of the new node; a pondElementId of zero creates a plain node with no
		/// pond reference written.
		/// </summary>
		public int CreateNodeAttachedToPond(int elementTypeID, int pondElementId, GeometryPoint point, ILabeledElementDomainProject project)
		{
			// Collects every change made here so that one undo reverses both the node creation and
			// the pond assignment.
			CompositeUndoableAction undoCompositeAction = project.UndoManager.NewCompositeUndoableAction(null);

			// The node is created first because its ID is needed to address the field written
			// below.
			int ret = CreateNode(elementTypeID, point, project, undoCompositeAction);

			if (pondElementId != 0)
			{
				IDomainProject domainProject = project;
				// Looks up the upstream pond field on the new node's own element type, in the
				// Physical alternative.
				IField pondFiled = domainProject.DomainDataSet.DomainElementManager(elementTypeID).DomainElementField(DomainFieldNames.PhysicalModuleFields.PHYSICAL_UPSTREAM_POND_ID, "Physical");

				IDomainApplicationModel applicationModel = (IDomainApplicationModel)domainProject.ProjectManager.ApplicationModel;
				// Sets that field on the new node to pondElementId; DoAction applies the change
				// and records it in the composite.
				UndoableDomainFieldModifiedAction fieldModifyUndoAction = new UndoableDomainFieldModifiedAction(elementTypeID, ret, (IEditField)pondFiled, pondElementId, applicationModel.DomainElementEventChannel, domainProject);

				fieldModifyUndoAction.DoAction(undoCompositeAction);
			}
			// Registered only after all steps, so the composite already holds the full set of
			// changes when the undo manager takes it.
			project.UndoManager.AddAction(undoCompositeAction);

			return ret;
		}

		protected override void BeforeMergeNodesBasic(ElementIdentifier nodeIdentifier, ElementIdentifierCollection nodeIdentifiersToMerge, IMessageQuestionHandler messageHandler, ILabeledElementDomainProject project, CompositeUndoableAction acompositeAction, System.Collections.Generic.IDictionary<int, HmIDCollection> elementTypeIdToElementIdsToRemove)
		{
			// Base preparation runs first; the redirects then add their changes to the same
			// composite action.
			base.BeforeMergeNodesBasic(nodeIdentifier, nodeIdentifiersToMerge, messageHandler, project, acompositeAction, elementTypeIdToElementIdsToRemove);
			switch (nodeIdentifier.ElementTypeID)
			{
				// Only these node type IDs get the redirects; any other type falls to default, and
				// only the base work runs.
				case 1:
				case 2:
				case (int)DomainElementType.OutfallElementManager:
				case 9:
				case 800:
					RedirectCatchmentOutFlowNodes(nodeIdentifier, nodeIdentifiersToMerge, project, acompositeAction);
					RedirectOutfallBoundaryElement(nodeIdentifier, nodeIdentifiersToMerge, project, acompositeAction);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Reads the link's topology start-node field and compares it with newNodeID, so it returns
		/// false when the node is at the link's other end.
		/// </summary>
		protected bool IsStartNode(int linkElementTypeID, int newLink1ID, int newNodeID)
		{
			IDomainElementManager elementOneManager = this.CurrentProject.DomainDataSet.DomainElementManager(linkElementTypeID);
			IField startNodeField = elementOneManager.DomainElementField(ModelingDateSetConstants.FieldName.HMITopologyStartNodeID, ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
			return ((int)startNodeField.GetValue(newLink1ID) == newNodeID);
		}

		#region PrivateMethods

		/// <summary>
		/// Redirect the boundary element which is assigned to the connections of current module  
		/// </summary>
		private void RedirectOutfallBoundaryElement(ElementIdentifier nodeIdentifier, ElementIdentifierCollection nodeIdentifiersToMerge, ILabeledElementDomainProject project, CompositeUndoableAction acompositeAction)
		{
			IDomainDataSetType ddsType = project.DomainDataSet.DomainDataSetType();

			// Each guard returns early without changes when the data set type lacks the outfall
			// type, the boundary condition alternative, or that alternative's boundary element
			// field.
			if (!ddsType.DomainElementTypeExists((int)DomainElementType.OutfallElementManager))
			{
				return;
			}

			if (!ddsType.AlternativeTypeExists((int)AlternativeType.BoundaryConditionAlternative))
			{
				return;
			}

			if (!ddsType.AlternativeType((int)AlternativeType.BoundaryConditionAlternative).FieldTypeExists(DomainFieldNames.DomainAlternativeFieldNames.BOUNDARY_ELEMENT_TYPE_ELEMENT_ID))
			{
				return;
			}
			// The three fields are fetched once and are pointed at each alternative in turn inside
			// the loop through ActiveAlternativeID.
			IField boundaryTypeField = project.DomainDataSet.FieldManager.AlternativeField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementType.OutfallElementManager, 0);
			IField boundaryTypeIDField = project.DomainDataSet.FieldManager.AlternativeField(DomainFieldNames.DomainAlternativeFieldNames.BOUNDARY_ELEMENT_TYPE_ELEMENT_ID, (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementType.OutfallElementManager, 0);
			IField isLocal = project.DomainDataSet.FieldManager.AlternativeField(DomainFieldNames.BaseElementField.IS_LOCAL, (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementType.OutfallElementManager, 0);
			IDomainElementManager boundaryElementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
			
			HmIDCollection alternativeIDs = project.DomainDataSet.AlternativeManager((int)AlternativeType.BoundaryConditionAlternative).ElementIDs();
			FilterContextCollection filterContext = new FilterContextCollection();

			// Filter order matters: index 0 is the boundary type test against 4, and index 1 is
			// the referenced element ID, whose starting value of 0 is replaced for each merged
			// node below.
			filterContext.Add(boundaryTypeField, ComparisonOperator.EqualTo, 4);
			filterContext.Add(boundaryTypeIDField, ComparisonOperator.EqualTo, 0);

			foreach (ElementIdentifier nodeToMerge in nodeIdentifiersToMerge)
			{
				// For example, when nodes 12 and 15 are merged into node 7, this pass selects
				// outfalls that refer to 12 and the next pass those that refer to 15; both sets
				// end up referring to 7.
				filterContext[1].Value = nodeToMerge.ID;

				foreach (int alternativeID in alternativeIDs)
				{
					((IAlternativeField)boundaryTypeField).ActiveAlternativeID = alternativeID;
					((IAlternativeField)boundaryTypeIDField).ActiveAlternativeID = alternativeID;
					((IAlternativeField)isLocal).ActiveAlternativeID = alternativeID;
					
					// The fields read below and the filter conditions must name the same
					// alternative, or the selection and the IsLocal test would read different
					// alternatives.
					filterContext[0].AlternativeID = alternativeID;
					filterContext[1].AlternativeID = alternativeID;

					// The using block disposes the delayed ID collection once its IDs have been
					// copied out.
					using (IHmIDDelayedCollection boundaryIdsForAlternativeCollection = boundaryElementManager.SelectElementIDs(new SortContextCollection(), filterContext))
					{
						HmIDCollection localElementIds = new HmIDCollection(boundaryIdsForAlternativeCollection.Count);
						for (int i = 0; i < boundaryIdsForAlternativeCollection.Count; i++)
						{
							int elementId = boundaryIdsForAlternativeCollection[i];
							// Only elements whose value is local in this alternative are
							// rewritten; the others are left as they are.
							if ((bool)isLocal.GetValue(elementId))
							{
								localElementIds.Add(elementId);
							}
						}
						
						// No action is created when no element qualifies, so the composite gets no
						// empty entries.
						if (localElementIds.Count > 0)
						{
							// Writes nodeIdentifier.ID into the boundary element field of every
							// collected outfall, for this alternative only, and records the change
							// in the caller's composite.
							UndoableBatchReferencedFieldModifyAction undoableAction = new UndoableBatchReferencedFieldModifyAction(localElementIds,
															  boundaryElementManager, nodeIdentifier.ID, (IAlternativeField)boundaryTypeIDField,
															  alternativeID, ((IDomainApplicationModel)CurrentProject.ProjectManager.ApplicationModel).DomainElementEventChannel, CurrentProject);
							undoableAction.DoAction(acompositeAction);
						}
					}
				}
			}
		}

		/// <summary>
		/// Redirect the catchment Outflow node to current hydraulic node
		/// Redirect catchment if it is supported
		/// </summary>
		private void RedirectCatchmentOutFlowNodes(ElementIdentifier nodeIdentifier, ElementIdentifierCollection nodeIdentifiersToMerge, ILabeledElementDomainProject project, CompositeUndoableAction acompositeAction)
		{
			IDomainDataSetType ddsType = project.DomainDataSet.DomainDataSetType();

			// Same guard pattern as the outfall redirect, here for catchments, the hydrologic
			// alternative and its outflow node field.
			if (!ddsType.DomainElementTypeExists((int)DomainElementType.CatchmentElementManager))
			{
				return;
			}

			if (!ddsType.AlternativeTypeExists((int)AlternativeType.HydrologicAlternative))
			{
				return;
			}

			if (!ddsType.AlternativeType((int)AlternativeType.HydrologicAlternative).FieldTypeExists(DomainFieldNames.DomainAlternativeFieldNames.OUTFLOW_NODE))
			{
				return;
			}
			IField catchmentOutflowNodeIDField = project.DomainDataSet.FieldManager.AlternativeField(DomainFieldNames.DomainAlternativeFieldNames.OUTFLOW_NODE, (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, 0);
			IField isLocal = project.DomainDataSet.FieldManager.AlternativeField(DomainFieldNames.BaseElementField.IS_LOCAL, (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, 0);
			IDomainElementManager runoffAreaElementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
			
			HmIDCollection alternativeIDs = project.DomainDataSet.AlternativeManager((int)AlternativeType.HydrologicAlternative).ElementIDs();
			FilterContextCollection filterContext = new FilterContextCollection();

			// A single filter on the outflow node field; its starting value of 0 is overwritten
			// for each merged node.
			filterContext.Add(catchmentOutflowNodeIDField, ComparisonOperator.EqualTo, 0);

			foreach (ElementIdentifier nodeToMerge in nodeIdentifiersToMerge)
			{
				filterContext[0].Value = nodeToMerge.ID;

				foreach (int alternativeID in alternativeIDs)
				{
					((IAlternativeField)catchmentOutflowNodeIDField).ActiveAlternativeID = alternativeID;
					((IAlternativeField)isLocal).ActiveAlternativeID = alternativeID;
					
					// Keeps the filter on the same alternative as the fields, so the selection and
					// the IsLocal check agree.
					filterContext[0].AlternativeID = alternativeID;

					using (IHmIDDelayedCollection runoffIdsForAlternativeCollection = runoffAreaElementManager.SelectElementIDs(new SortContextCollection(), filterContext))
					{
						HmIDCollection localElementIds = new HmIDCollection(runoffIdsForAlternativeCollection.Count);
						for (int i = 0; i < runoffIdsForAlternativeCollection.Count; i++)
						{
							int elementId = runoffIdsForAlternativeCollection[i];
							// As with outfalls, only catchments with a local value in this
							// alternative are repointed.
							if ((bool)isLocal.GetValue(elementId))
							{
								localElementIds.Add(elementId);
							}
						}

						if (localElementIds.Count > 0)
						{
							// Repoints the outflow node of the collected catchments to the
							// surviving node, for this alternative only.
							UndoableBatchReferencedFieldModifyAction undoableAction = new UndoableBatchReferencedFieldModifyAction(localElementIds,
																runoffAreaElementManager, nodeIdentifier.ID, (IAlternativeField)catchmentOutflowNodeIDField,
																alternativeID, ((IDomainApplicationModel)CurrentProject.ProjectManager.ApplicationModel).DomainElementEventChannel, CurrentProject);

							undoableAction.DoAction(acompositeAction);
						}
					}
				}
			}
		}
		#endregion
	}
}
