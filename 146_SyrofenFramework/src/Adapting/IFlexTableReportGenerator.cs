/*
 * Report generator for a flex table that exposes its scenario and table model, with a number of
 * time steps that can be set.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IFlexTableReportGenerator : IReportGenerator
	{
		int NumberOfTimeSteps {get;set;}
		IScenario Scenario {get;}
		ITableEditorModel TableEditorModel {get;}
	}
}
