/*
 * Backs a docking panel that lists system head curves. It owns a list-view editor model that is
 * created on first access and disposed with this object. It builds property-grid and single-curve
 * editor models from the list's current element, and it finds a pump in the drawing selection. The
 * feature manager from the constructor is used both to read the selection and to create the editor
 * form model. Project open, change and close events are accepted and ignored.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using System.Windows;
using Syrofen.Water.Forms.Application.Components.Curves;

namespace Syrofen.Water.Forms.Application.Components.Curves {
	public class SystemHeadCurveElementDockingControlModel : SyrofenDockingUserControlModel {
		private SystemHeadCurveElementListViewEditorModel m_listViewModelSystemHeadCurve;
		private IFeatureManager m_featureManager;

		public SystemHeadCurveElementDockingControlModel(IDomainApplicationModel domainApplicationModel, IFeatureManager featureManager)
				: base("SystemHeadCurveElementDockingControlModel", domainApplicationModel) {
			m_featureManager = featureManager;
		}
      /// <summary>
		/// Opens the BE help topic.
		/// </summary>
		public void OpenBeSearch() {
			this.ApplicationModel.GetActionFactory<ActionFactory>().GetOpenBeHelpTopicAction(BeHelpTopicType.SystemHeadCurves).Execute();
		}
		/// <summary>
		/// Returns null unless the list has a current row (Position above -1) and a current
		/// element; otherwise it builds a new property-grid model over that element on each call.
		/// </summary>
		public override Syrofen.Framework.Adapting.IPropertyGridEditorModel GetActiveSelectionEditorModel() {
			if (SystemHeadCurveListViewModel.Position > -1 && SystemHeadCurveListViewModel.CurrentElement != null) {
				return new SystemHeadCurveSingleElementPropertyGridEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, SystemHeadCurveListViewModel.CurrentElement, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, DomainApplicationModel.ProjectManager.CurrentProject);
			}
			return null;
		}

		public override void HandleProjectOpened(ProjectEventArgs e) { }
		public override void HandleProjectChanged(ProjectEventArgs e) { }
		public override void HandleProjectClosed(ProjectEventArgs e) { }

		public override void Dispose() {
			if (m_listViewModelSystemHeadCurve != null) {
				m_listViewModelSystemHeadCurve.Dispose();
			}
			// Nulling the field after disposing means a later read of SystemHeadCurveListViewModel
			// creates a new list model instead of returning the disposed one.
			m_listViewModelSystemHeadCurve = null;
			base.Dispose();
		}


		public virtual SystemHeadCurveSingleElementEditorFormModel NewSystemHeadCurveSingleElementEditorFormModel() {
			return new SystemHeadCurveSingleElementEditorFormModel(base.ApplicationModel, SystemHeadCurveListViewModel.CurrentElement, FeatureManager);
		}

		/// <summary>
		/// Returns the ID of the first pump in the drawing selection, or 0 when nothing is selected
		/// or no pump is among the selection. Two progress tasks are registered up front: reading
		/// the selection, then scanning it. Done runs in the finally on every path, including the
		/// early returns. Example: a selection of a junction, then pumps 40 and 41, returns 40
		/// after one step.
		/// </summary>
		public int GetSelectedPumpId(IProgressIndicator progressIndicator) {

			progressIndicator.AddTask(TextManager.Current["SHC_RetrievingSelectedElements"]);
			progressIndicator.AddTask(TextManager.Current["SHC_GettingFirstPump"]);

			progressIndicator.IncrementTask();
			progressIndicator.BeginTask(1);

			ElementIdentifier[] selectedElements;

			FeatureManager.GetSelectedElementIdentifiers((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, out selectedElements);

			progressIndicator.EndTask();
			progressIndicator.IncrementTask();

			try {
				if (selectedElements.Length > 0) {
					int pumpType = (int)WaterDomainElementType.Pump;
					// A lone pump is returned at once without starting the per-element scan task.
					if (selectedElements.Length == 1 && selectedElements[0].ElementTypeID == pumpType) {
						return selectedElements[0].ID;
					}

					progressIndicator.BeginTask(selectedElements.Length);

					for (int i = 0; i < selectedElements.Length; i++) {
						DomainElementType elementType = (DomainElementType)selectedElements[i].ElementTypeID;
						if (elementType == WaterDomainElementType.Pump) {
							return (selectedElements[i].ID);
						}
						progressIndicator.IncrementStep();
					}
					progressIndicator.EndTask();
				}
			} finally {
				progressIndicator.Done();
			}
			return 0;
		}

		public bool IsOpen {
			get { return DomainApplicationModel.ProjectManager.CurrentProject != null && DomainApplicationModel.ProjectManager.CurrentProject.IsOpen; }
		}

		public Object OwnerWindow {
			get { 
				return base.ApplicationModel.UserInterface.OwnerWindow; 
			}
		}

		public SystemHeadCurveElementListViewEditorModel SystemHeadCurveListViewModel {
			get {
				if (m_listViewModelSystemHeadCurve == null) {
					m_listViewModelSystemHeadCurve = new SystemHeadCurveElementListViewEditorModel(DomainApplicationModel.ProjectManager);
				}
				return m_listViewModelSystemHeadCurve;
			}
		}

		protected IFeatureManager FeatureManager {
			get { return m_featureManager; }
		}
		
	}
}
