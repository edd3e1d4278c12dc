/*
 * Drives the list view of energy pricing elements, opens a graph of the selected pricing element,
 * and opens a graph viewer over its price curve. The base class builds the list editor model
 * through GetListViewEditorModel, and the typed property casts it back. The graph's time extent
 * comes from a delegate passed to the constructor, evaluated for the current project's data set
 * and a scenario id. Library, synchronization and report overrides are empty or return null or
 * false.
 */
#region Namespaces

#region Fremont namespaces

using Syrofen.Domain;
using Syrofen.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Collections.Components;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Water.Forms.Support.Components;

#endregion

#region .NET namespaces

using System;
using System.Windows.Forms;
using System.ComponentModel;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Water.Forms.Application;
using Syrofen.Reporting;
using Syrofen.Support.Support;

#endregion

#endregion

namespace Syrofen.Water.Forms.Application.Components
{
	public class EnergyPricingListViewControlModel : SupportElementListViewControlModelBase
	{
		/// <summary>
		/// Supplied by the creator; its result is the value GetLargestTimeStep returns, given the
		/// domain data set and a scenario id.
		/// </summary>
		private Func<IDomainDataSet, int, double> _CalculateSimulationDurationForScenario;

		public EnergyPricingListViewControlModel(IApplicationModel aapplicationmodel, Func<IDomainDataSet, int, double> computeDurationFunction) :
			base("EnergyPricingListViewControlModel", aapplicationmodel)
		{
			_CalculateSimulationDurationForScenario = computeDurationFunction;
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public IGraphModel NewEnergyPricingGraphModel(int position, int scenarioId)
		{
			// Graphs the pricing element whose id the list editor model reports, over the extent
			// returned by GetLargestTimeStep for the given scenario.
			return new	EnergyPricingGraphModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
				((WaterProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).EnergyPricingElementManager, EnergyPricingListViewEditorModel.ElementId, GetLargestTimeStep(scenarioId));
		}

		public Syrofen.Water.Forms.EditorModel.Components.EnergyPricingListViewEditorModel EnergyPricingListViewEditorModel
		{
			get
			{
				// The cast holds because GetListViewEditorModel creates this type; an override
				// returning another type would make it throw InvalidCastException.
				return (Syrofen.Water.Forms.EditorModel.Components.EnergyPricingListViewEditorModel)ListViewEditorModel;
			}
		}

		public string GraphTitle
		{
			get
			{
				// The title text is formatted with the label of the row at the list's current
				// position.
				return Syrofen.Support.Support.TextManager.Current["EnergyPricing", ListViewEditorModel.GetRowLabelAt(ListViewEditorModel.Position)];
			}
		}

		#region Unsupported Methods ---------------------------------------------

		/// <summary>
		/// Everything in this region does nothing or returns null or false, so callers must handle
		/// null image lists and references.
		/// </summary>
		public override void BrowseEngineeringLibrary()
		{
		}

		public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
		{
		}

		public override ImageList GetSynchronizationImageList(IContainer components)
		{
			return null;
		}

		public override void ImportFromLibrary(IEngineeringReference alibraryreference)
		{
		}

		public override bool IsSupportElementConnected
		{
			get
			{
				return false;
			}
		}

		public override IEngineeringReference SelectEngineeringReference()
		{
			return null;
		}

		public override void ShowDetailedReport(int aintPosition)
		{
		}

		public override void ShowGraph(int aintPosition, object[] aobjectData)
		{
		}

		public override void SynchronizeFromLibrary()
		{
		}

		public override void SynchronizeToLibrary()
		{
		}

		public override void ConnectToLibrary(IEngineeringReference alibraryreference)
		{
		}

		public override IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
		{
			return null;
		}
		#endregion ------------------------------------------------------------------

		#region EngineeringLibrary support

		public override string[] StandardEngineeringLibraryTypes
		{
			get
			{
				return null;
			}
		}

		public override IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
		{
			return null;
		}

		public override object[] SelectEngineeringLibrary()
		{
			return null;
		}

		#endregion

		#region ReportsAndGraphs

		public double GetLargestTimeStep(int scenarioId)
		{
			IDomainDataSet domainDataSet = ((IDomainProject)((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject).DomainDataSet;
			// Resolves the data set of the current project at call time, then returns whatever the
			// injected delegate computes for it and the scenario id.
			return _CalculateSimulationDurationForScenario(domainDataSet, scenarioId);
		}

		protected override SyrofenFormModel NewReportFormModel()
		{
			return null;
		}

		protected override SyrofenFormModel NewReportFormModel(int aintElementId)
		{
			return null;
		}

		protected override Syrofen.Framework.Application.SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, Syrofen.Framework.Adapting.IDomainElementEditorModel aeditormodelDomain)
		{
            // Looks up the EnergyPriceCurve field of the edited element; its Value is cast to the
            // curve's table editor model, and the viewer graphs that table.
            Syrofen.Framework.Adapting.CollectionDomainFieldDefinition collectionFieldDefinition = (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)aeditormodelDomain.FieldDefinitionNamed("EnergyPriceCurve");
			CollectionElementTableEditorModelBase energyPricingCurveEditorModel = (CollectionElementTableEditorModelBase)collectionFieldDefinition.Value;

			GenericGraphViewerFormModel graphViewerFormModel = new GenericGraphViewerFormModel(
				this.Name, astringLabel, energyPricingCurveEditorModel);
			return graphViewerFormModel;
		}

		#endregion ----------------------------------------------------------------

        protected override IListViewEditorModel GetListViewEditorModel()
		{
			// Built from the current project's energy pricing manager, numeric presentation
			// manager, support element event channel and undo manager; the project itself is
			// passed as IDomainProject.
			return new Syrofen.Water.Forms.EditorModel.Components.EnergyPricingListViewEditorModel(
				((WaterProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).EnergyPricingElementManager,
				DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
				DomainApplicationModel.SupportElementEventChannel,
				DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
				(IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject
				);
		}
    }
}
