/*
 * For each selected element of a point-like type, the current geometry point is written back
 * through StormSewerUndoableNodeGeometryModifyAction, with all writes grouped as one undo step.
 * This runs only when the project has an active DTM. An animation is shown while the elements are
 * processed.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Domain;
using Syrofen.StormSewerProduct.EditorModel.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Mapping.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
	public class BatchUpdateDTMGroundEleationAction : ActionBase<bool, IQueryGraphicalApplicationState>
	{
		public BatchUpdateDTMGroundEleationAction(IQueryGraphicalApplicationState queryApplicationState)
			: base("BatchUpdateDTMGroundElevation", queryApplicationState)
		{ }

		/// <summary>
		/// Returns false when there is no active DTM or nothing is selected, and true once the
		/// composite action has been added to the undo manager.
		/// </summary>
		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IDomainApplicationModel domainApplicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
			StormSewerProductProject domainProject = queryApplicationState.QueryCurrentProject<StormSewerProductProject>();

			DTMSettingElementManager dtmSettingElementManager = domainProject.DTMSettingElementManager;
			DTMSettingElement activeDTM = dtmSettingElementManager.GetActiveDTM();
			
			if (activeDTM != null)
			{
				//make sure something is selected:
				IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
				ElementIdentifier[] selectedElementIdList=null;
				featureManager.GetSelectedElementIdentifiers(domainProject,out selectedElementIdList);
				// The warning path returns before the animation starts, so nothing needs stopping
				// there.
				if (selectedElementIdList.Length==0)
				{
					//nothing is selected, so show message and return:
					MessageBoxLibrary.ShowWarning(domainApplicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window,
					TextManager.Current["dtmNoElementsSelectedForUpdate"],
					domainApplicationModel.Description.Label);
					return false;
				}
				// StopAnimation is in the finally block, so the animation ends even if an element
				// action throws.
				AnimationFormManager.Current.StartAnimation(TextManager.Current["dtmUpdatingGE"], domainApplicationModel.UserInterface.OwnerWindow);

				try
				{
					// Each element's action adds itself to this composite. The composite is handed
					// to the undo manager once after the loop, so the whole batch undoes as a
					// single step. If the loop throws, the composite is never added.
					CompositeUndoableAction compositeUndoableAction = domainProject.UndoManager.NewCompositeUndoableAction(TextManager.Current["batchUpdateDTMGroundElevation"]);

					foreach (ElementIdentifier element in selectedElementIdList)
					{
						if (ElementTypeSupportsGroundElevation(domainProject.DomainDataSet, element.ElementTypeID))
						{
							IDomainElementManager domainElementManager = domainProject.DomainDataSet.DomainElementManager(element.ElementTypeID);
							IGeometryPointField geometryField = domainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry") as IGeometryPointField;

							// The element's current point is passed as the geometry to apply, so
							// the element does not move. Any other change is made inside the
							// modify action.
							StormSewerUndoableNodeGeometryModifyAction nodeGeometryModifyAction = new StormSewerUndoableNodeGeometryModifyAction(geometryField, element.ElementTypeID, element.ID, geometryField.GetPoint(element.ID), domainApplicationModel.DomainElementEventChannel, domainProject, domainProject.DomainDataSet);
							nodeGeometryModifyAction.DoAction(compositeUndoableAction);
						}
					}

					domainProject.UndoManager.AddAction(compositeUndoableAction);
					return true;
				}
				finally
				{
					AnimationFormManager.Current.StopAnimation();
				}


			}


			return false;
		}

		/// <summary>
		/// Only point and label-annotation shape types qualify, and manholes and microstructures
		/// are excluded even though they pass the shape test. For example, a manhole returns false,
		/// and any link-shaped type returns false.
		/// </summary>
		private bool ElementTypeSupportsGroundElevation(IDomainDataSet domainDataSet, int elementTypeID)
		{
			IDomainElementManager domainElementManager = domainDataSet.DomainElementManager(elementTypeID);
			if (domainElementManager.DomainElementType().DomainElementShapeType() == DomainElementShapeType.Point ||
				domainElementManager.DomainElementType().DomainElementShapeType() == DomainElementShapeType.LabelAnnotation)
			{
				DomainElementType elementType = (DomainElementType)elementTypeID;
				if (elementType == DomainElementType.ManholeElementManager || elementType == DomainElementType.MicroStructure)
					return false;

				return true;
			}
			return false;
		}
	}
}
