/*
 * Describes a unitized operating point field that gives one current value and a list of values
 * over time.
 */
namespace Syrofen.Water.Forms.Support.Components.Curves
{
	#region Using Directives

	using System.Collections.Generic;

	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Units;

	#endregion

	public interface IOperatingPointUnitizedGraphFieldDefinition : IGraphFieldDefinition, IUnitizedFieldDefinition
	{
		double GetValue();
		System.Collections.IList GetValuesOverTime();
	}
}
