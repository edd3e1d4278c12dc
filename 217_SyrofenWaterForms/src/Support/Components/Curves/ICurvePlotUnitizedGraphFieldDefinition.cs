/*
 * Describes a unitized graph field whose values come as an array holding one list per time step.
 */
namespace Syrofen.Water.Forms.Support.Components.Curves
{
	#region Using Directives

	using System.Collections.Generic;

	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Units;
	using Syrofen.Support.Support;

	#endregion

	public interface ICurvePlotUnitizedGraphFieldDefinition : IGraphFieldDefinition, IUnitizedFieldDefinition
	{
		System.Collections.IList[] GetValuesAtEachTimeStep();
	}
}
