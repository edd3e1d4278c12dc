/*
 * Lists which water features an application model supports and the metadata for its energy cost
 * form.
 */
namespace Syrofen.Water.Forms.Application
{
	#region Using Directives


	using Syrofen.Framework.Application;
	using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;

	#endregion

	public interface IWaterApplicationModel
	{
		bool SupportsWaterDockingWindows { get; }
		bool SupportsMultipleSystemHeadCurveTimes { get; }
		bool SupportsClassicSCADAConnect { get; }
		EnergyCostFormMetaData EnergyCostMetaData { get; }
	}
}
