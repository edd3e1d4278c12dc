/*
 * Holds field name constants for energy costs. ScenarioId is the only one, and its value equals
 * its name.
 */
namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
	#region 0.2) Using Directives SECTION

	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Framework.Application;
	using Syrofen.Support.Support;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects.Water;


	#endregion ...Using Directives

	public struct EnergyCostsFieldNames
	{
		public const string ScenarioId = "ScenarioId";
	}
}
