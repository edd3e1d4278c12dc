using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Calculations.Data;
using Syrofen.LoadBuilder.Forms;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Actions.Tools
{
	/// <summary>
	/// Opens the water load builder (167's window and wizard) on the given input layers, or on the
	/// standard ones (shapefiles and the model's elements) when none are given, as the storm
	/// product's load builder action opens the sewer one. The water demand nodes are the junctions,
	/// hydrants and tanks, on the pipes and laterals; customer meters are the customer nodes.
	/// </summary>
	public class OpenWaterLoadBuilderAction : ActionBase<bool, IQueryGraphicalApplicationState>
	{
		public OpenWaterLoadBuilderAction(IQueryGraphicalApplicationState queryApplicationState, IDataSet dataSet)
			: base("OpenWaterLoadBuilderAction", queryApplicationState)
		{
			DataSet = dataSet;
		}

		private IDataSet DataSet { get; set; }

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
			IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
			IDomainDataSet domainDataSet = project.DomainDataSet;

			// A data set made here is this run's and goes with it; a given one stays its caller's.
			IDataSet dataSet = DataSet;
			if (dataSet == null)
			{
				LoadBuilderLibrary.SetDataToolsType(typeof(StandardDataTools));
				dataSet = new StandardDataSet();
			}
			LoadBuilderLibrary.SetActiveDomainDataSet(domainDataSet);
			applicationModel.LicensedFeatureSet.StartFeatureTracking(project, FeatureTrackingGUIDs.ToolsLoadBuilder);
			try
			{
				HmIDCollection nodeTypes = new HmIDCollection(new int[] { (int)DomainElementType.IdahoJunctionElementManager,
					(int)DomainElementType.IdahoHydrantElementManager, (int)DomainElementType.IdahoTankElementManager });
				InputDataContext context = new InputDataContext(domainDataSet, dataSet, false, applicationModel, applicationModel.ScenarioEventChannel);
				context.SetDemandDomainElementTypeIDs(nodeTypes, new HmIDCollection(new int[] { (int)DomainElementType.IdahoPipeElementManager,
					(int)DomainElementType.LateralLinkElementManager }));
				context.SetCustomerMetersDomainElementTypeIDs((int)DomainElementType.CustomerNodeElementManager, nodeTypes);

				using (LoadBuilderParentForm form = new LoadBuilderParentForm(new LoadBuilderParentFormModel(applicationModel)))
				{
					form.OpenLoadBuilder(context, applicationModel.UserInterface.OwnerWindow);
				}
				if (context.ShouldSynchronizeDrawing)
				{
					applicationModel.GetActionFactory<GraphicalActionFactory>().GetSynchronizeDrawingAction(
						new ProgressIndicatorForm(false, applicationModel.UserInterface.OwnerWindow)).Execute();
				}
				// The load builds may have given the nodes new demands.
				applicationModel.ScenarioEventChannel.NotifyAlternativesChanged(this, domainDataSet.ScenarioManager.ActiveScenarioID, new ArrayList());
				((ProjectBase)project).MakeDirty();
				return true;
			}
			finally
			{
				if (DataSet == null)
				{
					dataSet.Dispose();
				}
				applicationModel.LicensedFeatureSet.StopFeatureTracking(project, FeatureTrackingGUIDs.ToolsLoadBuilder);
			}
		}
	}
}
