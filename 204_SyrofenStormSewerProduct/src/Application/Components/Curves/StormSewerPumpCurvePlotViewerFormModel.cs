/*
 * Plots pump curves for storm sewer models and decides whether a pump has results to plot. The
 * constructor passes everything unchanged to the base viewer. The only added logic checks that the
 * scenario's active engine is the named pressure engine and that its result connection yields an
 * output reader for the element.
 */
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Domain;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Calculations.StormSewer.Domain;

namespace Syrofen.StormSewerProduct.Application.Components.Curves
{
	public class StormSewerPumpCurvePlotViewerFormModel : PumpCurvePlotViewerFormModelBase
	{
		public StormSewerPumpCurvePlotViewerFormModel( int elementId, IApplicationModel aapplicationModel, PumpCurve curveType, PlotTimeMode timeMode, IDictionary selectedTimes, IProgressIndicator aprogressIndicator ) : base( elementId, aapplicationModel, curveType, timeMode, selectedTimes, aprogressIndicator )
		{
		}

		public override bool PumpHasResults( int elementId, int scenarioId )
		{
			IDomainProject domainProject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;

			// Looks up the composite engine by name, then asks which engine is active for this
			// scenario. Any engine whose type name differs returns false before any results are
			// read.
			ICompositeNumericalEngine hhEngine = domainProject.DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
			INumericalEngine engine = hhEngine.GetActiveNumericalEngine(scenarioId);
			if(engine.NumericalEngineTypeName != "GVFPressureEngine")
			{
				return false;
			}

			ZendadexResultDataConnection gvfRunResult = engine.ResultDataConnection as ZendadexResultDataConnection;
			
			// A null reader means no output for this element in this scenario. Any non-null object
			// counts as having results.
			object gvRunJunctionResultReader = gvfRunResult.OutputReader( scenarioId, elementId );
			if( gvRunJunctionResultReader == null )
			{
				return false;
			}

			return true;
		}
	}
}
